// Stand-in for DevExpress RichEdit's DOCX import/export over DocumentFormat.OpenXml: reads paragraphs (a table row
// becomes one tab-separated paragraph), section breaks with page size and margins, default headers/footers and
// PAGE/NUMPAGES fields (other fields give their result text); writes the same back. Formatting and images are not kept.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DevExpress.XtraRichEdit.API.Native;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace DevExpress.Docs.RichText
{
    internal static class Docx
    {
        public static void Read(Stream input, Document doc)
        {
            var ms = new MemoryStream();
            input.CopyTo(ms);
            ms.Position = 0;
            using (var wd = WordprocessingDocument.Open(ms, false))
            {
                MainDocumentPart main = wd.MainDocumentPart;
                var o = new StringBuilder();
                var breaks = new List<int>();
                var sections = new List<Section> { new Section(doc, 0) };
                void Block(OpenXmlElement el)
                {
                    switch (el)
                    {
                        case W.Paragraph p:
                            o.Append(Text(p)).Append('\n');
                            var sp = p.ParagraphProperties?.GetFirstChild<W.SectionProperties>();
                            if (sp != null)
                            {
                                Apply(sections.Last(), sp, main);
                                breaks.Add(o.Length);
                                var next = new Section(doc, 0);
                                next.CopySettings(sections.Last());
                                sections.Add(next);
                            }
                            break;
                        case W.Table t:
                            foreach (var row in t.Elements<W.TableRow>())
                                o.Append(string.Join("\t", row.Elements<W.TableCell>().Select(c => Text(c).Replace('\n', ' ')))).Append('\n');
                            break;
                        case W.SectionProperties sp2: Apply(sections.Last(), sp2, main); break;
                        case W.SdtBlock sdt: foreach (var c in sdt.SdtContentBlock?.ChildElements ?? Enumerable.Empty<OpenXmlElement>()) Block(c); break;
                    }
                }
                foreach (var el in main.Document.Body.ChildElements) Block(el);
                if (o.Length > 0 && o[o.Length - 1] == '\n' && !breaks.Contains(o.Length)) o.Length--;
                doc.PendingSources = sections.Skip(1).ToList();
                doc.Edit(0, 0, o.ToString(), breaks);
                doc.SectionList[0].CopySettings(sections[0]);
            }
        }

        private static void Apply(Section s, W.SectionProperties sp, MainDocumentPart main)
        {
            var size = sp.GetFirstChild<W.PageSize>();
            if (size?.Width != null) s.Page.WidthTw = (int)size.Width.Value;
            if (size?.Height != null) s.Page.HeightTw = (int)size.Height.Value;
            var m = sp.GetFirstChild<W.PageMargin>();
            if (m?.Left != null) s.Margins.LeftTw = (int)m.Left.Value;
            if (m?.Right != null) s.Margins.RightTw = (int)m.Right.Value;
            if (m?.Top != null) s.Margins.TopTw = Math.Abs(m.Top.Value);
            if (m?.Bottom != null) s.Margins.BottomTw = Math.Abs(m.Bottom.Value);
            // Only default header and footer references are read here, so first-page and even-page
            // headers and footers are dropped; RichEdit keeps them as their own header/footer
            // types.
            foreach (var h in sp.Elements<W.HeaderReference>().Where(h => h.Type == null || h.Type.Value == W.HeaderFooterValues.Default))
                if (main.GetPartById(h.Id) is HeaderPart hp) Section.Header(s.Headers, HeaderFooterType.Primary).Buf.Clear().Append(Blocks(hp.Header));
            foreach (var f in sp.Elements<W.FooterReference>().Where(f => f.Type == null || f.Type.Value == W.HeaderFooterValues.Default))
                if (main.GetPartById(f.Id) is FooterPart fp) Section.Header(s.Footers, HeaderFooterType.Primary).Buf.Clear().Append(Blocks(fp.Footer));
        }

        private static string Blocks(OpenXmlElement container) =>
            string.Join("\n", container.ChildElements.Where(e => e is W.Paragraph || e is W.Table).Select(e => e is W.Table t
                ? string.Join("\n", t.Elements<W.TableRow>().Select(r => string.Join("\t", r.Elements<W.TableCell>().Select(c => Text(c).Replace('\n', ' ')))))
                : Text(e)));

        private sealed class FieldState { public bool InCode, Suppress; public readonly StringBuilder Code = new StringBuilder(); }

        private static bool IsPageField(string code, out string name)
        {
            name = code.Trim().Split(' ')[0].ToUpperInvariant();
            return name == "PAGE" || name == "NUMPAGES" || name == "SECTIONPAGES";
        }

        /// <summary>The text of a paragraph or cell (a cell's paragraphs joined by newlines).</summary>
        private static string Text(OpenXmlElement el)
        {
            var o = new StringBuilder();
            var st = new FieldState();
            Walk(el, o, st, true);
            return o.ToString();
        }

        private static void Walk(OpenXmlElement el, StringBuilder o, FieldState st, bool top)
        {
            switch (el)
            {
                case W.Text t: if (!st.InCode && !st.Suppress) o.Append(t.Text); return;
                case W.FieldCode fc: if (st.InCode) st.Code.Append(fc.Text); return;
                case W.FieldChar ch:
                    var type = ch.FieldCharType?.Value;
                    if (type == W.FieldCharValues.Begin) { st.InCode = true; st.Code.Clear(); }
                    else if (type == W.FieldCharValues.Separate || type == W.FieldCharValues.End && st.InCode)
                    {
                        st.InCode = false;
                        if (IsPageField(st.Code.ToString(), out _)) { o.Append(FieldText.Start).Append(st.Code.ToString().Trim()).Append(FieldText.End); st.Suppress = type == W.FieldCharValues.Separate; }
                    }
                    else if (type == W.FieldCharValues.End) st.Suppress = false;
                    return;
                case W.TabChar _: if (!st.Suppress) o.Append('\t'); return;
                // A page break gives no character here and is lost, whereas RichEdit keeps it in
                // the text as a page-break character.
                case W.Break br: if (!st.Suppress && br.Type?.Value != W.BreakValues.Page) o.Append('\n'); return;
                case W.CarriageReturn _: o.Append('\n'); return;
                case W.SimpleField sf when IsPageField(sf.Instruction?.Value ?? "", out _):
                    o.Append(FieldText.Start).Append(sf.Instruction.Value.Trim()).Append(FieldText.End); return;
                case W.DeletedText _: case W.ParagraphProperties _: case W.RunProperties _: case W.Drawing _: case W.Picture _: return;
                case W.Paragraph _ when !top:
                    if (o.Length > 0) o.Append('\n');
                    break;
            }
            foreach (var c in el.ChildElements) Walk(c, o, st, false);
        }

        public static void Write(Document doc, Stream output)
        {
            var ms = new MemoryStream();
            using (var wd = WordprocessingDocument.Create(ms, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = wd.AddMainDocumentPart();
                var body = new W.Body();
                for (int k = 0; k < doc.SectionList.Count; k++)
                {
                    Section sec = doc.SectionList[k];
                    var paras = Paragraphs(doc.Slice(sec.Range));
                    var sp = new W.SectionProperties();
                    if (sec.HasHeader(HeaderFooterType.Primary))
                    {
                        var hp = main.AddNewPart<HeaderPart>();
                        hp.Header = new W.Header(Paragraphs(sec.Headers[HeaderFooterType.Primary].Buf.ToString()));
                        sp.Append(new W.HeaderReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(hp) });
                    }
                    if (sec.HasFooter(HeaderFooterType.Primary))
                    {
                        var fp = main.AddNewPart<FooterPart>();
                        fp.Footer = new W.Footer(Paragraphs(sec.Footers[HeaderFooterType.Primary].Buf.ToString()));
                        sp.Append(new W.FooterReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(fp) });
                    }
                    var size = new W.PageSize { Width = (UInt32Value)(uint)sec.Page.WidthTw, Height = (UInt32Value)(uint)sec.Page.HeightTw };
                    if (sec.Page.Landscape) size.Orient = W.PageOrientationValues.Landscape;
                    sp.Append(size, new W.PageMargin { Left = (uint)sec.Margins.LeftTw, Right = (uint)sec.Margins.RightTw, Top = sec.Margins.TopTw, Bottom = sec.Margins.BottomTw,
                        Header = 708, Footer = 708, Gutter = 0 });
                    if (k < doc.SectionList.Count - 1) paras.Last().PrependChild(new W.ParagraphProperties(sp));
                    body.Append(paras);
                    if (k == doc.SectionList.Count - 1) body.Append(sp);
                }
                main.Document = new W.Document(body);
                main.Document.Save();
            }
            ms.Position = 0;
            ms.CopyTo(output);
        }

        private static List<W.Paragraph> Paragraphs(string text) => text.Split('\n').Select(Paragraph).ToList();

        private static W.Paragraph Paragraph(string line)
        {
            var p = new W.Paragraph();
            var sb = new StringBuilder();
            void Flush() { if (sb.Length > 0) p.Append(new W.Run(new W.Text(sb.ToString()) { Space = SpaceProcessingModeValues.Preserve })); sb.Clear(); }
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '\t') { Flush(); p.Append(new W.Run(new W.TabChar())); }
                else if (c == FieldText.Start)
                {
                    Flush();
                    int e = line.IndexOf(FieldText.End, i);
                    if (e < 0) e = line.Length;
                    // Every field is written with the cached result 1, unlike RichEdit, which
                    // writes the field's current result.
                    p.Append(new W.SimpleField(new W.Run(new W.Text("1"))) { Instruction = " " + line.Substring(i + 1, e - i - 1) + " " });
                    i = e;
                }
                else sb.Append(c);
            }
            Flush();
            return p;
        }
    }
}
