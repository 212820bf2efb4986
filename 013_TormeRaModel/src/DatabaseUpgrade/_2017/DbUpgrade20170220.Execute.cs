using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2017
{
    /// <summary>
    /// Second half of the partial step 20170220.1. The shipped sources hold only the version half;
    /// the body of this step is not among them, so the step has nothing to run and only moves the
    /// stored version past 20170220.1.
    /// </summary>
    public partial class DbUpgrade20170220
    {
        public void Execute(UnitOfWork uow)
        {
        }
    }
}
