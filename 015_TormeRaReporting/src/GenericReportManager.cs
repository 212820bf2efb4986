/*
 * Routes reports to DevExpress previews and to print-process windows (ProcessoStampaDialog). Plain
 * reports and saved document bytes open in a ribbon preview. Mergeable reports get merge, cover
 * and archive buttons in that preview. Bundles go to a given default process, to an open process
 * for the same bundle type and object that the user picks, or to a new process. Merging builds one
 * bundle in which every selected recipient, and each of their additional recipients, points at one
 * shared report instance. Which process is reused depends on the forms open at call time, read
 * through Application.OpenForms.
 */
using TormeRa.Authorization;
using TormeRa.ConfigModel;
using TormeRa.Reporting.ModelloDataSources.Copertina;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.MergeHandlers;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.ProcessoStampa;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Forms.Input;
using System.Diagnostics;
using TormeRa.Common.Enums;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.Comunicazioni;

namespace TormeRa.Reporting
{
    public static class GenericReportManager
    {

        #region Utility

        /// <summary>
        /// Mostra visualizzatore con stampa di default
        /// </summary>
        /// <param name="reportStream"></param>
        /// <param name="reportTitle"></param>
        public static void ShowReport(Byte[] reportStream, string reportTitle)
        {
            // Wraps previously saved document bytes in an empty report by loading them into its
            // printing system, so the overload below can preview them with a title.
            var loadedReport = new XtraReport();
            loadedReport.PrintingSystem.LoadDocument((Stream)new MemoryStream(reportStream));
            loadedReport.DisplayName = reportTitle;
            ShowReport(loadedReport);
        }

        public static void ShowReport(XtraReport report)
        {
            // The document is built only when no pages exist, so a report whose pages are already
            // loaded or generated keeps them instead of being regenerated.
            if (report.Pages.Count == 0)
            {
                report.CreateDocument();
            }
            ReportPrintTool printTool = new ReportPrintTool(report);
            PrintUtils.ConfigurePrintingSystem(printTool);
            PrintUtils.AddExportButton(printTool, report.DisplayName);
            printTool.ShowRibbonPreview();
        }

        /// <summary>
        /// Crea le copie del report per i destinatari aggiuntivi del soggetto
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        private static List<SuiteReportDestinatario> GetCopireDestinatariAggiuntivi(SuiteReportDestinatarioSoggetto report)
        {
            // Returns one copy per additional recipient of the subject, each retargeted to that
            // recipient's Destinazione; an empty list when there are none.
            var reports = new List<SuiteReportDestinatario>();

            if (report.SoggettoDestinatario.DestinatariAggiuntivi.Count > 0)
            {
                //aggiungo il report specificando come destinatario il destinatario corrente dell'oggetto destinatario
                foreach (var destinatario in report.SoggettoDestinatario.DestinatariAggiuntivi)
                {


                    var r = (SuiteReportDestinatario)report.GetCopiaDestinatario(destinatario.Destinazione);
                    reports.Add(r);
                }
            }
            return reports;


        }

        #endregion

        #region Bundle and Process Repots

        /// <summary>
        /// Mostra finestra di riepilogo con stampa di default
        /// </summary>
        public static void ShowReportList<T>(GenericReportBundleType bundleType, Guid bundleObjectId, List<T> reports, string titolo) where T : SuiteReportDestinatario
        {
            // Order is kept: each report is followed directly by its additional-recipient copies,
            // e.g. [A, B] where A has two extras gives [A, A', A'', B].
            var elencoReports = new List<SuiteReportDestinatario>();
            foreach (var report in reports)
            {
                elencoReports.Add(report);
                //verifico se il report è destinato a un soggetto
                if(report is SuiteReportDestinatarioSoggetto)
                {
                    SuiteReportDestinatarioSoggetto reportDestinatario = report as SuiteReportDestinatarioSoggetto;
                    // The check reads Destinatario.DestiantariAggiuntivi, while the copies are
                    // built from SoggettoDestinatario.DestinatariAggiuntivi inside the helper.
                    if (reportDestinatario.Destinatario.DestiantariAggiuntivi.Count > 0)
                    {
                        //aggiungo i destinatari aggiuntivi

                        elencoReports.AddRange(GetCopireDestinatariAggiuntivi(reportDestinatario));
                    }
                }
            }
            var dialog = new ReportDestinatarioListViewerDialog(bundleType, bundleObjectId, elencoReports, titolo);
            dialog.Show();
        }

