/*
 * Upgrade step 20130412 that defaults null TipoSuddivisione on SpesaGestione to 0 and enables web
 * visibility on every Mastro and Conto row.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130412 : IDbUpgrade
    {
        public double Versione => 20130412;

        public void Execute(UnitOfWork uow)
        {
            // Only NULL rows change; existing values stay.
            uow.ExecuteNonQuery("UPDATE SpesaGestione SET TipoSuddivisione = 0 WHERE TipoSuddivisione IS NULL");
            uow.ExecuteNonQuery("UPDATE Mastro SET WebEnabled = 1");
            uow.ExecuteNonQuery("UPDATE Conto SET WebEnabled = 1");
        }
    }
}
