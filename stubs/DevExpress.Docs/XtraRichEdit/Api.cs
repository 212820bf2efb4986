// Stand-in for the DevExpress.XtraRichEdit document API (API.Native): a document kept as plain text with its
// sections (page size, margins, primary header and footer), fields (PAGE, NUMPAGES), bookmarks and live positions.
// Paragraph marks are '\n'; a section ends with one. Character formatting, tables, lists and images are not kept:
// loading DOCX/RTF keeps the text (a table row becomes a tab-separated paragraph).
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using DevExpress.Docs.RichText;

namespace DevExpress.XtraRichEdit.API.Native
{
    public enum HeaderFooterType { First, Odd, Even, Primary = Odd }
    public enum SectionStartType { Continuous, Column, NextPage, EvenPage, OddPage }
    public enum ParagraphAlignment { Left, Right, Center, Justify }
    [Flags] public enum SearchOptions { None = 0, CaseSensitive = 1, WholeWord = 2 }
    public enum InsertOptions { KeepSourceFormatting, MatchDestinationFormatting, KeepTextOnly }

    public class DocumentPosition
    {
        internal readonly SubDocument Doc;
        internal int Pos;
        /// <summary>A bookmark's bound: text inserted at it does not move it, so text added at a bookmark's end stays out of it.</summary>
        internal bool Bound;
        internal DocumentPosition(SubDocument doc, int pos) { Doc = doc; Pos = pos; doc.Positions.Add(new WeakReference(this)); }
        public int ToInt() => Pos;
        public SubDocument BeginUpdateDocument() => Doc;
        public void EndUpdateDocument(SubDocument document) { }
        public override string ToString() => Pos.ToString();
    }

    public class DocumentRange
    {
        internal DocumentRange(SubDocument doc, int start, int end) { Start = doc.CreatePosition(start); End = doc.CreatePosition(end); }
        public DocumentPosition Start { get; }
        public DocumentPosition End { get; }
        public int Length => End.Pos - Start.Pos;
        public SubDocument BeginUpdateDocument() => Start.Doc;
        public void EndUpdateDocument(SubDocument document) { }
    }

    public class Paragraph
    {
        internal Paragraph(DocumentRange range) { Range = range; }
        public DocumentRange Range { get; }
        /// <summary>Kept on this object only: alignment is appearance.</summary>
        public ParagraphAlignment Alignment { get; set; }
    }

    public class ParagraphCollection : IEnumerable<Paragraph>
    {
        private readonly SubDocument _doc;
        internal ParagraphCollection(SubDocument doc) { _doc = doc; }
        private List<Paragraph> All()
        {
            var list = new List<Paragraph>();
            string t = _doc.Buf.ToString();
            int start = 0;
            for (int i = 0; i <= t.Length; i++)
                if (i == t.Length || t[i] == '\n') { list.Add(new Paragraph(new DocumentRange(_doc, start, i))); start = i + 1; }
            return list;
        }
        public int Count => All().Count;
        public Paragraph this[int index] => All()[index];
        /// <summary>Adds an empty paragraph at the end of the document and returns it.</summary>
        public Paragraph Append() { _doc.Edit(_doc.Buf.Length, 0, "\n", null); return All().Last(); }
        public IEnumerator<Paragraph> GetEnumerator() => All().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Field
    {
        internal Field(DocumentRange range, string code) { Range = range; Code = code; }
        public DocumentRange Range { get; }
        public string Code { get; }
    }

    /// <summary>Fields are kept in the text as FieldStart code FieldEnd; their results are computed when rendered.</summary>
    public class FieldCollection
    {
        private readonly SubDocument _doc;
        internal FieldCollection(SubDocument doc) { _doc = doc; }
        public int Count => _doc.Buf.ToString().Count(c => c == FieldText.Start);
        public Field Create(DocumentPosition pos, string code)
        {
            _doc.Edit(pos.Pos, 0, FieldText.Start + code + FieldText.End, null);
            return new Field(new DocumentRange(_doc, pos.Pos - code.Length - 2, pos.Pos), code);
        }
        /// <summary>Results are worked out at export time (PAGE, NUMPAGES), so there is nothing to update.</summary>
        public void Update() { }
    }

