/*
 * Builds the information copy of a reminder. The letter goes to the owner subject, while the
 * reminder's subject is passed as the second party. The body repeats the reminder layout with an
 * added CopiaConoscenza line.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using System.Collections.Generic;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.Rate.DataSources;

namespace TormeRa.Reporting.Stampe.Rate
{
    /// <summary>Copy of a reminder sent for information to the owner of the units.</summary>
    public class SollecitoCopiaConoscenza : SuiteReportDestinatarioSoggetto
    {
        public SollecitoCopiaConoscenza(SollecitoSoggettoDS ds)
        {
            SetSoggetti(ds.SoggettoProprietario, ds.Soggetto);
            DataSource = ds;
            ReportUtils.Riga(this, ReportUtils.Titolo(this, "Sollecito di pagamento - copia per conoscenza"), "[Condominio.Denominazione]", "[Soggetto.Denominazione]", "FormatString('{0:dd/MM/yyyy}', [DataGenerazione])");
            // Looks up the report's existing ReportHeader band rather than creating one, so this
            // line joins the title area.
            ReportUtils.Riga(this, Bands[BandKind.ReportHeader], "[CopiaConoscenza]");
            var rate = ReportUtils.Elenco(this, "Rate", "[Gestione]", "FormatString('{0:dd/MM/yyyy}', [DataScadenza])", "[DescrizioneRata]", ReportUtils.Importo("TotaleRata"), ReportUtils.Importo("TotaleVersato"), ReportUtils.Importo("Residuo"));
            ReportUtils.Riga(rate, new ReportHeaderBand(), "'Gestione'", "'Scadenza'", "'Rata'", "'Importo'", "'Versato'", "'Residuo'");
            ReportUtils.Elenco(this, "Versamenti", "FormatString('Versamento del {0:dd/MM/yyyy}', [DataVersamento])", ReportUtils.Importo("Importo"));
            ReportUtils.Riga(this, new ReportFooterBand(), "'Residuo da versare'", ReportUtils.Importo("ResiduoSollecito"), "[Note]");
        }
    }
}
