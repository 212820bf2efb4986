/*
 * Reminder status shown on a row of the instalments and payments summary, with a Description label
 * for each value. The negative values flag a default notice or an injunction on another
 * management. Zero means no information. The positive values cover exemption, notice, injunction,
 * and missing or non-enabled email.
 */
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Rate.Utils {
    public enum StatoSollecitoRigariepilogoRateVersamenti {
        [Description("Messa in mora su altra gestione")]
        MessaInMoraAltraGestione = -2,
        [Description("Decreto su altra gestione")]
        DecretoAltraGestione = -1,
        [Description("-")]
        NessunaInformazione=0,
        [Description("Es. da solleciti")]
        EsoneratoDaSolleciti=1,
        [Description("Messa in mora")]
        MessaInMora=2,
        [Description("Decreto")]
        Decreto=3,
        [Description("Nessuna mail presente")]
        NessunaMailPresente=4,
        [Description("Nessuna mail abilitata ai solleciti")]
        NessunaMailAbilitataAiSolleciti=5
    }
}
