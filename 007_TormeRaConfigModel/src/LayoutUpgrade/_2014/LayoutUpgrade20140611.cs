/*
 * Layout step 20140611 that calls the inherited ResetForm for three forms in turn:
 * IntestatarioUnitaImmobiliareElenco, FatturaSelezione and FattureElenco.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade._2014
{
    public class LayoutUpgrade20140611 : BaseLayoutUpgrade, ILayoutUpgrade
    {
        public double Versione
        {
            get { return 20140611; }
        }

        public void Execute(UnitOfWork uow)
        {
            ResetForm(uow, "IntestatarioUnitaImmobiliareElenco");
            ResetForm(uow, "FatturaSelezione");
            ResetForm(uow, "FattureElenco");
        }
    }
}
