/*
 * Builds the final-statement summary report from a Consuntivo. It builds the data source once,
 * then adds the title and a ledger list for each of the two collections "Mastri" and "Personali",
 * with groups and accounts nested under each ledger. A grand-total line closes the report.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    /// <summary>Summary of the final statement: ledgers, groups and accounts with their amounts, then the grand total.</summary>
    public class RiepilogoConsuntivoTABELLA : SuiteReport
    {
        public RiepilogoConsuntivoTABELLA(Consuntivo consuntivo, RiepilogoConsuntivoTabellaPrintConfig config, bool tabella)
        {
            // RiepilogoConsuntivo.Ruoli turns the role filter from the settings into a role set
            // before the data source is built; the tabella flag is passed through unchanged.
            DataSource = new RiepilogoConsuntivoTabellaDS(consuntivo, RiepilogoConsuntivo.Ruoli(config.AccorpamentoPerRuolo), tabella);
            ReportUtils.Titolo(this, config.Titolo);
            // Both collections get the same three-level nesting, so a layout change here affects
            // shared and personal ledgers alike.
            foreach (string mastri in new[] { "Mastri", "Personali" })
            {
                var elenco = ReportUtils.Elenco(this, mastri, "[Codice]", "[Descrizione]", ReportUtils.Importo("Importo"));
                ReportUtils.Elenco(ReportUtils.Elenco(elenco, "Gruppi", "[Gruppo]"), "Conti", "[Codice]", "[Descrizione]", ReportUtils.Importo("Importo"));
            }
            ReportUtils.Riga(this, new ReportFooterBand(), "'Totale generale'", ReportUtils.Importo("TotaleGenerale"));
        }
    }
}
