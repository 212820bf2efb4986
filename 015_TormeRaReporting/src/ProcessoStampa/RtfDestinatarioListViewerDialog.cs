/*
 * Shows one line per generated file, by recipient name. Apri documento opens the selected file in
 * the document editor. Processo di stampa builds a bundle with CreaBundle and sends it to
 * DefaultProcessoStampa through GenericReportManager, then closes. CreaBundle converts each
 * distinct file once. It adds the file under its recipient and copies the reminder and report
 * settings onto that recipient's container.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Reporting.Comunicazioni;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.BaseReports;

namespace TormeRa.Reporting.ProcessoStampa
{
    /// <summary>
    /// The documents (DOCX/RTF/PDF files) made for each recipient: one can be opened; "Processo di
    /// stampa" converts them to PDF and hands them, with each recipient's reminder and report
    /// settings, to DefaultProcessoStampa or to a print-process window.
    /// </summary>
    public class RtfDestinatarioListViewerDialog : XtraForm
    {
        private readonly GenericReportBundleType _bundleType;
        private readonly Guid _bundleObjectId;
        private readonly List<RtfReportDestinatario> _reports;
        private readonly ListBox lbDestinatari = new ListBox { Name = "lbDestinatari", Dock = DockStyle.Fill };

        public RtfDestinatarioListViewerDialog(GenericReportBundleType bundleType, Guid bundleObjectId, List<RtfReportDestinatario> reports, string titolo)
        {
            _bundleType = bundleType;
            _bundleObjectId = bundleObjectId;
            _reports = reports;
            Text = titolo;
            ClientSize = new Size(460, 360);
            // Filled in _reports order, so the selected index picks the matching report.
            lbDestinatari.Items.AddRange(reports.Select(r => (object)r.Denominazione).ToArray());
            var bbApri = new SimpleButton { Name = "bbApri", Text = "Apri documento" };
            var bbProcessoStampa = new SimpleButton { Name = "bbProcessoStampa", Text = "Processo di stampa" };
            // The editor opens modeless; false is passed as its second argument.
            bbApri.Click += (s, e) => { if (lbDestinatari.SelectedIndex >= 0) new DocumentEditor(_reports[lbDestinatari.SelectedIndex].FileName, false).Show(); };
            // DefaultProcessoStampa may be null, in which case ShowReport gets no target window.
            bbProcessoStampa.Click += (s, e) => { GenericReportManager.ShowReport(CreaBundle(), DefaultProcessoStampa); Close(); };
            var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            pulsanti.Controls.AddRange(new Control[] { bbProcessoStampa, bbApri });
            Controls.Add(lbDestinatari);
            Controls.Add(pulsanti);
        }

        /// <summary>
        /// Set by the caller before Processo di stampa is used, when the bundle should go to an
        /// existing print-process window.
        /// </summary>
        public ProcessoStampaDialog DefaultProcessoStampa { get; set; }

        /// <summary>The bundle of the documents by recipient (in Ordinamento order); a file shared by several recipients is converted once.</summary>
        public GenericReportBundle CreaBundle()
        {
            var bundle = new GenericReportBundle(_bundleType, _bundleObjectId, Text);
            // Keyed by file name, so recipients sharing a file share one converted instance.
            var convertiti = new Dictionary<string, SharedPdfReportInstance>();
            // Ordinamento decides the order in which documents are added.
            foreach (var r in _reports.OrderBy(r => r.Ordinamento))
            {
                // Conversion is asked for only when the extension is not .pdf in any case:
                // "a.docx" gives true, "b.PDF" gives false.
                if (!convertiti.TryGetValue(r.FileName, out var pdf))
                    convertiti[r.FileName] = pdf = new SharedPdfReportInstance(r.FileName, Text, bundle.ReportId, !string.Equals(Path.GetExtension(r.FileName), ".pdf", StringComparison.OrdinalIgnoreCase));
                bundle.AddReport(r.Destinatario, pdf);
                // The container is found by recipient Id after AddReport, so a recipient with
                // several documents reuses one container.
                var container = bundle.ReportContainers.First(x => x.DestinatarioReport.Id == r.Destinatario.Id);
                // ?? keeps the first non-null reminder and settings met for a recipient; later
                // documents never overwrite them.
                container.Sollecito = container.Sollecito ?? r.Sollecito;
                container.Configurazioni = container.Configurazioni ?? r.Configurazioni;
            }
            return bundle;
        }
    }
}
