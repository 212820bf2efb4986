// Stand-in for BitMiracle Docotic.Pdf over PDFsharp 6: fonts by family name, resolved to TrueType
// files on this machine. "Courier New" uses Liberation Mono and "Arial"/"Helvetica" use
// Liberation Sans (Debian package fonts-liberation; metric-compatible), Windows' own files when present.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace BitMiracle.Docotic.Pdf
{
    public sealed class PdfFont
    {
        private readonly string _family;
        private readonly XFontStyleEx _style;

        internal PdfFont(string family, XFontStyleEx style = XFontStyleEx.Regular)
        {
            if (FontResolver.Files(family, (style & XFontStyleEx.Bold) != 0, (style & XFontStyleEx.Italic) != 0) == null)
                throw new ArgumentException($"Font '{family}' not found (install the Debian package fonts-liberation).", nameof(family));
            _family = family;
            _style = style;
        }

        internal XFont ToXFont(double size) => new XFont(_family, size, _style, new XPdfFontOptions(PdfFontEncoding.Unicode));
    }

    public enum PdfBuiltInFont
    {
        /// <summary>
        /// This stub defines only Helvetica, while Docotic's PdfBuiltInFont also has the other
        /// standard PDF fonts, such as the Courier and Times variants.
        /// </summary>
        Helvetica
    }

    internal sealed class FontResolver : IFontResolver
    {
        // Family -> file name stems: Windows' files (regular, bold, italic, bold italic), then Liberation's.
        private static readonly Dictionary<string, string[][]> Families = new Dictionary<string, string[][]>(StringComparer.OrdinalIgnoreCase)
        {
            ["Courier New"] = Mono,
            ["Arial"] = Sans,
            ["Helvetica"] = Sans,
        };
        private static string[][] Mono => new[] { new[] { "cour", "courbd", "couri", "courbi" }, Liberation("LiberationMono") };
        private static string[][] Sans => new[] { new[] { "arial", "arialbd", "ariali", "arialbi" }, Liberation("LiberationSans") };
        private static string[] Liberation(string stem) => new[] { stem + "-Regular", stem + "-Bold", stem + "-Italic", stem + "-BoldItalic" };

        private static readonly Lazy<Dictionary<string, string>> Installed = new Lazy<Dictionary<string, string>>(() =>
        {
            var dirs = new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts",
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts") };
            var files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string dir in dirs.Where(d => !string.IsNullOrEmpty(d) && Directory.Exists(d)))
                foreach (string file in Directory.EnumerateFiles(dir, "*.ttf", SearchOption.AllDirectories))
                    if (!files.ContainsKey(Path.GetFileNameWithoutExtension(file))) files[Path.GetFileNameWithoutExtension(file)] = file;
            return files;
        });

        private static readonly object Lock = new object();
        private static readonly FontResolver Instance = new FontResolver();

        internal static void Install()
        {
            lock (Lock)
            {
                if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = Instance;
            }
        }

        /// <summary>Path of the face file for the family and style, or null when none is installed.</summary>
        internal static string Files(string family, bool bold, bool italic)
        {
            if (!Families.TryGetValue(family, out string[][] choices)) return null;
            int style = (bold ? 1 : 0) + (italic ? 2 : 0);
            foreach (string[] stems in choices)
                if (Installed.Value.TryGetValue(stems[style], out string path)) return path;
            return null;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string path = Files(familyName, isBold, isItalic);
            return path == null ? null : new FontResolverInfo(path);
        }

        public byte[] GetFont(string faceName) => File.ReadAllBytes(faceName);
    }
}
