/*
 * Layout step 20150914 that calls ResetForm for ProcessoStampaDialog and then for DocumentiElenco.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade._2015
{
    public class LayoutUpgrade20150914 : BaseLayoutUpgrade, ILayoutUpgrade
    {
        public double Versione
        {
            get { return 20150914; }
        }

        public void Execute(UnitOfWork uow)
        {
            ResetForm(uow, "ProcessoStampaDialog");
            ResetForm(uow, "DocumentiElenco");
        }
    }
}