        public static void ShowReportList(GenericReportBundleType bundleType, Guid bundleObjectId, List<RtfReportDestinatario> reports, string titolo, ProcessoStampaDialog defaultProcessoStampa = null)
        {
            // The list is already of the declared type; the default process, which may be null, is
            // handed to the viewer for later use.
            new RtfDestinatarioListViewerDialog(bundleType, bundleObjectId, (List<RtfReportDestinatario>)reports, titolo) { DefaultProcessoStampa = defaultProcessoStampa }.Show();
        }

        public static void ShowReport(GenericReportBundle bundle, ProcessoStampaDialog defaultProcessoStampa, ConfigurazioneProcessoStampa configurazione = ConfigurazioneProcessoStampa.Nessuna)
        {
            // A supplied default process always receives the bundle. Otherwise the user may pick a
            // matching open process. If there is none, or the pick is cancelled, a new one opens,
            // and only that path uses the configuration.
            if (defaultProcessoStampa == null)
            {
                var processoStampa = SelectPrintingProcess(bundle);
                if (processoStampa != null)
                {
                    processoStampa.AddBundle(bundle, true);
                }
                else
                {
                    OpenNew(bundle, configurazione);
                }
            }
            else
            {
                defaultProcessoStampa.AddBundle(bundle, true);
            }
        }

        public static void ShowReports(List<GenericReportBundle> bundles, ProcessoStampaDialog defaultProcessoStampa, Boolean stampaMAV = false)
        {
            // Null or empty input does nothing.
            if (bundles == null || bundles.Count == 0)
            { return; }

            //aggiunto lo stampaMAV per consentire di stamapre documenti MAV che appartengono a condomini diversi
            if (bundles.GroupBy(x => new { x.BundleType, x.BundleObjectId }).Count() > 1)
            {
                if (!stampaMAV)
                    return;
            }

            if (defaultProcessoStampa == null)
            {
                // In MAV mode each bundle gets its own new, immediately shown process, even when
                // bundles belong to different objects; existing windows are not offered.
                if (stampaMAV)
                {
                    foreach (var b in bundles)
                    {
                        var p = GetNew(b);
                        p.AddBundle(b, true, stampaMAV);
                        p.Show();
                    }
                }
                else
                {
                    // All bundles share one type and object here, so the first bundle alone
                    // decides which open process to look for.
                    var bundle = bundles.First();
                    var processoStampa = SelectPrintingProcess(bundle, stampaMAV);

                    if (processoStampa == null)
                    {
                        // The first bundle seeds the new process through its constructor. The loop
                        // then skips it by reference, so it is not added twice, along with any
                        // repeated references to that same instance.
                        var ps = GetNew(bundle);
                        foreach (var b in bundles.Where(x => x != bundle))
                        {
                            ps.AddBundle(b, true, false);
                        }
                        ps.Show();
                    }
                    else
                    {
                        // The whole list is added to the process the user picked.
                        processoStampa.AddBundles(bundles, true);
                    }
                }
            }
            else
            {
                defaultProcessoStampa.AddBundles(bundles, true);
            }
        }

        #endregion

        #region Mergeable Reports

        public static void ShowMergableReport(SoggettoMergingInformation rmi, TormeRa.Reporting.Stampe.BaseReports.SuiteReport report)
        {
            if (report.Pages.Count == 0)
            {
                report.CreateDocument();
            }
            // Same preview setup as ShowReport, plus merge and cover actions that act on this
            // report and this preview tool.
            ReportPrintTool printTool = new ReportPrintTool(report);
            PrintUtils.ConfigurePrintingSystem(printTool);
            PrintUtils.AddMergeButton(printTool, () => { MergeReport(rmi, report, printTool); });
            PrintUtils.AddAddCoverButton(printTool, () => { AddCover(rmi, report, printTool); });
            // The archive button is shown only when the user has write level on the Documenti
            // claim.
            if (SuiteApp.Auth.Check(SuiteClaim.Documenti, ClaimLevel.Scrittura))
                PrintUtils.AddArchiveButton(printTool, () => { ArchiveReport(rmi, report, printTool); });
            PrintUtils.AddExportButton(printTool, report.DisplayName);
            printTool.ShowRibbonPreview();
        }

