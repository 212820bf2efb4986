/*
 * Upgrade step 20130514 that marks every Contatto row PubblicaSuWeb = 1 with a single SQL update.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130514 : IDbUpgrade
    {
        public double Versione => 20130514;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE Contatto SET PubblicaSuWeb = 1");
        }
    }
}
