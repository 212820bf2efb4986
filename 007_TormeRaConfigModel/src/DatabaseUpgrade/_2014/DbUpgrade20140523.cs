/*
 * Schema step at version 20140523 with no work; running it only advances the stored version.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.DatabaseUpgrade._2014
{
    public class DbUpgrade20140523 : IDbUpgrade
    {
        public double Versione
        {
            get { return 20140523; }
        }

        public void Execute(UnitOfWork uow)
        {
        }
    }
}
