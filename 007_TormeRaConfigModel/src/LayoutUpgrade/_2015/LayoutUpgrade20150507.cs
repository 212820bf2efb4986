/*
 * Layout step 20150507 that resets RiepilogoRateVersamenti again; each step runs once, as the
 * stored version passes it.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade._2015
{
    public class LayoutUpgrade20150507 : BaseLayoutUpgrade, ILayoutUpgrade
    {
        public double Versione
        {
            get { return 20150507; }
        }

        public void Execute(UnitOfWork uow)
        {
            ResetForm(uow, "RiepilogoRateVersamenti");
        }
    }
}
