/*
 * Changes CHA_ArticoliAttivitaInterventi.Descrizione to a nullable nvarchar(1000); the ALTER is
 * not wrapped in a catch, so a failure propagates out of Execute.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2023
{
    public class DbUpgrade20230517 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20230517;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"ALTER TABLE CHA_ArticoliAttivitaInterventi ALTER COLUMN Descrizione nvarchar(1000) null");
        }
    }
}