    public class AbstractNumberingList { public int Id { get; set; } }

    /// <summary>Numbering is not kept by the stand-in, so a document has no lists.</summary>
    public class AbstractNumberingListCollection : List<AbstractNumberingList> { }

    public class Bookmark
    {
        internal Bookmark(string name, DocumentRange range) { Name = name; Range = range; }
        public string Name { get; }
        public DocumentRange Range { get; }
    }

    public class BookmarkCollection : IEnumerable<Bookmark>
    {
        private readonly Document _doc;
        private readonly List<Bookmark> _items = new List<Bookmark>();
        internal BookmarkCollection(Document doc) { _doc = doc; }
        public int Count => _items.Count;
        public Bookmark this[string name] => _items.FirstOrDefault(b => b.Name == name);
        public Bookmark this[int index] => _items[index];
        public Bookmark Create(DocumentRange range, string name)
        {
            Remove(this[name]);
            var b = new Bookmark(name, new DocumentRange(_doc, range.Start.Pos, range.End.Pos));
            b.Range.Start.Bound = b.Range.End.Bound = true;
            _items.Add(b);
            return b;
        }
        public void Remove(Bookmark bookmark) { if (bookmark != null) _items.Remove(bookmark); }
        public void Select(Bookmark bookmark) => _doc.Selection = bookmark.Range;
        internal void Clear() => _items.Clear();
        /// <summary>A bookmark whose whole text is deleted goes with it.</summary>
        internal void RemoveWithin(int start, int end) => _items.RemoveAll(b => b.Range.Length > 0 && b.Range.Start.Pos >= start && b.Range.End.Pos <= end);
        public IEnumerator<Bookmark> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Text with fields and (in the main document) section breaks; every edit goes through Edit.</summary>
    public class SubDocument
    {
        internal readonly StringBuilder Buf = new StringBuilder();
        internal readonly List<WeakReference> Positions = new List<WeakReference>();

        internal SubDocument() { Paragraphs = new ParagraphCollection(this); Fields = new FieldCollection(this); }

        public ParagraphCollection Paragraphs { get; }
        public FieldCollection Fields { get; }
        public DocumentRange Range => new DocumentRange(this, 0, Buf.Length);
        public DocumentPosition CreatePosition(int start) => new DocumentPosition(this, Math.Max(0, Math.Min(start, Buf.Length)));
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing in this stub, so every edit takes effect at once.
        /// In DevExpress they suspend document updates until the matching EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }

        /// <summary>Replaces len characters at pos with text; breaks are the offsets in text where a new section starts.</summary>
        internal virtual void Edit(int pos, int len, string text, List<int> breaks)
        {
            text = text ?? "";
            Buf.Remove(pos, len).Insert(pos, text);
            foreach (var w in Positions.ToList())
            {
                if (!(w.Target is DocumentPosition p)) { Positions.Remove(w); continue; }
                if (p.Bound && p.Pos == pos && len == 0) continue;
                if (p.Pos >= pos + len) p.Pos += text.Length - len;
                else if (p.Pos > pos) p.Pos = pos;
                else if (p.Pos == pos && len == 0) p.Pos += text.Length;
            }
        }

        internal string Slice(DocumentRange r) => Buf.ToString(r.Start.Pos, r.Length);

        public DocumentRange InsertText(DocumentPosition pos, string text)
        {
            int at = pos.Pos;
            Edit(at, 0, (text ?? "").Replace("\r\n", "\n").Replace('\r', '\n'), null);
            return new DocumentRange(this, at, at + (text ?? "").Replace("\r\n", "\n").Length);
        }

