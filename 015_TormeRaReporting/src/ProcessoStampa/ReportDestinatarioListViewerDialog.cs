/*
 * Shows one line per generated report, labelled with the recipient's name or, when there is none,
 * the report's display name. Anteprima previews the report at the selected index. Processo di
 * stampa builds a bundle with CreaBundle, opens it through GenericReportManager and closes this
 * window. List positions and _reports indexes line up because the list is filled from _reports in
 * the same order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.BaseReports;

namespace TormeRa.Reporting.ProcessoStampa
{
    /// <summary>
    /// The reports made for each recipient: one can be previewed; "Processo di stampa" exports them
    /// to PDF and hands them, each to its recipient, to a print-process window.
    /// </summary>
    public class ReportDestinatarioListViewerDialog : XtraForm
    {
        private readonly GenericReportBundleType _bundleType;
        private readonly Guid _bundleObjectId;
        /// <summary>
        /// Kept in the order shown, so lbDestinatari.SelectedIndex indexes this list directly.
        /// </summary>
        private readonly List<SuiteReportDestinatario> _reports;
        private readonly ListBox lbDestinatari = new ListBox { Name = "lbDestinatari", Dock = DockStyle.Fill };

        public ReportDestinatarioListViewerDialog(GenericReportBundleType bundleType, Guid bundleObjectId, List<SuiteReportDestinatario> reports, string titolo)
        {
            _bundleType = bundleType;
            _bundleObjectId = bundleObjectId;
            _reports = reports;
            Text = titolo;
            ClientSize = new Size(460, 360);
            lbDestinatari.Items.AddRange(reports.Select(r => (object)(r.Destinatario?.Denominazione ?? r.DisplayName)).ToArray());
            var bbAnteprima = new SimpleButton { Name = "bbAnteprima", Text = "Anteprima" };
            var bbProcessoStampa = new SimpleButton { Name = "bbProcessoStampa", Text = "Processo di stampa" };
            // Nothing happens without a selection.
            bbAnteprima.Click += (s, e) => { if (lbDestinatari.SelectedIndex >= 0) GenericReportManager.ShowReport(_reports[lbDestinatari.SelectedIndex]); };
            // No existing print-process window is passed, so ShowReport decides where the bundle
            // opens.
            bbProcessoStampa.Click += (s, e) => { GenericReportManager.ShowReport(CreaBundle(), null); Close(); };
            var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            pulsanti.Controls.AddRange(new Control[] { bbProcessoStampa, bbAnteprima });
            Controls.Add(lbDestinatari);
            Controls.Add(pulsanti);
        }

        /// <summary>The bundle of the reports (exported to PDF) by recipient; reports without a recipient are left out.</summary>
        public GenericReportBundle CreaBundle()
        {
            // The window title becomes the bundle title.
            var bundle = new GenericReportBundle(_bundleType, _bundleObjectId, Text);
            foreach (var r in _reports.Where(r => r.Destinatario != null))
            {
                // Reports with an empty name take the window title; this changes the report
                // objects themselves.
                if (string.IsNullOrEmpty(r.DisplayName)) r.DisplayName = Text;
                // Each report is tied to the bundle's ReportId as it is added under its recipient.
                bundle.AddReport(r.Destinatario, new SharedPdfReportInstance(r, bundle.ReportId));
            }
            return bundle;
        }
    }
}
