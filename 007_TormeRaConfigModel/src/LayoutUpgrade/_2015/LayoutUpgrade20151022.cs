/*
 * Layout step 20151022 that resets RiepilogoRateVersamenti, the same form also reset at 20141127
 * and 20150507.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade._2015
{
    public class LayoutUpgrade20151022 : BaseLayoutUpgrade, ILayoutUpgrade
    {
        public double Versione
        {
            get { return 20151022; }
        }

        public void Execute(UnitOfWork uow)
        {
            ResetForm(uow, "RiepilogoRateVersamenti");
        }
    }
}
