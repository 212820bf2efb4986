/*
 * Builds a budget-versus-actual report in code. The data source is built from the statement's
 * management period and the statement, with personal charges included only when the print settings
 * ask for them. The title row carries the column captions. A Mastri list and its nested Conti list
 * each print code, description, budget, spending and the imbalance.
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
    /// <summary>Budget against final statement, ledger by ledger and account by account, with the difference.</summary>
    public class ComparazionePreventivoConsuntivo : SuiteReport
    {
        public ComparazionePreventivoConsuntivo(Consuntivo consuntivo, ComparazionePreventivoConsuntivoPrintConfig config)
        {
            // IncludiPersonali in the print settings decides whether individually charged items
            // enter the figures.
            DataSource = new ComparazionePreventivoConsuntivoDS(consuntivo.Gestione, consuntivo, config.IncludiPersonali);
            // The captions sit in the title band, so they print once at the top of the report.
            ReportUtils.Riga(this, ReportUtils.Titolo(this, config.Titolo), "'Codice'", "'Descrizione'", "'Preventivo'", "'Consuntivo'", "'Differenza'");
            var mastri = ReportUtils.Elenco(this, "Mastri", "[Codice]", "[Descrizione]", ReportUtils.Importo("ImportoPreventivo"), ReportUtils.Importo("ImportoSpese"), ReportUtils.Importo("Sbilancio"));
            // Accounts are nested under each ledger and use the same five columns, so they line up
            // with the ledger rows.
            ReportUtils.Elenco(mastri, "Conti", "[Codice]", "[Descrizione]", ReportUtils.Importo("ImportoPreventivo"), ReportUtils.Importo("ImportoSpese"), ReportUtils.Importo("Sbilancio"));
        }
    }
}
