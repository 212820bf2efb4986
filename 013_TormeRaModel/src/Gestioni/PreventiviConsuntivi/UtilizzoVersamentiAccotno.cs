using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    /// <summary>
    /// Indica le modalità di utilizzo dei versamenti in eccesso
    /// </summary>
    public enum UtilizzoVersamentiAccotno {
        /// <summary>
        /// Saldo a scalare
        /// </summary>
        [Description("A scalare")]
        [ShortDescription("(a scalare)")]
        Scalare,
        /// <summary>
        /// Utilizzo dei versamenti suddiviso in parti uguali
        /// </summary>
        [Description("Parti uguali")]
        [ShortDescription("(in parti uguali)")]
        PartiUguali,
    }
}
