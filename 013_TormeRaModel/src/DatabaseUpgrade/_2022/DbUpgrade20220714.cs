/*
 * Sets NotifichePush.Messaggio to a nullable nvarchar(2100); the statement runs without a catch,
 * so any SQL error reaches the caller.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2022
{
    public class DbUpgrade20220714 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20220714;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"ALTER TABLE NotifichePush ALTER COLUMN Messaggio nvarchar(2100) null");
        }
    }
}
