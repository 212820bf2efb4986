// Stand-in for BitMiracle Docotic.Pdf over PDFsharp 6: a page canvas drawing through XGraphics,
// origin at the page's top-left corner, y growing downwards, sizes in points.
using System.Collections.Generic;
using PdfSharp.Drawing;

namespace BitMiracle.Docotic.Pdf
{
    public sealed class PdfCanvas
    {
        private readonly PdfPage _page;
        private readonly Stack<XGraphicsState> _states = new Stack<XGraphicsState>();
        private XGraphics _graphics;

        internal PdfCanvas(PdfPage page) => _page = page;

        /// <summary>Helvetica when none is set.</summary>
        public PdfFont Font { get; set; }
        public double FontSize { get; set; } = 12;
        /// <summary>Percent of the normal glyph width.</summary>
        public double TextHorizontalScaling { get; set; } = 100;
        public PdfPen Pen { get; } = new PdfPen();
        public PdfBrush Brush { get; } = new PdfBrush();

        private XGraphics Graphics => _graphics ?? (_graphics = XGraphics.FromPdfPage(_page.Page, XGraphicsPdfPageOptions.Append));

        private XFont CurrentFont => (Font ?? new PdfFont(PdfBuiltInFont.Helvetica.ToString())).ToXFont(FontSize);

        /// <summary>Writes what was drawn into the page; later drawing starts a new graphics state.</summary>
        internal void Close()
        {
            _graphics?.Dispose();
            _graphics = null;
            _states.Clear();
        }

        /// <summary>Width of the text with the current font, size and horizontal scaling.</summary>
        public double GetTextWidth(string text) => Graphics.MeasureString(text, CurrentFont).Width * TextHorizontalScaling / 100;

        /// <summary>Line height of the current font at the current size.</summary>
        public double GetTextHeight() => CurrentFont.GetHeight();

        /// <summary>Draws the text with its top-left corner at (x, y).</summary>
        public void DrawString(double x, double y, string text)
        {
            XGraphics g = Graphics;
            XGraphicsState state = g.Save();
            if (TextHorizontalScaling != 100) g.ScaleAtTransform(TextHorizontalScaling / 100, 1, x, y);
            g.DrawString(text, CurrentFont, Brush.ToXBrush(), x, y, XStringFormats.TopLeft);
            g.Restore(state);
        }

        /// <summary>Draws the text aligned inside options.Bounds.</summary>
        public void DrawText(string text, PdfTextDrawingOptions options)
        {
            PdfRectangle r = options.Bounds;
            var format = new XStringFormat
            {
                Alignment = options.HorizontalAlignment == PdfTextAlign.Center ? XStringAlignment.Center
                    : options.HorizontalAlignment == PdfTextAlign.Right ? XStringAlignment.Far : XStringAlignment.Near,
                LineAlignment = options.VerticalAlignment == PdfVerticalAlign.Center ? XLineAlignment.Center
                    : options.VerticalAlignment == PdfVerticalAlign.Bottom ? XLineAlignment.Far : XLineAlignment.Near,
            };
            Graphics.DrawString(text, CurrentFont, Brush.ToXBrush(), new XRect(r.X, r.Y, r.Width, r.Height), format);
        }

        /// <summary>Draws the image at its own size with its top-left corner at (x, y).</summary>
        public void DrawImage(PdfImage image, double x, double y) => Graphics.DrawImage(image.Image, x, y);

        /// <summary>Draws the image into the box, turned by angle degrees around its top-left corner.</summary>
        public void DrawImage(PdfImage image, double x, double y, double width, double height, double angle)
        {
            XGraphics g = Graphics;
            XGraphicsState state = g.Save();
            g.RotateAtTransform(angle, new XPoint(x, y));
            g.DrawImage(image.Image, x, y, width, height);
            g.Restore(state);
        }

        public void DrawRectangle(PdfRectangle rectangle, PdfDrawMode mode)
        {
            var rect = new XRect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            XPen pen = mode == PdfDrawMode.Fill ? null : new XPen(Pen.Color.ToXColor(), Pen.Width);
            XBrush brush = mode == PdfDrawMode.Stroke ? null : Brush.ToXBrush();
            Graphics.DrawRectangle(pen, brush, rect);
        }

        public void SaveState() => _states.Push(Graphics.Save());

        public void RestoreState() => Graphics.Restore(_states.Pop());

        public void TranslateTransform(double offsetX, double offsetY) => Graphics.TranslateTransform(offsetX, offsetY);

        /// <summary>Turns the coordinate system counter-clockwise by angle degrees.</summary>
        public void RotateTransform(double angle) => Graphics.RotateTransform(-angle);
    }

    public sealed class PdfPen
    {
        public PdfRgbColor Color { get; set; } = new PdfRgbColor(0);
        public double Width { get; set; } = 1;
    }

    public sealed class PdfBrush
    {
        public PdfRgbColor Color { get; set; } = new PdfRgbColor(0);

        internal XBrush ToXBrush() => new XSolidBrush(Color.ToXColor());
    }

    public sealed class PdfRgbColor
    {
        private readonly int _rgb;

        /// <summary>The low 24 bits are red, green and blue (an ARGB value's alpha is ignored).</summary>
        public PdfRgbColor(int rgb) => _rgb = rgb & 0xFFFFFF;

        internal XColor ToXColor() => XColor.FromArgb((_rgb >> 16) & 0xFF, (_rgb >> 8) & 0xFF, _rgb & 0xFF);
    }

    public enum PdfDrawMode
    {
        Fill,
        Stroke,
        FillAndStroke
    }

    public enum PdfTextAlign
    {
        Left,
        Center,
        Right
    }

    public enum PdfVerticalAlign
    {
        Top,
        Center,
        Bottom
    }

    public sealed class PdfTextDrawingOptions
    {
        public PdfTextDrawingOptions(PdfRectangle bounds) => Bounds = bounds;

        public PdfRectangle Bounds { get; }
        public PdfTextAlign HorizontalAlignment { get; set; }
        public PdfVerticalAlign VerticalAlignment { get; set; }
        /// <summary>Kept for callers; text is drawn as one line.</summary>
        public double LineHeight { get; set; }
    }
}
