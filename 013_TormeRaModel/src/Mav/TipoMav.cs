using System.ComponentModel;

namespace TormeRa.Model.Mav {
    /// <summary>
    /// Postale, Bancario (Via Internet Banking)
    /// </summary>
    public enum TipoMav {
        /// <summary>
        /// Predefinito is the choice beside the postal and bank kinds.
        /// </summary>
        [Description("Postale")]
        Postale,
        [Description("Bancario")]
        Bancario,
        [Description("Predefinito")]
        Predefinito
    }
}
