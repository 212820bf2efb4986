using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using TormeRa.Common.Enums;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;

namespace TormeRa.Reporting.Stampe.Subreports
{
    /// <summary>Heading subreport with the condominium's name, address and tax code.</summary>
    public class IntestazioneCondominio : XtraReport
    {
        private readonly XRLabel _testo = new XRLabel { SizeF = new SizeF(650, 40), Multiline = true };

        public IntestazioneCondominio()
        {
            var band = new DetailBand { HeightF = 40 };
            band.Controls.Add(_testo);
            Bands.Add(band);
        }

        public void SetCondominio(Condominio condominio)
        {
            _testo.Text = $"{condominio.Denominazione}\n{condominio.Indirizzo?.CompletoSingolaLinea}\nC.F. {condominio.CodiceFiscale}";
        }
    }

    /// <summary>Office heading with the office logo beside its name and address, on the page format of the report that holds it.</summary>
    public class StudioIntestazioneLogo : XtraReport
    {
        public StudioIntestazioneLogo(StudioAmministratori studio, PaperKind paperKind, bool landscape, Margins margins, TipoReport tipo)
        {
            PaperKind = paperKind;
            Landscape = landscape;
            Margins = margins;
            var band = new DetailBand { HeightF = 60 };
            band.Controls.Add(new XRPictureBox { Image = studio.Logo, SizeF = new SizeF(150, 60), Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage });
            band.Controls.Add(new XRLabel { LocationF = new PointF(160, 0), SizeF = new SizeF(490, 60), Multiline = true, Text = $"{studio.Denominazione}\n{studio.Indirizzo?.CompletoSingolaLinea}" });
            Bands.Add(band);
        }
    }

    /// <summary>Office heading printed as the office's heading image, on the page format of the report that holds it.</summary>
    public class StudioIntestazioneGrafica : XtraReport
    {
        public StudioIntestazioneGrafica(StudioAmministratori studio, PaperKind paperKind, bool landscape, Margins margins)
        {
            PaperKind = paperKind;
            Landscape = landscape;
            Margins = margins;
            var band = new DetailBand { HeightF = 80 };
            band.Controls.Add(new XRPictureBox { Image = studio.IntestazioneGrafica, SizeF = new SizeF(650, 80), Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage });
            Bands.Add(band);
        }
    }
}
