using System.ComponentModel;

namespace TormeRa.Model.Modelli {
    /// <summary>
    /// Modalità di generazione del documento
    /// CartaIntesta: aggiunta intestazione e piè di pagina
    /// Semplice: si il verbatim (default)
    /// </summary>
    public enum ModalitaGenerazione {
        /// <summary>
        /// CartaIntestata adds a header and footer. Semplice is the default.
        /// </summary>
        [Description("Semplice")]
        Semplice,
        [Description("Carta intestata")]
        CartaIntestata
    }
}
