// Stand-in for DevExpress reporting and documents: laid-out page content (boxes, text lines, lines, images in points)
// shared by reports and RichEdit documents, its text measuring, and its output to PDF (PDFsharp) and to the screen (GDI+).
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DevExpress.Docs.Native
{
    internal abstract class PageItem { public RectangleF Rect; }

    internal sealed class BoxItem : PageItem { public Color Back = Color.Transparent, BorderColor = Color.Black; public BorderSide Borders; public float BorderWidth = 1; }

    internal sealed class LineItem : PageItem { public PointF A, B; public float Width = 1; public Color Color = Color.Black; }

    internal sealed class ImageItem : PageItem { public byte[] Png; }

    internal sealed class TextItem : PageItem
    {
        public List<string> Lines = new List<string>();
        public FontSpec Font = new FontSpec();
        public Color Color = Color.Black;
        public int HAlign, VAlign; // 0 left/top, 1 center/middle, 2 right/bottom
        /// <summary>Page-number text ({0} page, {1} pages) filled in when the pages are final.</summary>
        public string PageFormat;
        public string Text => string.Join("\n", Lines);
    }

    internal static class Measure
    {
        private static XGraphics _g;
        private static XGraphics G => _g ?? (_g = XGraphics.CreateMeasureContext(new XSize(5000, 5000), XGraphicsUnit.Point, XPageDirection.Downwards));

        public static double Width(string s, FontSpec f) { lock (G) return string.IsNullOrEmpty(s) ? 0 : G.MeasureString(s, f.ToXFont()).Width; }
        public static double LineHeight(FontSpec f) { lock (G) return f.ToXFont().GetHeight(); }

        /// <summary>Breaks the text at newlines and, with wrap, at spaces so each line fits the width.</summary>
        public static List<string> Wrap(string text, FontSpec f, double width, bool wrap)
        {
            var lines = new List<string>();
            foreach (string para in (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n').Replace("\t", "    ").Split('\n'))
            {
                if (!wrap || Width(para, f) <= width) { lines.Add(para); continue; }
                string line = "";
                foreach (string word in para.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Width(candidate, f) > width) { lines.Add(line); line = word; }
                    else line = candidate;
                    while (Width(line, f) > width && line.Length > 1)
                    {
                        int n = line.Length - 1;
                        while (n > 1 && Width(line.Substring(0, n), f) > width) n--;
                        lines.Add(line.Substring(0, n)); line = line.Substring(n);
                    }
                }
                lines.Add(line);
            }
            return lines;
        }
    }

    internal static class PdfOut
    {
        public static void Write(IEnumerable<Page> pages, Stream stream, PdfExportOptions options)
        {
            var doc = new PdfDocument();
            doc.Options.CompressContentStreams = options?.Compressed ?? true;
            foreach (Page page in pages)
            {
                PdfPage p = doc.AddPage();
                p.Width = XUnit.FromPoint(page.WidthPt);
                p.Height = XUnit.FromPoint(page.HeightPt);
                using (XGraphics g = XGraphics.FromPdfPage(p)) Draw(g, page);
            }
            if (doc.PageCount == 0) doc.AddPage();
            doc.Save(stream, false);
        }

        public static void Write(IEnumerable<Page> pages, string path, PdfExportOptions options)
        {
            using (var fs = new FileStream(path, FileMode.Create)) Write(pages, fs, options);
        }

        private static XColor X(Color c) => XColor.FromArgb(c.A, c.R, c.G, c.B);

        private static void Draw(XGraphics g, Page page)
        {
            foreach (PageItem item in page.Items)
            {
                RectangleF r = item.Rect;
                switch (item)
                {
                    case BoxItem b:
                        if (b.Back.A > 0) g.DrawRectangle(new XSolidBrush(X(b.Back)), r.X, r.Y, r.Width, r.Height);
                        var pen = new XPen(X(b.BorderColor), b.BorderWidth * 0.75);
                        if ((b.Borders & BorderSide.Top) != 0) g.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                        if ((b.Borders & BorderSide.Bottom) != 0) g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                        if ((b.Borders & BorderSide.Left) != 0) g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                        if ((b.Borders & BorderSide.Right) != 0) g.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
                        break;
                    case LineItem l:
                        g.DrawLine(new XPen(X(l.Color), l.Width * 0.75), l.A.X, l.A.Y, l.B.X, l.B.Y);
                        break;
                    case ImageItem im:
                        using (var ms = new MemoryStream(im.Png)) using (XImage x = XImage.FromStream(ms)) g.DrawImage(x, r.X, r.Y, r.Width, r.Height);
                        break;
                    case TextItem t:
                        XFont font = t.Font.ToXFont();
                        double lh = font.GetHeight();
                        double y = r.Y + (t.VAlign == 0 ? 0 : (r.Height - lh * t.Lines.Count) / (t.VAlign == 1 ? 2 : 1));
                        var brush = new XSolidBrush(X(t.Color));
                        foreach (string line in t.Lines)
                        {
                            double w = g.MeasureString(line, font).Width;
                            double x = r.X + (t.HAlign == 0 ? 0 : (r.Width - w) / (t.HAlign == 1 ? 2 : 1));
                            if (line.Length > 0) g.DrawString(line, font, brush, x, y, XStringFormats.TopLeft);
                            y += lh;
                        }
                        break;
                }
            }
        }
    }

    internal static class GdiOut
    {
        /// <summary>Draws the page at the given scale (pixels per point), its top left at the origin.</summary>
        public static void Draw(Graphics g, Page page, float scale)
        {
            g.FillRectangle(Brushes.White, 0, 0, page.WidthPt * scale, page.HeightPt * scale);
            RectangleF S(RectangleF r) => new RectangleF(r.X * scale, r.Y * scale, r.Width * scale, r.Height * scale);
            foreach (PageItem item in page.Items)
            {
                RectangleF r = S(item.Rect);
                switch (item)
                {
                    case BoxItem b:
                        if (b.Back.A > 0) using (var br = new SolidBrush(b.Back)) g.FillRectangle(br, r);
                        using (var pen = new Pen(b.BorderColor, b.BorderWidth))
                        {
                            if ((b.Borders & BorderSide.Top) != 0) g.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                            if ((b.Borders & BorderSide.Bottom) != 0) g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                            if ((b.Borders & BorderSide.Left) != 0) g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                            if ((b.Borders & BorderSide.Right) != 0) g.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
                        }
                        break;
                    case LineItem l:
                        using (var pen = new Pen(l.Color, l.Width)) g.DrawLine(pen, l.A.X * scale, l.A.Y * scale, l.B.X * scale, l.B.Y * scale);
                        break;
                    case ImageItem im:
                        using (var ms = new MemoryStream(im.Png)) using (var bmp = Image.FromStream(ms)) g.DrawImage(bmp, r);
                        break;
                    case TextItem t:
                        var style = (t.Font.Bold ? FontStyle.Bold : 0) | (t.Font.Italic ? FontStyle.Italic : 0) | (t.Font.Underline ? FontStyle.Underline : 0);
                        using (var font = new Font(t.Font.Family, (float)t.Font.Size * scale, style, GraphicsUnit.Pixel))
                        using (var br = new SolidBrush(t.Color))
                        {
                            var fmt = new StringFormat { Alignment = (StringAlignment)t.HAlign, LineAlignment = (StringAlignment)t.VAlign };
                            g.DrawString(t.Text, font, br, r, fmt);
                        }
                        break;
                }
            }
        }
    }
}
