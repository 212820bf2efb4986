// Stand-in for BitMiracle Docotic.Pdf over PDFsharp 6: a document wrapping a PdfSharp.Pdf.PdfDocument.
// Load, create (one A4 page), add/append/copy pages, outlines, AcroForm text boxes, save.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf.AcroForms;
using PdfSharp.Pdf.IO;
using Sharp = PdfSharp.Pdf;

namespace BitMiracle.Docotic.Pdf
{
    public sealed class PdfDocument : IDisposable
    {
        internal Sharp.PdfDocument Doc;
        private readonly List<PdfPage> _pages = new List<PdfPage>();

        static PdfDocument()
        {
            FontResolver.Install();
        }

        /// <summary>A new document holds one empty A4 page.</summary>
        public PdfDocument() : this(new Sharp.PdfDocument())
        {
            AddPage();
        }

        public PdfDocument(string fileName) : this(PdfReader.Open(fileName, PdfDocumentOpenMode.Modify))
        {
        }

        private PdfDocument(Sharp.PdfDocument doc)
        {
            Doc = doc;
            foreach (Sharp.PdfPage page in doc.Pages) _pages.Add(new PdfPage(page));
            Pages = new PdfPageCollection(_pages);
            OutlineRoot = new PdfOutlineItem(this, null);
        }

        public PdfPageCollection Pages { get; }

        public int PageCount => _pages.Count;

        public PdfOutlineItem OutlineRoot { get; }

        /// <summary>Adds an empty A4 page at the end.</summary>
        public PdfPage AddPage()
        {
            Sharp.PdfPage page = Doc.AddPage();
            page.Size = PdfSharp.PageSize.A4;
            var result = new PdfPage(page);
            _pages.Add(result);
            return result;
        }

        /// <summary>Appends every page of the document in the file.</summary>
        public void Append(string fileName)
        {
            using (Sharp.PdfDocument source = PdfReader.Open(fileName, PdfDocumentOpenMode.Import))
            {
                foreach (Sharp.PdfPage page in source.Pages) _pages.Add(new PdfPage(Doc.AddPage(page)));
            }
        }

        /// <summary>A new document with count pages copied from index (zero-based) on.</summary>
        public PdfDocument CopyPages(int index, int count)
        {
            if (index < 0 || count < 0 || index + count > PageCount) throw new ArgumentOutOfRangeException(nameof(index));
            var copy = new Sharp.PdfDocument();
            using (Sharp.PdfDocument source = PdfReader.Open(new MemoryStream(Snapshot()), PdfDocumentOpenMode.Import))
            {
                for (int i = index; i < index + count; i++) copy.AddPage(source.Pages[i]);
            }
            return new PdfDocument(copy);
        }

        public PdfFont AddFont(string fontName) => new PdfFont(fontName);

        public PdfFont AddFont(string fontName, bool bold, bool italic, bool strikethrough, bool underline) =>
            new PdfFont(fontName, (bold ? XFontStyleEx.Bold : 0) | (italic ? XFontStyleEx.Italic : 0)
                | (strikethrough ? XFontStyleEx.Strikeout : 0) | (underline ? XFontStyleEx.Underline : 0));

        public PdfFont AddFont(PdfBuiltInFont font) => new PdfFont(font.ToString());

        public PdfImage AddImage(string fileName) => new PdfImage(File.ReadAllBytes(fileName));

        public PdfImage AddImage(byte[] imageBytes) => new PdfImage(imageBytes);

        /// <summary>The form field with the given full name, or null when there is none.</summary>
        public PdfControl GetControl(string fullName)
        {
            PdfAcroField field = Doc.AcroForm?.Fields[fullName];
            if (field == null) return null;
            return field is PdfTextField text ? new PdfTextBox(Doc, text) : new PdfControl();
        }

        public void Save(string fileName) => Save(fileName, new PdfSaveOptions());

        /// <summary>
        /// Compression None writes the content streams uncompressed. PDFsharp always leaves out
        /// unreferenced objects and writes no object streams, whatever the other options say.
        /// </summary>
        public void Save(string fileName, PdfSaveOptions options)
        {
            Doc.Options.NoCompression = options.Compression == PdfCompression.None;
            Doc.Options.CompressContentStreams = options.Compression != PdfCompression.None;
            File.WriteAllBytes(fileName, Snapshot());
        }

        /// <summary>
        /// The document as PDF bytes. A PDFsharp document can be written only once, so it is then
        /// read back from those bytes and the pages are pointed at the new copy: the document stays
        /// usable (bookmark items returned earlier are not followed).
        /// </summary>
        private byte[] Snapshot()
        {
            CloseCanvases();
            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                Doc.Save(stream, false);
                bytes = stream.ToArray();
            }
            Sharp.PdfDocument old = Doc;
            Doc = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify);
            Doc.Options.NoCompression = old.Options.NoCompression;
            Doc.Options.CompressContentStreams = old.Options.CompressContentStreams;
            old.Dispose();
            for (int i = 0; i < _pages.Count; i++) _pages[i].Page = Doc.Pages[i];
            return bytes;
        }

        private void CloseCanvases()
        {
            foreach (PdfPage page in _pages) page.Canvas.Close();
        }

        public void Dispose()
        {
            CloseCanvases();
            Doc.Dispose();
        }
    }

    public sealed class PdfPageCollection
    {
        private readonly List<PdfPage> _pages;

        internal PdfPageCollection(List<PdfPage> pages) => _pages = pages;

        public PdfPage this[int index] => _pages[index];

        public int Count => _pages.Count;
    }

    public enum PdfCompression
    {
        None,
        Flate
    }

    public sealed class PdfSaveOptions
    {
        public PdfCompression Compression { get; set; } = PdfCompression.Flate;
        public bool UseObjectStreams { get; set; }
        public bool RemoveUnusedObjects { get; set; }
        public bool OptimizeIndirectObjects { get; set; }
    }

    public sealed class PdfOutlineItem
    {
        private readonly PdfDocument _document;
        private readonly Sharp.PdfOutlineCollection _children;

        internal PdfOutlineItem(PdfDocument document, Sharp.PdfOutlineCollection children)
        {
            _document = document;
            _children = children;
        }

        /// <summary>Adds a child item pointing to the page with the zero-based index.</summary>
        public PdfOutlineItem AddChild(string title, int pageIndex)
        {
            // The root item always reads the document's current outline list.
            Sharp.PdfOutline outline = (_children ?? _document.Doc.Outlines).Add(title, _document.Doc.Pages[pageIndex]);
            return new PdfOutlineItem(_document, outline.Outlines);
        }
    }

    public class PdfControl
    {
    }

    public sealed class PdfTextBox : PdfControl
    {
        private readonly Sharp.PdfDocument _doc;
        private readonly PdfTextField _field;

        internal PdfTextBox(Sharp.PdfDocument doc, PdfTextField field)
        {
            _doc = doc;
            _field = field;
        }

        /// <summary>Setting the text also asks viewers to redraw the field's appearance.</summary>
        public string Text
        {
            get => _field.Text;
            set
            {
                _field.Text = value;
                _doc.AcroForm.Elements.SetBoolean("/NeedAppearances", true);
            }
        }
    }
}
