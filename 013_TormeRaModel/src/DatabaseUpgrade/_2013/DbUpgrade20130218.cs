/*
 * Database upgrade step at version 20130218 whose Execute makes no data changes.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130218 : IDbUpgrade
    {
        public double Versione => 20130218;

        public void Execute(UnitOfWork uow)
        {
        }
    }
}
