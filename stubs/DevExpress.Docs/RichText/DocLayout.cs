// Stand-in for DevExpress RichEdit's page layout: a document's paragraphs wrapped in 11 pt Arial (Liberation Sans)
// between each section's margins, a new page per section, the primary header and footer on every page, and
// PAGE/NUMPAGES fields filled in once the pages are known.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Docs.Native;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Docs.RichText
{
    internal static class DocLayout
    {
        private static readonly FontSpec Font = new FontSpec { Family = "Arial", Size = 11 };

        public static List<Page> Pages(Document doc)
        {
            var pages = new List<Page>();
            double lh = Measure.LineHeight(Font);
            foreach (Section sec in doc.Sections)
            {
                float w = sec.Page.WidthTw / 20f, h = sec.Page.HeightTw / 20f;
                float left = sec.Margins.LeftTw / 20f, width = w - left - sec.Margins.RightTw / 20f;
                float top = sec.Margins.TopTw / 20f, bottom = h - sec.Margins.BottomTw / 20f;
                string header = sec.HasHeader(HeaderFooterType.Primary) ? sec.Headers[HeaderFooterType.Primary].Buf.ToString() : null;
                string footer = sec.HasFooter(HeaderFooterType.Primary) ? sec.Footers[HeaderFooterType.Primary].Buf.ToString() : null;
                Page page = null;
                float y = 0;
                void NewPage()
                {
                    page = new Page(w, h);
                    pages.Add(page);
                    y = top;
                    // In this stub the header always starts 36 pt below the page top and the
                    // footer always ends 36 pt above the page bottom, whatever the section holds;
                    // RichEdit places them by the section margins' header and footer offsets.
                    if (header != null) Add(page, header, left, 36, width, false);
                    if (footer != null)
                    {
                        int n = footer.Split('\n').Length;
                        Add(page, footer, left, (float)(h - 36 - n * lh), width, false);
                    }
                }
                NewPage();
                foreach (string para in doc.Slice(sec.Range).Split('\n'))
                {
                    string format = FieldText.ToFormat(para, out bool hasPage);
                    foreach (string line in Measure.Wrap(string.Format(format, 1, 1), Font, width, true))
                    {
                        if (y + lh > bottom && y > top) NewPage();
                        var item = new TextItem { Rect = new RectangleF(left, y, width, (float)lh), Font = Font };
                        if (hasPage) item.PageFormat = format; else item.Lines.Add(line);
                        page.Items.Add(item);
                        y += (float)lh;
                    }
                }
            }
            Pager.Resolve(pages);
            return pages;
        }

        private static void Add(Page page, string raw, float x, float y, float width, bool wrap)
        {
            string format = FieldText.ToFormat(raw, out bool hasPage);
            var item = new TextItem { Rect = new RectangleF(x, y, width, 0), Font = Font, PageFormat = hasPage ? format : null };
            if (!hasPage) item.Lines = Measure.Wrap(string.Format(format, 1, 1), Font, width, true);
            page.Items.Add(item);
        }
    }

    internal static class Pager
    {
        /// <summary>Fills the page-number texts: {0} the page's number, {1} the number of pages.</summary>
        public static void Resolve(IList<Page> pages)
        {
            for (int i = 0; i < pages.Count; i++)
                foreach (var item in pages[i].Items)
                    if (item is TextItem t && t.PageFormat != null)
                        t.Lines = Measure.Wrap(string.Format(t.PageFormat, i + 1, pages.Count), t.Font, t.Rect.Width > 0 ? t.Rect.Width : 1e6, true);
        }
    }
}
