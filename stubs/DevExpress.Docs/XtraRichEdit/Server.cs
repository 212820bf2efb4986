// Stand-in for DevExpress.XtraRichEdit.RichEditDocumentServer: loads and saves a document's text as RTF, DOCX
// (DocumentFormat.OpenXml) or plain text, and exports it to PDF (PDFsharp) page by page with its headers and footers.
using System.IO;
using System.Text;
using DevExpress.Docs.RichText;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    /// <summary>
    /// Loads and saves one shared Document: loading clears it first and then fills it from DOCX,
    /// RTF or plain text, while saving and PDF export read from it. Unlike DevExpress, whose
    /// DocumentFormat has many more members, only these four formats exist here.
    /// </summary>
    public enum DocumentFormat { Undefined, PlainText, Rtf, OpenXml }

    public class RichEditDocumentServer : IDisposable
    {
        public Document Document { get; } = new Document();

        public string Text { get => Document.Text; set => Document.Text = value; }
        public string RtfText { get => Document.RtfText; set => Document.RtfText = value; }

        /// <summary>
        /// BeginUpdate and EndUpdate do nothing in this stub, whereas DevExpress suspends and
        /// resumes document updates between them.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }

        public void LoadDocument(string fileName, DocumentFormat format)
        {
            using (var fs = File.OpenRead(fileName)) LoadDocument(fs, format);
        }

        public void LoadDocument(Stream stream, DocumentFormat format)
        {
            Document.Clear();
            switch (format)
            {
                case DocumentFormat.OpenXml: Docx.Read(stream, Document); break;
                case DocumentFormat.Rtf: Rtf.Read(Rtf.Decode(ReadAll(stream)), Document); break;
                case DocumentFormat.PlainText: Document.Text = new StreamReader(stream).ReadToEnd(); break;
                default: throw new NotSupportedException($"Document format {format} is not supported by the RichEdit stand-in.");
            }
        }

        public void SaveDocument(string fileName, DocumentFormat format)
        {
            using (var fs = new FileStream(fileName, FileMode.Create)) SaveDocument(fs, format);
        }

        public void SaveDocument(Stream stream, DocumentFormat format)
        {
            switch (format)
            {
                case DocumentFormat.OpenXml: Docx.Write(Document, stream); break;
                case DocumentFormat.Rtf: Write(stream, Encoding.ASCII.GetBytes(Document.RtfText)); break;
                case DocumentFormat.PlainText: Write(stream, Encoding.UTF8.GetBytes(Document.Text)); break;
                default: throw new NotSupportedException($"Document format {format} is not supported by the RichEdit stand-in.");
            }
        }

        public void ExportToPdf(Stream stream) => ExportToPdf(stream, null);
        public void ExportToPdf(Stream stream, PdfExportOptions options) => DevExpress.Docs.Native.PdfOut.Write(DocLayout.Pages(Document), stream, options);
        public void ExportToPdf(string fileName) { using (var fs = new FileStream(fileName, FileMode.Create)) ExportToPdf(fs, null); }

        private static byte[] ReadAll(Stream s) { var ms = new MemoryStream(); s.CopyTo(ms); return ms.ToArray(); }
        private static void Write(Stream s, byte[] bytes) => s.Write(bytes, 0, bytes.Length);

        public void Dispose() { }
    }
}
