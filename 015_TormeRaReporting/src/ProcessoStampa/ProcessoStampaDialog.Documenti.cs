/*
 * Ribbon button handlers for the print-process dialog. They attach documents to the selected
 * recipient containers, open communication templates, open a recipient's registry card, select
 * recipients by email/PEC state or residency, and reorder documents. Most handlers first read the
 * selection through GetReportContainersSelezionati and stop with a message when it is empty. A
 * document is added by building one SharedPdfReportInstance and wrapping it in a new
 * PdfReportInstance for each container, so the content is loaded once whatever the number of
 * recipients. The handlers share _boCondominio, _boStudio, BundleType, _selection, _uow and
 * _currentReportContainer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.Xpo;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;
using TormeRa.Reporting.Destinatari;
using DevExpress.Xpo.DB;
using TormeRa.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;
using MoreLinq;
using TormeRa.Authorization;
using DevExpress.XtraRichEdit;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Forms;
using TormeRa.Components;
using TormeRa.Forms.Input;
using TormeRa.Model.Documenti;
using DevExpress.XtraGrid.Views.Base;
using TormeRa.Common.Extensions;

namespace TormeRa.Reporting.ProcessoStampa
{
    public partial class ProcessoStampaDialog : ObservableForm
    {
        /// <summary>
        /// Adds a local file to every selected recipient. The title prompt is prefilled with the
        /// file name minus its extension, so picking "Verbale.pdf" proposes "Verbale".
        /// </summary>
        private void bbiAggiungiFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            var destinatari = GetReportContainersSelezionati();
            if (destinatari == null || destinatari.Count == 0)
            {
                Msg.Information("Selezionare i destinatari a cui aggiungere il documento.");
                return;
            }
            var openFileDlg = FileUtils.SelezionaFile();
            if (openFileDlg != null)
            {
                var dlg = new DescrizioneInputDialog("Titolo della stampa", Path.GetFileNameWithoutExtension(openFileDlg.Name));

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // non serve Download perché il contenuto è già locale
                    var reportId = Guid.NewGuid();
                    // The temp copy is named after reportId and keeps the original extension,
                    // giving "<guid>.pdf". This is the same id later passed to the shared
                    // instance. File.Copy throws if the target exists, and a fresh Guid keeps the
                    // name unique.
                    var targetTemp = FileUtils.GetFullPathTempFile($"{reportId}" +openFileDlg.Extension);
                    File.Copy(openFileDlg.FullName, targetTemp);
                    
                    var sharedInstance = new SharedPdfReportInstance(targetTemp, dlg.GetInputValue(), reportId, false);
                    
                    // Each container gets its own PdfReportInstance, but all of them wrap the same
                    // sharedInstance and the single temp file.
                    destinatari.ForEach((x) =>
                    {
                        x.AddReport(new PdfReportInstance(sharedInstance));
                    });
                    // Redraws the current recipient so a newly added document shows up at once.
                    ShowCurrentDestinatario();
                }
            }
        }

        /// <summary>
        /// Opens the personal-communication template for the selected recipients. It passes their
        /// DestinatarioReport objects and this dialog, using the condominium or the studio
        /// depending on the bundle type.
        /// </summary>
        private void bbComunicazionePersonale_ItemClick(object sender, ItemClickEventArgs e)
        {
            var destinatari = GetReportContainersSelezionati();
            if (destinatari == null || destinatari.Count == 0)
            {
                Msg.Information("Selezionare i destinatari a cui aggiungere la comunicazione personale");
                return;
            }
            // Any BundleType other than Condominio takes the studio branch, which reads _boStudio
            // instead of _boCondominio.
            if (BundleType == GenericReportBundleType.Condominio)
            {
                var config = new ConfigComunicazioneCondominioDestinatario
                {
                    Condominio = _boCondominio,
                    Destinatari = destinatari.Select(x => x.DestinatarioReport).ToList(),
                    ProcessoStampaDialog = this

                };
                ModelliUtils.ComunicazioneCondominioPersonaleDestinatario(config, false);
            }
            else
            {
                var config = new ConfigComunicazioneStudioDestinatario
                {
                    Studio = _boStudio,
                    Destinatari = destinatari.Select(x => x.DestinatarioReport).ToList(),
                    ProcessoStampaDialog = this

                };
                ModelliUtils.ComunicazioneStudioPersonaleDestinatario(config, false);
            }
        }

        /// <summary>
        /// Same flow as the personal communication, but it calls the generic
        /// Comunicazione*Destinatario template methods.
        /// </summary>
        private void bbComunicazioneGenerica_ItemClick(object sender, ItemClickEventArgs e)
        {
            var destinatari = GetReportContainersSelezionati();
            if (destinatari == null || destinatari.Count == 0)
            {
                Msg.Information("Selezionare i destinatari a cui aggiungere la comunicazione generica");
                return;
            }
            if (BundleType == GenericReportBundleType.Condominio)
            {
                var config = new ConfigComunicazioneCondominioDestinatario
                {
                    Condominio = _boCondominio,
                    Destinatari = destinatari.Select(x => x.DestinatarioReport).ToList(),
                    ProcessoStampaDialog = this
                };
                ModelliUtils.ComunicazioneCondominioDestinatario(config, false);

            }
            else
            {
                var config = new ConfigComunicazioneStudioDestinatario
                {
                    Studio = _boStudio,
                    Destinatari = destinatari.Select(x => x.DestinatarioReport).ToList(),
                    ProcessoStampaDialog = this
                };
                ModelliUtils.ComunicazioneStudioDestinatario(config, false);


            }
        }

        /// <summary>
        /// The read permission on Soggetti is checked before the selection, so a user without
        /// rights gets the permission message even with no recipient selected.
        /// </summary>
        private void bbSchedaSoggetto_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!SuiteApp.Auth.Check(SuiteClaim.Soggetti, TormeRa.ConfigModel.ClaimLevel.Lettura))
            {
                Msg.NoPermission();
                return;
            }
            if (_currentReportContainer == null)
            {
                Msg.Information("Selezionare un destinatario");
                return;
            }
            // Changes are committed to _uow only when ApriSchedaAnagrafica returns true. Otherwise
            // the unit of work is left untouched.
            if (_currentReportContainer.DestinatarioReport.ApriSchedaAnagrafica())
            {
                _uow.CommitChanges();
            }
        }

        private void bbSelSoloPec_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Uses an ordered comparison, so it selects Pec and every StatoEmail value declared
            // above it. Its complement is the < Pec filter in bbSelSenzaPec.
            _selection.SelectBy<GenericReportContainer>(x => x.DestinatarioReport.StatoEmail >= StatoEmail.Pec);
        }

        private void bbSelSenzaMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            _selection.SelectBy<GenericReportContainer>(x => x.DestinatarioReport.StatoEmail == StatoEmail.Nessuno);
        }

        private void bbSelConEmail_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Matches exactly Email and EmailEPec, unlike the ordered comparisons used by the PEC
            // filters.
            _selection.SelectBy<GenericReportContainer>(x => x.DestinatarioReport.StatoEmail == StatoEmail.Email || x.DestinatarioReport.StatoEmail == StatoEmail.EmailEPec);
        }

        private void bbSelSenzaPec_ItemClick(object sender, ItemClickEventArgs e)
        {
            _selection.SelectBy<GenericReportContainer>(x => x.DestinatarioReport.StatoEmail < StatoEmail.Pec);
        }

        private void bbSelConEmailQualunque_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The complement of bbSelSenzaMail: any recipient whose StatoEmail is not Nessuno.
            _selection.SelectBy<GenericReportContainer>(x => x.DestinatarioReport.StatoEmail != StatoEmail.Nessuno);
        }

        private void bbSelResidenti_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Residency is only defined against a condominium, so in a studio bundle this button
            // silently does nothing.
            if (_boCondominio == null)
                return;
            _selection.SelectBy<GenericReportContainer>(x => x.DestinatarioReport.ResidenteIn(_boCondominio));
        }

        private void bbSelNonResidenti_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_boCondominio == null)
                return;
            _selection.SelectBy<GenericReportContainer>(x => !x.DestinatarioReport.ResidenteIn(_boCondominio));
        }


        /// <summary>
        /// Builds a single list of documents across the selected recipients, lets the user reorder
        /// it, then applies the new order to every selected recipient.
        /// </summary>
        private void bbRiordinaStampe_ItemClick(object sender, ItemClickEventArgs e)
        {
            var destinatari = GetReportContainersSelezionati();
            if (destinatari.Count == 0)
            {
                Msg.Information("Selezionare i destinatari per cui riordinare le stampe");
                return;
            }
            // Grouping by ReportId makes a document shared by several recipients appear once. It
            // takes the lowest Sort and the highest Titolo. For example, X with Sort 3 in A and 1
            // in B gives X at 1. Ties on Sort are broken by title, so "Avviso" comes before
            // "Bilancio".
            var ordinamento = destinatari.SelectMany(x => x.GetReports()).ToList().GroupBy(s => s.ReportId)
                .Select(sG => new OrdinamentoDocumento()
                {
                    ReportId = sG.Key,
                    Titolo = sG.Max(p=> p.Titolo),
                    Sort = sG.Min(p => p.Sort)
                }).ToList().OrderBy(x => x.Sort).ThenBy(x => x.Titolo).ToList();

            // Renumbers the ordered list to a dense sequence 1..n, so sorts 1, 4 and 4 become 1, 2
            // and 3 before the dialog opens.
            int sort = 1;
            foreach (var oD in ordinamento)
            {
                oD.Sort = sort++;
            }

            var dlg = new OrdinaDocumentiDialog(ordinamento);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                foreach (var destinatario in destinatari)
                {
                    // Every selected container receives the same NuovoOrdinamento. The grid is
                    // refreshed afterwards so the new order is visible.
                    destinatario.AggiornaDocumenti(dlg.NuovoOrdinamento);
                }
                gridDocumenti.RefreshDataSource();
            } 
        }

        /// <summary>
        /// Adds PDF documents from the condominium archive to the selected recipients. It is
        /// disabled outside a condominium bundle.
        /// </summary>
        private void bbAggiungiDaArchivioDocumenti_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Msg.MsgIfTrue(_boCondominio == null, "Funzionalità non abilitata"))
                return;
            var destinatari = GetReportContainersSelezionati();
            if (destinatari == null || destinatari.Count == 0)
            {
                Msg.Information("Selezionare i destinatari a cui aggiungere il documento.");
                return;
            }
            var dlg = new DocumentoPickerDialog(_boCondominio, ".pdf");
            if (dlg.ShowDialog(this) == DialogResult.OK && dlg.DocumentoSelezionato != null)
            {
                var aggiungiAllegati = new List<DocumentoArchivio>();
                var documento = dlg.DocumentoSelezionato;
                // The extension check goes through SafeUpper, so ".pdf" and ".PDF" both match. If
                // the document has at least one PDF attachment, the user picks from the main
                // document plus those attachments, sorted by file name. Otherwise only the main
                // document is added.
                if (documento.Allegati.Any(x => x.Estensione.SafeUpper() == ".PDF"))
                {
                    var documentiDoc = new List<DocumentoArchivio>();
                    documentiDoc.Add(documento);
                    documentiDoc.AddRange(documento.Allegati.OrderBy(x => x.NomeFileConEstensione).Where(x => x.Estensione.SafeUpper() == ".PDF"));
                    var docChoice = new LookupItemMultiPcikerDialog<DocumentoArchivio>("Selezione documenti", documentiDoc, allowFilter: true, manyToMany: true);
                    if (docChoice.ShowDialog(this) == DialogResult.OK)
                    {
                        // Cancelling the multi-picker leaves aggiungiAllegati empty, which leads
                        // to the "Nessun documento selezionato" message below.
                        aggiungiAllegati.AddRange(docChoice.GetElementiSelezionati());
                    }
                }
                else
                {
                    aggiungiAllegati.Add(documento);
                }

                if (aggiungiAllegati.Any())
                {
                    foreach (var da in aggiungiAllegati)
                    {
                        // Content is fetched with a "username|id" string. With no current user,
                        // both sides are empty and the string is just "|".
                        var docDto = DocumentStorage.DocumentStorageManager.GetDocument(da, $"{SuiteApp.CurrentUtente?.Username}|{SuiteApp.CurrentUtente?.Id}");
                        // Each chosen document gets its own shared instance, wrapped once per
                        // recipient. ShowCurrentDestinatario runs once, after every document has
                        // been added.
                        var sharedInstance = new SharedPdfReportInstance(da, docDto);

                        destinatari.ForEach((x) =>
                        {
                            x.AddReport(new PdfReportInstance(sharedInstance));
                        });
                    }
                    ShowCurrentDestinatario();

                }
                else
                {
                    Msg.Information("Nessun documento selezionato");
                }
            }
        }
    }
}