        public static void ShowMergableDocument(SoggettoMergingInformation rmi, string fileName, Boolean activateLandscape = false)
        {
            // Opens an editor on the file with the merging information attached; the editor is
            // shown modeless.
            DocumentEditor editor = new DocumentEditor(fileName, activateLandscape);
            editor.SetMergingInformation(rmi);
            editor.Show();
        }

        public static DocumentoRtf GetMergiableDocumentRtf(SoggettoMergingInformation rmi, string fileName)
        {
            // Uses an editor only to obtain the RTF parts of the file and never shows it.
            DocumentEditor editor = new DocumentEditor(fileName, false);
            editor.SetMergingInformation(rmi);
            return editor.GetDocumentoRtf();
        }


        public static void ArchiveReport(SoggettoMergingInformation rmi, TormeRa.Reporting.Stampe.BaseReports.SuiteReport report, ReportPrintTool printTool)
        {
            DocumentiUtils.ArchiviaReport(rmi.Condominio, report);
        }

        public static void AddCover(SoggettoMergingInformation rmi, TormeRa.Reporting.Stampe.BaseReports.SuiteReport report, ReportPrintTool printTool)
        {
            using (CopertinaPicker picker = new CopertinaPicker(rmi.Condominio))
            {
                picker.ShowDialog();
                // Cancelling, or closing without choosing a cover, leaves the report untouched.
                if (picker.DialogResult == DialogResult.Cancel || !picker.coverOptions.IsCoverSelected)
                {
                    return;
                }

                //finiamo la generazione dei data sources per la pagina di copertina
                CopertinaFields fields = new CopertinaFields(rmi.Condominio);
                fields.Titolo = picker.coverOptions.Title;
                fields.Note = picker.coverOptions.CoverNotes;
                // Fills the chosen cover template with the condominium data, title and notes, then
                // turns the result into a report with date/time and page numbering switched off.
                var file = ModelliUtils.GeneraDocumento(picker.coverOptions.Cover.DocumentData, fields);
                //crezione report di copertina
                var rtfRc = new GenericPrintConfig() { DataOra = false, NumerazionePagine = false };
                // No merging information is passed because the fields were already filled into the
                // generated file.
                var doc = GetMergiableDocumentRtf(null, file);

                RtfCoverInjectReport coverReport = new RtfCoverInjectReport(doc.Body, doc.Header, doc.Footer, rtfRc);

                // A report with one detail band holding an empty label is built so that
                // CreateDocument yields at least one page to take from it.
                var initialReport = new XtraReport();
                initialReport.Bands.Add(new DetailBand());

                initialReport.Bands[BandKind.Detail].Controls.Add(new XRLabel());

                //impostiamo sul report iniziale il formato carta della copertina
                initialReport.PaperKind = coverReport.PaperKind;


                initialReport.CreateDocument();
                coverReport.CreateDocument();
                //inseriamo la prima pagina del documento che non e visibile all'utente
                coverReport.Pages.Add(initialReport.Pages[0]);
                //iniziamo inserendo nel documento precedentemente allocato le pagine per la copertina
                for (Int32 i = coverReport.Pages.Count - 1; i >= 0; i--)
                {
                    report.Pages.Insert(0, coverReport.Pages[i]);
                }
            }
        }

        public static void MergeReport(SoggettoMergingInformation rmi, TormeRa.Reporting.Stampe.BaseReports.SuiteReport report, ReportPrintTool printTool)
        {
            // Looks for an open process for the same condominium before the recipient picker
            // opens, and passes it to the picker.
            var ps = SelectPrintingProcess(GenericReportBundleType.Condominio, rmi.Condominio.Id);
            var picker = new SoggettoMergePickerDialog(rmi, ps);

            if (picker.ShowDialog() == DialogResult.OK)
            {
                var destinatari = picker.GetDestinatariSelezionati();

                var bundle = new GenericReportBundle(rmi.Condominio, report.DisplayName);

                // One instance, keyed to the bundle's ReportId, is shared by every recipient, so
                // the report is not duplicated per recipient.
                var inst = new SharedPdfReportInstance(report, bundle.ReportId);
                foreach (var d in destinatari)
                {
                    bundle.AddReport(d, inst);
                    // Additional recipients of each selected recipient are added too, using the
                    // same shared instance.
                    foreach(var dest in d.DestiantariAggiuntivi)
                    {
                        bundle.AddReport(dest, inst);
                    }
                }

                if (ps != null)
                {
                    ps.AddBundle(bundle, true);
                }
                else
                {
                    OpenNew(bundle);
                }

                // The preview is closed only after the bundle has been handed to a process; on
                // cancel it stays open.
                if (printTool != null)
                {
                    printTool.CloseRibbonPreview();
                }
            }
        }

