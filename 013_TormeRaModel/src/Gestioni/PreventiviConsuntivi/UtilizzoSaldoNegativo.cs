using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    /// <summary>
    /// Indica le modalità di utilizzo del saldo negativo
    /// </summary>
    public enum UtilizzoSaldoNegativo {
        /// <summary>
        /// Saldo a scalare
        /// </summary>
        [Description("A scalare")]
        [ShortDescription("(a scalare)")]
        Scalare,
        /// <summary>
        /// Saldo suddiviso in parti uguali
        /// </summary>
        [Description("Parti uguali")]
        [ShortDescription("(in parti uguali)")]
        PartiUguali,
        /// <summary>
        /// Il saldo viene ripartito in percentuale alla rata
        /// </summary>
        [Description("Percentuale Rata")]
        [ShortDescription("(in percentuale)")]
        QuotaRata
    }
}
