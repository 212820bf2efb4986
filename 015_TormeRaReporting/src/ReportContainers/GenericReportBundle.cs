/*
 * Groups the PDF outputs of one print run under a fresh ReportId, tied to a condominium, a studio
 * or another object by type and id, and sorts them into one GenericReportContainer per recipient
 * id. Each AddReport overload first looks for the container whose DestinatarioReport.Id matches,
 * and creates and appends one only when none is found, so repeated calls for the same recipient
 * collect their files in one place. Stored documents and their PDF attachments are exported into a
 * temp folder named after ReportId, which every constructor creates, and a file already there is
 * reused. CreateReport only renders a SuiteReport to a PDF and returns its path, without attaching
 * it to any container.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Reporting.Destinatari;
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Studi;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Utils;
using TormeRa.DocumentStorage;
using TormeRa.Model.Gestioni.Solleciti;

namespace TormeRa.Reporting.ReportContainers
{
    public class GenericReportBundle
    {
        /// <summary>
        /// Per-bundle directory under the user temp folder, set by CreateTempFolder in every
        /// constructor, so the Documento overloads can build export paths in it.
        /// </summary>
        private string _bundleTempFolder;

        public Guid ReportId { get; private set; }
        public GenericReportBundleType BundleType { get; set; }
        public Guid BundleObjectId { get; set; }
        public string Titolo { get; private set; }

        private void CreateTempFolder()
        {
            // ReportId is a new Guid for each bundle, so two bundles never share this folder,
            // while all the documents of one bundle do.
            _bundleTempFolder = System.IO.Path.Combine(FileUtils.UserTempFolder, ReportId.ToString());
            FileUtils.CreaDirectory(_bundleTempFolder);
        }
        
        public GenericReportBundle(GenericReportBundleType bundleType, Guid bundleObjectId, string titolo)
        {
            BundleType = bundleType;
            BundleObjectId = bundleObjectId;
            Titolo = titolo;

            // ReportId must be set before CreateTempFolder runs, because the folder path is built
            // from it.
            ReportId = Guid.NewGuid();

            CreateTempFolder();
        }

        public GenericReportBundle(Model.Condomini.Condominio condominio, string titolo)
        {
            BundleType = GenericReportBundleType.Condominio;
            BundleObjectId = condominio.Id;
            Titolo = titolo;

            ReportId = Guid.NewGuid();

            CreateTempFolder();
        }
        public GenericReportBundle(StudioAmministratori studio, string titolo)
        {
            BundleType = GenericReportBundleType.Studio;
            BundleObjectId = studio.Id;
            Titolo = titolo;

            ReportId = Guid.NewGuid();

            CreateTempFolder();
        }
        
        /// <summary>
        /// Wraps a Soggetto or a Fornitore in its matching recipient type. Any other
        /// IDestinatarioComunicazione, and a null argument, gives null.
        /// </summary>
        public IDestinatarioReport GetDestinatarioReport<T>(T destinatario) where T:IDestinatarioComunicazione
        {
            if (destinatario is Soggetto)
            {
                return new SoggettoDestinatarioReport(destinatario as Soggetto);
            }
            else if(destinatario is Fornitore)
            {
                return new FornitoreDestinatarioReport(destinatario as Fornitore);
            }
            return null;
        }

        /// <summary>
        /// Containers in the order they were first added, with at most one per
        /// DestinatarioReport.Id as the AddReport overloads keep them. ReportContainers exposes
        /// this live list, not a copy.
        /// </summary>
        private readonly List<GenericReportContainer> _reportContainers = new List<GenericReportContainer>();
        public List<GenericReportContainer> ReportContainers => _reportContainers;

        public GenericReportContainer AddReport(IDestinatarioReport destinatario, string sourceFile, string titolo, 
            UnitaImmobiliare unitaImmobiliare = null, Condominio condominio = null, Sollecito sollecito = null, List<IConfigurazioneReport> configurazioniReport = null)
        {
            // The unit, condominium, reminder and configuration arguments are applied only when
            // the container is created here. For a recipient that already has a container they are
            // ignored and only the file is appended.
            var container = _reportContainers.FirstOrDefault(x => x.DestinatarioReport.Id == destinatario.Id);
            if (container == null)
            {
                container = new GenericReportContainer(destinatario, unitaImmobiliare, condominio, sollecito){Configurazioni =  configurazioniReport};
                _reportContainers.Add(container);
            }
            // The PDF at sourceFile is used in place, its page count is read now, and it is tagged
            // with this bundle's ReportId.
            container.AddReport(new PdfReportInstance(sourceFile, titolo, ReportId));
            return container;
        }

        public string CreateReport(SuiteReport report)
        {
            // Overwrites the report's DisplayName with the bundle title, which the
            // PdfReportInstance constructor then copies into its Titolo.
            report.DisplayName = this.Titolo;
            var reportInstance = new PdfReportInstance(report, ReportId);
            return reportInstance.FileName;
        }

        /// <summary>
        /// Uses the same find-or-create step as above, but without unit, condominium, reminder or
        /// configuration data. The wrapper keeps the shared report's own ReportId and InstanceId.
        /// </summary>
        public void AddReport(IDestinatarioReport destinatario, SharedPdfReportInstance report)
        {
            var container = _reportContainers.FirstOrDefault(x => x.DestinatarioReport.Id == destinatario.Id);
            if (container == null)
            {
                container = new GenericReportContainer(destinatario);
                _reportContainers.Add(container);
            }
            container.AddReport(new PdfReportInstance(report));

        }

		public void AddReport(Documento doc, bool accodaAllegati)
		{
			var isPdf = doc.Estensione.SafeUpper() == ".PDF";

			// Attachments count only when accodaAllegati is set and at least one of them has a PDF
			// extension. A non-PDF document without such attachments is skipped entirely by the
			// outer if.
			var includiAllegatiPdf = accodaAllegati && doc.Allegati.Any(x => x.Estensione.SafeUpper() == ".PDF");

            if (isPdf || includiAllegatiPdf)
            {

                // Collects the containers of the document's Soggetto and Fornitore so that each
                // exported PDF reaches both. With neither set, the list stays empty and the files
                // are exported but attached to no one.
                var destinatariInclusi = new List<GenericReportContainer>();

                if(doc.Soggetto != null)
                {
                    var container = _reportContainers.FirstOrDefault(x => x.DestinatarioReport.Id == doc.Soggetto.Id);
                    if (container == null)
                    {
                        container = new GenericReportContainer(new SoggettoDestinatarioReport(doc.Soggetto));
                        _reportContainers.Add(container);
                    }

                    destinatariInclusi.Add(container);
                }

                if (doc.Fornitore != null)
                {
                    var container = _reportContainers.FirstOrDefault(x => x.DestinatarioReport.Id == doc.Fornitore.Id);
                    if (container == null)
                    {
                        container = new GenericReportContainer(new FornitoreDestinatarioReport(doc.Fornitore));
                        _reportContainers.Add(container);
                    }

                    destinatariInclusi.Add(container);
                }

                if (isPdf)
                {
                    // Files are named by IdDoc inside the bundle folder, so a document already
                    // exported earlier in this bundle is reused rather than exported again.
                    string pdfFileName = System.IO.Path.Combine(_bundleTempFolder, $"{doc.IdDoc}.PDF");
                    if (!FileUtils.EsisteFile(pdfFileName))
                    {
                        DocumentStorageManager.ExportDocument(doc, pdfFileName, $"{SuiteApp.CurrentUtente?.Username}|{SuiteApp.CurrentUtente?.Id}");
                    }

                    // Checked again after the export: if no file exists at this path, the document
                    // is skipped without error.
                    if (FileUtils.EsisteFile(pdfFileName))
                    {
                        // One SharedPdfReportInstance is built per file, and each recipient gets
                        // its own PdfReportInstance wrapper that shares the same file path and
                        // InstanceId.
                        var reportInstance = new SharedPdfReportInstance(pdfFileName, doc.Titolo,
                            doc.IdDoc, false);
                        destinatariInclusi.ForEach(x => { x.AddReport(new PdfReportInstance(reportInstance)); });
                    }
                }

                if (includiAllegatiPdf)
                {
                    foreach (var alg in doc.Allegati.Where(x => x.Estensione.SafeUpper() == ".PDF"))
                    {
                        var pdfFileName = System.IO.Path.Combine(_bundleTempFolder, $"{alg.IdDoc}.PDF");
                        if (!FileUtils.EsisteFile(pdfFileName))
                        {
                            DocumentStorageManager.ExportDocument(alg, pdfFileName, $"{SuiteApp.CurrentUtente?.Username}|{SuiteApp.CurrentUtente?.Id}");
                        }

                        if (FileUtils.EsisteFile(pdfFileName))
                        {
                            // Attachments take NomeFile as their title, where the main document
                            // uses Titolo.
                            var reportInstance = new SharedPdfReportInstance(pdfFileName, alg.NomeFile,
                                alg.IdDoc, false);
                            destinatariInclusi.ForEach(x => { x.AddReport(new PdfReportInstance(reportInstance)); });
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Follows the same export flow as the overload above, but every file goes to the container
		/// of the given recipient instead of to the document's Soggetto and Fornitore.
		/// </summary>
		public void AddReport(Documento doc, bool accodaAllegati, IDestinatarioReport destinatario)
		{
			var isPdf = doc.Estensione.SafeUpper() == ".PDF";

			var includiAllegatiPdf = accodaAllegati && doc.Allegati.Any(x => x.Estensione.SafeUpper() == ".PDF");

            if (isPdf || includiAllegatiPdf)
            {
                // The container is created even if every export below leaves no file, in which
                // case it holds no reports from this call.
                var container = _reportContainers.FirstOrDefault(x => x.DestinatarioReport.Id == destinatario.Id);
                if (container == null)
                {
                    container = new GenericReportContainer(destinatario);
                    _reportContainers.Add(container);
                }

                if (isPdf)
                {
                    string pdfFileName = System.IO.Path.Combine(_bundleTempFolder, $"{doc.IdDoc}.PDF");
                    if (!FileUtils.EsisteFile(pdfFileName))
                    {
                        DocumentStorageManager.ExportDocument(doc, pdfFileName, $"{SuiteApp.CurrentUtente?.Username}|{SuiteApp.CurrentUtente?.Id}");
                    }

                    if (FileUtils.EsisteFile(pdfFileName))
                    {
                        var reportInstance = new SharedPdfReportInstance(pdfFileName, doc.Titolo,
                            doc.IdDoc, false);
                        container.AddReport(new PdfReportInstance(reportInstance));
                    }
                }

                if (includiAllegatiPdf)
                {
                    foreach (var alg in doc.Allegati.Where(x => x.Estensione.SafeUpper() == ".PDF"))
                    {
                        var pdfFileName = System.IO.Path.Combine(_bundleTempFolder, $"{alg.IdDoc}.PDF");
                        if (!FileUtils.EsisteFile(pdfFileName))
                        {
                            DocumentStorageManager.ExportDocument(alg, pdfFileName, $"{SuiteApp.CurrentUtente?.Username}|{SuiteApp.CurrentUtente?.Id}");
                        }

                        if (FileUtils.EsisteFile(pdfFileName))
                        {
                            var reportInstance = new SharedPdfReportInstance(pdfFileName, alg.NomeFile,
                                alg.IdDoc, false);
                            container.AddReport(new PdfReportInstance(reportInstance));
                        }
                    }
                }
            }
		}
	}
}
