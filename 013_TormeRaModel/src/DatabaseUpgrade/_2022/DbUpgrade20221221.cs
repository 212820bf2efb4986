/*
 * Changes CHA_ArticoliAttivitaInterventi.Note to a nullable nvarchar(500) in one statement without
 * a catch, so an error, such as existing text longer than 500, propagates.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2022
{
    public class DbUpgrade20221221 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20221221;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"ALTER TABLE CHA_ArticoliAttivitaInterventi ALTER COLUMN Note nvarchar(500) null");
        }
    }
}
