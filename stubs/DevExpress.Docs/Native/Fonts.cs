// Stand-in for DevExpress reporting and documents: the fonts PDF output uses. PDFsharp allows one font resolver per
// process; this one is installed only when none is (stubs/BitMiracle.Docotic.Pdf installs one with the same names).
// Every family maps to the Liberation fonts (Debian fonts-liberation; metric-compatible with Arial, Times New Roman,
// Courier New), or Windows' own files when present.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.Docs.Native
{
    internal sealed class FontSpec
    {
        public string Family = "Arial";
        public double Size = 9.75;
        public bool Bold, Italic, Underline;

        public static FontSpec From(System.Drawing.Font f) => f == null ? new FontSpec()
            : new FontSpec { Family = f.Name, Size = f.SizeInPoints, Bold = f.Bold, Italic = f.Italic, Underline = f.Underline };

        private static readonly Dictionary<string, XFont> Cache = new Dictionary<string, XFont>();

        public XFont ToXFont()
        {
            var style = (Bold ? XFontStyleEx.Bold : 0) | (Italic ? XFontStyleEx.Italic : 0) | (Underline ? XFontStyleEx.Underline : 0);
            string family = Fonts.Family(Family), key = family + "|" + Size + "|" + style;
            lock (Cache)
            {
                if (!Cache.TryGetValue(key, out XFont f)) Cache[key] = f = new XFont(family, Size, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
                return f;
            }
        }
    }

    internal sealed class Fonts : IFontResolver
    {
        private static readonly Fonts Instance = new Fonts();
        private static readonly object Lock = new object();

        // Windows file stems (regular, bold, italic, bold italic), then Liberation's.
        private static readonly string[][] Sans = { new[] { "arial", "arialbd", "ariali", "arialbi" }, Lib("LiberationSans") };
        private static readonly string[][] Serif = { new[] { "times", "timesbd", "timesi", "timesbi" }, Lib("LiberationSerif") };
        private static readonly string[][] Mono = { new[] { "cour", "courbd", "couri", "courbi" }, Lib("LiberationMono") };
        private static readonly string[][] Narrow = { new[] { "arialn", "arialnb", "arialni", "arialnbi" }, Lib("LiberationSansNarrow"), Lib("LiberationSans") };
        private static string[] Lib(string stem) => new[] { stem + "-Regular", stem + "-Bold", stem + "-Italic", stem + "-BoldItalic" };

        private static string[][] Choices(string family)
        {
            string f = (family ?? "").ToLowerInvariant();
            if (f.Contains("courier") || f.Contains("mono") || f.Contains("consolas") || f.Contains("console")) return Mono;
            if (f.Contains("narrow")) return Narrow;
            if (f.Contains("times") || f.Contains("serif") && !f.Contains("sans") || f.Contains("georgia") || f.Contains("cambria")
                || f.Contains("garamond") || f.Contains("book antiqua") || f.Contains("palatino")) return Serif;
            return Sans;
        }

        /// <summary>The family name to ask PDFsharp for: any name with this resolver, else one the other resolver knows.</summary>
        public static string Family(string family)
        {
            lock (Lock)
            {
                if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = Instance;
                if (GlobalFontSettings.FontResolver == Instance) return family;
            }
            return Choices(family) == Mono ? "Courier New" : "Arial";
        }

        private static readonly System.Lazy<Dictionary<string, string>> Installed = new System.Lazy<Dictionary<string, string>>(() =>
        {
            var dirs = new[] { System.Environment.GetFolderPath(System.Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts" };
            var files = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
            foreach (string dir in dirs.Where(d => !string.IsNullOrEmpty(d) && Directory.Exists(d)))
                foreach (string file in Directory.EnumerateFiles(dir, "*.ttf", SearchOption.AllDirectories))
                    if (!files.ContainsKey(Path.GetFileNameWithoutExtension(file))) files[Path.GetFileNameWithoutExtension(file)] = file;
            return files;
        });

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            int style = (isBold ? 1 : 0) + (isItalic ? 2 : 0);
            foreach (string[] stems in Choices(familyName).Concat(Sans))
                if (Installed.Value.TryGetValue(stems[style], out string path)) return new FontResolverInfo(path);
            throw new FileNotFoundException($"No font file for '{familyName}' (install the Debian package fonts-liberation).");
        }

        public byte[] GetFont(string faceName) => File.ReadAllBytes(faceName);
    }
}
