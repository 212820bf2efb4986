/*
 * Fills in missing deadline settings for studios, then renumbers claims. Claims are numbered
 * within each studio and year of DataSinistro, and each gets the year as its Protocollo.
 */
using DevExpress.Xpo;
using System.Linq;

namespace TormeRa.Model.DatabaseUpgrade._2018
{
    public class DbUpgrade20180102 : IDbUpgrade
    {
        public double Versione => 20180102;

        public void Execute(UnitOfWork uow)
        {
            // A row is updated only when all four columns are NULL. A row with even one value set
            // keeps its NULLs.
            uow.ExecuteNonQuery("UPDATE StudioAmministratori SET ScadenzeGgPreavvisoMav = 20, ScadenzeGgIncassoSolleciti = 20, ScadenzeGgRateScadute = 10, ScadenzeGgRateInScadenza = 30 WHERE ScadenzeGgPreavvisoMav IS NULL AND ScadenzeGgIncassoSolleciti IS NULL AND ScadenzeGgRateScadute IS NULL AND ScadenzeGgRateInScadenza IS NULL");

            // Grouping by studio Id and year makes numbering restart at 1 for each studio in each
            // year.
            var query = uow.Query<Condomini.Sinistri.Sinistro>().GroupBy(s => new {s.Condominio.Studio.Id, s.DataSinistro.Year}).Select(sG => new {Studio = sG.Key.Id, Anno = sG.Key.Year, Sinistri = sG.ToList()});

            foreach (var sinistri in query.ToList())
            {
                var i = 1;
                // Example: three claims of one studio in a year get 1, 2 and 3 from earliest to
                // latest. OrderBy is stable, so claims with equal dates keep their group order.
                foreach (var sinistro in sinistri.Sinistri.OrderBy(x => x.DataSinistro))
                {
                    sinistro.Numero = i++;
                    sinistro.Protocollo = sinistri.Anno;
                }
            }
        }
    }
}
