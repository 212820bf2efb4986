/*
 * Layout step 20150618 that uses raw SQL rather than ResetForm to delete each ImpostazioneUtente
 * row whose PropValue is 'SkinName'.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade._2015
{
    public class LayoutUpgrade20150618 : BaseLayoutUpgrade, ILayoutUpgrade
    {
        public double Versione
        {
            get { return 20150618; }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("DELETE FROM ImpostazioneUtente WHERE PropValue = 'SkinName'");
        }
    }
}
