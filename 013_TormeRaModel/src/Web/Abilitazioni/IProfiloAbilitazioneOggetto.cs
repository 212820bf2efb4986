/*
 * Exposes, read-only, the ProfiloAbilitazione an object is linked to.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.Web.Abilitazioni {
    public interface IProfiloAbilitazioneOggetto {
        ProfiloAbilitazione Profilo { get; }
    }
}
