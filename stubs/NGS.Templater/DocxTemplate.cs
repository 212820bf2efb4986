// Stand-in for NGS.Templater's DOCX processing, over DocumentFormat.OpenXml.
// Tags are written [[Path]] or [[Path]:format(fmt)]; Path is a dotted member path (public properties or
// fields) from the data source. A table row (or, outside tables, a paragraph) whose tags reach a
// collection is repeated once per element, and removed when the collection is empty; inside the copy the
// collection's path stands for the element ([[Righe.Importo]], [[Righe]] for plain values). Tags that name
// no member stay in the document as written. Images become pictures; multi-line text keeps its line breaks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;

namespace NGS.Templater
{
    /// <summary>
    /// Process walks the main part, then the header parts, then the footer parts from a root Scope,
    /// and sets _part before each part so that pictures are added to the part that shows them. For
    /// each table row or paragraph, FindCollection joins the text of all its paragraphs and
    /// resolves the tags in order. The first tag that reaches an unbound collection makes Repeat
    /// insert one clone per element before the template, each processed with a child Scope, and
    /// then remove the template. Other paragraphs have their tags replaced from the last match
    /// backwards, so the offsets of earlier matches stay valid while runs are rewritten. Resolve
    /// climbs to the innermost scope whose path prefixes the tag and then reads members, trying an
    /// exact name before ignoring case. A null value prints as empty text. A picture's size
    /// converts pixels to EMUs at 914400 per inch, so 96 px at 96 dpi is 914400. Dispose saves the
    /// document and then moves the output stream to its end.
    /// </summary>
    internal sealed class DocxTemplate : ITemplateDocument
    {
        private static readonly Regex TagRx = new Regex(@"\[\[(?<path>[\w.]+)\](?::format\((?<fmt>[^)]*)\))?\]");
        private readonly WordprocessingDocument _doc;
        private readonly Stream _output;
        private OpenXmlPart _part;
        private uint _pictureId;

        public DocxTemplate(string path) => _doc = WordprocessingDocument.Open(path, true);

        public DocxTemplate(Stream output)
        {
            _output = output;
            _doc = WordprocessingDocument.Open(output, true);
        }

        public void Process(object data)
        {
            var main = _doc.MainDocumentPart;
            var root = new Scope(data, null, null);
            var parts = new List<OpenXmlPart> { main };
            parts.AddRange(main.HeaderParts);
            parts.AddRange(main.FooterParts);
            foreach (var part in parts)
            {
                _part = part;
                ProcessChildren(part.RootElement, root);
            }
        }

        public void Dispose()
        {
            _doc.Dispose();
            _output?.Seek(0, SeekOrigin.End);
        }

        /// <summary>The data source with the collection elements bound by the repeated rows around a tag.</summary>
        private sealed class Scope
        {
            public readonly object Value; public readonly string Path; public readonly Scope Parent;
            public Scope(object value, string path, Scope parent) { Value = value; Path = path; Parent = parent; }
        }

        private void ProcessChildren(OpenXmlElement element, Scope scope)
        {
            foreach (var child in element.ChildElements.ToList()) ProcessNode(child, scope);
        }

        private void ProcessNode(OpenXmlElement node, Scope scope)
        {
            if (node is TableRow || node is Paragraph)
            {
                var coll = FindCollection(node, scope);
                if (coll != null) { Repeat(node, scope, coll.Value.Path, coll.Value.Items); return; }
                if (node is Paragraph p) { Replace(p, scope); return; }
            }
            ProcessChildren(node, scope);
        }

        private void Repeat(OpenXmlElement template, Scope scope, string path, IEnumerable items)
        {
            foreach (var item in items)
            {
                var copy = template.CloneNode(true);
                template.InsertBeforeSelf(copy);
                ProcessNode(copy, new Scope(item, path, scope));
            }
            template.Remove();
        }

        private (string Path, IEnumerable Items)? FindCollection(OpenXmlElement element, Scope scope)
        {
            var text = string.Concat(element.Descendants<Paragraph>().Concat(element is Paragraph ? new[] { (Paragraph)element } : new Paragraph[0])
                                            .Select(p => string.Concat(p.Descendants<Text>().Select(t => t.Text)) + "\n"));
            foreach (Match m in TagRx.Matches(text))
            {
                var r = Resolve(m.Groups["path"].Value, scope);
                if (r.CollectionPath != null) return (r.CollectionPath, r.Collection);
            }
            return null;
        }

        private struct Resolution
        {
            public bool Found; public object Value; public string CollectionPath; public IEnumerable Collection;
        }

        /// <summary>Walks the path from the innermost bound element whose path prefixes it (else from the data source),
        /// stopping at the first collection not yet bound.</summary>
        private static Resolution Resolve(string path, Scope scope)
        {
            var start = scope;
            while (start.Path != null && !(path == start.Path || path.StartsWith(start.Path + ".", StringComparison.Ordinal))) start = start.Parent;
            var rest = start.Path == null ? path : path.Substring(start.Path.Length).TrimStart('.');
            var walked = start.Path;
            object current = start.Value;
            var segments = rest.Length == 0 ? new string[0] : rest.Split('.');
            for (int i = 0; ; i++)
            {
                if (IsCollection(current) && walked != null && walked != start.Path)
                    return new Resolution { Found = true, CollectionPath = walked, Collection = (IEnumerable)current };
                if (i == segments.Length) return new Resolution { Found = true, Value = current };
                if (current == null) return new Resolution { Found = true };
                if (!TryMember(current, segments[i], out current)) return new Resolution();
                walked = walked == null ? segments[i] : walked + "." + segments[i];
            }
        }

