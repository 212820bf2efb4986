using TormeRa.Model.Gestioni.Intestatari;
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// Specifica la modalità di trattamento delle rate per in subentri
    /// </summary>
    public enum ModalitaRateSubentro {
        /// <summary>
        /// Le rate vengono imputate sulle rate che hanno data dopo il subentro, le rate passate rimangono riservate all'intestatario uscente
        /// </summary>
        [Description("Utilizza rate esistenti")]
        RateEsistenti,
        /// <summary>
        /// Vegono generate delle rate di subentro
        /// </summary>
        [Description("Crea nuove rate per subentro")]
        NuoveRate
    }
}
