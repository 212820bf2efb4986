// Stand-in for DevExpress RichEdit's RTF import/export: reads the text, paragraph and section breaks, page size and
// margins, primary headers/footers and PAGE/NUMPAGES fields of an RTF document (other destinations are skipped,
// other fields give their result text); writes the same back as plain RTF.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Docs.RichText
{
    /// <summary>Fields live in the text as Start + code + End.</summary>
    internal static class FieldText
    {
        public const char Start = '\uE000', End = '\uE001';

        /// <summary>A format string for string.Format(page, pages): PAGE gives {0}, NUMPAGES {1}, other fields nothing.</summary>
        public static string ToFormat(string raw, out bool hasPage)
        {
            var sb = new StringBuilder();
            hasPage = false;
            for (int i = 0; i < raw.Length; i++)
            {
                char c = raw[i];
                if (c == Start)
                {
                    int e = raw.IndexOf(End, i);
                    if (e < 0) e = raw.Length;
                    string code = raw.Substring(i + 1, e - i - 1).Trim().Split(' ')[0].ToUpperInvariant();
                    if (code == "PAGE") { sb.Append("{0}"); hasPage = true; }
                    else if (code == "NUMPAGES" || code == "SECTIONPAGES") { sb.Append("{1}"); hasPage = true; }
                    else if (code == "DATE") sb.Append(DateTime.Today.ToShortDateString());
                    i = e;
                }
                else if (c == '{' || c == '}') sb.Append(c).Append(c);
                else sb.Append(c);
            }
            return sb.ToString();
        }

        public static string Display(string raw) => string.Format(ToFormat(raw, out _), 1, 1);
    }

    internal static class Rtf
    {
        /// <summary>
        /// Footnote groups and the first-page and left-page header and footer groups (headerf,
        /// headerl, footerf, footerl) are thrown away whole in this stub, so that text is lost,
        /// while RichEdit reads them.
        /// </summary>
        private static readonly HashSet<string> Skip = new HashSet<string> { "fonttbl", "colortbl", "stylesheet", "info", "pict", "object",
            "listtable", "listoverridetable", "revtbl", "rsidtbl", "generator", "xmlnstbl", "themedata", "colorschememapping", "datastore",
            "latentstyles", "mmathPr", "filetbl", "fldinst", "bkmkstart", "bkmkend", "shp", "shppict", "nonshppict", "footnote", "listtext",
            "pgdsctbl", "xe", "tc", "headerl", "headerf", "footerl", "footerf", "pntext", "pntxta", "pntxtb" };

        public static string Decode(byte[] bytes) => Latin1.GetString(bytes);
        private static Encoding Latin1 => Encoding.GetEncoding(28591);

        private static Encoding CodePage(int cp)
        {
            try { return Encoding.GetEncoding(cp); } catch { return Latin1; }
        }

        public static void Read(string rtf, Document doc) => new Reader(rtf, doc).Run();

        private sealed class Reader
        {
            private readonly string s;
            private readonly Document doc;
            private int i, uc = 1;
            private Encoding enc = CodePage(1252);
            private readonly StringBuilder body = new StringBuilder();
            private readonly List<int> breaks = new List<int>();
            private readonly List<Section> sections = new List<Section>();
            private Section cur;

            public Reader(string rtf, Document d) { s = rtf ?? ""; doc = d; cur = new Section(d, 0); sections.Add(cur); }

            public void Run()
            {
                int open = s.IndexOf('{');
                if (open < 0) { body.Append(s); }
                else { i = open + 1; Group(body, true); }
                if (body.Length > 0 && body[body.Length - 1] == '\n' && !breaks.Contains(body.Length)) body.Length--;
                int at = doc.Buf.Length;
                doc.PendingSources = sections.Skip(1).ToList();
                doc.Edit(at, 0, body.ToString(), breaks);
                Section first = doc.SectionList.Last(x => x.Start <= at);
                if (at == 0) first.CopySettings(sections[0]);
            }

            private void Group(StringBuilder o, bool isBody)
            {
                while (i < s.Length)
                {
                    char c = s[i];
                    if (c == '}') { i++; return; }
                    if (c == '{') { i++; SubGroup(o, isBody); continue; }
                    if (c == '\\') { Control(o, isBody); continue; }
                    i++;
                    if (c != '\r' && c != '\n') o.Append(c);
                }
            }

            private string PeekWord(out int after)
            {
                int j = i;
                if (j < s.Length && s[j] == '\\') j++;
                int st = j;
                while (j < s.Length && char.IsLetter(s[j])) j++;
                after = j;
                return s.Substring(st, j - st);
            }

            private void SubGroup(StringBuilder o, bool isBody)
            {
                while (i < s.Length && (s[i] == '\r' || s[i] == '\n')) i++;
                if (s.Length > i + 1 && s[i] == '\\' && s[i + 1] == '*') { SkipGroup(); return; }
                if (i < s.Length && s[i] == '\\')
                {
                    string w = PeekWord(out _);
                    if (Skip.Contains(w)) { SkipGroup(); return; }
                    if (w == "field") { Field(o); return; }
                    if (w == "header" || w == "headerr" || w == "footer" || w == "footerr")
                    {
                        var sb = new StringBuilder();
                        Group(sb, false);
                        if (sb.Length > 0 && sb[sb.Length - 1] == '\n') sb.Length--;
                        var map = w.StartsWith("header") ? cur.Headers : cur.Footers;
                        Section.Header(map, HeaderFooterType.Primary).Buf.Clear().Append(sb.ToString());
                        return;
                    }
                }
                Group(o, isBody);
            }

            private void SkipGroup()
            {
                for (int depth = 1; i < s.Length && depth > 0; i++)
                {
                    if (s[i] == '\\') { i++; continue; }
                    if (s[i] == '{') depth++;
                    else if (s[i] == '}') depth--;
                }
            }

            private void Field(StringBuilder o)
            {
                PeekWord(out i);
                var inst = new StringBuilder();
                var rslt = new StringBuilder();
                while (i < s.Length && s[i] != '}')
                {
                    if (s[i] != '{') { i++; continue; }
                    i++;
                    int save = i;
                    if (s.Length > i + 1 && s[i] == '\\' && s[i + 1] == '*') i += 2;
                    string w = PeekWord(out int after);
                    if (w == "fldinst") { i = after; Group(inst, false); }
                    else if (w == "fldrslt") { i = after; Group(rslt, false); }
                    else { i = save; SkipGroup(); }
                }
                i++;
                string code = inst.ToString().Trim();
                string name = code.Split(' ')[0].ToUpperInvariant();
                if (name == "PAGE" || name == "NUMPAGES" || name == "SECTIONPAGES") o.Append(FieldText.Start).Append(code).Append(FieldText.End);
                else o.Append(rslt);
            }

            private void Control(StringBuilder o, bool isBody)
            {
                i++;
                if (i >= s.Length) return;
                char c = s[i];
                if (!char.IsLetter(c))
                {
                    i++;
                    switch (c)
                    {
                        case '\\': case '{': case '}': o.Append(c); break;
                        case '\'': o.Append(Hex()); break;
                        case '~': o.Append('\u00A0'); break;
                        case '_': o.Append('-'); break;
                        case '\r': case '\n': o.Append('\n'); break;
                    }
                    return;
                }
                int st = i;
                while (i < s.Length && char.IsLetter(s[i])) i++;
                string w = s.Substring(st, i - st);
                int? n = null;
                int ns = i;
                if (i < s.Length && (s[i] == '-' || char.IsDigit(s[i]))) { i++; while (i < s.Length && char.IsDigit(s[i])) i++; n = int.Parse(s.Substring(ns, i - ns)); }
                if (i < s.Length && s[i] == ' ') i++;
                switch (w)
                {
                    case "par": case "line": case "row": o.Append('\n'); break;
                    case "tab": case "cell": o.Append('\t'); break;
                    case "sect": if (isBody) { o.Append('\n'); breaks.Add(o.Length); var next = new Section(doc, 0); next.CopySettings(cur); sections.Add(cur = next); } break;
                    case "u": o.Append((char)((n ?? 0) < 0 ? n.Value + 65536 : n ?? 0)); for (int k = 0; k < uc && i < s.Length; k++) { if (s[i] == '\\' && i + 1 < s.Length && s[i + 1] == '\'') i += 4; else i++; } break;
                    case "uc": uc = n ?? 1; break;
                    case "ansicpg": enc = CodePage(n ?? 1252); break;
                    case "emdash": o.Append('\u2014'); break;
                    case "endash": o.Append('\u2013'); break;
                    case "bullet": o.Append('\u2022'); break;
                    case "lquote": o.Append('\u2018'); break;
                    case "rquote": o.Append('\u2019'); break;
                    case "ldblquote": o.Append('\u201C'); break;
                    case "rdblquote": o.Append('\u201D'); break;
                    case "paperw": case "pgwsxn": cur.Page.WidthTw = n ?? cur.Page.WidthTw; break;
                    case "paperh": case "pghsxn": cur.Page.HeightTw = n ?? cur.Page.HeightTw; break;
                    case "margl": case "marglsxn": cur.Margins.LeftTw = n ?? 0; break;
                    case "margr": case "margrsxn": cur.Margins.RightTw = n ?? 0; break;
                    case "margt": case "margtsxn": cur.Margins.TopTw = n ?? 0; break;
                    case "margb": case "margbsxn": cur.Margins.BottomTw = n ?? 0; break;
                    case "bin": i += n ?? 0; break;
                }
            }

            private char Hex()
            {
                if (i + 2 > s.Length) return ' ';
                byte b = Convert.ToByte(s.Substring(i, 2), 16);
                i += 2;
                return enc.GetString(new[] { b })[0];
            }
        }

        public static string Escape(string text)
        {
            var sb = new StringBuilder();
            for (int k = 0; k < text.Length; k++)
            {
                char c = text[k];
                if (c == FieldText.Start)
                {
                    int e = text.IndexOf(FieldText.End, k);
                    if (e < 0) e = text.Length;
                    sb.Append(@"{\field{\*\fldinst ").Append(Escape(text.Substring(k + 1, e - k - 1))).Append(@"}{\fldrslt 1}}");
                    k = e;
                }
                else if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\par\r\n");
                else if (c == '\t') sb.Append("\\tab ");
                else if (c > 127) sb.Append("\\u").Append((short)c).Append('?');
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Every RTF written here uses one font, Arial at 11 pt (fs22), and no other character or
        /// paragraph formatting, where RichEdit writes the document's own fonts and formatting.
        /// </summary>
        private const string Head = @"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss Arial;}}\f0\fs22 ";

        public static string WriteFragment(string text) => Head + Escape(text) + "}";

        public static string Write(Document doc)
        {
            var sb = new StringBuilder(Head);
            for (int k = 0; k < doc.SectionList.Count; k++)
            {
                Section sec = doc.SectionList[k];
                sb.Append(k == 0 ? "" : "\\sect").Append("\\sectd")
                  .Append($"\\pgwsxn{sec.Page.WidthTw}\\pghsxn{sec.Page.HeightTw}\\marglsxn{sec.Margins.LeftTw}\\margrsxn{sec.Margins.RightTw}")
                  .Append($"\\margtsxn{sec.Margins.TopTw}\\margbsxn{sec.Margins.BottomTw}").Append(sec.Page.Landscape ? "\\lndscpsxn " : " ");
                if (k == 0) sb.Insert(Head.Length, $"\\paperw{sec.Page.WidthTw}\\paperh{sec.Page.HeightTw}\\margl{sec.Margins.LeftTw}\\margr{sec.Margins.RightTw}\\margt{sec.Margins.TopTw}\\margb{sec.Margins.BottomTw} ");
                if (sec.HasHeader(HeaderFooterType.Primary)) sb.Append(@"{\header\pard ").Append(Escape(sec.Headers[HeaderFooterType.Primary].Buf.ToString())).Append("\\par}");
                if (sec.HasFooter(HeaderFooterType.Primary)) sb.Append(@"{\footer\pard ").Append(Escape(sec.Footers[HeaderFooterType.Primary].Buf.ToString())).Append("\\par}");
                sb.Append("\\pard ").Append(Escape(doc.Slice(sec.Range))).Append(k == doc.SectionList.Count - 1 ? "\\par\r\n" : "\r\n");
            }
            return sb.Append('}').ToString();
        }
    }
}