        public DocumentRange AppendText(string text) => InsertText(CreatePosition(Buf.Length), text);

        public void Delete(DocumentRange range)
        {
            int at = range.Start.Pos;
            (this as Document)?.Bookmarks.RemoveWithin(at, range.End.Pos);
            Edit(at, range.Length, null, null);
            if (this is Document d) d.CaretPosition = CreatePosition(at);
        }

        public DocumentRange InsertDocumentContent(DocumentPosition pos, DocumentRange source) => InsertDocumentContent(pos, source, InsertOptions.KeepSourceFormatting);

        /// <summary>Copies the source range's text, fields and section breaks (new sections take the source's page settings).</summary>
        public DocumentRange InsertDocumentContent(DocumentPosition pos, DocumentRange source, InsertOptions insertOptions)
        {
            int at = pos.Pos, start = source.Start.Pos, end = source.End.Pos;
            string text = source.Start.Doc.Buf.ToString(start, end - start);
            List<int> breaks = source.Start.Doc is Document sd
                ? sd.SectionList.Where(s => s.Start > start && s.Start <= end).Select(s => s.Start - start).ToList() : null;
            if (breaks != null && this is Document dd) dd.PendingSources = ((Document)source.Start.Doc).SectionList.Where(s => s.Start > start && s.Start <= end).ToList();
            Edit(at, 0, text, breaks);
            return new DocumentRange(this, at, at + text.Length);
        }

        public DocumentRange InsertDocumentContent(DocumentPosition pos, string fileName, DocumentFormat format)
        {
            var server = new RichEditDocumentServer();
            server.LoadDocument(fileName, format);
            return InsertDocumentContent(pos, server.Document.Range);
        }

        /// <summary>The appended document starts a paragraph of its own after the text already there.</summary>
        public DocumentRange AppendDocumentContent(string fileName, DocumentFormat format)
        {
            if (Buf.Length > 0 && Buf[Buf.Length - 1] != '\n') Edit(Buf.Length, 0, "\n", null);
            return InsertDocumentContent(CreatePosition(Buf.Length), fileName, format);
        }
        public DocumentRange AppendDocumentContent(DocumentRange source) => InsertDocumentContent(CreatePosition(Buf.Length), source);

        public DocumentRange InsertRtfText(DocumentPosition pos, string rtfText)
        {
            var doc = new Document();
            Rtf.Read(rtfText, doc);
            return InsertDocumentContent(pos, doc.Range);
        }

        public string GetRtfText(DocumentRange range) => Rtf.WriteFragment(Slice(range));
        public string GetText(DocumentRange range) => FieldText.Display(Slice(range)).Replace("\n", "\r\n");

        public DocumentRange[] FindAll(string text, SearchOptions options)
        {
            var found = new List<DocumentRange>();
            // Only CaseSensitive changes the search; WholeWord is ignored in this stub, so a match
            // inside a longer word is returned, which DevExpress skips when that flag is set.
            var cmp = (options & SearchOptions.CaseSensitive) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            string t = Buf.ToString();
            for (int i = t.IndexOf(text, cmp); i >= 0 && text.Length > 0; i = t.IndexOf(text, i + text.Length, cmp))
                found.Add(new DocumentRange(this, i, i + text.Length));
            return found.ToArray();
        }
    }

    public class SectionMargins
    {
        internal int LeftTw = 1134, RightTw = 1134, TopTw = 1417, BottomTw = 1134;
        // Document units: 1/300 inch (a twip is 1/1440 inch).
        public float Left { get => LeftTw / 4.8f; set => LeftTw = (int)Math.Round(value * 4.8f); }
        public float Right { get => RightTw / 4.8f; set => RightTw = (int)Math.Round(value * 4.8f); }
        public float Top { get => TopTw / 4.8f; set => TopTw = (int)Math.Round(value * 4.8f); }
        public float Bottom { get => BottomTw / 4.8f; set => BottomTw = (int)Math.Round(value * 4.8f); }
    }

