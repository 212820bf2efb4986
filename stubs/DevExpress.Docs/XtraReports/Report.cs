// Stand-in for DevExpress.XtraReports.UI reports and bands: XtraReport with its bands, data source and member,
// parameters, page settings, CreateDocument (one detail band per data row, groups, detail reports, subreports; see
// ReportLayout.cs), the resulting Pages (which can be merged between reports) and their export to PDF (PDFsharp).
// Saved .repx layouts are the real product's own format: LoadLayout throws NotSupportedException.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using DevExpress.Docs.Native;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public abstract class Band : XRControl
    {
        protected Band() { SizeF = new SizeF(650, 100); }
        public abstract BandKind BandKind { get; }
        public PageBreak PageBreak { get; set; }
        public bool Expanded { get; set; } = true;
    }

    public class DetailBand : Band { public override BandKind BandKind => BandKind.Detail; }
    public class TopMarginBand : Band { public override BandKind BandKind => BandKind.TopMargin; }
    public class BottomMarginBand : Band { public override BandKind BandKind => BandKind.BottomMargin; }
    public class PageHeaderBand : Band { public override BandKind BandKind => BandKind.PageHeader; }
    public class PageFooterBand : Band { public override BandKind BandKind => BandKind.PageFooter; }
    public class ReportHeaderBand : Band { public override BandKind BandKind => BandKind.ReportHeader; }
    public class ReportFooterBand : Band { public override BandKind BandKind => BandKind.ReportFooter; }

    public class GroupField
    {
        public GroupField() { }
        public GroupField(string fieldName) : this(fieldName, XRColumnSortOrder.Ascending) { }
        public GroupField(string fieldName, XRColumnSortOrder sortOrder) { FieldName = fieldName; SortOrder = sortOrder; }
        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; } = XRColumnSortOrder.Ascending;
    }

    public class GroupFieldCollection : Collection<GroupField>
    {
        public void AddRange(GroupField[] fields) { foreach (var f in fields) Add(f); }
    }

    public enum GroupUnion { None, WholePage, WithFirstDetail }
    public enum GroupFooterUnion { None, WithLastDetail }

    /// <summary>Groups are nested by Level: the highest level is the outermost. Without fields it prints once.</summary>
    public class GroupHeaderBand : Band
    {
        public override BandKind BandKind => BandKind.GroupHeader;
        public GroupFieldCollection GroupFields { get; } = new GroupFieldCollection();
        public int Level { get; set; }
        /// <summary>
        /// The layout never reads this property, GroupUnion or the footer's GroupUnion. A group
        /// header prints only where its group starts and never again on later pages, and groups are
        /// not kept with their details, unlike DevExpress.
        /// </summary>
        public bool RepeatEveryPage { get; set; }
        public GroupUnion GroupUnion { get; set; }
    }

    public class GroupFooterBand : Band
    {
        public override BandKind BandKind => BandKind.GroupFooter;
        public int Level { get; set; }
        public GroupFooterUnion GroupUnion { get; set; }
    }

    public class BandCollection : Collection<Band>
    {
        private readonly XRControl _owner;
        internal BandCollection(XRControl owner) { _owner = owner; }
        public Band this[BandKind kind] => this.FirstOrDefault(b => b.BandKind == kind);
        public Band GetBandByType(Type type) => this.FirstOrDefault(b => type.IsInstanceOfType(b));
        public void AddRange(Band[] bands) { foreach (var b in bands) Add(b); }
        protected override void InsertItem(int index, Band item) { item.Parent = _owner; base.InsertItem(index, item); }
    }

    /// <summary>A report or detail report: bands printed once per row of its data.</summary>
    public abstract class XtraReportBase : Band
    {
        protected XtraReportBase() { Bands = new BandCollection(this); }
        public BandCollection Bands { get; }
        public object DataSource { get; set; }
        public string DataMember { get; set; } = "";
        public int CurrentRowIndex { get; internal set; } = -1;
        public int RowCount { get; internal set; }
        internal object CurrentRow;

        public object GetCurrentRow() => CurrentRow;
        public object GetCurrentColumnValue(string columnName) => ReportText.Eval(CurrentRow, columnName, out object v) ? v : null;
        public T GetCurrentColumnValue<T>(string columnName) => (T)GetCurrentColumnValue(columnName);
    }

    public class DetailReportBand : XtraReportBase
    {
        public override BandKind BandKind => BandKind.DetailReport;
        public int Level { get; set; }
    }

    public class XtraReport : XtraReportBase
    {
        private readonly PageList _pages = new PageList();
        private bool _created;
        private PrintingSystemBase _ps;

        public XtraReport() { Margins = new Margins(100, 100, 100, 100); }

        public override BandKind BandKind => BandKind.Detail;
        public string DisplayName { get; set; } = "";
        public string Version { get; set; }
        public ReportUnit ReportUnit { get; set; }
        public PaperKind PaperKind { get; set; } = PaperKind.A4;
        public bool Landscape { get; set; }
        public Margins Margins { get; set; }
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        /// <summary>
        /// The preview never asks for parameter values, whatever this holds. In DevExpress, when
        /// this is true and visible parameters exist, the preview shows a parameters panel and
        /// waits for Submit.
        /// </summary>
        public bool RequestParameters { get; set; } = true;
        public PageList Pages => _pages;
        /// <summary>Components the designer keeps with the report (data sources); nothing reads them back.</summary>
        public List<System.ComponentModel.IComponent> ComponentStorage { get; } = new List<System.ComponentModel.IComponent>();

        public PrintingSystemBase PrintingSystem => _ps ?? (_ps = new PrintingSystemBase { Document = () => { EnsureDocument(); return _pages; } });

        /// <summary>Points per report unit.</summary>
        internal float K => ReportUnit == ReportUnit.TenthsOfAMillimeter ? 72f / 254f : ReportUnit == ReportUnit.Pixels ? 0.75f : 0.72f;

        private SizeF PaperPt()
        {
            double[] mm = PaperKind == PaperKind.A3 ? new[] { 297.0, 420 } : PaperKind == PaperKind.A5 ? new[] { 148.0, 210 }
                : PaperKind == PaperKind.Letter ? new[] { 215.9, 279.4 } : PaperKind == PaperKind.Legal ? new[] { 215.9, 355.6 } : new[] { 210.0, 297 };
            var size = PaperKind == PaperKind.Custom && _customSize != null ? new SizeF(_customSize.Value.Width * K, _customSize.Value.Height * K)
                : new SizeF((float)(mm[0] * 72 / 25.4), (float)(mm[1] * 72 / 25.4));
            return Landscape ? new SizeF(size.Height, size.Width) : size;
        }

        private SizeF? _customSize;
        internal SizeF PageSizePt => PaperPt();
        public int PageWidth { get => (int)Math.Round(PaperPt().Width / K); set => _customSize = new SizeF(value, _customSize?.Height ?? PageHeight); }
        public int PageHeight { get => (int)Math.Round(PaperPt().Height / K); set => _customSize = new SizeF(_customSize?.Width ?? PageWidth, value); }

        /// <summary>Lays the report out into Pages (replacing any pages it had).</summary>
        public void CreateDocument()
        {
            _pages.Clear();
            _pages.AddRange(ReportLayout.Run(this));
            _created = true;
        }

        /// <summary>
        /// The argument is ignored and pages are always built at once, unlike DevExpress, which
        /// builds them in the background when it is true.
        /// </summary>
        public void CreateDocument(bool buildPagesInBackground) => CreateDocument();

        internal void EnsureDocument() { if (!_created) CreateDocument(); }

        public void ExportToPdf(string path) => ExportToPdf(path, null);
        public void ExportToPdf(string path, PdfExportOptions options) { EnsureDocument(); PdfOut.Write(_pages, path, options); }
        public void ExportToPdf(Stream stream) => ExportToPdf(stream, null);
        public void ExportToPdf(Stream stream, PdfExportOptions options) { EnsureDocument(); PdfOut.Write(_pages, stream, options); }

        public void LoadLayout(string fileName) => throw new NotSupportedException("The reporting stand-in cannot load .repx layouts: " + fileName);
    }
}

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter : System.ComponentModel.Component
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public Type Type { get; set; } = typeof(string);
        public string Description { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class ParameterCollection : Collection<Parameter>
    {
        public Parameter this[string name] => this.FirstOrDefault(p => p.Name == name);
        public void AddRange(Parameter[] parameters) { foreach (var p in parameters) Add(p); }
    }
}
