/*
 * Builds the collection slip report in code from a list of slip records. A group header keyed on
 * NumeroDistinta starts each slip on a new page, except the first. It shows the condominium, slip
 * number and date, bank details, movement description and credited fund. The Righe list under it
 * shows each payment, with a footer that sums Importo.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Utils;
using System.Collections.Generic;
using TormeRa.Reporting.Stampe.BaseReports;

namespace TormeRa.Reporting.Stampe.GestioneIncassi
{
    /// <summary>Collection slips: heading of each slip (condominium, bank, fund) and its payments with their total.</summary>
    public class DistintaGestioneIncassi : SuiteReport
    {
        public DistintaGestioneIncassi(List<DistintaGestioneIncassiDS> distinte, DistitnaGestioneIncassiPrintConfig config)
        {
            DataSource = distinte;
            ReportUtils.Titolo(this, config.Titolo);
            // The page break comes before each group except the first, so the report never opens
            // with a blank page.
            var testa = ReportUtils.Riga(this, new GroupHeaderBand { PageBreak = PageBreak.BeforeBandExceptFirstEntry }, "[Condominio.Denominazione]", "FormatString('Distinta n. {0} del {1:dd/MM/yyyy}', [NumeroDistinta], [Data])");
            // XRColumnSortOrder.None keeps slips in data-source order while still grouping rows
            // that share a number.
            testa.GroupFields.Add(new GroupField("NumeroDistinta", XRColumnSortOrder.None));
            ReportUtils.Riga(this, testa, "[Istituto]", "[Filiale]", "[Iban]");
            ReportUtils.Riga(this, testa, "[DescrizioneMovimeno]", "[FondoAccredito]");
            var righe = ReportUtils.Elenco(this, "Righe", "FormatString('{0:dd/MM/yyyy}', [Data])", "[Soggetto]", "[InformazioniPagamento]", "[Fondo]", ReportUtils.Importo("Importo"));
            // The three empty columns line up the "Totale" caption under the payment columns,
            // before the sum.
            ReportUtils.Riga(righe, new ReportFooterBand(), "''", "''", "''", "'Totale'", "FormatString('{0:n2}', sumSum([Importo]))");
        }
    }
}
