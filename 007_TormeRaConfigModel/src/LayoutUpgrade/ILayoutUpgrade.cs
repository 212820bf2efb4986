/*
 * Contract for one layout step, ordered by its version and applied on the shared unit of work by
 * LayoutUpgrade.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade
{
    interface ILayoutUpgrade
    {
        double Versione { get; }

        void Execute(UnitOfWork uow);
    }
}