    public class SectionPage
    {
        internal int WidthTw = 11906, HeightTw = 16838;
        private PaperKind _kind = PaperKind.A4;
        public PaperKind PaperKind
        {
            get => _kind;
            set
            {
                _kind = value;
                // Only A3, A5, Letter and Legal have their own sizes here; every other kind, not
                // only A4, gets the A4 size, whereas DevExpress sizes the page for the kind
                // chosen.
                var mm = value == PaperKind.A3 ? new[] { 297, 420 } : value == PaperKind.A5 ? new[] { 148, 210 } : value == PaperKind.Letter ? new[] { 216, 279 }
                    : value == PaperKind.Legal ? new[] { 216, 356 } : new[] { 210, 297 };
                int w = (int)(mm[0] * 1440 / 25.4), h = (int)(mm[1] * 1440 / 25.4);
                WidthTw = Landscape ? h : w; HeightTw = Landscape ? w : h;
            }
        }
        public bool Landscape
        {
            get => WidthTw > HeightTw;
            set { if (value != Landscape) { int w = WidthTw; WidthTw = HeightTw; HeightTw = w; } }
        }
        public float Width { get => WidthTw / 4.8f; set => WidthTw = (int)Math.Round(value * 4.8f); }
        public float Height { get => HeightTw / 4.8f; set => HeightTw = (int)Math.Round(value * 4.8f); }
    }

    public class Section
    {
        internal readonly Document Doc;
        internal int Start;
        internal readonly Dictionary<HeaderFooterType, SubDocument> Headers = new Dictionary<HeaderFooterType, SubDocument>();
        internal readonly Dictionary<HeaderFooterType, SubDocument> Footers = new Dictionary<HeaderFooterType, SubDocument>();

        internal Section(Document doc, int start) { Doc = doc; Start = start; }

        public SectionMargins Margins { get; private set; } = new SectionMargins();
        public SectionPage Page { get; private set; } = new SectionPage();
        public SectionStartType StartType { get; set; } = SectionStartType.NextPage;

        internal void CopySettings(Section from)
        {
            Margins = new SectionMargins { LeftTw = from.Margins.LeftTw, RightTw = from.Margins.RightTw, TopTw = from.Margins.TopTw, BottomTw = from.Margins.BottomTw };
            Page = new SectionPage { WidthTw = from.Page.WidthTw, HeightTw = from.Page.HeightTw };
            foreach (var h in from.Headers) Copy(h.Value, Header(Headers, h.Key));
            foreach (var f in from.Footers) Copy(f.Value, Header(Footers, f.Key));
        }

        private static void Copy(SubDocument from, SubDocument to) { to.Buf.Clear().Append(from.Buf.ToString()); }

        internal static SubDocument Header(Dictionary<HeaderFooterType, SubDocument> map, HeaderFooterType type)
        {
            if (!map.TryGetValue(type, out SubDocument d)) map[type] = d = new SubDocument();
            return d;
        }

        public DocumentRange Range
        {
            get
            {
                int i = Doc.SectionList.IndexOf(this);
                int end = i + 1 < Doc.SectionList.Count ? Doc.SectionList[i + 1].Start - 1 : Doc.Buf.Length;
                return new DocumentRange(Doc, Start, end);
            }
        }

        public bool HasHeader(HeaderFooterType type) => Headers.TryGetValue(type, out var d) && d.Buf.Length > 0;
        public bool HasFooter(HeaderFooterType type) => Footers.TryGetValue(type, out var d) && d.Buf.Length > 0;
        public SubDocument BeginUpdateHeader() => BeginUpdateHeader(HeaderFooterType.Primary);
        public SubDocument BeginUpdateHeader(HeaderFooterType type) => Header(Headers, type);
        public void EndUpdateHeader(SubDocument document) { }
        public SubDocument BeginUpdateFooter() => BeginUpdateFooter(HeaderFooterType.Primary);
        public SubDocument BeginUpdateFooter(HeaderFooterType type) => Header(Footers, type);
        public void EndUpdateFooter(SubDocument document) { }

