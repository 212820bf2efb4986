/*
 * Schema step at version 20140603 that drops the PeriodoAbilitazione table with raw SQL on the
 * unit of work.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.DatabaseUpgrade._2014
{
    public class DbUpgrade20140603 : IDbUpgrade
    {
        public double Versione
        {
            get { return 20140603; }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("DROP TABLE PeriodoAbilitazione");
        }
    }
}
