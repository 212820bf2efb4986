/*
 * Builds the balance-sheet report in code over a PatrimonialeDS. It has a title, three lists of
 * descriptions with debit and credit amounts, and three sections with opening balance, receipts,
 * payments and closing balance, each expanding into its own debit and credit rows.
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
    /// <summary>Balance sheet in list form over PatrimonialeDS: income statement, other periods' balances, funds, supplier debts, summary and financial summary.</summary>
    public class Patrimoniale : SuiteReport
    {
        public Patrimoniale(Consuntivo item, PatrimonialePrintConfig config)
        {
            DataSource = new PatrimonialeDS(item, config);
            ReportUtils.Titolo(this, config.Titolo);
            foreach (string righe in new[] { "RigheContoEconomico", "SaldiAltreGestioni", "RigheRiepilogo" })
                ReportUtils.Elenco(this, righe, "[Descrizione]", ReportUtils.Importo("Dare"), ReportUtils.Importo("Avere"));
            // Each section list gets a nested Righe list, so every section line is followed by its
            // own Righe entries with Dare and Avere.
            foreach (string sezioni in new[] { "Fondi", "GestioniDebito", "RiepilogoFinanziario" })
            {
                var sezione = ReportUtils.Elenco(this, sezioni, "[Descrizione]", ReportUtils.Importo("SaldoIniziale"), ReportUtils.Importo("Entrate"), ReportUtils.Importo("Uscite"), ReportUtils.Importo("SaldoFinale"));
                ReportUtils.Elenco(sezione, "Righe", "[Descrizione]", ReportUtils.Importo("Dare"), ReportUtils.Importo("Avere"));
            }
        }
    }
}
