/*
 * Builds the final-statement summary in code. The data source gets the consuntivo with the holder
 * roles chosen by the configured filter. Two ledger lists then nest groups and accounts with their
 * amounts, and a grand-total footer closes the report.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources;
using System.Linq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    /// <summary>Summary of the final statement: ledgers, groups and accounts with their amounts, then the grand total.</summary>
    public class RiepilogoConsuntivo : SuiteReport
    {
        public RiepilogoConsuntivo(Consuntivo consuntivo, RiepilogoConsuntivoPrintConfig config, bool tabella)
        {
            // Ruoli turns the AccorpamentoPerRuolo setting into the role set passed to
            // RiepilogoConsuntivoDS.
            DataSource = new RiepilogoConsuntivoDS(consuntivo, RiepilogoConsuntivo.Ruoli(config.AccorpamentoPerRuolo), tabella);
            ReportUtils.Titolo(this, config.Titolo);
            // Mastri and Personali get the same three levels: the ledger with its amount, the
            // group caption, and the account with its amount.
            foreach (string mastri in new[] { "Mastri", "Personali" })
            {
                var elenco = ReportUtils.Elenco(this, mastri, "[Codice]", "[Descrizione]", ReportUtils.Importo("Importo"));
                ReportUtils.Elenco(ReportUtils.Elenco(elenco, "Gruppi", "[Gruppo]"), "Conti", "[Codice]", "[Descrizione]", ReportUtils.Importo("Importo"));
            }
            ReportUtils.Riga(this, new ReportFooterBand(), "'Totale generale'", ReportUtils.Importo("TotaleGenerale"));
        }

        /// <summary>Holder roles kept by the role filter: owners, tenants or every role.</summary>
        internal static RuoloIntestatario[] Ruoli(AccorpamentoPerRuoloPropInq filtro)
        {
            // Both filters keep ProprietarioInquilino. SoloProprietari gives [Proprietario,
            // ProprietarioInquilino] and SoloInquilini gives [Inquilino, ProprietarioInquilino].
            // Any other value returns all four roles, Nessuno included, in this array's order.
            var ruoli = new[] { RuoloIntestatario.Nessuno, RuoloIntestatario.Inquilino, RuoloIntestatario.Proprietario, RuoloIntestatario.ProprietarioInquilino };
            if (filtro == AccorpamentoPerRuoloPropInq.SoloProprietari) return ruoli.Where(r => r == RuoloIntestatario.Proprietario || r == RuoloIntestatario.ProprietarioInquilino).ToArray();
            if (filtro == AccorpamentoPerRuoloPropInq.SoloInquilini) return ruoli.Where(r => r == RuoloIntestatario.Inquilino || r == RuoloIntestatario.ProprietarioInquilino).ToArray();
            return ruoli;
        }
    }
}
