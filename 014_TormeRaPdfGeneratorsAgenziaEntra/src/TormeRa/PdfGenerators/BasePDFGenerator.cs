/*
 * Builds a PDF by drawing text and images at absolute coordinates onto a document held in the
 * instance. CreateDocument must run first: it creates the document, its first page and the regular
 * and bold Courier New fonts that later calls use. AddPage moves drawing to a new page set up the
 * same way. Write methods turn a reference point and alignment into a top-left position through
 * GetPdfRectangle, images are embedded once per key and reused across pages, and Save writes
 * everything to TempFileName.
 */
using BitMiracle.Docotic.Pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TormeRa.PdfGenerators
{
    public class BasePDFGenerator
    {
        #region PROPS

        /// <summary>
        /// Embedded images keyed by file name or caller key, so an image drawn on several pages is
        /// embedded only once; CreateDocument starts a new, empty cache.
        /// </summary>
        private Dictionary<string, PdfImage> _pdfImages;

        public PdfDocument Document { get; set; }
        public float FontSize { get; set; }
        public PdfPage Page { get; set; }
        public PdfFont Font { get; set; }
        public PdfFont BoldFont { get; set; }

        /// <summary>
        /// Output path; if it is blank, CreateDocument picks a new temp .pdf file, while a value
        /// set beforehand is kept.
        /// </summary>
        protected string TempFileName { get; set; }

        /// <summary>
        /// Maps this namespace's alignment enum onto the library's; any unlisted value falls back
        /// to Left.
        /// </summary>
        private BitMiracle.Docotic.Pdf.PdfTextAlign GetLocalAlign(PdfTextAlign align)
        {
            switch(align)
            {
                case PdfTextAlign.Left:
                    return BitMiracle.Docotic.Pdf.PdfTextAlign.Left;
                case PdfTextAlign.Right:
                    return BitMiracle.Docotic.Pdf.PdfTextAlign.Right;
                case PdfTextAlign.Center:
                    return BitMiracle.Docotic.Pdf.PdfTextAlign.Center;
                default:
                    return BitMiracle.Docotic.Pdf.PdfTextAlign.Left;
            }
        }
        #endregion

        public BasePDFGenerator()
        {
            TempFileName = string.Empty;
            _pdfImages = new Dictionary<string, PdfImage>();
        }

        protected string Reverse(string str)
        {
            char[] r = str.ToCharArray();
            Array.Reverse(r);
            return new string(r);
        }

        protected void CreateDocument()
        {
            if(string.IsNullOrWhiteSpace(TempFileName))
            {
                TempFileName = TormeRa.Utils.FileUtils.GetTempFile(".pdf");
            }

            _pdfImages = new Dictionary<string, PdfImage>();
            FontSize = 12;
            Document = new BitMiracle.Docotic.Pdf.PdfDocument();

            PdfTools.SetSaveOptions(Document);

            // A new document already holds one page, which becomes the first drawing target.
            Page = Document.Pages[0];
            Font = Document.AddFont("Courier New");
            BoldFont = Document.AddFont("Courier New", true, false, false, false);

            ConfigurePage(Page);
            
        }

        protected void AddPage()
        {
            Page = Document.AddPage();
            ConfigurePage(Page);
        }

        private void ConfigurePage(BitMiracle.Docotic.Pdf.PdfPage page)
        {
            // Gives every page the same default font and size, so text drawn right after AddPage
            // matches the first page.
            page.Canvas.Font = Font;
            page.Canvas.FontSize = FontSize;
            page.Canvas.Pen.Color = new BitMiracle.Docotic.Pdf.PdfRgbColor(Color.Red.ToArgb());
        }

        protected void Save()
        {
            Document.Save(TempFileName);
        }

        protected void AddBackgroundImage(string imageFileName)
        {
            PdfImage image = null;

            // The file name is the key, so a path seen before reuses its first embedded copy; the
            // image is stretched over the whole page.
            if (_pdfImages.ContainsKey(imageFileName))
            {
                image = _pdfImages[imageFileName];
            }
            else
            {
                image = Document.AddImage(imageFileName);
                _pdfImages.Add(imageFileName, image);
            }

            Page.Canvas.DrawImage(image, 0, 0, Page.Width, Page.Height, 0);
        }

        protected void AddImage(string key, Image image, double x, double y)
        {
            PdfImage pdfImage = null;

            // If the key is already cached, the passed image is ignored, so different images need
            // different keys.
            if (_pdfImages.ContainsKey(key))
            {
                pdfImage = _pdfImages[key];
            }
            else
            {
                ImageConverter imgC = new ImageConverter();
                byte[] imageBytes = (byte[])imgC.ConvertTo(image, typeof(byte[]));
                pdfImage = Document.AddImage(imageBytes);
                _pdfImages.Add(key, pdfImage);
            }

            Page.Canvas.DrawImage(pdfImage, x, y);
        }

        /// <summary>
        /// Turns a reference point into the top-left corner that DrawString takes. y is the bottom
        /// of the text line, so the box starts one text height above it, and x is the left, right
        /// or center edge depending on align. Example: x=200, y=100, width 50, height 10 with Right
        /// gives X=150, Y=90; Center gives X=175. The size is measured with the canvas's current
        /// font and size, so callers set those first.
        /// </summary>
        private PdfRectangle GetPdfRectangle(float x, float y, string text, PdfTextAlign align)
        {
            PdfRectangle r = new PdfRectangle();
            r.Y = y - Page.Canvas.GetTextHeight();
            r.Width = Page.Canvas.GetTextWidth(text);
            r.Height = Page.Canvas.GetTextHeight();

            switch (align)
            {
                case PdfTextAlign.Left:
                    r.X = x;
                    break;
                case PdfTextAlign.Right:
                    r.X = x - r.Width;
                    break;
                case PdfTextAlign.Center:
                    r.X = x - (r.Width / 2);
                    break;
            }
            return r;
        }

        protected void WriteText(float x, float y, string text, bool test = true, bool bold = false)
        {
            WriteText(x, y, text, PdfTextAlign.Left, test, bold);
        }

        /// <summary>
        /// If test is false or the text is blank, nothing is drawn. The bold font applies only to
        /// this string, and the regular font is restored afterwards.
        /// </summary>
        protected void WriteText(float x, float y, string text, PdfTextAlign align, bool test = true, bool bold = false)
        {
            if (!test) return;
            if (string.IsNullOrWhiteSpace(text)) return;

            Page.Canvas.FontSize = FontSize;
            Page.Canvas.Font = bold ? BoldFont : Font;

            PdfRectangle r = GetPdfRectangle(x, y, text, align);

            Page.Canvas.DrawString(r.X, r.Y, text);
            Page.Canvas.Font = Font;
        }

        /// <summary>
        /// Squeezes text to fit maxWidth. Scaling starts at 101, so the first pass measures at 100
        /// percent, then drops one percent per pass until the width is at most maxWidth. Uses the
        /// canvas's current font and puts scaling back to 100 after drawing.
        /// </summary>
        protected void WriteText(float x, float y, string text, PdfTextAlign align, float maxWidth)
        {
            if (string.IsNullOrWhiteSpace(text)) return;

            Page.Canvas.FontSize = FontSize;
            Page.Canvas.TextHorizontalScaling = 101;
            PdfRectangle r;
            do
            {
                Page.Canvas.TextHorizontalScaling -= 1;
                r = GetPdfRectangle(x, y, text, align);
            } while (r.Width > maxWidth);

            Page.Canvas.DrawString(r.X, r.Y, text);
            Page.Canvas.TextHorizontalScaling = 100;
        }

        /// <summary>
        /// Places characters one at a time at fixed steps: character i goes to startX + offsetX*i,
        /// startY + offsetY*i. Example: startX 100 and offsetX 14 put the third character (i=2) at
        /// 128. Each character follows the same bottom-line rule as WriteText.
        /// </summary>
        protected void WriteChar(float startX, float startY, string text, double offsetX, double offsetY = 0, bool test = true, bool bold = false)
        {
            if (!test) return;
            if (string.IsNullOrWhiteSpace(text)) return;

            Page.Canvas.FontSize = FontSize;
            Page.Canvas.Font = bold ? BoldFont : Font;

            for (int i = 0; i < text.Length; i++)
            {
                string currentChar = text[i].ToString();
                PdfRectangle r = GetPdfRectangle(startX + (float)(offsetX * i), startY + (float)(offsetY * i), currentChar, PdfTextAlign.Left);

                Page.Canvas.DrawString(r.X, r.Y, text[i].ToString());
            }
            Page.Canvas.Font = Font;
        }

    }
}
