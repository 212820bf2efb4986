/*
 * Layout step 20141115 that calls the inherited ResetForm for the MovimentiCbi form.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade._2014
{
    public class LayoutUpgrade20141115 : BaseLayoutUpgrade, ILayoutUpgrade
    {
        public double Versione
        {
            get { return 20141115; }
        }

        public void Execute(UnitOfWork uow)
        {
            ResetForm(uow, "MovimentiCbi");
        }
    }
}
