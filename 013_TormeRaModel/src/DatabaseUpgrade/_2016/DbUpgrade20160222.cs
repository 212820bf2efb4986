/*
 * Sets SepaPaymentMode to 1 on every Bonifico row in one unconditional SQL update, without loading
 * objects.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2016
{
    public class DbUpgrade20160222 : IDbUpgrade
    {
        public double Versione => 20160222;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"UPDATE Bonifico SET SepaPaymentMode = 1");
        }
    }
}
