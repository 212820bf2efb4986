/*
 * Two report classes turn RTF text into printable sections. RtfInjectReport labels its title with
 * the management description of the final statement, shows the RTF in a 650-wide detail band and
 * adds a page-number footer when configured. RtfCoverInjectReport puts header, body and footer RTF
 * into the matching bands, each built by Parte.
 */
using DevExpress.XtraReports.UI;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.BaseReports
{
    /// <summary>A section of the final-statement print made of an RTF text (notes, payment list) under its title.</summary>
    public class RtfInjectReport : SuiteReport
    {
        public RtfInjectReport(string rtf, Consuntivo consuntivo, GenericPrintConfig config)
        {
            ReportUtils.Etichetta(ReportUtils.Titolo(this, config.Titolo), 0, 25, 650, testo: consuntivo.Gestione.Descrizione);
            var corpo = new DetailBand { HeightF = 30 };
            corpo.Controls.Add(new XRRichText { Rtf = rtf, SizeF = new System.Drawing.SizeF(650, 30) });
            Bands.Add(corpo);
            // The footer exists only when page numbering is on, and shows the page info
            // right-aligned across the same 650 width as the body.
            if (config.NumerazionePagine)
            {
                var piede = new PageFooterBand { HeightF = 20 };
                piede.Controls.Add(new XRPageInfo { SizeF = new System.Drawing.SizeF(650, 20), TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight });
                Bands.Add(piede);
            }
        }
    }

    /// <summary>A cover page made of the RTF body, page header and page footer of a generated document.</summary>
    public class RtfCoverInjectReport : SuiteReport
    {
        public RtfCoverInjectReport(string body, string header, string footer, GenericPrintConfig config)
        {
            Bands.Add(Parte(new PageHeaderBand(), header));
            Bands.Add(Parte(new DetailBand(), body));
            Bands.Add(Parte(new PageFooterBand(), footer));
        }

        private static Band Parte(Band band, string rtf)
        {
            // A null or empty RTF leaves the band at zero height with no control, so a missing
            // header or footer takes no space on the page.
            band.HeightF = string.IsNullOrEmpty(rtf) ? 0 : 30;
            if (!string.IsNullOrEmpty(rtf)) band.Controls.Add(new XRRichText { Rtf = rtf, SizeF = new System.Drawing.SizeF(650, 30) });
            return band;
        }
    }
}
