using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Model.Spese {
    /// <summary>
    /// Provvisoria: viene attribuito questo stato ad una fattura ogni volta che viene contestata. In
    /// </summary>
    public enum SegnalazioneSpesa {
        /// <summary>
        /// Provvisoria is set each time an invoice is disputed.
        /// </summary>
        Nessuna,
        Provvisoria,
        Contestata
    }

    /// <summary>
    /// How an expense was recorded.
    /// </summary>
    public enum TipoSpesa
    {
        [Description("Manuale")]
        Manuale = 0,
        [Description("Fattura")]
        Fattura = 1,
        [Description("Fattura Manuale")]
        FatturaManuale = 2,
        [Description("Modello F24")]
        F24 = 3,
    }
}
