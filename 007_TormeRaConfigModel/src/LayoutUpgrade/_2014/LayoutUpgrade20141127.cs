/*
 * Layout step 20141127 that calls the inherited ResetForm for the RiepilogoRateVersamenti form.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade._2014
{
    public class LayoutUpgrade20141127 : BaseLayoutUpgrade, ILayoutUpgrade
    {
        public double Versione
        {
            get { return 20141127; }
        }

        public void Execute(UnitOfWork uow)
        {
            ResetForm(uow, "RiepilogoRateVersamenti");
        }
    }
}
