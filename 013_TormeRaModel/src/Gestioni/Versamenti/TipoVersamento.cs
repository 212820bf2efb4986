/*
 * Payment kinds: advance, instalment or settlement difference, each with a Description label.
 */
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Versamenti {
    public enum TipoVersamento {
        [Description("Acconto")]
        Acconto,
        [Description("Rata")]
        Rata,
        [Description("Delta liquidazione")]
        DeltaLiquidazione
    }
}
