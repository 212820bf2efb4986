// Stand-in for the DevExpress.XtraReports.UI report controls: position and size in report units, text, font and
// colours (inherited from the parent when unset), borders, data bindings (DataBindings "Text"/"Visible"/... to a field
// path, ExpressionBindings with [Field], ?Param, FormatString(), Iif(), sumSum()...) and BeforePrint (Cancel skips it).
// Style priorities, Dpi and the like are appearance kept as plain properties.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public enum ReportUnit { HundredthsOfAnInch, TenthsOfAMillimeter, Pixels }
    public enum BandKind { TopMargin, ReportHeader, PageHeader, GroupHeader, Detail, DetailReport, GroupFooter, ReportFooter, PageFooter, BottomMargin, SubBand }
    public enum PageBreak { None, BeforeBand, AfterBand, BeforeBandExceptFirstEntry, AfterBandExceptLastEntry }
    public enum LineDirection { Horizontal, Vertical, Slant, BackSlant }
    public enum XRColumnSortOrder { None, Ascending, Descending }

    public class XRCollection<T> : Collection<T> where T : XRControl
    {
        private readonly XRControl _owner;
        internal XRCollection(XRControl owner) { _owner = owner; }
        public void AddRange(T[] items) { foreach (T i in items) Add(i); }
        protected override void InsertItem(int index, T item) { item.Parent = _owner; base.InsertItem(index, item); }
    }

    public class XRControlCollection : XRCollection<XRControl> { internal XRControlCollection(XRControl owner) : base(owner) { } }

    public class StylePriority
    {
        public bool UseFont { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UseBorderWidth { get; set; } = true;
        public bool UseBorderColor { get; set; } = true;
        public bool UseBackColor { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UsePadding { get; set; } = true;
        public bool UseBorderDashStyle { get; set; } = true;
    }

    /// <summary>A binding of a control property to a field path of the current row (or of its own data source).</summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember) : this(propertyName, dataSource, dataMember, null) { }
        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        { PropertyName = propertyName; DataSource = dataSource; DataMember = dataMember; FormatString = formatString; }
        public string PropertyName { get; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string FormatString { get; set; }
    }

    public class XRBindingCollection : Collection<XRBinding>
    {
        public XRBinding this[string propertyName] => this.FirstOrDefault(b => b.PropertyName == propertyName);
        public XRBinding Add(string propertyName, object dataSource, string dataMember) => Add(propertyName, dataSource, dataMember, null);
        public XRBinding Add(string propertyName, object dataSource, string dataMember, string formatString)
        {
            var b = new XRBinding(propertyName, dataSource, dataMember, formatString);
            Add(b);
            return b;
        }
        public void AddRange(XRBinding[] bindings) { foreach (var b in bindings) Add(b); }
    }

    public class ExpressionBinding
    {
        public ExpressionBinding(string propertyName, string expression) : this("BeforePrint", propertyName, expression) { }
        public ExpressionBinding(string eventName, string propertyName, string expression) { EventName = eventName; PropertyName = propertyName; Expression = expression; }
        public string EventName { get; set; }
        public string PropertyName { get; set; }
        public string Expression { get; set; }
    }

    public class ExpressionBindingCollection : Collection<ExpressionBinding>
    {
        public void AddRange(ExpressionBinding[] bindings) { foreach (var b in bindings) Add(b); }
    }

    public class XRControl : Component, ISupportInitialize
    {
        private Font _font;
        private Color _fore = Color.Empty, _borderColor = Color.Empty;
        private BorderSide? _borders;
        private float? _borderWidth;
        private TextAlignment? _align;
        private PaddingInfo? _padding;

        public XRControl() { Controls = new XRControlCollection(this); }

        public string Name { get; set; }
        public virtual string Text { get; set; } = "";
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public float Dpi { get; set; } = 100;
        public XRControl Parent { get; internal set; }
        public XRControlCollection Controls { get; }
        public XRBindingCollection DataBindings { get; } = new XRBindingCollection();
        public ExpressionBindingCollection ExpressionBindings { get; } = new ExpressionBindingCollection();
        public StylePriority StylePriority { get; } = new StylePriority();

        public PointF LocationF { get; set; }
        public virtual SizeF SizeF { get; set; } = new SizeF(100, 23);
        public PointF LocationFloat { get => LocationF; set => LocationF = value; }
        public float LeftF { get => LocationF.X; set => LocationF = new PointF(value, LocationF.Y); }
        public float TopF { get => LocationF.Y; set => LocationF = new PointF(LocationF.X, value); }
        public float WidthF { get => SizeF.Width; set => SizeF = new SizeF(value, SizeF.Height); }
        public float HeightF { get => SizeF.Height; set => SizeF = new SizeF(SizeF.Width, value); }
        public Point Location { get => Point.Round(LocationF); set => LocationF = value; }
        public Size Size { get => Size.Round(SizeF); set => SizeF = value; }
        public int Left { get => Location.X; set => LeftF = value; }
        public int Top { get => Location.Y; set => TopF = value; }
        public int Width { get => Size.Width; set => WidthF = value; }
        public int Height { get => Size.Height; set => HeightF = value; }
        public RectangleF BoundsF { get => new RectangleF(LocationF, SizeF); set { LocationF = value.Location; SizeF = value.Size; } }

        public Font Font { get => _font ?? Parent?.Font ?? DefaultFont; set => _font = value; }
        internal static readonly Font DefaultFont = new Font("Arial", 9.75f);
        public Color ForeColor { get => !_fore.IsEmpty ? _fore : Parent?.ForeColor ?? Color.Black; set => _fore = value; }
        public Color BackColor { get; set; } = Color.Empty;
        public Color BorderColor { get => !_borderColor.IsEmpty ? _borderColor : Parent?.BorderColor ?? Color.Black; set => _borderColor = value; }
        public BorderSide Borders { get => _borders ?? (this is Band ? BorderSide.None : Parent?.Borders ?? BorderSide.None); set => _borders = value; }
        public float BorderWidth { get => _borderWidth ?? Parent?.BorderWidth ?? 1; set => _borderWidth = value; }
        public BorderDashStyle BorderDashStyle { get; set; }
        public TextAlignment TextAlignment { get => _align ?? Parent?.TextAlignment ?? TextAlignment.TopLeft; set => _align = value; }
        public PaddingInfo Padding { get => _padding ?? (this is XRTableCell || Parent == null || this is Band ? new PaddingInfo(2, 2, 0, 0) : Parent.Padding); set => _padding = value; }

        public bool CanGrow { get; set; } = true;
        public bool CanShrink { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool Multiline { get; set; }
        public bool KeepTogether { get; set; }
        public bool AutoWidth { get; set; }
        public string TextFormatString { get; set; }
        public string NullValueText { get; set; }
        public string StyleName { get; set; }

        /// <summary>The band the control lies in.</summary>
        public Band Band => this as Band ?? Parent?.Band;
        /// <summary>The report (or detail report) the control belongs to.</summary>
        public XtraReportBase Report => Parent == null ? this as XtraReportBase : Parent as XtraReportBase ?? Parent.Report;
        public XtraReport RootReport => Parent == null ? this as XtraReport : Parent.RootReport;

        public event PrintEventHandler BeforePrint;
        public event EventHandler AfterPrint;

        protected virtual void OnBeforePrint(PrintEventArgs e) => BeforePrint?.Invoke(this, e);

        /// <summary>False when a BeforePrint handler cancelled printing.</summary>
        internal bool RaiseBeforePrint()
        {
            var e = new PrintEventArgs();
            OnBeforePrint(e);
            return !e.Cancel;
        }

        internal void RaiseAfterPrint() => AfterPrint?.Invoke(this, EventArgs.Empty);

        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum BorderDashStyle { Solid, Dash, Dot, DashDot, DashDotDot, Double }

    public class XRLabel : XRControl { }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; } = 1;
        public XRTableRow Row => Parent as XRTableRow;
    }

    public class XRTableCellCollection : XRCollection<XRTableCell> { internal XRTableCellCollection(XRControl owner) : base(owner) { } }
    public class XRTableRowCollection : XRCollection<XRTableRow> { internal XRTableRowCollection(XRControl owner) : base(owner) { } }

    public class XRTableRow : XRControl
    {
        public XRTableRow() { Cells = new XRTableCellCollection(this); }
        public XRTableCellCollection Cells { get; }
        public double Weight { get; set; } = 1;
        public XRTable Table => Parent as XRTable;
    }

    public class XRTable : XRControl
    {
        public XRTable() { Rows = new XRTableRowCollection(this); }
        public XRTableRowCollection Rows { get; }
    }

    public class XRLine : XRControl
    {
        public LineDirection LineDirection { get; set; }
        public float LineWidth { get; set; } = 1;
        public DashStyle LineStyle { get; set; }
    }

    public enum DashStyle { Solid, Dash, Dot, DashDot, DashDotDot }

    public class XRPanel : XRControl { }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public string ImageUrl { get; set; }
        public ImageSizeMode Sizing { get; set; }
    }

    public class XRSubreport : XRControl
    {
        public XtraReport ReportSource { get; set; }
        public string ReportSourceUrl { get; set; }
    }

    /// <summary>Shows the text of its RTF (formatting is not kept).</summary>
    public class XRRichText : XRLabel
    {
        private string _rtf;
        public string Rtf
        {
            get => _rtf;
            set { _rtf = value; base.Text = DevExpress.Docs.Native.ReportText.FromRtf(value); }
        }
        public override string Text { get => base.Text; set { base.Text = value; _rtf = DevExpress.Docs.RichText.Rtf.WriteFragment(value ?? ""); } }
    }

    public class XRPageInfo : XRLabel
    {
        public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;
        public int StartPageNumber { get; set; } = 1;
    }

    public class XRCheckBox : XRLabel
    {
        public bool Checked { get; set; }
        /// <summary>
        /// Setting Indeterminate leaves the box unchecked, so reading CheckState back gives
        /// Unchecked, unlike DevExpress, which keeps the indeterminate state.
        /// </summary>
        public CheckState CheckState { get => Checked ? CheckState.Checked : CheckState.Unchecked; set => Checked = value == CheckState.Checked; }
    }

    public enum CheckState { Unchecked, Checked, Indeterminate }

    /// <summary>Shows its text (no bar symbols are drawn by the stand-in).</summary>
    public class XRBarCode : XRLabel { public bool ShowText { get; set; } = true; }

    /// <summary>Starts a new page after the band that holds it.</summary>
    public class XRPageBreak : XRControl { }
}
