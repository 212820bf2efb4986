/*
 * Prints a collection sheet for a list of payment notices. The data source is built from the
 * notices and the settings. It feeds a header with condominium, extra description and date, and
 * one row per notice with number, subject, total and an empty fourth cell. A footer sums
 * TotaleAvviso over the printed rows.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using System.Collections.Generic;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.Rate.DataSources;
using TormeRa.Model.Gestioni.Avvisi;

namespace TormeRa.Reporting.Stampe.Rate
{
    /// <summary>Collection sheet: one line per payment notice with its subject, units and total.</summary>
    public class FoglioRiscossioni : SuiteReport
    {
        public FoglioRiscossioni(IList<AvvisoPagamento> avvisi, FoglioRiscossioniPrintConfig config)
        {
            DataSource = new FoglioRiscossioniDS(avvisi, config);
            ReportUtils.Riga(this, ReportUtils.Titolo(this, "Foglio riscossioni"), "[Condominio.Denominazione]", "[DescrizioneAggiuntiva]", "FormatString('{0:dd/MM/yyyy}', [DataGenerazione])");
            var righe = ReportUtils.Elenco(this, "Righe", "[NumeroAvviso]", "[Soggetto.Denominazione]", ReportUtils.Importo("TotaleAvviso"), "''");
            ReportUtils.Riga(righe, new ReportFooterBand(), "''", "'Totale'", "FormatString('{0:n2}', sumSum([TotaleAvviso]))", "''");
        }
    }
}
