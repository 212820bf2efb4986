/*
 * Database upgrade step at version 20130221 whose Execute makes no data changes.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130221 : IDbUpgrade
    {
        public double Versione => 20130221;

        public void Execute(UnitOfWork uow)
        {
        }
    }
}
