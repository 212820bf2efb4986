/*
 * Empties LogPerformance with TRUNCATE, which removes every row without logging each row; an
 * error, such as a missing table or a foreign key that references it, is swallowed.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2023
{
    public class DbUpgrade20231218 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20231218;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                uow.ExecuteNonQuery("TRUNCATE TABLE LogPerformance");
            }
            catch
            {

            }
        }
    }
}
