/*
 * Upgrade step 20130601 that sets Segnalazione to 0 on every Spesa row through raw SQL.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130601 : IDbUpgrade
    {
        public double Versione => 20130601;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE Spesa SET Segnalazione = 0");
        }
    }

    
}
