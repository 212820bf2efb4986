using System.ComponentModel;

namespace TormeRa.Model.Gestioni
{
    /// <summary>
    /// The awaiting-approval states carry their own descriptions, so users can tell them from
    /// Aperta and Chiusa.
    /// </summary>
    public enum StatoGestioneEstesa
    {
        Aperta = 0,
        Chiusa = 1,

        [Description("In attesa di approvazione (aperta)")]
        InAttesaDiApprovazioneAperta = 2,

        [Description("In attesa di approvazione (chiusa)")]
        InAttesaDiApprovazioneChiusa = 3
    }
}
