using System.ComponentModel;

namespace TormeRa.Model.TD896 {
    /// <summary>
    /// Postale, Bancario (Via Internet Banking)
    /// </summary>
    public enum Tipo896 {
        /// <summary>
        /// Postale is the only kind.
        /// </summary>
        [Description("Postale")]
        Postale,
    }
}
