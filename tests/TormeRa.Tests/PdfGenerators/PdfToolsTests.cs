/*
 * Runs PdfTools end to end on blank PDFs written with PDFsharp into a per-instance temporary
 * folder, which the constructor creates and Dispose deletes recursively. One test chains merge,
 * page export, bookmarks, protocol stamp and optimisation, each step reading the previous step's
 * output. Results are checked through page counts, outlines and text decoded by PdfText. The other
 * test checks that a missing file gives zero pages and a false stamp result rather than an
 * exception.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PdfSharp.Pdf.IO;
using TormeRa.PdfGenerators;
using Sharp = PdfSharp.Pdf;

namespace TormeRa.Tests.PdfGenerators
{
    public class PdfToolsTests : IDisposable
    {
        /// <summary>
        /// The Guid keeps each test class instance in its own folder, so tests never share or
        /// delete each other's files.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "pdftools-" + Guid.NewGuid().ToString("N"));

        public PdfToolsTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        string Blank(string name, int pages, int rotate = 0)
        {
            string file = Path.Combine(_dir, name);
            using (var doc = new Sharp.PdfDocument())
            {
                // Rotate is in degrees and is set on every page; page size stays at PDFsharp's
                // default.
                for (int i = 0; i < pages; i++) doc.AddPage().Rotate = rotate;
                doc.Save(file);
            }
            return file;
        }

        [Fact]
        public void PG7_MergeExportBookmarksAndProtocolStamp()
        {
            string three = Blank("three.pdf", 3), four = Blank("four.pdf", 4), merged = Path.Combine(_dir, "merged.pdf");

            // Duplex padding: the 3-page part gets a blank back page, so 3 + 4 gives 4 + 4.
            PdfTools.MergePdfs(merged, new List<string> { three, four }, true);
            Assert.Equal(8, PdfTools.GetPageCount(merged));
            // Without the padding flag the parts are simply appended: 3 + 4 = 7.
            PdfTools.MergePdfs(merged, new List<string> { three, four });
            Assert.Equal(7, PdfTools.GetPageCount(merged));

            string part = Path.Combine(_dir, "part.pdf");
            // Pages 2 to 4 of the seven-page merge yield a three-page file.
            PdfTools.ExportPages(merged, part, 2, 4);
            Assert.Equal(3, PdfTools.GetPageCount(part));

            string marked = Path.Combine(_dir, "marked.pdf");
            // Bookmarks on pages 0 and 2 give two outline entries; index 1 is the second one.
            PdfTools.AddBookmarks(part, marked, "Avviso", new List<int> { 0, 2 });
            using (Sharp.PdfDocument doc = PdfReader.Open(marked, PdfDocumentOpenMode.Import))
            {
                Assert.Equal(2, doc.Outlines.Count);
                Assert.Equal("Avviso", doc.Outlines[1].Title);
            }

            string stamped = Path.Combine(_dir, "stamped.pdf");
            using (var barcode = new Bitmap(20, 20))
            {
                Assert.True(PdfTools.AddBarCodeProtocollo(marked, stamped, 2024, 17, barcode, "ST01", true));
            }
            List<string> pages = PdfText.Pages(stamped);
            Assert.Equal(3, pages.Count);
            Assert.Contains("ST01", pages[0]);
            // The stamp's number reads as number/year; it appears on the first page and, as the
            // next check shows, not on the second.
            Assert.Contains("17/2024", pages[0]);
            Assert.DoesNotContain("17/2024", pages[1]);

            // A page shown turned a quarter turn (A4 media box 595 x 842): the stamp still lands on the page.
            string landscape = Blank("landscape.pdf", 1, 90), landscapeStamped = Path.Combine(_dir, "landscape-stamped.pdf");
            using (var barcode = new Bitmap(20, 20))
            {
                Assert.True(PdfTools.AddBarCodeProtocollo(landscape, landscapeStamped, 2024, 18, barcode, "ST01", true));
            }
            // Placed reports unrotated media-box coordinates, so the range checks hold whatever
            // the page's rotation. Single also requires the number to be drawn exactly once, as
            // one show-text string.
            var numero = PdfText.Placed(landscapeStamped, 0).Single(s => s.Text == "18/2024").Start;
            Assert.InRange(numero.X, 0, 595);
            Assert.InRange(numero.Y, 0, 842);

            // OptimizePdf rewrites the file in place; the page count must survive it.
            PdfTools.OptimizePdf(stamped);
            Assert.Equal(3, PdfTools.GetPageCount(stamped));
        }

        [Fact]
        public void PdfTools_UnreadableFileCountsNoPagesAndStampFailsQuietly()
        {
            string missing = Path.Combine(_dir, "missing.pdf");
            Assert.Equal(0, PdfTools.GetPageCount(missing));
            Assert.False(PdfTools.AddBarCodeProtocollo(missing, Path.Combine(_dir, "out.pdf"), 2024, 1, null, null, false));
        }
    }
}
