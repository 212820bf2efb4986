/*
 * Enum choosing the PDF form variant by kind of taxpayer; SP is zero, so an unset value picks
 * partnerships.
 */
using TormeRa.Common;
using System.ComponentModel;

namespace TormeRa.Model.AgenziaEntrate.AC {
    public enum ModelloAcTipoPdf {
        [Description("Società di Persone")]
        SP = 0,

        [Description("Persone Fisiche")]
        PF,

        [Description("Società di Capitali")]
        SC
    }
}
