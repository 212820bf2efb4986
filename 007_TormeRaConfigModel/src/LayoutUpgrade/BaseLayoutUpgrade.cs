using System.Linq;
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade
{
    /// <summary>
    /// Base of the layout upgrade steps.
    /// </summary>
    public abstract class BaseLayoutUpgrade
    {
        /// <summary>
        /// Deletes the saved layouts of the form for every user, so the form reopens with its
        /// default layout.
        /// </summary>
        protected void ResetForm(UnitOfWork uow, string formName)
        {
            uow.Delete(uow.Query<GenericLayout>().Where(x => x.FormName == formName).ToList());
        }
    }
}
