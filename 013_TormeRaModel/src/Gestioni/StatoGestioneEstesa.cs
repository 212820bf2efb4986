using System.ComponentModel;

namespace TormeRa.Model.Gestioni
{
    /// <summary>
    /// The awaiting-approval states show the same descriptions as Aperta and Chiusa, so users
    /// cannot tell them apart.
    /// </summary>
    public enum StatoGestioneEstesa
    {
        Aperta = 0,
        Chiusa = 1,

        [Description("Aperta")]
        InAttesaDiApprovazioneAperta = 2,

        [Description("Chiusa")]
        InAttesaDiApprovazioneChiusa = 3
    }
}
