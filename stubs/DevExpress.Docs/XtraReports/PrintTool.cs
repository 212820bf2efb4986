// Stand-in for DevExpress.XtraReports.UI.ReportPrintTool and its preview window: a plain form with a ribbon (one
// page whose group "Document" takes the commands the code adds) over the report's pages drawn one under the other.
// There is no printer behind the stand-in: Print does nothing.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Docs.Native;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;

namespace DevExpress.XtraReports.UI
{
    public class ReportPrintTool : IDisposable
    {
        private PrintPreviewRibbonForm _form;

        public ReportPrintTool(XtraReport report) { Report = report; }

        public XtraReport Report { get; }
        public PrintingSystemBase PrintingSystem => Report.PrintingSystem;
        public PrintPreviewRibbonForm PreviewRibbonForm => _form == null || _form.IsDisposed ? (_form = new PrintPreviewRibbonForm(Report)) : _form;
        /// <summary>
        /// PreviewForm, ShowPreview and ShowPreviewDialog all reach this one ribbon window here,
        /// whereas in DevExpress they use a separate toolbar preview form, PrintPreviewFormEx.
        /// </summary>
        public PrintPreviewRibbonForm PreviewForm => PreviewRibbonForm;

        public void ShowRibbonPreview() { Report.EnsureDocument(); PreviewRibbonForm.Show(); }
        public void ShowRibbonPreviewDialog() { Report.EnsureDocument(); PreviewRibbonForm.ShowDialog(); }
        public void ShowPreview() => ShowRibbonPreview();
        public void ShowPreviewDialog() => ShowRibbonPreviewDialog();
        public void CloseRibbonPreview() => _form?.Close();
        public void ClosePreview() => CloseRibbonPreview();

        /// <summary>No printer is reached by the stand-in: nothing is printed.</summary>
        public void Print() { }

        public void Dispose() => _form?.Dispose();
    }
}

namespace DevExpress.XtraPrinting.Preview
{
    public class PrintPreviewRibbonForm : Form
    {
        private readonly DevExpress.XtraReports.UI.XtraReport _report;
        private readonly PagesView _view = new PagesView { Dock = DockStyle.Fill };

        public PrintPreviewRibbonForm(DevExpress.XtraReports.UI.XtraReport report)
        {
            _report = report;
            Text = string.IsNullOrEmpty(report.DisplayName) ? "Anteprima di stampa" : report.DisplayName;
            Size = new Size(900, 800);
            var page = new RibbonPage("Anteprima");
            page.Groups.Add(new RibbonPageGroup("Documento") { Name = "Document" });
            RibbonControl.Pages.Add(page);
            Controls.Add(_view);
            Controls.Add(RibbonControl);
        }

        public RibbonControl RibbonControl { get; } = new RibbonControl();

        // The pages are read again whenever the window shows or comes to the front (pages may be added meanwhile).
        protected override void OnLoad(EventArgs e) { base.OnLoad(e); _view.Show(_report.Pages.ToList()); }
        protected override void OnActivated(EventArgs e) { base.OnActivated(e); _view.Show(_report.Pages.ToList()); }
    }

    internal sealed class PagesView : Panel
    {
        private const float Scale = 96f / 72f;
        private System.Collections.Generic.List<Page> _pages = new System.Collections.Generic.List<Page>();

        public PagesView() { AutoScroll = true; DoubleBuffered = true; BackColor = Color.Gray; }

        public void Show(System.Collections.Generic.List<Page> pages)
        {
            _pages = pages;
            AutoScrollMinSize = new Size((int)(pages.Select(p => p.WidthPt).DefaultIfEmpty(0).Max() * Scale) + 40, (int)pages.Sum(p => p.HeightPt * Scale + 20) + 20);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            float y = 20 + AutoScrollPosition.Y;
            foreach (Page page in _pages)
            {
                float h = page.HeightPt * Scale;
                if (y + h >= 0 && y <= ClientSize.Height)
                {
                    var state = e.Graphics.Save();
                    e.Graphics.TranslateTransform(20 + AutoScrollPosition.X, y);
                    GdiOut.Draw(e.Graphics, page, Scale);
                    e.Graphics.Restore(state);
                }
                y += h + 20;
            }
        }
    }
}
