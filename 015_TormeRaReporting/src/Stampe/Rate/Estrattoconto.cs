/*
 * Builds a subject's account statement, with the subject set as both parties of the letter. It
 * prints a header with condominium, subject and generation date, and a Gestioni list with each
 * period's imbalance and its nested debit and credit rows. A Versamenti list, a totals footer and,
 * when the setting asks, a legend of unit codes follow.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using System.Collections.Generic;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.Rate.DataSources;

namespace TormeRa.Reporting.Stampe.Rate
{
    /// <summary>Account statement of a subject: per management period its debit/credit rows, then payments and totals.</summary>
    public class Estrattoconto : SuiteReportDestinatarioSoggetto
    {
        public Estrattoconto(EstrattocontoDS ds, string titolo, EstrattocontoConfig config)
        {
            SetSoggetti(ds.Soggetto, ds.Soggetto);
            DataSource = ds;
            // A null or empty title falls back to "Estratto conto".
            ReportUtils.Riga(this, ReportUtils.Titolo(this, string.IsNullOrEmpty(titolo) ? "Estratto conto" : titolo), "[Condominio.Denominazione]", "[Soggetto.Denominazione]", "FormatString('{0:dd/MM/yyyy}', [DataGenerazione])");
            var gestioni = ReportUtils.Elenco(this, "Gestioni", "[Descrizione]", "[Tipo]", ReportUtils.Importo("Sbilancio"));
            ReportUtils.Elenco(gestioni, "RigheEstrattoconto", "FormatString('{0:dd/MM/yyyy}', [Data])", "[CodiceUnita]", "[Descrizione]", ReportUtils.Importo("Dare"), ReportUtils.Importo("Avere"));
            ReportUtils.Elenco(this, "Versamenti", "FormatString('{0:dd/MM/yyyy}', [Data])", "[Descrizione]", ReportUtils.Importo("Importo"));
            ReportUtils.Riga(this, new ReportFooterBand(), "'Totali'", ReportUtils.Importo("TotaleDare"), ReportUtils.Importo("TotaleAvere"), ReportUtils.Importo("Sbilancio"));
            if (config.VisualizzaLegendaUnitaAPiePagina)
                ReportUtils.Elenco(this, "Unita", "[Codice]", "[Descrizione]");
        }
    }
}
