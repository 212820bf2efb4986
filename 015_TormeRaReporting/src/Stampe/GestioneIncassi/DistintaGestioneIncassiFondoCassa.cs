/*
 * Builds the same slip layout as the full collection slip in code, but for the cash fund. Each
 * slip is grouped on NumeroDistinta, with a page break before every slip but the first. The header
 * shows FondoAccreditoCassa as the credited fund. The payment list prints and totals ImportoACassa
 * instead of Importo.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using System.Collections.Generic;
using TormeRa.Reporting.Stampe.BaseReports;

namespace TormeRa.Reporting.Stampe.GestioneIncassi
{
    /// <summary>Collection slips paid into the cash fund: the cash share of each payment and its total.</summary>
    public class DistintaGestioneIncassiFondoCassa : SuiteReport
    {
        public DistintaGestioneIncassiFondoCassa(List<DistintaGestioneIncassiDS> distinte, DistitnaGestioneIncassiPrintConfig config)
        {
            DataSource = distinte;
            ReportUtils.Titolo(this, config.Titolo);
            var testa = ReportUtils.Riga(this, new GroupHeaderBand { PageBreak = PageBreak.BeforeBandExceptFirstEntry }, "[Condominio.Denominazione]", "FormatString('Distinta n. {0} del {1:dd/MM/yyyy}', [NumeroDistinta], [Data])");
            testa.GroupFields.Add(new GroupField("NumeroDistinta", XRColumnSortOrder.None));
            ReportUtils.Riga(this, testa, "[Istituto]", "[Filiale]", "[Iban]");
            // The cash-fund credit replaces the ordinary credited fund shown on the plain slip.
            ReportUtils.Riga(this, testa, "[DescrizioneMovimeno]", "[FondoAccreditoCassa]");
            // Only the cash share of each payment is listed.
            var righe = ReportUtils.Elenco(this, "Righe", "FormatString('{0:dd/MM/yyyy}', [Data])", "[Soggetto]", "[InformazioniPagamento]", "[Fondo]", ReportUtils.Importo("ImportoACassa"));
            // The footer sums the same field as the rows, so the total matches the amounts shown
            // above it.
            ReportUtils.Riga(righe, new ReportFooterBand(), "''", "''", "''", "'Totale'", "FormatString('{0:n2}', sumSum([ImportoACassa]))");
        }
    }
}
