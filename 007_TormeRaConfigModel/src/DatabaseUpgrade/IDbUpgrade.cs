/*
 * Contract for one schema step: its version number sets its order, and Execute applies it on the
 * shared unit of work.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.DatabaseUpgrade
{
    interface IDbUpgrade
    {
        double Versione { get; }

        void Execute(UnitOfWork uow);
    }
}
