/*
 * Prints one line per subject from ListaVersamenti, with name and amount under a Soggetto/Importo
 * heading row.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    /// <summary>Payments made in the budget's management period, one line per subject.</summary>
    public class StampaVersamentiPreventivo : SuiteReport
    {
        public StampaVersamentiPreventivo(Preventivo preventivo, PreventivoVersamentiPrintConfig config)
        {
            DataSource = new StampaVersamentiPreventivoDS(preventivo);
            ReportUtils.Riga(this, ReportUtils.Titolo(this, config.Titolo), "'Soggetto'", "'Importo'");
            var elenco = ReportUtils.Elenco(this, "ListaVersamenti", "[Soggetto.Denominazione]", ReportUtils.Importo("Importo"));
            // The report itself sums the list's Importo values with sumSum and shows the result
            // with two decimals, so the total matches exactly the rows printed.
            ReportUtils.Riga(elenco, new ReportFooterBand(), "'Totale'", "FormatString('{0:n2}', sumSum([Importo]))");
        }
    }
}
