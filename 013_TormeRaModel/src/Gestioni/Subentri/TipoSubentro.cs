using TormeRa.Model.Gestioni.Intestatari;
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// Tipo
    /// </summary>
    public enum TipoSubentro {
        /// <summary>
        /// Il subentro è normale, l'importo air ipartire è quello pagato dall'intestatario nel periodo di possesso
        /// </summary>
        [Description("Normale")]
        Normale,
        /// <summary>
        /// Il subentro è a preventivo, l'importo da ripartiro è il totale dell esercizio
        /// </summary>
        [Description("A Preventivo")]
        Preventivo
    }
}
