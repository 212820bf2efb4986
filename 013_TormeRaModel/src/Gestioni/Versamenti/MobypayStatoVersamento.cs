/*
 * Payment-provider state stored on a payment. Nessuno (0) has an empty Description, and the other
 * three are labelled paid, disputed and collected.
 */
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Versamenti {
    /// <summary>
    /// Se valorizzato nel versamento
    /// </summary>
    public enum MobypayStatoVersamento {
        [Description("")]
        Nessuno=0,
        [Description("Pagato")]
        Succeeded=1,
        [Description("Contestato")]
        Dispute=2,
        [Description("Riscosso")]
        Payout=3
    }
}
