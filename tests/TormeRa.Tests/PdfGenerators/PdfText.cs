/*
 * Replays just enough of each page's content stream to decode and place its text. The q/Q save
 * stack, cm, BT, Td/TD, Tm and Tf are tracked over the operators flattened out of ContentReader's
 * tree. Every Tj/TJ string is then decoded with the code table built from the current font's
 * ToUnicode CMap. Pages and All only concatenate what Shown returns; Placed hands back the strings
 * with their start points.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;

namespace TormeRa.Tests.PdfGenerators
{
    /// <summary>
    /// Reads back, with PDFsharp, the text drawn on each page of a PDF: every show-text string decoded
    /// through its font's ToUnicode map and joined without separators (so a code drawn one box at a
    /// time reads as one word), or each string with where it starts.
    /// </summary>
    internal static class PdfText
    {
        public static List<string> Pages(string file)
        {
            using (PdfDocument doc = PdfReader.Open(file, PdfDocumentOpenMode.Import))
            {
                // ToList runs the lazy Select while the document is still open, since the using
                // block disposes it on return.
                return doc.Pages.Cast<PdfPage>().Select(PageText).ToList();
            }
        }

        /// <summary>
        /// Pages are joined with no separator too, so a Contains check on the result can match text
        /// that runs across a page boundary.
        /// </summary>
        public static string All(string file) => string.Concat(Pages(file));

        /// <summary>Each show-text string of the page with the point where it starts, in the page's unrotated
        /// default space (points, origin at the media box's bottom-left corner).</summary>
        public static List<(string Text, XPoint Start)> Placed(string file, int page)
        {
            using (PdfDocument doc = PdfReader.Open(file, PdfDocumentOpenMode.Import))
            {
                // The page index is zero-based, as in doc.Pages.
                return Shown(doc.Pages[page]);
            }
        }

        static string PageText(PdfPage page) => string.Concat(Shown(page).Select(s => s.Text));

        static List<(string Text, XPoint Start)> Shown(PdfPage page)
        {
            var shown = new List<(string Text, XPoint Start)>();
            // Fonts are resolved only from the page's own resource dictionary.
            PdfDictionary fonts = page.Resources.Elements.GetDictionary("/Font");
            Dictionary<int, char> map = null;
            var saved = new Stack<XMatrix>();
            // ctm is the graphics transform and line the text-line matrix; a string's start is
            // line multiplied by ctm, in XMatrix's row-vector order.
            XMatrix ctm = XMatrix.Identity, line = XMatrix.Identity;
            foreach (COperator op in Operators(ContentReader.ReadContent(page)))
            {
                // Numeric operands may be written as integers or reals; any other operand type
                // fails the cast.
                double N(int i) => op.Operands[i] is CInteger n ? n.Value : ((CReal)op.Operands[i]).Value;
                switch (op.OpCode.Name)
                {
                    // Only the transform is saved and restored; no other graphics state is kept.
                    case "q": saved.Push(ctm); break;
                    case "Q": ctm = saved.Pop(); break;
                    // cm puts the new matrix in front of the current one, so it applies to
                    // coordinates before everything set earlier.
                    case "cm": ctm = XMatrix.Multiply(new XMatrix(N(0), N(1), N(2), N(3), N(4), N(5)), ctm); break;
                    case "BT": line = XMatrix.Identity; break;
                    // Td moves relative to the current line start: from identity, "10 20 Td" then
                    // "5 0 Td" puts the origin at (15, 20); the leading that TD also sets is not
                    // tracked.
                    case "Td": case "TD": line = XMatrix.Multiply(new XMatrix(1, 0, 0, 1, N(0), N(1)), line); break;
                    case "Tm": line = new XMatrix(N(0), N(1), N(2), N(3), N(4), N(5)); break;
                    case "Tf": map = ToUnicode(fonts.Elements.GetDictionary(((CName)op.Operands[0]).Name)); break;
                    // Codes are read big-endian two bytes at a time, so bytes 0x00 0x41 give code
                    // 65 and an odd trailing byte is dropped. TJ kerning numbers are skipped by
                    // OfType, so they add no spaces. A code missing from the map throws.
                    case "Tj": case "TJ":
                        var text = new StringBuilder();
                        foreach (CObject operand in op.Operands)
                            foreach (CString s in operand is CArray array ? array.OfType<CString>() : new[] { operand as CString })
                                for (int i = 0; i + 1 < s.Value.Length; i += 2)
                                    text.Append(map[(s.Value[i] << 8) | s.Value[i + 1]]);
                        // Only the origin of text space is mapped, without glyph advances, so
                        // consecutive strings under the same line matrix report the same start.
                        shown.Add((text.ToString(), XMatrix.Multiply(line, ctm).Transform(new XPoint(0, 0))));
                        break;
                }
            }
            return shown;
        }

        /// <summary>
        /// CArray is also a CSequence, but it holds operands such as TJ's array, so it is not
        /// descended into.
        /// </summary>
        static IEnumerable<COperator> Operators(CSequence sequence)
        {
            foreach (CObject item in sequence)
            {
                if (item is CSequence inner && !(item is CArray))
                    foreach (COperator op in Operators(inner)) yield return op;
                if (item is COperator o) yield return o;
            }
        }

        /// <summary>
        /// bfrange entries map from..to onto consecutive characters from first: &lt;0003&gt;
        /// &lt;0005&gt; &lt;0041&gt; gives 3, 4 and 5 mapped to 'A', 'B' and 'C'. The bracketed
        /// array form of bfrange does not match the pattern. bfchar entries are applied afterwards,
        /// so they win over ranges.
        /// </summary>
        static Dictionary<int, char> ToUnicode(PdfDictionary font)
        {
            var map = new Dictionary<int, char>();
            string cmap = Encoding.ASCII.GetString(font.Elements.GetDictionary("/ToUnicode").Stream.UnfilteredValue);
            foreach (Match section in Regex.Matches(cmap, @"beginbfrange(.*?)endbfrange", RegexOptions.Singleline))
                foreach (Match m in Regex.Matches(section.Groups[1].Value, @"<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]+)>"))
                {
                    int from = Hex(m.Groups[1].Value), to = Hex(m.Groups[2].Value), first = Hex(m.Groups[3].Value);
                    for (int g = from; g <= to; g++) map[g] = (char)(first + g - from);
                }
            foreach (Match section in Regex.Matches(cmap, @"beginbfchar(.*?)endbfchar", RegexOptions.Singleline))
                foreach (Match m in Regex.Matches(section.Groups[1].Value, @"<([0-9A-Fa-f]+)>\s*<([0-9A-Fa-f]+)>"))
                    map[Hex(m.Groups[1].Value)] = (char)Hex(m.Groups[2].Value);
            return map;
        }

        static int Hex(string value) => System.Convert.ToInt32(value, 16);
    }
}
