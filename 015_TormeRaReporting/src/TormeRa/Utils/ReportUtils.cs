using System.Drawing;
using DevExpress.XtraReports.UI;
using TormeRa.Model.Condomini;

namespace TormeRa.Utils
{
    /// <summary>
    /// Shared pieces of the suite's reports: the footer line and the plain layout the code-built
    /// reports use (a title, then rows of labels bound to the fields of their data).
    /// </summary>
    public static class ReportUtils
    {
        private const float Larghezza = 650, Altezza = 20;

        /// <summary>Footer line naming the condominium and its tax code.</summary>
        public static string GetInfoPiePagina(Condominio condominio)
        {
            if (condominio == null) return string.Empty;
            return string.IsNullOrEmpty(condominio.CodiceFiscale) ? condominio.Denominazione : $"{condominio.Denominazione} - C.F. {condominio.CodiceFiscale}";
        }

        /// <summary>Adds a report header with the title in bold; returns it for further rows.</summary>
        public static ReportHeaderBand Titolo(XtraReportBase report, string titolo)
        {
            var band = new ReportHeaderBand { HeightF = Altezza + 10 };
            band.Controls.Add(new XRLabel { Text = titolo ?? string.Empty, Font = new Font("Arial", 12f, FontStyle.Bold), SizeF = new SizeF(Larghezza, Altezza + 5) });
            report.Bands.Add(band);
            return band;
        }

        /// <summary>
        /// Adds one row of labels to the band (created and added to the report when not there yet),
        /// each bound to a report expression ("[Campo]", "'testo'", "FormatString('{0:n2}', [Importo])").
        /// </summary>
        public static T Riga<T>(XtraReportBase report, T band, params string[] espressioni) where T : Band
        {
            if (!report.Bands.Contains(band)) { band.HeightF = 0; report.Bands.Add(band); }
            float top = band.HeightF, w = Larghezza / espressioni.Length;
            for (int i = 0; i < espressioni.Length; i++)
            {
                var label = new XRLabel { LocationF = new PointF(i * w, top), SizeF = new SizeF(w, Altezza), CanGrow = true };
                label.ExpressionBindings.Add(new ExpressionBinding("Text", espressioni[i]));
                band.Controls.Add(label);
            }
            band.HeightF = top + Altezza;
            return band;
        }

        /// <summary>Adds a detail report over the member list of the current row, one row of labels per item.</summary>
        public static DetailReportBand Elenco(XtraReportBase report, string dataMember, params string[] espressioni)
        {
            var elenco = new DetailReportBand { DataMember = dataMember, Level = report.Bands.Count };
            Riga(elenco, new DetailBand(), espressioni);
            report.Bands.Add(elenco);
            return elenco;
        }

        /// <summary>A label placed in the band, bound to the expression when one is given, else showing the text.</summary>
        public static XRLabel Etichetta(XRControl band, float x, float y, float w, string espressione = null, string testo = null)
        {
            var label = new XRLabel { LocationF = new PointF(x, y), SizeF = new SizeF(w, Altezza), Text = testo ?? string.Empty };
            if (espressione != null) label.ExpressionBindings.Add(new ExpressionBinding("Text", espressione));
            band.Controls.Add(label);
            if (band.HeightF < y + Altezza) band.HeightF = y + Altezza;
            return label;
        }

        /// <summary>Orders the rows of the (detail) report by the field, through an empty group header.</summary>
        public static void Ordina(XtraReportBase report, string campo)
        {
            var gruppo = new GroupHeaderBand { HeightF = 0 };
            gruppo.GroupFields.Add(new GroupField(campo));
            report.Bands.Add(gruppo);
        }

        /// <summary>A fixed text as a report expression ('testo', quotes doubled).</summary>
        public static string Testo(string testo) => "'" + (testo ?? string.Empty).Replace("'", "''") + "'";

        /// <summary>"FormatString('{0:n2}', [campo])": the amount format used by every column of money.</summary>
        public static string Importo(string campo) => $"FormatString('{{0:n2}}', [{campo}])";
    }
}
