// Stand-in for BitMiracle Docotic.Pdf over PDFsharp 6: a page, its size, rotation and canvas.
using PdfSharp.Drawing;
using Sharp = PdfSharp.Pdf;

namespace BitMiracle.Docotic.Pdf
{
    public sealed class PdfPage
    {
        internal PdfPage(Sharp.PdfPage page)
        {
            Page = page;
            Canvas = new PdfCanvas(this);
        }

        /// <summary>Repointed when the document is read back after a save.</summary>
        internal Sharp.PdfPage Page { get; set; }

        public PdfCanvas Canvas { get; }

        /// <summary>Width of the media box, not turned by Rotation.</summary>
        public double Width => Page.MediaBox.Width;

        /// <summary>Height of the media box, not turned by Rotation.</summary>
        public double Height => Page.MediaBox.Height;

        public PdfRotation Rotation => (PdfRotation)((Page.Rotate % 360 + 360) % 360 / 90);

        /// <summary>Setting the other orientation swaps the media box's width and height.</summary>
        public PdfPaperOrientation Orientation
        {
            get => Width > Height ? PdfPaperOrientation.Landscape : PdfPaperOrientation.Portrait;
            set
            {
                if (value == Orientation) return;
                Sharp.PdfRectangle box = Page.MediaBox;
                Page.MediaBox = new Sharp.PdfRectangle(new XRect(box.X1, box.Y1, box.Height, box.Width));
            }
        }
    }

    public enum PdfRotation
    {
        None,
        Clockwise90,
        Clockwise180,
        Clockwise270
    }

    public enum PdfPaperOrientation
    {
        Portrait,
        Landscape
    }
}
