/*
 * Static helpers that post-process PDF files: merging, page extraction, page counting, bookmarks,
 * stamping a protocol box and re-saving for size. Configure sets the resource folders under the
 * startup path and registers the library license. Each editing operation opens its source file,
 * changes it in memory and saves to a target path with the options from GetSaveOptions. Sources
 * are left unchanged, except in OptimizePdf, which overwrites its input.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.Core.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace TormeRa.PdfGenerators
{
    public class PdfTools
    {
        static ILog Log = LogProvider.GetCurrentClassLogger();

        private static string _appStartupPath = string.Empty;
        private static string _directorySfondi = string.Empty;
        public static string DirectorySfondi => _directorySfondi;
        private static string _directoryModelli = string.Empty;

        /// <summary>
        /// The folders are set before the license check, so they are available even if the check
        /// fails; a bad license is only logged, never thrown.
        /// </summary>
        public static void Configure(string startupPath)
        {
            _appStartupPath = startupPath;
            _directorySfondi = Path.Combine(_appStartupPath, "SFONDI");
            _directoryModelli = Path.Combine(_appStartupPath, "MODELLI_PDF");

            BitMiracle.Docotic.LicenseManager.AddLicenseData("YOUR-DOCOTIC-LICENSE-KEY");
            if(!BitMiracle.Docotic.LicenseManager.HasValidLicense)
            {
                
                Log.Error("Licenza librerie PDF non valida");
                return;
            }

            Log.Info("Licenza librerie PDF OK!");
        }

        public static void OptimizePdf(string fileName)
        {            
            // Saves to a separate temp file and copies it over the original only after the source
            // document is disposed, so the input is not written while still open for reading.
            string tempFile = TormeRa.Utils.FileUtils.GetTempFile(".optimized.pdf");
            using (PdfDocument doc = new PdfDocument(fileName))
            {
                SetSaveOptions(doc);
                doc.Save(tempFile, GetSaveOptions());
            }
            File.Copy(tempFile, fileName, true);
        }

        public static PdfSaveOptions SetSaveOptions(PdfDocument doc)
        {
            if (doc == null) return null;
            PdfSaveOptions saveOption = new PdfSaveOptions();
            saveOption.Compression = PdfCompression.Flate;
            saveOption.UseObjectStreams = true;
            saveOption.RemoveUnusedObjects = true;
            saveOption.OptimizeIndirectObjects = true;
            return saveOption;
        }

        /// <summary>
        /// Flate compression, object streams and removal of unused objects shrink the output; every
        /// save in this class passes these options.
        /// </summary>
        public static PdfSaveOptions GetSaveOptions()
        {            
            PdfSaveOptions saveOption = new PdfSaveOptions();
            saveOption.Compression = PdfCompression.Flate;
            saveOption.UseObjectStreams = true;
            saveOption.RemoveUnusedObjects = true;
            saveOption.OptimizeIndirectObjects = true;
            return saveOption;
        }

        /// <summary>
        /// Any failure to open or read the file gives 0, which MergePdfs treats as an even count.
        /// </summary>
        public static int GetPageCount(string fileName)
        {
            try
            {
                using (PdfDocument doc = new PdfDocument(fileName))
                {
                    return doc.PageCount;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Joins the files in list order into myTempFile, using the first as the base; a null or
        /// empty list writes nothing. With paddingFronteRetro, a blank page follows each part with
        /// an odd page count, so the next part starts on a front side in double-sided printing.
        /// Example: parts of 3 and 2 pages give 3 + 1 blank + 2 = 6 pages; a single 5-page file
        /// becomes 6.
        /// </summary>
        public static void MergePdfs(string myTempFile, List<string> pdfFiles, bool paddingFronteRetro = false)
        {
            if (pdfFiles == null || pdfFiles.Count == 0) return;

            using (PdfDocument doc = new PdfDocument(pdfFiles[0]))
            {

                if (paddingFronteRetro && doc.PageCount % 2 == 1)
                {
                    doc.AddPage();
                }

                for (int i = 1; i < pdfFiles.Count; i++)
                {
                    doc.Append(pdfFiles[i]);
                    // The appended file is opened again to count its pages, so an unreadable file
                    // counts as 0 and is not padded.
                    if (paddingFronteRetro && GetPageCount(pdfFiles[i]) % 2 == 1)
                    {
                        doc.AddPage();
                    }
                }

                SetSaveOptions(doc);
                
                doc.Save(myTempFile,GetSaveOptions());
            }
        }

        /// <summary>
        /// Copies an inclusive range: the count is toPageNumber - fromPageNumber + 1, so 2 to 4
        /// copies three pages starting at the index passed as fromPageNumber.
        /// </summary>
        public static void ExportPages(string sourcePdf, string targetPdf, int fromPageNumber, int toPageNumber)
        {
            using (PdfDocument doc = new PdfDocument(sourcePdf))
            {
                using (PdfDocument newDoc = doc.CopyPages(fromPageNumber, toPageNumber - fromPageNumber + 1))
                {
                    SetSaveOptions(newDoc);                    
                    newDoc.Save(targetPdf, GetSaveOptions());
                }
            }
        }

        /// <summary>
        /// Stamps a white, thin-bordered box near the top-right corner of the first page, holding
        /// an optional studio code, an optional barcode and the text "number/year", then saves to
        /// targetPdf. Returns true on success; any exception is logged and gives false.
        /// </summary>
        public static bool AddBarCodeProtocollo(string sourcePdf, string targetPdf, int annoProtocollo, int numeroProtocollo, System.Drawing.Bitmap bCode, string codiceStudio, bool includeBCode)
        {
            try
            {
                float dimensioneBarCode = 55;
                float x = 10;
                float y = 10 + dimensioneBarCode;
                // Box height is 20, or 70 with the barcode, plus 12 with a studio code or 8
                // without; barcode plus studio code gives 82. Box width is barcode size plus 10,
                // i.e. 65.
                float h = 20;
                if (includeBCode) h += 50;

                float offsetCodiceStudioHeight = 0;

                if(!string.IsNullOrWhiteSpace(codiceStudio))
                {
                    offsetCodiceStudioHeight = 12;
                }
                else
                {
                    offsetCodiceStudioHeight = 8;
                }

                using (PdfDocument doc = new PdfDocument(sourcePdf))
                {
                    SetSaveOptions(doc);

                    PdfFont font = doc.AddFont(PdfBuiltInFont.Helvetica);
                    PdfPage page = doc.Pages[0];
                    page.Canvas.Font = font;

                    // For quarter-turn rotations the visible width and height are swapped, so the
                    // corner is worked out on the page as viewed.
                    PdfSize pageSize = new PdfSize(page.Width, page.Height);
                    if (page.Rotation == PdfRotation.Clockwise90 || page.Rotation == PdfRotation.Clockwise270)
                    {
                        pageSize = new PdfSize(page.Height, page.Width);
                    }

                    PdfSize margins = new PdfSize(x, x);
                    PdfSize textSize = new PdfSize(65, 10);
                    // On an unrotated page 595 wide, the box's top-left lands at X = 595 - 10 - 65
                    // = 520, Y = 10.
                    PdfPoint rectTopLeft = new PdfPoint(pageSize.Width - margins.Width - textSize.Width, margins.Height);

                    PdfCanvas canvas = page.Canvas;
                    // SaveState here and RestoreState after drawing stop the transform, colors and
                    // pen width from affecting later drawing on the page.
                    canvas.SaveState();

                    // Moves the origin to where the visual top-left corner falls in unrotated page
                    // coordinates; the rotation below then turns the axes by the page rotation
                    // times 90 degrees, so the box looks upright when viewed.
                    switch (page.Rotation)
                    {
                        case PdfRotation.None:
                            canvas.TranslateTransform(rectTopLeft.X, rectTopLeft.Y);
                            break;
                        case PdfRotation.Clockwise90:
                            canvas.TranslateTransform(rectTopLeft.Y, page.Height - rectTopLeft.X);
                            break;
                        case PdfRotation.Clockwise180:
                            canvas.TranslateTransform(page.Width - rectTopLeft.X, page.Height - rectTopLeft.Y);
                            break;
                        case PdfRotation.Clockwise270:
                            canvas.TranslateTransform(page.Width - rectTopLeft.Y, rectTopLeft.X);
                            break;
                    }

                    canvas.RotateTransform((int)page.Rotation * 90);

                    PdfRectangle rect =
                        new PdfRectangle(0, 0, dimensioneBarCode+10, h + offsetCodiceStudioHeight);

                    // paint the rectangle background with white color
                    canvas.Brush.Color = new PdfRgbColor(Color.White.ToArgb());
                    // draw the rectangle border with black color
                    canvas.Pen.Color = new PdfRgbColor(Color.Black.ToArgb());
                    canvas.Pen.Width = 0.2;
                    canvas.DrawRectangle(rect, PdfDrawMode.FillAndStroke);

                    canvas.Brush.Color = new PdfRgbColor(Color.Black.ToArgb());

                    // Number position when there is no barcode; a studio code pushes it down to y
                    // 15, and a barcode moves it below the image.
                    PdfRectangle rPageNumber = new PdfRectangle(5, 10, dimensioneBarCode, 12);
                    if (!string.IsNullOrWhiteSpace(codiceStudio))
                    {                        
                        page.Canvas.FontSize = 6;                        
                        PdfTextDrawingOptions txtStudio = new PdfTextDrawingOptions(new PdfRectangle(5,5,dimensioneBarCode,12));
                        txtStudio.HorizontalAlignment = BitMiracle.Docotic.Pdf.PdfTextAlign.Center;
                        txtStudio.VerticalAlignment = PdfVerticalAlign.Center;
                        txtStudio.LineHeight = 12;                        
                        canvas.DrawText(codiceStudio, txtStudio);
                        rPageNumber = new PdfRectangle(5, 15, dimensioneBarCode, 12);                        
                    }

                    if(includeBCode)
                    {
                        ImageConverter imgC = new ImageConverter();
                        byte[] imageBytes = (byte[])imgC.ConvertTo(bCode, typeof(byte[]));
                        PdfImage image = doc.AddImage(imageBytes);
                        // The 55 by 55 barcode sits below the studio-code band, and the number
                        // goes under it at y = 5 + 55 + offset, e.g. 72 with a studio code.
                        canvas.DrawImage(image, 5, 5+offsetCodiceStudioHeight, dimensioneBarCode, dimensioneBarCode, 0);
                        rPageNumber = new PdfRectangle(5, 5+dimensioneBarCode+offsetCodiceStudioHeight, dimensioneBarCode, 12);                        
                    }

                    page.Canvas.FontSize = 8;

                    PdfTextDrawingOptions txt = new PdfTextDrawingOptions(rPageNumber);
                    txt.HorizontalAlignment = BitMiracle.Docotic.Pdf.PdfTextAlign.Center;
                    txt.VerticalAlignment = PdfVerticalAlign.Center;
                    txt.LineHeight = 12;

                    canvas.DrawText($"{numeroProtocollo}/{annoProtocollo}", txt);

                    canvas.RestoreState();
                    doc.Save(targetPdf, GetSaveOptions());

                    return true;
                }
            }
            catch(Exception ex)
            {
                Log.ErrorException("AddBarCodeProtocollo", ex);
                return false;
            }
        }

        /// <summary>
        /// Adds one top-level outline entry for each pageList item, all with the same text and
        /// pointing at the page value as given; a null list throws.
        /// </summary>
        public static void AddBookmarks(string sourcePdf, string targetPdf, string bookmarkText, List<int> pageList)
        {
            using (PdfDocument doc = new PdfDocument(sourcePdf))
            {
                PdfOutlineItem rootItem = doc.OutlineRoot;
                foreach(int page in pageList)
                {
                    rootItem.AddChild(bookmarkText, page);
                }
                SetSaveOptions(doc);
                doc.Save(targetPdf, GetSaveOptions());
            }

        }
    }
}