        public static void MergeReport(SoggettoMergingInformation rmi, String sourceFile, DocumentEditor docEditor)
        {
            // The title is requested first; cancelling here skips the recipient picker altogether.
            var rename = new DescrizioneInputDialog("Titolo del documento", "Documento");
            if (rename.ShowDialog() == DialogResult.OK)
            {
                var ps = SelectPrintingProcess(GenericReportBundleType.Condominio, rmi.Condominio.Id);
                var picker = new SoggettoMergePickerDialog(rmi, ps);

                if (picker.ShowDialog() == DialogResult.OK)
                {
                    var destinatari = picker.GetDestinatariSelezionati();

                    var bundle = new GenericReportBundle(rmi.Condominio, rename.GetInputValue());
                    // The title names both the bundle and the shared instance, which gets a fresh
                    // id rather than the bundle's ReportId.
                    var inst = new SharedPdfReportInstance(sourceFile, rename.GetInputValue(), Guid.NewGuid(), true);

                    foreach (var d in destinatari)
                    {
                        bundle.AddReport(d, inst);

                        foreach(var dest in d.DestiantariAggiuntivi)
                        {
                            bundle.AddReport(dest, inst);
                        }

                    }

                    if (ps != null)
                    {
                        ps.AddBundle(bundle, true);
                    }
                    else
                    {
                        OpenNew(bundle);
                    }

                    // The editor is closed only when the merge went through; null is allowed.
                    if (docEditor != null)
                    {
                        docEditor.Close();
                    }
                }
            }

        }

        #endregion

        /// <summary>
        /// Return went we open report from printing manager or generic process, return the correct process to be
        /// used when we ask to report manager to open a report from "document manager"
        /// </summary>
        /// <param name="bundleType"></param>
        /// <param name="objectId"></param>
        /// <param name="stampaMAV"></param>
        /// <returns></returns>
        private static ProcessoStampaDialog SelectPrintingProcess(GenericReportBundleType bundleType, Guid objectId, Boolean stampaMAV = false)
        {
            // Only open print-process windows with the same bundle type and object id qualify.
            var listaProcessi = Application.OpenForms
                .OfType<ProcessoStampaDialog>()
                    .Where(x => x.BundleType == bundleType && x.BundleObjectId == objectId).ToList();

            // Returns null when no window matches or when in MAV mode. Callers read null as "open
            // a new process".
            if (listaProcessi.Count == 0 | stampaMAV == true)
            {
                return null;
            }

            var picker = new ObjectPickerDialog<ProcessoStampaDialog>("Selezione processo di stampa", listaProcessi, false, null, "nuovo processo di stampa");

            // Cancelling the picker also returns null, which leads the caller to open a new
            // process.
            if (picker.ShowDialog() == DialogResult.OK)
            {
                return picker.GetElementoSelezionato();
            }
            return null;
        }

        private static ProcessoStampaDialog SelectPrintingProcess(GenericReportBundle bundle, Boolean stampaMAV = false)
        {
            return SelectPrintingProcess(bundle.BundleType, bundle.BundleObjectId, stampaMAV);
        }

        #region Opener processo di stampa

        internal static void OpenNew(GenericReportBundle bundle, ConfigurazioneProcessoStampa configurazione = ConfigurazioneProcessoStampa.Nessuna)
        {
            // Creates and shows the new process at once with the bundle and the configuration.
            new ProcessoStampaDialog(bundle, null, configurazione).Show();
        }

        internal static ProcessoStampaDialog GetNew(GenericReportBundle bundle)
        {
            // Returns the process without showing it, so callers can add more bundles and then
            // call Show themselves.
            return new ProcessoStampaDialog(bundle);
        }

        #endregion
    }
}
