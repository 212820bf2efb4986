/*
 * Contract for one database upgrade step: a version number and an Execute method that performs its
 * changes in the unit of work passed.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace TormeRa.Model.DatabaseUpgrade {
    interface IDbUpgrade {
        double Versione { get; }

        void Execute(UnitOfWork uow);
    }
}
