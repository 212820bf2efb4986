using System.ComponentModel;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    /// <summary>
    /// Modalità di gestione di una rata minima
    /// </summary>
    public enum ModalitaRataMinima {
        /// <summary>
        /// Gives where a minimum instalment amount goes: the next or previous instalment, or zero
        /// at the start or end.
        /// </summary>
        [Description("Rata successiva")]
        Successiva =0,
        [Description("Rata precedente")]
        Precedente = 1,
        [Description("Zero inizio")]
        ZeroInizio = 2,
        [Description("Zero fine")]
        ZeroFine = 3
    }
}
