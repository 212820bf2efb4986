/*
 * Upgrade step 20130424 that sets RegistroAnagrafeStato to 0 on UnitaImmobiliare rows where it is
 * NULL, leaving other values unchanged.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130424 : IDbUpgrade
    {
        public double Versione => 20130424;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE UnitaImmobiliare SET RegistroAnagrafeStato = 0 WHERE RegistroAnagrafeStato IS NULL");
        }
    }
}
