/*
 * Lazily builds one shared PDF export options object with medium JPEG image quality on the first
 * read, then returns that same instance on every later read, so any change a caller makes to it is
 * seen by all later readers.
 */
using DevExpress.XtraPrinting;

namespace TormeRa.Reporting.Options
{
    public static class ExportOptions
    {
        private static PdfExportOptions _pdfExportOptions;

        public static PdfExportOptions PdfExportOptions
        {
            get
            {
                if (_pdfExportOptions == null)
                {
                    _pdfExportOptions = new PdfExportOptions();
                    _pdfExportOptions.ImageQuality = PdfJpegImageQuality.Medium;
                }
                return _pdfExportOptions;
            }
        }
    }
}
