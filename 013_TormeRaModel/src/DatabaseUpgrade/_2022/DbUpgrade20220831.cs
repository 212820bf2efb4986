/*
 * Sets NotifichePush.Messaggio to a nullable nvarchar(4000), the largest fixed nvarchar length SQL
 * Server accepts; any SQL error reaches the caller.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2022
{
    public class DbUpgrade20220831 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20220831;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"ALTER TABLE NotifichePush ALTER COLUMN Messaggio nvarchar(4000) null");
        }
    }
}
