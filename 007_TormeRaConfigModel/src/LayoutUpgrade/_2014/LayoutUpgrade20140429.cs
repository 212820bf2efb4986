/*
 * Layout step 20140429 that calls the inherited ResetForm for the SollecitiElenco form.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade._2014
{
    public class LayoutUpgrade20140429 : BaseLayoutUpgrade, ILayoutUpgrade
    {
        public double Versione
        {
            get { return 20140429; }
        }

        public void Execute(UnitOfWork uow)
        {
            ResetForm(uow, "SollecitiElenco");
        }
    }
}
