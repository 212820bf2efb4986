/*
 * Layout step 20140911 that calls the inherited ResetForm for the SpeseVerifiche form.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade._2014
{
    public class LayoutUpgrade20140911 : BaseLayoutUpgrade, ILayoutUpgrade
    {
        public double Versione
        {
            get { return 20140911; }
        }

        public void Execute(UnitOfWork uow)
        {
            ResetForm(uow, "SpeseVerifiche");
        }
    }
}
