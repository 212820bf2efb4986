/*
 * Prints a manual instalment in detail. The header shows description, type, issue date and due
 * date. The Rate list gives each holder's amount, adjustment, rounding and total, with report-side
 * sums in its footer. Under each holder, an ImportiParziali list shows the share and amount per
 * allocation table.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using System.Collections.Generic;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.Rate.DataSources;

namespace TormeRa.Reporting.Stampe.Rate
{
    /// <summary>Summary of a manually issued instalment with each holder's share per allocation table.</summary>
    public class RiepilogoDettagliatoRataManuale : SuiteReport
    {
        public RiepilogoDettagliatoRataManuale(RiepilogoRataManualeDS ds, RiepilogoRataManualePrintConfig config)
        {
            DataSource = ds;
            ReportUtils.Riga(this, ReportUtils.Titolo(this, config.Titolo), "[Descrizione]", "[TipoRata]", "FormatString('Emessa il {0:dd/MM/yyyy}', [DataEmissione])", "FormatString('Scadenza {0:dd/MM/yyyy}', [DataScadenza])");
            var rate = ReportUtils.Elenco(this, "Rate", "[CodiceUnita]", "[Intestatario]", ReportUtils.Importo("Importo"), ReportUtils.Importo("Conguaglio"), ReportUtils.Importo("Arrotondamento"), ReportUtils.Importo("Totale"));
            ReportUtils.Riga(rate, new ReportFooterBand(), "''", "'Totale'", "FormatString('{0:n2}', sumSum([Importo]))", "FormatString('{0:n2}', sumSum([Conguaglio]))", "FormatString('{0:n2}', sumSum([Arrotondamento]))", "FormatString('{0:n2}', sumSum([Totale]))");
            // The share prints with four decimals while amounts use the Importo format; the empty
            // first cell leaves the unit column blank on these lines.
            ReportUtils.Elenco(rate, "ImportiParziali", "''", "[Name]", "FormatString('{0:n4}', [Quota])", ReportUtils.Importo("Importo"));
        }
    }
}
