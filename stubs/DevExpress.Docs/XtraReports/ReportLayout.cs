// Stand-in for the DevExpress report engine: lays a report out into pages. Rows come from DataSource/DataMember
// (an ObjectDataSource is unwrapped; a detail report without its own source, or with its parent's, walks its
// DataMember from the parent's current row). Per row: group headers (GroupFields; sorted as they say; the highest
// Level is outermost), the detail band, the detail reports; then group and report footers. Controls get their
// bindings, then BeforePrint (Cancel skips), then are drawn at their place; a label that grows pushes the controls
// below it down. Page header/footer and margin bands repeat on every page; a band that does not fit starts a page.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace DevExpress.Docs.Native
{
    internal sealed class Scope
    {
        public Scope Parent;
        public XtraReportBase Owner;
        public XtraReport Report;
        public string Member = "";
        public List<object> Rows = new List<object>();
        public object Row;
        public int AggStart, AggEnd;
        public IEnumerable<Scope> Chain() { for (var s = this; s != null; s = s.Parent) yield return s; }
    }

    internal abstract class Flow
    {
        public Scope Current;
        public abstract void Place(List<PageItem> items, float height, Band band, bool breakAfter);
    }

    internal sealed class CollectFlow : Flow
    {
        public readonly List<PageItem> Items = new List<PageItem>();
        public float Height;
        public override void Place(List<PageItem> items, float height, Band band, bool breakAfter)
        {
            ReportLayout.Offset(items, 0, Height);
            Items.AddRange(items);
            Height += height;
        }
    }

    internal sealed class PageFlow : Flow
    {
        private readonly XtraReport _r;
        private readonly ReportLayout _engine;
        public readonly List<Page> Pages = new List<Page>();
        private Page _page;
        private float _y, _top, _bottom;
        private bool _pending;
        private readonly float _w, _h, _left, _mt, _mb;

        public PageFlow(XtraReport r, ReportLayout engine)
        {
            _r = r; _engine = engine;
            SizeF size = r.PageSizePt;
            _w = size.Width; _h = size.Height;
            _left = r.Margins.Left * r.K; _mt = r.Margins.Top * r.K; _mb = r.Margins.Bottom * r.K;
        }

        public float Left => _left;

        private void Fixed(BandKind kind, float y, bool fromBottom)
        {
            var items = _engine.Band(_r.Bands[kind], Current, _left, out float h, out _);
            if (items == null) return;
            ReportLayout.Offset(items, 0, fromBottom ? y - h : y);
            _page.Items.AddRange(items);
        }

        private void NewPage()
        {
            if (_page != null) Finish();
            _page = new Page(_w, _h);
            Pages.Add(_page);
            Fixed(BandKind.TopMargin, 0, false);
            _y = _mt;
            var items = _engine.Band(_r.Bands[BandKind.PageHeader], Current, _left, out float hh, out _);
            if (items != null) { ReportLayout.Offset(items, 0, _y); _page.Items.AddRange(items); _y += hh; }
            _top = _y;
            Band pf = _r.Bands[BandKind.PageFooter];
            _bottom = _h - _mb - (pf != null && pf.Visible ? pf.HeightF * _r.K : 0);
        }

        public void Finish()
        {
            if (_page == null) NewPage();
            Fixed(BandKind.PageFooter, _h - _mb, true);
            Fixed(BandKind.BottomMargin, _h - _mb, false);
        }

        public override void Place(List<PageItem> items, float height, Band band, bool breakAfter)
        {
            // BeforeBandExceptFirstEntry and AfterBandExceptLastEntry act as plain BeforeBand and
            // AfterBand here, skipping a break only when nothing sits below the page header yet.
            // DevExpress instead omits the break for the band's first or last entry.
            bool before = _pending || band.PageBreak == PageBreak.BeforeBand || band.PageBreak == PageBreak.BeforeBandExceptFirstEntry;
            if (_page == null) NewPage();
            else if (before && _y > _top || _y + height > _bottom && _y > _top) NewPage();
            ReportLayout.Offset(items, 0, _y);
            _page.Items.AddRange(items);
            _y += height;
            _pending = breakAfter || band.PageBreak == PageBreak.AfterBand || band.PageBreak == PageBreak.AfterBandExceptLastEntry;
        }
    }

    internal sealed class ReportLayout
    {
        public static List<Page> Run(XtraReport report)
        {
            var engine = new ReportLayout();
            var flow = new PageFlow(report, engine);
            report.CurrentRow = null;
            if (report.RaiseBeforePrint()) engine.Process(report, null, flow, flow.Left);
            flow.Finish();
            DevExpress.Docs.RichText.Pager.Resolve(flow.Pages);
            report.RaiseAfterPrint();
            return flow.Pages;
        }

        public static void Offset(List<PageItem> items, float dx, float dy)
        {
            foreach (var it in items)
            {
                it.Rect.Offset(dx, dy);
                if (it is LineItem l) { l.A = new PointF(l.A.X + dx, l.A.Y + dy); l.B = new PointF(l.B.X + dx, l.B.Y + dy); }
            }
        }

        // ---- data ----

        private static List<object> Rows(XtraReportBase rb, Scope parent, out string member)
        {
            object ds = rb.DataSource;
            string dm = rb.DataMember ?? "";
            member = dm;
            if (parent != null && (ds == null && rb is DetailReportBand || ds != null && parent.Chain().Any(s => s.Owner.DataSource == ds)))
            {
                string pm = parent.Member;
                member = pm.Length == 0 || dm.StartsWith(pm + ".") ? dm : pm + "." + dm;
                return ReportText.ToList(Resolve(parent, dm));
            }
            if (ds == null) return rb is XtraReport ? new List<object> { null } : new List<object>();
            if (ds is ObjectDataSource o)
            {
                ds = o.DataSource;
                if (!string.IsNullOrEmpty(o.DataMember) && !(ds is Type)) ReportText.Eval(ds, o.DataMember, out ds);
            }
            if (ds is Type) return new List<object>();
            if (dm.Length == 0) return ReportText.ToList(ds);
            return ReportText.ToList(ds).SelectMany(item => ReportText.Eval(item, dm, out object v) ? ReportText.ToList(v) : new List<object>()).ToList();
        }

        /// <summary>A field path against the current rows, innermost first ("Parameters.X" reads a parameter).</summary>
        internal static object Resolve(Scope scope, string path)
        {
            path = (path ?? "").Trim();
            if (path.StartsWith("Parameters.")) return scope?.Report?.Parameters[path.Substring(11)]?.Value;
            for (var s = scope; s != null; s = s.Parent)
            {
                if (s.Member.Length > 0 && path.StartsWith(s.Member + ".") && ReportText.Eval(s.Row, path.Substring(s.Member.Length + 1), out object v1)) return v1;
                if (path.Length == 0) return s.Row;
                if (ReportText.Eval(s.Row, path, out object v2)) return v2;
            }
            return null;
        }

        private static void SetRow(Scope s, int i)
        {
            s.Row = i >= 0 && i < s.Rows.Count ? s.Rows[i] : null;
            s.Owner.CurrentRowIndex = i;
            s.Owner.CurrentRow = s.Row;
        }

        private static string GroupKey(GroupHeaderBand g, Scope s) =>
            string.Join("\u0001", g.GroupFields.Select(f => Convert.ToString(Resolve(s, f.FieldName), CultureInfo.InvariantCulture)));

        // ---- bands ----

        private void Process(XtraReportBase rb, Scope parent, Flow flow, float x0)
        {
            List<object> rows = Rows(rb, parent, out string member);
            if (rb is DetailReportBand && rows.Count == 0) return;
            var scope = new Scope { Parent = parent, Owner = rb, Report = rb as XtraReport ?? parent.Report, Member = member, Rows = rows };
            var groups = rb.Bands.OfType<GroupHeaderBand>().OrderByDescending(g => g.Level).ToList();
            var fields = groups.SelectMany(g => g.GroupFields).Where(f => f.SortOrder != XRColumnSortOrder.None).ToList();
            if (fields.Count > 0)
            {
                IOrderedEnumerable<object> sorted = null;
                foreach (var f in fields)
                {
                    Func<object, object> key = row => { var t = new Scope { Parent = parent, Owner = rb, Report = scope.Report, Member = member, Row = row }; return Resolve(t, f.FieldName); };
                    bool desc = f.SortOrder == XRColumnSortOrder.Descending;
                    sorted = sorted == null ? (desc ? rows.OrderByDescending(key, ReportText.Comparer) : rows.OrderBy(key, ReportText.Comparer))
                        : (desc ? sorted.ThenByDescending(key, ReportText.Comparer) : sorted.ThenBy(key, ReportText.Comparer));
                }
                scope.Rows = rows = sorted.ToList();
            }
            rb.RowCount = rows.Count;
            if (parent == null) flow.Current = scope;
            var footers = rb.Bands.OfType<GroupFooterBand>().ToList();
            GroupFooterBand FooterOf(GroupHeaderBand g) => footers.FirstOrDefault(f => f.Level == g.Level);
            SetRow(scope, 0);
            if (rb is DetailReportBand && (!rb.Visible || !rb.RaiseBeforePrint())) return;
            scope.AggStart = 0; scope.AggEnd = rows.Count;
            Print(rb.Bands[BandKind.ReportHeader], scope, flow, x0);
            string[] prev = null;
            var starts = new int[groups.Count];
            for (int i = 0; i < rows.Count; i++)
            {
                SetRow(scope, i);
                string[] keys = groups.Select(g => GroupKey(g, scope)).ToArray();
                int changed = 0;
                if (prev != null) while (changed < groups.Count && keys[changed] == prev[changed]) changed++;
                if (prev != null && changed < groups.Count)
                {
                    SetRow(scope, i - 1);
                    for (int j = groups.Count - 1; j >= changed; j--) { scope.AggStart = starts[j]; scope.AggEnd = i; Print(FooterOf(groups[j]), scope, flow, x0); }
                    SetRow(scope, i);
                }
                for (int j = changed; j < groups.Count; j++)
                {
                    starts[j] = i;
                    int end = i + 1;
                    while (end < rows.Count && SameGroup(scope, rows[end], groups, j, keys, parent, rb, member)) end++;
                    scope.AggStart = i; scope.AggEnd = end;
                    Print(groups[j], scope, flow, x0);
                }
                scope.AggStart = i; scope.AggEnd = i + 1;
                Print(rb.Bands[BandKind.Detail], scope, flow, x0);
                foreach (var d in rb.Bands.OfType<DetailReportBand>().OrderBy(d => d.Level)) { Process(d, scope, flow, x0); SetRow(scope, i); }
                prev = keys;
            }
            if (rows.Count > 0)
            {
                SetRow(scope, rows.Count - 1);
                for (int j = groups.Count - 1; j >= 0; j--) { scope.AggStart = starts[j]; scope.AggEnd = rows.Count; Print(FooterOf(groups[j]), scope, flow, x0); }
            }
            scope.AggStart = 0; scope.AggEnd = rows.Count;
            Print(rb.Bands[BandKind.ReportFooter], scope, flow, x0);
        }

        private static bool SameGroup(Scope scope, object row, List<GroupHeaderBand> groups, int level, string[] keys, Scope parent, XtraReportBase rb, string member)
        {
            var t = new Scope { Parent = parent, Owner = rb, Report = scope.Report, Member = member, Row = row };
            for (int j = 0; j <= level; j++) if (GroupKey(groups[j], t) != keys[j]) return false;
            return true;
        }

        private void Print(Band band, Scope scope, Flow flow, float x0)
        {
            var items = Band(band, scope, x0, out float h, out bool brk);
            if (items != null) flow.Place(items, h, band, brk);
        }

        /// <summary>The band's items relative to its top (null when it does not print) and its height in points.</summary>
        internal List<PageItem> Band(Band band, Scope scope, float x0, out float height, out bool pageBreak)
        {
            height = 0; pageBreak = false;
            if (band == null || !band.Visible || scope == null) return null;
            ApplyBindings(band, scope);
            if (!band.RaiseBeforePrint() || !band.Visible) return null;
            var items = new List<PageItem>();
            float bottom = Children(band.Controls, scope, x0, 0, items, ref pageBreak);
            height = Math.Max(band.HeightF * scope.Report.K, bottom);
            band.RaiseAfterPrint();
            return items;
        }

        private float Children(IEnumerable<XRControl> controls, Scope scope, float x0, float y0, List<PageItem> items, ref bool pageBreak)
        {
            float k = scope.Report.K, bottom = y0;
            var grown = new List<(float bottom, float delta)>();
            foreach (XRControl c in controls.OrderBy(c => c.TopF).ToList())
            {
                float top = c.TopF * k;
                float shift = grown.Where(g => g.bottom <= top + 0.01f).Select(g => g.delta).DefaultIfEmpty(0).Max();
                float h = One(c, scope, x0 + c.LeftF * k, y0 + top + shift, items, ref pageBreak);
                if (h < 0) continue;
                grown.Add((top + c.HeightF * k, Math.Max(0, shift + h - c.HeightF * k)));
                bottom = Math.Max(bottom, y0 + top + shift + h);
            }
            return bottom;
        }

        /// <summary>Draws one control; returns its height, or -1 when it does not print.</summary>
        private float One(XRControl c, Scope scope, float x, float y, List<PageItem> items, ref bool pageBreak)
        {
            ApplyBindings(c, scope);
            if (!c.RaiseBeforePrint() || !c.Visible) return -1;
            float k = scope.Report.K, w = c.WidthF * k, h = c.HeightF * k;
            switch (c)
            {
                case XRPageBreak _:
                    // The break takes effect only after the whole band is placed, wherever the
                    // control sits in it. DevExpress breaks the page at the control's own
                    // position.
                    pageBreak = true;
                    return 0;
                case XRSubreport sr:
                    XtraReport sub = sr.ReportSource;
                    if (sub == null || !sub.RaiseBeforePrint()) return h;
                    var cf = new CollectFlow();
                    Process(sub, scope, cf, x);
                    Offset(cf.Items, 0, y);
                    items.AddRange(cf.Items);
                    return Math.Max(h, cf.Height);
                case XRTable t:
                    return Table(t, scope, x, y, items);
                case XRPanel p:
                    var inner = new List<PageItem>();
                    float pb = Children(p.Controls, scope, x, y, inner, ref pageBreak);
                    float ph = p.CanGrow ? Math.Max(h, pb - y) : h;
                    Box(p, x, y, w, ph, items);
                    items.AddRange(inner);
                    return ph;
                case XRLine l:
                    var line = new LineItem { Width = l.LineWidth, Color = l.ForeColor, Rect = new RectangleF(x, y, w, h) };
                    switch (l.LineDirection)
                    {
                        case LineDirection.Vertical: line.A = new PointF(x + w / 2, y); line.B = new PointF(x + w / 2, y + h); break;
                        case LineDirection.Slant: line.A = new PointF(x, y + h); line.B = new PointF(x + w, y); break;
                        case LineDirection.BackSlant: line.A = new PointF(x, y); line.B = new PointF(x + w, y + h); break;
                        default: line.A = new PointF(x, y + h / 2); line.B = new PointF(x + w, y + h / 2); break;
                    }
                    items.Add(line);
                    return h;
                case XRPictureBox pic:
                    Box(pic, x, y, w, h, items);
                    if (pic.Image != null)
                    {
                        var ms = new MemoryStream();
                        pic.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        RectangleF r = new RectangleF(x, y, w, h);
                        if (pic.Sizing != ImageSizeMode.StretchImage)
                        {
                            float s = Math.Min(w / pic.Image.Width, h / pic.Image.Height);
                            // Normal scales the image down to fit the box, never above a scale of
                            // 0.75. DevExpress draws it at its own size from the top-left corner
                            // and clips whatever overflows.
                            if (pic.Sizing == ImageSizeMode.Normal) s = Math.Min(s, 0.75f);
                            // Every other mode, Squeeze, CenterImage, AutoSize and Tile included,
                            // scales the image to fit and centers it only horizontally. In
                            // DevExpress, CenterImage does not scale, Squeeze never enlarges and
                            // Tile repeats the image.
                            r = new RectangleF(x + (pic.Sizing == ImageSizeMode.Normal ? 0 : (w - pic.Image.Width * s) / 2), y, pic.Image.Width * s, pic.Image.Height * s);
                        }
                        items.Add(new ImageItem { Rect = r, Png = ms.ToArray() });
                    }
                    return h;
                case XRPageInfo pi:
                    string fmt = pi.TextFormatString;
                    switch (pi.PageInfo)
                    {
                        case PageInfo.Number: return Text(pi, "", x, y, w, h, items, fmt ?? "{0}");
                        case PageInfo.NumberOfTotal: return Text(pi, "", x, y, w, h, items, fmt ?? "{0} / {1}");
                        case PageInfo.DateTime: return Text(pi, string.Format(fmt ?? "{0}", DateTime.Now), x, y, w, h, items);
                        case PageInfo.UserName: return Text(pi, string.Format(fmt ?? "{0}", Environment.UserName), x, y, w, h, items);
                        // Other kinds, the Roman-numeral page numbers among them, print the
                        // control's own Text here, whereas DevExpress prints the page number in
                        // that form.
                        default: return Text(pi, pi.Text, x, y, w, h, items);
                    }
                case XRCheckBox cb:
                    // The check state appears as bracketed text before the caption instead of the
                    // check glyph DevExpress draws.
                    return Text(cb, (cb.Checked ? "[X] " : "[  ] ") + cb.Text, x, y, w, h, items);
                default:
                    // Any other control, such as a bar code, chart, rich text or shape, prints
                    // only its Text here, whereas DevExpress draws its own content.
                    return Text(c, c.Text, x, y, w, h, items);
            }
        }

        private static void Box(XRControl c, float x, float y, float w, float h, List<PageItem> items)
        {
            if (c.Borders != BorderSide.None || !c.BackColor.IsEmpty && c.BackColor.A > 0)
                items.Add(new BoxItem { Rect = new RectangleF(x, y, w, h), Back = c.BackColor.IsEmpty ? Color.Transparent : c.BackColor, Borders = c.Borders, BorderColor = c.BorderColor, BorderWidth = c.BorderWidth });
        }

        /// <summary>A text block in the control's box (wrapped, grown or shrunk as the control allows); returns its height.</summary>
        private static float Text(XRControl c, string text, float x, float y, float w, float h, List<PageItem> items, string pageFormat = null)
        {
            float k = c.RootReport?.K ?? 0.72f;
            FontSpec f = FontSpec.From(c.Font);
            PaddingInfo pad = c.Padding;
            float pl = pad.Left * k, pr = pad.Right * k, pt = pad.Top * k, pb = pad.Bottom * k;
            double lh = Measure.LineHeight(f);
            List<string> lines = Measure.Wrap(pageFormat != null ? string.Format(pageFormat, 88, 88) : text, f, Math.Max(1, w - pl - pr), c.WordWrap);
            float need = (float)(lines.Count * lh) + pt + pb;
            float hh = c.CanShrink && need < h ? (string.IsNullOrEmpty(text) && pageFormat == null ? 0 : need) : c.CanGrow ? Math.Max(h, need) : h;
            if (hh <= 0) return 0;
            if (!c.CanGrow) lines = lines.Take(Math.Max(1, (int)((hh - pt - pb + 0.5) / lh))).ToList();
            Box(c, x, y, w, hh, items);
            int a = (int)c.TextAlignment;
            items.Add(new TextItem
            {
                Rect = new RectangleF(x + pl, y + pt, Math.Max(1, w - pl - pr), hh - pt - pb), Lines = lines, Font = f, Color = c.ForeColor,
                HAlign = a >= 9 ? 0 : a % 3, VAlign = a >= 9 ? a - 9 : a / 3, PageFormat = pageFormat
            });
            return hh;
        }

        private float Table(XRTable t, Scope scope, float x, float y, List<PageItem> items)
        {
            float k = scope.Report.K, w = t.WidthF * k, cy = y;
            double sumRows = t.Rows.Sum(r => r.Weight);
            foreach (XRTableRow row in t.Rows)
            {
                ApplyBindings(row, scope);
                if (!row.RaiseBeforePrint() || !row.Visible) continue;
                float rh = (float)(t.HeightF * k * (sumRows > 0 ? row.Weight / sumRows : 1));
                double sumCells = row.Cells.Sum(c => c.Weight);
                var shown = new List<(XRTableCell cell, float cx, float cw)>();
                float cx = x, rowH = rh;
                foreach (XRTableCell cell in row.Cells)
                {
                    float cw = (float)(w * (sumCells > 0 ? cell.Weight / sumCells : 1));
                    ApplyBindings(cell, scope);
                    if (cell.RaiseBeforePrint() && cell.Visible)
                    {
                        shown.Add((cell, cx, cw));
                        rowH = Math.Max(rowH, Text(cell, cell.Text, cx, cy, cw, rh, new List<PageItem>()));
                    }
                    cx += cw;
                }
                foreach (var s in shown) Text(s.cell, s.cell.Text, s.cx, cy, s.cw, rowH, items);
                cy += rowH;
            }
            if (t.Borders != BorderSide.None) Box(t, x, y, w, cy - y, items);
            return Math.Max(cy - y, 0);
        }

        // ---- bindings ----

        private static void ApplyBindings(XRControl c, Scope scope)
        {
            foreach (XRBinding b in c.DataBindings)
            {
                object v;
                if (b.DataSource != null)
                {
                    object ds = b.DataSource is ObjectDataSource o ? o.DataSource : b.DataSource;
                    ReportText.Eval(ReportText.ToList(ds).FirstOrDefault(), b.DataMember, out v);
                }
                else v = Resolve(scope, b.DataMember);
                Set(c, b.PropertyName, v, b.FormatString);
            }
            foreach (ExpressionBinding e in c.ExpressionBindings)
                Set(c, e.PropertyName, ReportExpression.Compile(e.Expression)(scope), null);
        }

        private static void Set(XRControl c, string property, object value, string format)
        {
            if (property == "Text") { c.Text = ReportText.Format(value, format ?? c.TextFormatString, c.NullValueText); return; }
            var p = c.GetType().GetProperty(property);
            if (p == null || !p.CanWrite) return;
            if (value is byte[] bytes && typeof(Image).IsAssignableFrom(p.PropertyType)) value = Image.FromStream(new MemoryStream(bytes));
            if (value == null) value = p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null;
            else if (!p.PropertyType.IsInstanceOfType(value)) value = p.PropertyType == typeof(string) ? ReportText.Format(value, null, null) : Convert.ChangeType(value, p.PropertyType);
            p.SetValue(c, value);
        }
    }
}
