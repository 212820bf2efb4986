/*
 * Prints a budget broken down by ledger. The constructor builds the data source from the budget,
 * the two zero-amount switches and the holder filter returned by Intestatari. It then passes the
 * report, the settings and a precomputed grand total to Layout. Intestatari and Layout are
 * internal static, so code elsewhere in the assembly can call them with other data sources. Here
 * Layout is always called with perTabella false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    /// <summary>Budget by ledger: shared ledgers with their grouped accounts, then the per-person ledgers, then the grand total.</summary>
    public class PreventivoConti : SuiteReport
    {
        public PreventivoConti(Preventivo preventivo, PreventivoContiPrintConfig config)
        {
            var ds = new ReportContiDS(preventivo, config.MastriAZero, config.ContiAZero, Intestatari(preventivo, config.AccorpamentoPerRuolo));
            DataSource = ds;
            // The report does not sum the grand total; it is computed here. It adds the shared
            // ledger amounts and the account amounts of every personal ledger. For example,
            // ledgers 100 and 50 plus personal accounts 20 and 5 give 175.
            Layout(this, config, ds.Mastri.Sum(m => m.Importo) + ds.Personali.Sum(p => p.Conti.Sum(c => c.Importo)), false);
        }

        /// <summary>The holders kept by the role filter; null (every holder) when there is no filter.</summary>
        internal static List<Guid> Intestatari(Preventivo preventivo, AccorpamentoPerRuoloPropInq filtro)
        {
            // Returns before resolving roles, so NessunFiltro never reaches
            // RiepilogoConsuntivo.Ruoli.
            if (filtro == AccorpamentoPerRuoloPropInq.NessunFiltro) return null;
            var ruoli = RiepilogoConsuntivo.Ruoli(filtro);
            // Keeps a holder only if its last valued role is in the set. Distinct lists a holder
            // Id once even when it appears in several statements.
            return preventivo.ProspettiIntestatari.Where(p => ruoli.Contains(p.Intestatario.UltimoTipoRuoloValorizzato)).Select(p => p.Intestatario.Id).Distinct().ToList();
        }

        /// <summary>Ledgers (under their allocation table when asked), accounts and personal charges as the settings say.</summary>
        internal static void Layout(SuiteReport report, PreventivoContiPrintConfig config, decimal totale, bool perTabella)
        {
            ReportUtils.Titolo(report, config.Titolo);
            var mastri = ReportUtils.Elenco(report, "Mastri", "[Codice]", "[Descrizione]", ReportUtils.Importo("Importo"));
            if (perTabella)
            {
                // Zero-height group header keyed on CodiceTabella with no sorting. Rows must
                // already arrive ordered by table, or the same table heading repeats.
                var tabella = new GroupHeaderBand { HeightF = 0 };
                tabella.GroupFields.Add(new GroupField("CodiceTabella", XRColumnSortOrder.None));
                ReportUtils.Riga(mastri, tabella, "[DescrizioneTabella]");
            }
            // When StampaConti is off, only ledger rows print; groups and accounts under them are
            // skipped, and so are the personal accounts below.
            if (config.StampaConti)
                ReportUtils.Elenco(ReportUtils.Elenco(mastri, "Gruppi", "[Gruppo]"), "Conti", "[Codice]", "[Descrizione]", ReportUtils.Importo("Importo"));
            var personali = ReportUtils.Elenco(report, "Personali", "[Codice]", "[Descrizione]", ReportUtils.Importo("Importo"));
            if (config.StampaConti)
            {
                var conti = ReportUtils.Elenco(personali, "Conti", "[Codice]", "[Descrizione]", ReportUtils.Importo("Importo"));
                // Per-person charges are nested under personal accounts, so DettaglioPersonali has
                // effect only when StampaConti is also on.
                if (config.DettaglioPersonali)
                    ReportUtils.Elenco(conti, "SpeseAdPersonam", "[CodiceUnita]", "[Descrizione]", ReportUtils.Importo("Importo"));
            }
            // The total is printed as fixed text formatted with n2 (two decimals, group
            // separators). It is not summed by the report, so it always shows the figure passed
            // in.
            ReportUtils.Riga(report, new ReportFooterBand(), "'Totale generale'", ReportUtils.Testo(totale.ToString("n2")));
        }
    }
}
