/*
 * Upgrade step 20130326 that resets TipoAutomatismo to 0 on every AutomatismoSuddivisioneSpesa row
 * through raw SQL.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130326 : IDbUpgrade
    {
        public double Versione => 20130326;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE AutomatismoSuddivisioneSpesa SET TipoAutomatismo = 0");
        }
    }
}
