/*
 * Resets EscludiStudiSettore to 0 on every Fattura row, overwriting any earlier value, in one SQL
 * update.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2017
{
    public class DbUpgrade20170902 : IDbUpgrade
    {
        public double Versione => 20170902;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE Fattura set EscludiStudiSettore = 0");
        }
    }
}