        // Every section holds its own header and footer here, so linking to the neighbours has nothing to undo.
        public void UnlinkHeaderFromNext() { }
        public void UnlinkHeaderFromPrevious() { }
        public void UnlinkFooterFromNext() { }
        public void UnlinkFooterFromPrevious() { }
    }

    public class SectionCollection : IEnumerable<Section>
    {
        private readonly List<Section> _list;
        internal SectionCollection(List<Section> list) { _list = list; }
        public int Count => _list.Count;
        public Section this[int index] => _list[index];
        public IEnumerator<Section> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Document : SubDocument
    {
        internal readonly List<Section> SectionList = new List<Section>();
        internal List<Section> PendingSources;
        private DocumentRange _selection;

        internal Document()
        {
            SectionList.Add(new Section(this, 0));
            Sections = new SectionCollection(SectionList);
            Bookmarks = new BookmarkCollection(this);
            CaretPosition = CreatePosition(0);
        }

        public SectionCollection Sections { get; }
        public BookmarkCollection Bookmarks { get; }
        public AbstractNumberingListCollection AbstractNumberingLists { get; } = new AbstractNumberingListCollection();
        public DocumentPosition CaretPosition { get; internal set; }

        public DocumentRange Selection
        {
            get => _selection ?? new DocumentRange(this, CaretPosition.Pos, CaretPosition.Pos);
            set { _selection = value; CaretPosition = CreatePosition(value.End.Pos); }
        }

        public void SelectAll() => Selection = Range;

        public string Text
        {
            get => FieldText.Display(Buf.ToString()).Replace("\n", "\r\n");
            set { Clear(); Edit(0, 0, (value ?? "").Replace("\r\n", "\n").Replace('\r', '\n'), null); }
        }

        public string RtfText
        {
            get => Rtf.Write(this);
            set { Clear(); Rtf.Read(value, this); }
        }

        internal void Clear()
        {
            Buf.Clear();
            SectionList.RemoveRange(1, SectionList.Count - 1);
            var first = SectionList[0];
            first.Headers.Clear(); first.Footers.Clear();
            first.CopySettings(new Section(this, 0));
            Bookmarks.Clear();
            _selection = null;
            CaretPosition = CreatePosition(0);
        }

        public Section AppendSection()
        {
            Edit(Buf.Length, 0, "\n", new List<int> { 1 });
            return SectionList.Last();
        }

        /// <summary>Puts a section break at the position; returns the section that ends there (the one before the break).</summary>
        public Section InsertSection(DocumentPosition pos)
        {
            int at = pos.Pos;
            Edit(at, 0, "\n", new List<int> { 1 });
            return SectionList.Last(s => s.Start <= at);
        }

        internal override void Edit(int pos, int len, string text, List<int> breaks)
        {
            text = text ?? "";
            // Sections whose break mark is deleted merge into the one before.
            SectionList.RemoveAll(s => s.Start > pos && s.Start - 1 < pos + len);
            foreach (var s in SectionList.Where(s => s.Start > pos)) s.Start += text.Length - len;
            if (breaks != null)
            {
                Section at = SectionList.Last(s => s.Start <= pos);
                int idx = SectionList.IndexOf(at);
                for (int i = 0; i < breaks.Count; i++)
                {
                    var s = new Section(this, pos + breaks[i]);
                    Section from = PendingSources != null && i < PendingSources.Count ? PendingSources[i] : SectionList[idx + i];
                    s.CopySettings(from);
                    SectionList.Insert(idx + i + 1, s);
                }
            }
            PendingSources = null;
            base.Edit(pos, len, text, null);
        }
    }
}
