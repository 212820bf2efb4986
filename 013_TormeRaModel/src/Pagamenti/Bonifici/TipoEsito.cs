/*
 * Outcome-report options for a bank transfer: as agreed, ordering-party request, reversal request,
 * both, or a positive outcome that was not requested. Each option has a Description label.
 */
using System.ComponentModel;

namespace TormeRa.Model.Pagamenti.Bonifici {
    public enum TipoEsito {
        [Description("Come da accordi")]
        ComeDaAccordi,
        [Description("Richiesta ordinato")]
        RichiestaOrdinato,
        [Description("Richiesta storno")]
        RichiestaStorno,
        [Description("Entrambi")]
        Entrambi,
        [Description("Esito positivo non richiesto")]
        EsitoPositivoNonRichiesto
    }
}
