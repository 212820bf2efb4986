/*
 * Prints the payments of a budget's management period grouped by subject. A title row carries the
 * date of the last payment. The ListaVersamenti list gives each subject's name and total, with a
 * nested UnitaImporto list splitting that total by unit. A footer shows the overall Totale.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    /// <summary>Payments made in the budget's management period per subject, split by unit.</summary>
    public class StampaVersamentiDettagliatoPreventivo : SuiteReport
    {
        public StampaVersamentiDettagliatoPreventivo(Preventivo preventivo, PreventivoVersamentiPrintConfig config)
        {
            DataSource = new StampaVersamentiDettagliatoDS(preventivo);
            ReportUtils.Riga(this, ReportUtils.Titolo(this, config.Titolo), "'Versamenti al'", "FormatString('{0:dd/MM/yyyy}', [DataUltimoVersamento])");
            var soggetti = ReportUtils.Elenco(this, "ListaVersamenti", "[Soggetto.Denominazione]", ReportUtils.Importo("TotaleSoggetto"));
            ReportUtils.Elenco(soggetti, "UnitaImporto", "[UnitaImmobiliare.Codice]", "[UnitaImmobiliare.Descrizione]", ReportUtils.Importo("Importo"));
            ReportUtils.Riga(this, new ReportFooterBand(), "'Totale'", ReportUtils.Importo("Totale"));
        }
    }
}
