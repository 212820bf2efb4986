/*
 * Opens one generated document in a RichEditDocumentServer held for the form's lifetime, shows its
 * plain text, and lets the user save it as DOCX, RTF or PDF. The same server also feeds
 * GetDocumentoRtf, so a landscape change made on load is present both in saved files and in the
 * RTF parts handed out. MergingInformation is only a tag the caller attaches after construction.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using TormeRa.Reporting.MergeHandlers;

namespace TormeRa.Reporting.Comunicazioni
{
    /// <summary>The RTF parts of a generated document: body, page header and page footer.</summary>
    public class DocumentoRtf
    {
        public string Body { get; set; }
        public string Header { get; set; }
        public string Footer { get; set; }
    }

    /// <summary>
    /// Shows a generated document (DOCX or RTF file) for reading and saving; the merging information says which
    /// condominium/recipients it belongs to.
    /// </summary>
    public class DocumentEditor : XtraForm
    {
        private readonly RichEditDocumentServer _server = new RichEditDocumentServer();
        private readonly string _fileName;
        private readonly RichTextBox _testo = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };

        public DocumentEditor(string fileName, bool activateLandscape)
        {
            _fileName = fileName;
            // Only an .rtf extension, in any case, loads as RTF; every other extension, .doc
            // included, is read as DOCX.
            var formato = Path.GetExtension(fileName).ToLowerInvariant() == ".rtf" ? DocumentFormat.Rtf : DocumentFormat.OpenXml;
            _server.LoadDocument(fileName, formato);
            if (activateLandscape)
                foreach (Section s in _server.Document.Sections) s.Page.Landscape = true;
            Text = Path.GetFileName(fileName);
            Size = new Size(900, 700);
            var salva = new SimpleButton { Text = "Salva con nome...", Dock = DockStyle.Bottom };
            salva.Click += (s, e) => SalvaConNome();
            Controls.Add(_testo);
            Controls.Add(salva);
            _testo.Text = _server.Text;
        }

        /// <summary>
        /// Null until SetMergingInformation is called; the form itself never reads it.
        /// </summary>
        public SoggettoMergingInformation MergingInformation { get; private set; }

        public void SetMergingInformation(SoggettoMergingInformation rmi)
        {
            MergingInformation = rmi;
        }

        public DocumentoRtf GetDocumentoRtf()
        {
            var doc = _server.Document;
            // Only the first section's primary header and footer are taken; Header and Footer stay
            // null when that section has none or the document has no sections.
            var sezione = doc.Sections.FirstOrDefault();
            var ret = new DocumentoRtf { Body = doc.GetRtfText(doc.Range) };
            if (sezione != null && sezione.HasHeader(HeaderFooterType.Primary))
            {
                var h = sezione.BeginUpdateHeader();
                ret.Header = h.GetRtfText(h.Range);
                sezione.EndUpdateHeader(h);
            }
            if (sezione != null && sezione.HasFooter(HeaderFooterType.Primary))
            {
                var f = sezione.BeginUpdateFooter();
                ret.Footer = f.GetRtfText(f.Range);
                sezione.EndUpdateFooter(f);
            }
            return ret;
        }

        private void SalvaConNome()
        {
            using (var dlg = new SaveFileDialog { FileName = Path.GetFileName(_fileName), Filter = "Documento Word (*.docx)|*.docx|RTF (*.rtf)|*.rtf|PDF (*.pdf)|*.pdf" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // The format follows the typed extension, not the chosen filter, and anything
                // other than .pdf or .rtf is written as DOCX.
                switch (Path.GetExtension(dlg.FileName).ToLowerInvariant())
                {
                    case ".pdf": _server.ExportToPdf(dlg.FileName); break;
                    case ".rtf": _server.SaveDocument(dlg.FileName, DocumentFormat.Rtf); break;
                    default: _server.SaveDocument(dlg.FileName, DocumentFormat.OpenXml); break;
                }
            }
        }
    }
}