        private static bool IsCollection(object o) => o is IEnumerable && !(o is string) && !(o is byte[]);

        private static bool TryMember(object target, string name, out object value)
        {
            value = null;
            var type = target.GetType();
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            var prop = type.GetProperty(name, flags) ?? type.GetProperty(name, flags | BindingFlags.IgnoreCase);
            if (prop != null && prop.GetIndexParameters().Length == 0) { value = prop.GetValue(target, null); return true; }
            var field = type.GetField(name, flags) ?? type.GetField(name, flags | BindingFlags.IgnoreCase);
            if (field != null) { value = field.GetValue(target); return true; }
            return false;
        }

        /// <summary>Replaces the tags of one paragraph, also when Word has split a tag over several runs.</summary>
        private void Replace(Paragraph paragraph, Scope scope)
        {
            var texts = paragraph.Descendants<Text>().ToList();
            if (texts.Count == 0) return;
            var starts = new int[texts.Count + 1];
            var sb = new StringBuilder();
            for (int i = 0; i < texts.Count; i++) { starts[i] = sb.Length; sb.Append(texts[i].Text); }
            starts[texts.Count] = sb.Length;
            var matches = TagRx.Matches(sb.ToString()).Cast<Match>().Reverse();
            foreach (var m in matches)
            {
                var r = Resolve(m.Groups["path"].Value, scope);
                if (!r.Found) continue;
                int first = TextAt(starts, m.Index), last = TextAt(starts, m.Index + m.Length - 1);
                var firstText = texts[first];
                var prefix = firstText.Text.Substring(0, m.Index - starts[first]);
                var lastText = texts[last];
                var suffix = lastText.Text.Substring(m.Index + m.Length - starts[last]);
                for (int i = first + 1; i <= last; i++) texts[i].Text = i == last ? suffix : "";
                if (first == last) firstText.Text = prefix + suffix; else firstText.Text = prefix;
                firstText.Space = SpaceProcessingModeValues.Preserve;
                if (first != last) lastText.Space = SpaceProcessingModeValues.Preserve;
                Insert(firstText, prefix.Length, r.Value, m.Groups["fmt"].Success ? m.Groups["fmt"].Value : null);
            }
        }

        /// <summary>Index of the text holding the character at pos of the paragraph as first read.</summary>
        private static int TextAt(int[] starts, int pos)
        {
            int i = 0;
            while (starts[i + 1] <= pos) i++;
            return i;
        }

        /// <summary>Writes the value into text at offset: text split over lines with breaks, an image as a picture.</summary>
        private void Insert(Text text, int offset, object value, string format)
        {
            var tail = text.Text.Substring(offset);
            text.Text = text.Text.Substring(0, offset);
            OpenXmlElement after = text;
            if (value is Image img)
            {
                after = after.InsertAfterSelf(Picture(img));
                after = after.InsertAfterSelf(new Text(tail) { Space = SpaceProcessingModeValues.Preserve });
                return;
            }
            var lines = Format(value, format).Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            text.Text += lines[0];
            for (int i = 1; i < lines.Length; i++)
            {
                after = after.InsertAfterSelf(new Break());
                after = after.InsertAfterSelf(new Text(lines[i]) { Space = SpaceProcessingModeValues.Preserve });
            }
            ((Text)after).Text += tail;
        }

        private static string Format(object value, string format)
        {
            if (value == null) return "";
            if (format != null && value is IFormattable f) return f.ToString(format, CultureInfo.CurrentCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private Drawing Picture(Image img)
        {
            ImagePart imagePart;
            if (_part is HeaderPart h) imagePart = h.AddImagePart(ImagePartType.Png);
            else if (_part is FooterPart f) imagePart = f.AddImagePart(ImagePartType.Png);
            else imagePart = ((MainDocumentPart)_part).AddImagePart(ImagePartType.Png);
            using (var ms = new MemoryStream())
            {
                img.Save(ms, ImageFormat.Png);
                ms.Position = 0;
                imagePart.FeedData(ms);
            }
            var relId = _part.GetIdOfPart(imagePart);
            var dpiX = img.HorizontalResolution > 0 ? img.HorizontalResolution : 96f;
            var dpiY = img.VerticalResolution > 0 ? img.VerticalResolution : 96f;
            long cx = (long)(img.Width * 914400L / dpiX), cy = (long)(img.Height * 914400L / dpiY);
            var id = ++_pictureId + 1000;
            var name = "Immagine" + id;
            return new Drawing(new DW.Inline(
                new DW.Extent { Cx = cx, Cy = cy },
                new DW.DocProperties { Id = id, Name = name },
                new A.Graphic(new A.GraphicData(
                    new PIC.Picture(
                        new PIC.NonVisualPictureProperties(new PIC.NonVisualDrawingProperties { Id = 0U, Name = name + ".png" },
                                                           new PIC.NonVisualPictureDrawingProperties()),
                        new PIC.BlipFill(new A.Blip { Embed = relId }, new A.Stretch(new A.FillRectangle())),
                        new PIC.ShapeProperties(new A.Transform2D(new A.Offset { X = 0L, Y = 0L }, new A.Extents { Cx = cx, Cy = cy }),
                                                new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })))
                { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))
            { DistanceFromTop = 0U, DistanceFromBottom = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U });
        }
    }
}
