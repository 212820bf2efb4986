/*
 * Reply state of an intervention assignment: awaiting answer, accepted, refused or cancelled, each
 * with a Description label.
 */
using System.ComponentModel;

namespace TormeRa.Model.Scadenzario {
    public enum StatoAssegnazioneIntervento {
        [Description("In attesa di risposta")]
        InAttesaRisposta,
        [Description("Accettata")]
        Accettata,
        [Description("Rifiutata")]
        Rifiutata,
        [Description("Annullata")]
        Annullata
    }
}
