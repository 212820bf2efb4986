/*
 * Saves a report bundle's generated PDFs, together with which recipient received which report, as
 * a persisted print-process record plus a zip archive in document storage. It can later rebuild
 * that bundle from the record and archive and open it in a print dialog, and it also opens a
 * manager dialog when the current user has stored processes. Memorizza and Recupera agree on two
 * conventions: each PDF is named by its report instance id, and the archive is named
 * archivio_report.zip. These let extracted files be matched back to report records. The per-user
 * cap constant limits how many processes Memorizza will store.
 */
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.CoreUI.Logging;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;
using TormeRa.Model.Utilita;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ProcessoStampa;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Utils;
using DevExpress.Xpo;
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;

namespace TormeRa.Reporting
{
    public static class ProcessoStampaUtils
    {
        /// <summary>
        /// Upper bound on stored print processes per user: with five already stored, the next
        /// Memorizza call fails instead of adding a sixth.
        /// </summary>
        public const int MAX_PROCESSI_UTENTE = 5;

        /// <summary>
        /// Returns true only after the records are committed and the zip is stored. Any exception,
        /// including the per-user limit, is logged through LogUI.ReportException and becomes false,
        /// so callers see only the flag.
        /// </summary>
        public static bool Memorizza(GenericReportBundle bundle, string titolo)
        {
            try
            {
                using (UnitOfWork uow = new UnitOfWork())
                {
                    // Counts only rows whose IdUtente matches the current user, so other users'
                    // processes do not take up this user's slots.
                    if (uow.Query<TormeRa.Model.Utilita.ProcessoStampa>().Where(p => p.IdUtente == SuiteApp.CurrentUtente.Id).Count() >= MAX_PROCESSI_UTENTE)
                    {                        
                        throw new ApplicationException("Nessuna posizione di archiviazione disponibile per l'utente");
                    }

                    var processoStampa = new TormeRa.Model.Utilita.ProcessoStampa(uow);
                    processoStampa.BundleObjectId = bundle.BundleObjectId;
                    processoStampa.BundleObjectType = (int)bundle.BundleType;
                    processoStampa.IdUtente = SuiteApp.CurrentUtente.Id;
                    processoStampa.Titolo = titolo;

                    // The description is the owner's Denominazione passed through SafeLeft(400);
                    // for any bundle type other than these two cases, no description is set.
                    switch (bundle.BundleType)
                    {
                        case GenericReportBundleType.Condominio:
                            {
                                var condominio = uow.GetObjectByKey<Condominio>(bundle.BundleObjectId);
                                processoStampa.DescrizioneProcessoStampa = condominio.Denominazione.SafeLeft(400);
                            }
                            break;
                        case GenericReportBundleType.Studio:
                            {
                                var studio = uow.GetObjectByKey<StudioAmministratori>(bundle.BundleObjectId);
                                processoStampa.DescrizioneProcessoStampa = studio.Denominazione.SafeLeft(400);
                            }
                            break;
                    }
                                        
                    processoStampa.DataMemorizzazione = DateTime.Now;

                    string directoryTemporanea = System.IO.Path.Combine(FileUtils.UserTempFolder, "processostampa_memorizza");
                    // The folder has a fixed name under the user temp folder and is emptied
                    // before each run, so files left by a failed run are not reused or zipped.
                    if (Directory.Exists(directoryTemporanea))
                    {
                        FileUtils.EliminaDirectory(directoryTemporanea);
                    }
                    FileUtils.CreaDirectory(directoryTemporanea);
                                                            
                    // Each container becomes one recipient record listing its reports' instance
                    // ids, while PDF files and report records are shared across recipients and
                    // deduplicated by InstanceId.
                    foreach (var reportContainer in bundle.ReportContainers)
                    {
                        var pdfs = reportContainer.GetReports();

                        var destinatario = new ProcessoStampaDestinatario(uow);
                        destinatario.TipoDestinatario = reportContainer.DestinatarioReport.TipoDestinatario;
                        destinatario.IdDestinataro = reportContainer.DestinatarioReport.Id;
                        // This list keeps the recipient's report order, and Recupera walks it to
                        // rebuild each container in the same sequence.
                        destinatario.IdReports = pdfs.Select(x => x.InstanceId).ToList();
                        destinatario.ProcessoStampa = processoStampa;
                        processoStampa.Destinatari.Add(destinatario);

                        foreach (var pdf in pdfs)
                        {
                            // copia il file pdf nella direcotry temporanea (se non già presente - report condivisi sullo stesso gruppo/destinatari)
                            var newPdfFile = System.IO.Path.Combine(directoryTemporanea, $"{pdf.InstanceId}.pdf");
                            // Because files are named by instance id, a report shared by two
                            // recipients is copied once, and the first copy is the one kept.
                            if (!File.Exists(newPdfFile))
                            {
                                File.Copy(pdf.FileName, newPdfFile);
                            }

                            // inserisce il record di documento di processo stampa (report) se non già presente

                            if (!processoStampa.Reports.Any(x => x.InstanceId == pdf.InstanceId))
                            {
                                var processoStampaReport = new ProcessoStampaReport(uow);
                                processoStampaReport.IsShared = pdf.IsSharedReport;
                                processoStampaReport.InstanceId = pdf.InstanceId;
                                processoStampaReport.ReportId = pdf.ReportId;
                                processoStampaReport.Sort = pdf.Sort;
                                processoStampaReport.Titolo = pdf.Titolo;
                                processoStampaReport.ProcessoStampa = processoStampa;
                                processoStampa.Reports.Add(processoStampaReport);
                            }                            
                        }
                    }

                    // The commit runs before the archive is built, so if zipping or storage
                    // throws, the database rows stay saved while the method returns false.
                    uow.CommitChanges();

                    // zippa l'archivio dei report

                    string zipFile = System.IO.Path.Combine(directoryTemporanea, "archivio_report.zip");
                    using (var zip = new ZipFile(zipFile))
                    {
                        // Adding the folder under the root path puts the PDFs at the top level of
                        // the archive, which is where Recupera's ExtractAll expects to find them.
                        zip.AddDirectory(directoryTemporanea, "\\");
                        zip.Save();
                    }
                    // Attaches the zip to the committed record; Recupera reads it back through
                    // ExportDocumentProcessoStampaZip.
                    DocumentStorage.DocumentStorageManager.StoreDocument(processoStampa, zipFile);

                    // svuota la directory temporanea 
                    FileUtils.EliminaDirectory(directoryTemporanea);
                    
                    return true;
                }               
            }
            catch (Exception ex)
            {
                LogUI.ReportException(ex, "Memorizzazione Processo di Stampa", true);
                return false;
            }            
        }      

