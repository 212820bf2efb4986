using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;

namespace TormeRa.Tests.PdfGenerators
{
    /// <summary>
    /// Reads back, with PDFsharp, the text drawn on each page of a PDF: every show-text string decoded
    /// through its font's ToUnicode map and joined without separators (so a code drawn one box at a
    /// time reads as one word).
    /// </summary>
    internal static class PdfText
    {
        public static List<string> Pages(string file)
        {
            using (PdfDocument doc = PdfReader.Open(file, PdfDocumentOpenMode.Import))
            {
                return doc.Pages.Cast<PdfPage>().Select(PageText).ToList();
            }
        }

        public static string All(string file) => string.Concat(Pages(file));

        static string PageText(PdfPage page)
        {
            var text = new StringBuilder();
            PdfDictionary fonts = page.Resources.Elements.GetDictionary("/Font");
            Dictionary<int, char> map = null;
            Walk(ContentReader.ReadContent(page), fonts, ref map, text);
            return text.ToString();
        }

        static void Walk(CSequence sequence, PdfDictionary fonts, ref Dictionary<int, char> map, StringBuilder text)
        {
            foreach (CObject item in sequence)
            {
                if (item is CSequence inner && !(item is CArray)) Walk(inner, fonts, ref map, text);
                if (!(item is COperator op)) continue;
                if (op.OpCode.Name == "Tf") map = ToUnicode(fonts.Elements.GetDictionary(((CName)op.Operands[0]).Name));
                if (op.OpCode.Name == "Tj" || op.OpCode.Name == "TJ")
                    foreach (CObject operand in op.Operands)
                        foreach (CString s in operand is CArray array ? array.OfType<CString>() : new[] { operand as CString })
                            for (int i = 0; i + 1 < s.Value.Length; i += 2)
                                text.Append(map[(s.Value[i] << 8) | s.Value[i + 1]]);
            }
        }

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
