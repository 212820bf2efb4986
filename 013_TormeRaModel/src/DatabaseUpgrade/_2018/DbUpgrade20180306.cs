/*
 * Fills NULL ScadenzeGgScadenzaMav with 45 and NULL SospendiRegistrazioneSpesa with 0. Then it
 * suspends expense registration on F24 models that have interest or penalty totals, no Spese and
 * no suspension yet, when their payments are already covered.
 */
using System.Linq;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2018
{
    public class DbUpgrade20180306 : IDbUpgrade
    {
        public double Versione => 20180306.1;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE StudioAmministratori SET ScadenzeGgScadenzaMav = 45 WHERE ScadenzeGgScadenzaMav IS NULL");

            // This runs before the query, so no row holds NULL in the flag that the filter tests.
            uow.ExecuteNonQuery("UPDATE ModelloF24 set SospendiRegistrazioneSpesa = 0 where SospendiRegistrazioneSpesa is null");
            
            (from f in uow.Query<Pagamenti.F24.ModelloF24>() 
            where (f.TotaleInteressi != 0M || f.TotaleRavvedimenti != 0M) && f.Spese.Count == 0 && !f.SospendiRegistrazioneSpesa
            select f).ToList().ForEach(f =>
            {
                // A payment matches when its PagamentiSpesa add up exactly to its Importo: 100
                // against 60+40 passes, 100 against 60 fails. All is true for empty Pagamenti, so
                // a model without payments is suspended too.
                if (f.Pagamenti.All(x => x.PagamentiSpesa.Sum(ps => ps.Importo) == x.Importo))
                {
                    f.SospendiRegistrazioneSpesa = true;
                }
            });
        }
    }
}