        /// <summary>
        /// Rebuilds a bundle from a stored process and shows it, logging any error and returning
        /// nothing. The UnitOfWork is handed to the dialog at the end, so it is used beyond this
        /// method.
        /// </summary>
        public static void Recupera(Guid idProcessoStampa)
        {
            try
            {
                var uow = new UnitOfWork();

                // 1. recupera il documento
                var processoStampa = uow.GetObjectByKey<TormeRa.Model.Utilita.ProcessoStampa>(idProcessoStampa);
                // An unknown id is reported as a logged error rather than returned to the caller.
                if (processoStampa == null)
                {
                    throw new ApplicationException("Processo di stampa inesistente");
                }

                // Extraction goes straight into the user temp folder rather than a subfolder, so
                // files from earlier extractions stay there and same-named PDFs are overwritten
                // silently.
                string directoryEstrazione = FileUtils.UserTempFolder;

                string zipFile = System.IO.Path.Combine(directoryEstrazione, "archivio_report.zip");
                // The third argument joins username and id with a pipe; with no current user, both
                // parts come out empty. A false result is treated as a missing archive.
                if (!DocumentStorage.DocumentStorageManager.ExportDocumentProcessoStampaZip(processoStampa, zipFile, $"{SuiteApp.CurrentUtente?.Username}|{SuiteApp.CurrentUtente?.Id}"))
                {
                    throw new ApplicationException("Archivio documenti inesistente");
                }

                // 2. estrazione in utente 
                using (var zipFileInstance = new ZipFile(zipFile))
                {
                    zipFileInstance.ExtractAll(directoryEstrazione, ExtractExistingFileAction.OverwriteSilently);
                }                                       

                // 3. caricamento informazioni e report
                GenericReportBundle bundle = null;
                // Casts the stored int back to the enum and handles the same two owner types that
                // Memorizza recorded.
                switch ((GenericReportBundleType)processoStampa.BundleObjectType)
                {
                    case GenericReportBundleType.Condominio:
                        {
                            var condominio = uow.GetObjectByKey<Condominio>(processoStampa.BundleObjectId);
                            bundle = new GenericReportBundle(condominio, processoStampa.Titolo);
                        }
                        break;
                    case GenericReportBundleType.Studio:
                        {
                            var studio = uow.GetObjectByKey<StudioAmministratori>(processoStampa.BundleObjectId);
                            bundle = new GenericReportBundle(studio, processoStampa.Titolo);
                        }
                        break;
                }
                
                var reportCondivisi = new List<SharedPdfReportInstance>();

                // Recipients are restored in stored order. TipoDestinatario "SOGGETTO" loads a
                // Soggetto, and any other value loads a Fornitore.
                foreach (var destinatario in processoStampa.Destinatari)
                {
                    IDestinatarioComunicazione destinatarioComunicazione;
                    if (destinatario.TipoDestinatario == "SOGGETTO")
                    {
                        destinatarioComunicazione = uow.GetObjectByKey<Soggetto>(destinatario.IdDestinataro);
                    }
                    else
                    {
                        destinatarioComunicazione = uow.GetObjectByKey<Fornitore>(destinatario.IdDestinataro);
                    }

                    // A recipient the rebuilt bundle cannot match is skipped together with all its
                    // reports.
                    var destinatarioReport = bundle.GetDestinatarioReport(destinatarioComunicazione);
                    if (destinatarioReport != null)
                    {
                        var container = new GenericReportContainer(destinatarioReport);
                                                  
                        foreach (var instanceId in destinatario.IdReports)
                        {
                            // Instance ids that have no matching report record are skipped
                            // silently.
                            var report = destinatario.ProcessoStampa.Reports.FirstOrDefault(x => x.InstanceId == instanceId);
                            if (report != null)
                            {
                                // Shared reports are pooled by ReportId, not InstanceId. For
                                // example, if recipients A and B both list a shared report with
                                // the same ReportId, A creates one SharedPdfReportInstance from
                                // its record's file, and B wraps that same instance.
                                if (report.IsShared)
                                {
                                    var sharedReport = reportCondivisi.FirstOrDefault(x => x.ReportId == report.ReportId);
                                    if (sharedReport == null)
                                    {
                                        sharedReport = new SharedPdfReportInstance(Path.Combine(directoryEstrazione, report.InstanceId.ToString() + ".pdf"), report.Titolo, report.ReportId, false);
                                        reportCondivisi.Add(sharedReport);
                                    }
                                    container.AddReport(new PdfReportInstance(sharedReport));
                                }
                                else
                                {
                                    // A non-shared report gets its own instance that points at the
                                    // extracted file named after its instance id.
                                    var r = new PdfReportInstance(Path.Combine(directoryEstrazione, report.InstanceId.ToString() + ".pdf"), report.Titolo, report.ReportId);
                                    container.AddReport(r);
                                } 
                            }
                        }

                        bundle.ReportContainers.Add(container);
                    }
                }

                // elimina il file temporaneo dello zip
                FileUtils.EliminaFile(zipFile);

                // Opens the rebuilt bundle non-modally with ConfigurazioneProcessoStampa.Nessuna,
                // sharing the same UnitOfWork the objects were loaded from.
                var dialog = new ProcessoStampaDialog(bundle, uow, ConfigurazioneProcessoStampa.Nessuna);
                dialog.Show();
            }
            catch (Exception ex)
            {
                LogUI.ReportException(ex, "Recupero Processo di Stampa", true);
            }

        }

        /// <summary>
        /// Opens the manager dialog only when the current user has at least one stored process;
        /// otherwise it shows an information message. The counting unit of work is disposed before
        /// the dialog opens.
        /// </summary>
        public static void AvviaGestione()
        {
            using (var uow = new UnitOfWork())
            {
                if (uow.Query<TormeRa.Model.Utilita.ProcessoStampa>().Where(p => p.IdUtente == SuiteApp.CurrentUtente.Id).Count() == 0)
                {
                    Msg.Information("Nessun processo di stampa memorizzato");
                    return;
                }
            }

            var dialog = new ProcessoStampaManagerDialog();
            dialog.Show();
        }
        
    }
}
