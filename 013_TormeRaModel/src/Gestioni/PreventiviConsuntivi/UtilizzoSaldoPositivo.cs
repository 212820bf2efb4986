using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    /// <summary>
    /// Indica le modalità di utilizzo del saldo positivo
    /// </summary>
    public enum UtilizzoSaldoPositivo {
        /// <summary>
        /// Saldo ripartito in parti uguali
        /// </summary>
        [Description("Parti uguali")]
        [ShortDescription("(in parti uguali)")]
        PartiUguali,
        /// <summary>
        /// Saldo ripartito in percentuale alla rata
        /// </summary>
        [Description("Percentuale Rata")]
        [ShortDescription("(in percentuale)")]
        QuotaRata
    }
}
