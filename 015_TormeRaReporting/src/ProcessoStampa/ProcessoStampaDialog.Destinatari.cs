/*
 * Manages the recipient side of the print-process dialog: it shows the reports of one recipient
 * container in the documents grid, drives selection over the recipient grid, and exports or emails
 * the PDFs of the selected containers. Selection lives in the shared _selection helper and the
 * containers in _bundle, both kept by other parts of the class. Single export merges every
 * selected recipient into the form's temp file and copies it under the print directory, while
 * multiple export writes one merged PDF per recipient there. Email sending first checks
 * recipients' addresses, then asks for the send type and the message text, then sends each
 * container in name order with a pause after every tenth one when a DELAY setting exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.ConfigModel;
using TormeRa.CoreUI.Logging;
using TormeRa.Forms;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Studi;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.InvioEmail;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Services;
using TormeRa.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using TormeRa.Common;
using TormeRa.Components;
using TormeRa.Mail;
using TormeRa.PdfGenerators;
using DevExpress.Xpo;
using DevExpress.XtraGrid.Views.Grid;
using TormeRa.Forms.Input;

namespace TormeRa.Reporting.ProcessoStampa
{
    public partial class ProcessoStampaDialog : ObservableForm
    {
        // load

        private void LoadDestinatario(GenericReportContainer rc)
        {
            // The field is set before the null check, so a null container also clears the current
            // container as well as the grid.
            _currentReportContainer = rc;
            if (rc == null)
            {
                gridDocumenti.DataSource = null;
                return;
            }

            var reports = rc.GetReports();
            // Only the first report's title is tested; when it matches, every report gets a
            // zero-based suffix, so three reports become "Bollettini Versamento_0", "_1" and "_2"
            // and can be told apart in the grid.
            if (reports.Count > 0 &&
                reports[0].Titolo == "Bollettini Versamento")
            {
                for (int i = 0; i < reports.Count; i++)
                {
                    reports[i].Titolo = reports[i].Titolo + "_" + i;
                }
            }
            gridDocumenti.DataSource = reports;
        }

        // select

        private void bbSelectNessuno_ItemClick(object sender, ItemClickEventArgs e)
        {
            _selection.ClearSelection();
        }

        private void bbSelectTutti_ItemClick(object sender, ItemClickEventArgs e)
        {
            _selection.SelectAll();
        }

        private void bbSelPosta_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Selects the recipient rows by their Posta flag; the email and manual buttons below
            // work the same way on their own flags.
            _selection.SelectBy<GenericReportContainer>(x => x.Posta);
        }

        private void bbSelEmail_ItemClick(object sender, ItemClickEventArgs e)
        {
            _selection.SelectBy<GenericReportContainer>(x => x.Email);
        }

        private void bbSelManuale_ItemClick(object sender, ItemClickEventArgs e)
        {
            _selection.SelectBy<GenericReportContainer>(x => x.Manuale);
        }

        private void bbInvertiSelezione_ItemClick(object sender, ItemClickEventArgs e)
        {
            _selection.InvertSelection();
        }

        // report

        private string CreateFullReport(bool paddingFronteRetro = false)
        {
            // The wait screen is closed in the finally block, so it goes away on success and on
            // error alike.
            ShowWait();
            try
            {
                WaitMessage("Generazione report combinato");
                var containers = GetReportContainersSelezionati();
                List<string> files = new List<string>();
                // Each selected container's PDFs are first merged into a temp file of its own, and
                // those per-recipient files are then merged into one; the same paddingFronteRetro
                // flag is passed to both merges.
                foreach (var x in containers)
                {
                    WaitMessage(x.Denominazione + "...");
                    var singleFile = FileUtils.GetTempFile(".pdf");
                    PdfTools.MergePdfs(singleFile, x.GetPdfFileNames(), paddingFronteRetro);
                    files.Add(singleFile);
                }
                PdfTools.MergePdfs(_myTempFile, files, paddingFronteRetro);

                // Returns the path of the form's _myTempFile field, the target of the final merge.
                return _myTempFile;
            }
            catch (Exception ex)
            {
                // After logging, control falls through to return null, which callers treat as a
                // failure that has already been reported.
                LogUI.ReportException(ex, "CreateFullReport");
            }
            finally
            {
                HideWait();
            }
            return null;
        }

        private List<GenericReportContainer> GetReportContainersSelezionati()
        {
            return _selection.GetSelectedRows<GenericReportContainer>();
        }

        private List<GenericReportContainer> GetAllReportContainers()
        {
            return _bundle.ReportContainers;
        }

        public List<IDestinatarioReport> GetDestinatariPrincipaliPresenti()
        {
            // Unlike GetSoggettiSelezionati, this takes the recipient of every container in the
            // bundle, whatever the selection.
            return _bundle.ReportContainers.Select(x => x.DestinatarioReport).ToList();
        }

        private List<IDestinatarioReport> GetSoggettiSelezionati()
        {
            return _selection.GetSelectedRows<GenericReportContainer>().Select(x => x.DestinatarioReport).ToList();
        }

        private void bbEsportaSingolo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // With nothing selected the user is told and no dialog or wait screen is shown.
                if (GetReportContainersSelezionati().Count == 0)
                {
                    Msg.Information("Selezionare i destinatari");
                    return;
                }

                var aggiungiPagineBianche = Msg.Confirm("Aggiungere pagine bianche (se necessario) per impaginazione fronte/retro ?");

                ShowWait();
                // A null result means CreateFullReport already logged the error, so the export
                // simply stops here.
                var tempFile = CreateFullReport(aggiungiPagineBianche);
                if (tempFile == null)
                {
                    return;
                }
                string directoryStampa = GetDirectoryStampa();
                if (!string.IsNullOrWhiteSpace(SottocartellaEsportazione))
                {
                    directoryStampa = System.IO.Path.Combine(directoryStampa, SottocartellaEsportazione);
                }
                // The name is built from the condominio, the first selected recipient and the
                // print title; null-conditional parts join as empty text, so with no condominio a
                // name like "-B-T.pdf" results.
                string n1 = _boCondominio?.Denominazione + "-" +
                           GetReportContainersSelezionati()?.FirstOrDefault()?.DestinatarioReport?.Denominazione + "-" +
                           TitoloStampa +
                           ".pdf";

                var nomeFileExport = n1.RimuoviCaratteriNonValidiDaNomeFile();

                // The chosen path comes from GetPrimoNomeFileDisponibile, and the copy below
                // passes overwrite true.
                var fileExport = FileUtils.GetPrimoNomeFileDisponibile(System.IO.Path.Combine(directoryStampa, nomeFileExport));
                if (FileUtils.PreparaPosizioneFile(fileExport))
                {
                    System.IO.File.Copy(tempFile, fileExport, true);
                    // The message shows the base print directory without the subfolder, with the
                    // export root replaced by a readable label.
                    Msg.Information("Esportazione completata in {0}",
                        GetDirectoryStampa().Replace(FileUtils.DirectoryExport, "[SCAMBIO SUITE]"));
                }
                else
                {
                    Msg.Error("Impossibile preparare la posizione per il file da esportare.",this);
                }
            }
            catch (Exception ex)
            {
                LogUI.ReportException(ex, "Esporta documento singolo");
            }
            finally
            {
                // Pairs with the ShowWait above; CreateFullReport shows and hides its own wait
                // screen in between.
                HideWait();
            }
        }

        private void bbEsportaMultiplo_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (GetReportContainersSelezionati().Count == 0)
            {
                Msg.Information("Selezionare i destinatari");
                return;
            }

            var aggiungiPagineBianche = Msg.Confirm("Aggiungere pagine bianche (se necessario) per impaginazione fronte/retro ?");

           
            // The log dialog is shown modeless so each step appears while the export runs.
            var dlg = new ExecutionLogDialog($"Esportazione stampa {TitoloProcessoStampa}");
            dlg.Show(this);

            try
            {

                dlg.Step("Preparazione cartella di export");

                string directoryStampa = GetDirectoryStampa();

                if (!string.IsNullOrWhiteSpace(SottocartellaEsportazione))
                {
                    directoryStampa = System.IO.Path.Combine(directoryStampa, SottocartellaEsportazione);
                }

                FileUtils.CreaDirectory(directoryStampa);

                dlg.Step("Cartella di export preparata {0}", directoryStampa);

                // The counter starts at 1 and is formatted to three digits, so the first file gets
                // "001" and the twelfth "012".
                int count = 1;
                foreach (var rc in GetReportContainersSelezionati())
                {
                    dlg.Step("Elaborazione {0}", rc.DestinatarioReport.Denominazione);

                    dlg.Step("\tesportazione stampa");
                    var s1 = string.Format("{0:000}", count++);
                    string n1 = "";
                    // The number is added when the option is on or when there is no condominio
                    // name to use, e.g. "007-Name.pdf" without a condominio and "Cond-Name.pdf"
                    // with one and the option off.
                    if (AggiungiNumerazioneEsportazione || _boCondominio == null)
                    {
                        n1 = n1 + s1 + "-";
                    }
                    if (_boCondominio != null)
                    {
                        n1 = n1 + _boCondominio.Denominazione + "-";
                    }
                    n1 = n1 +
                         rc.DestinatarioReport.Denominazione +
                         ".pdf";
                    var filename = n1.RimuoviCaratteriNonValidiDaNomeFile();

                    // Each recipient's PDFs are merged straight into the export folder; no
                    // combined temp file is used here.
                    PdfTools.MergePdfs(FileUtils.GetPrimoNomeFileDisponibile(System.IO.Path.Combine(directoryStampa, filename)), rc.GetPdfFileNames(), aggiungiPagineBianche);
                }
            }
            catch (Exception ex)
            {
                LogUI.ReportException(ex, "Esporta documento multiplo");
                // An exception ends the loop, so recipients after the failing one are not
                // exported.
                dlg.Step("Errore durante l'operazione!!!");
            }
            finally
            {
                // This step is logged after an error as well, following the error line.
                dlg.Step("Operazione completata");
            }

        }

        // invia email

        private void bbInviaEmail_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                var rcs = GetReportContainersSelezionati();
                if (rcs.Count == 0)
                {
                    Msg.Information("Selezionare i destinatari");
                    return;
                }

                var soggetti = GetSoggettiSelezionati();
                // First check: recipients with no email address of any type block the whole send
                // before any dialog is opened.
                var soggettiConErrore = soggetti.Where(x => x.GetIndirizziEmail().Count == 0).ToList();
                if (soggettiConErrore.Count > 0)
                {
                    string denArrays;
                    // At most ten names are listed, joined by newline and tab, with "..." added
                    // when there are more; the list is never empty here, so Aggregate has a seed
                    // element.
                    if (soggettiConErrore.Count > 10)
                        denArrays = soggettiConErrore.Take(10).Select(x => x.Denominazione).Aggregate((current, next) => current + "\n\t" + next) + "\n...";
                    else
                        denArrays = soggettiConErrore.Select(x => x.Denominazione).Aggregate((current, next) => current + "\n\t" + next) + "\n";
                    Msg.Error("Attenzione, {0} soggetti non hanno nessun indirizzo email nei contatti:\n\t" + denArrays, soggettiConErrore.Count);
                    return;
                }

                var dlg = new ExecutionLogDialog($"Invio email {TitoloProcessoStampa}");
                dlg.Show(this);

                StudioAmministratori studio = null;

                dlg.Step("Inizializzazione sistema");

                // The bundle's owner is loaded by BundleObjectId in this unit of work, and it
                // supplies the subject prefix, the mail sender and the studio.
                using (UnitOfWork uow = new UnitOfWork())
                {
                    MailSenderConArchiviazione ms = null;
                    string prefix = string.Empty;
                    switch (_bundle.BundleType)
                    {
                        case GenericReportBundleType.Condominio:
                            var cond = uow.GetObjectByKey<Condominio>(BundleObjectId);
                            prefix = cond.DescrizioneEstesa;
                            ms = new MailSenderConArchiviazione(cond);
                            studio = cond.Studio;
                            break;
                        case GenericReportBundleType.Studio:
                            var std = uow.GetObjectByKey<StudioAmministratori>(BundleObjectId);
                            prefix = std.DenominazioneFiscale;
                            ms = new MailSenderConArchiviazione(std);
                            studio = std;
                            break;
                    }

                    var tipoInvioEmailDialog = new TipoInvioEmailDialog(ms);
                    // Cancelling the send-type choice returns quietly, with the log dialog left
                    // open.
                    if (tipoInvioEmailDialog.ShowDialog(this) == DialogResult.Cancel)
                        return;
                    // The user's choice of standard and PEC sending is applied before the sender's
                    // configuration is checked.
                    ms.CambiaStatoInvioStandard(tipoInvioEmailDialog.AttivaNormali);
                    ms.CambiaStatoInvioPec(tipoInvioEmailDialog.AttivaPec);

                    // InvioOk false stops the process with only a log line and no message box.
                    if (!ms.InvioOk)
                    {
                        dlg.Step("Configurazione sistema di posta non corretta...ERRORE!");
                        return;
                    }
                    // A channel that was requested but cannot send needs explicit confirmation;
                    // PEC is checked the same way below.
                    if (ms.StandardRichiesto && !ms.StandardInvia)
                    {
                        if (!Msg.Confirm("La configurazione delle email TRADIZIONALI non è corretta, procedere ?"))
                        {
                            return;
                        }
                    }
                    if (ms.PecRichiesto && !ms.PecInvia)
                    {
                        if (!Msg.Confirm("La configurazione delle email POSTA ELETTRONICA CERTIFICATA (PEC) non è corretta, procedere ?"))
                        {
                            return;
                        }
                    }


                    // Only the contact types the sender can actually use count from here on, so
                    // the address checks below depend on the configuration just confirmed.
                    var indirizziUtilizzabili = new List<TipoContatto>();
                    if (ms.StandardInvia)
                    {
                        indirizziUtilizzabili.Add(TipoContatto.Email);
                    }
                    if (ms.PecInvia)
                    {
                        indirizziUtilizzabili.Add(TipoContatto.EmailPec);
                    }

                    // Second check: recipients with no address of a usable type stop the send
                    // without asking.
                    var soggettiSenzaEmail = soggetti.Where(x => x.GetIndirizziEmail(indirizziUtilizzabili).Count == 0).ToList();

                    if (soggettiSenzaEmail.Count > 0)
                    {
                        string denArrays;
                        if (soggettiSenzaEmail.Count > 10)
                            denArrays = soggettiSenzaEmail.Take(10).Select(x => x.Denominazione).Aggregate((current, next) => current + "\n\t" + next) + "\n...";
                        else
                            denArrays = soggettiSenzaEmail.Select(x => x.Denominazione).Aggregate((current, next) => current + "\n\t" + next) + "\n";
                        Msg.Error("Attenzione, {0} soggetti senza email compatibili con i tipi di invio dello studio:\n\t" + denArrays, soggettiSenzaEmail.Count);
                        dlg.Step("Operazione annullata");
                        return;
                    }


                    // Invalid addresses only need confirmation, since such recipients may still
                    // have other valid addresses.
                    var soggettiConIndirizziNonValidi =
                        soggetti.Where(
                            x => x.GetIndirizziEmail(indirizziUtilizzabili).Any(i => !MailUtils.IndirizzoEmailValido(i.Email))).ToList();

                    if (soggettiConIndirizziNonValidi.Count > 0)
                    {
                        string denArrays;
                        if (soggettiConIndirizziNonValidi.Count > 10)
                            denArrays = soggettiConIndirizziNonValidi.Take(10).Select(x => x.Denominazione).Aggregate((current, next) => current + "\n\t" + next) + "\n...";
                        else
                            denArrays = soggettiConIndirizziNonValidi.Select(x => x.Denominazione).Aggregate((current, next) => current + "\n\t" + next) + "\n";

                        if (!Msg.Confirm("Attenzione, {0} soggetti con indirizzi email non validi:\n\t" + denArrays + "\nalcune email non saranno spedite, procedere ugualmente ?", soggettiConIndirizziNonValidi.Count))
                        {
                            dlg.Step("Operazione annullata dall'utente");
                            return;
                        }
                    }


                    var rtf = new ComposizioneEmailDialog();
                    // The default subject is "prefix - print title".
                    rtf.Oggetto = $"{prefix} - {TitoloStampa}";
                    // The studio's signature template is loaded only when present; the body text
                    // always starts with the studio's opening text.
                    if (!string.IsNullOrWhiteSpace(studio.FirmaEmailRtf))
                    {
                        rtf.LoadRtfTemplate(studio.FirmaEmailRtf);
                    }
                    rtf.SetBodyText($"{studio.StampaTestoIniziale}\n\r");
                    if (rtf.ShowDialog(this) != DialogResult.OK)
                    {
                        dlg.Step("Operazione annullata dall'utente!!");
                        return;
                    }

                    ms.Oggetto = rtf.Oggetto;
                    ms.TitoloArchiviazione = rtf.Oggetto;
                    // The archive title is the subject without the prefix and the leading dash, so
                    // an unedited subject "P - T" is archived as "T".
                    ms.TitoloArchiviazione = ms.TitoloArchiviazione.TrimStart(prefix).SafeTrim();
                    ms.TitoloArchiviazione = ms.TitoloArchiviazione.TrimStart("-").SafeTrim();
                    ms.Messaggio = rtf.GetMailMessage();

                    var inviati = new List<GenericReportContainer>();
                    var falliti = new List<GenericReportContainer>();

                    // When archiving cannot be set up, the user may still choose to send without
                    // it.
                    if (!ms.ConfiguraArchiviazione(false, null) && !Msg.Confirm("Procedere senza l'archiviazione delle email inviate?"))
                    {
                        dlg.Step("Archiviazione non configurata!!");
                        return;
                    }

                    dlg.Step("INVIO MESSAGGI DI POSTA E ARCHIVIAZIONE DOCUMENTI");

                    var progressive = 0;

                    var tcss = new TechnicalConfigurationsService();
                    var allConfigs = new List<TechnicalConfigurations>();
                    // The email settings are read once, before the loop, from a separate
                    // configuration unit of work.
                    using (var uow1 = SuiteApp.CreateConfigUow())
                    {
                        allConfigs = tcss.GetConfigs(CategoryTC.EMAIL, uow1);
                    }


                    // Containers are sent sorted by recipient name.
                    foreach (var rc in rcs.OrderBy(x => x.DestinatarioReport.Denominazione).ToList())
                    {
                        // InvioAvvisi is set on the shared sender, so a value set for one
                        // container stays in force for later containers that carry no such
                        // setting.
                        if (rc.Configurazioni != null)
                        {
                            foreach (var config in rc.Configurazioni)
                            {
                                if (config is ConfigurazioneStampaAvvisi irc)
                                {
                                    ms.InvioAvvisi = irc.InvioAvvisi;
                                }
                            }
                        }
                        // InviaEmail reports success per container; the outcome decides which list
                        // it joins.
                        if (ms.InviaEmail(rc, dlg, studio.Id))
                        {
                            inviati.Add(rc);
                            if (rc.Sollecito != null)
                            {
                                // A reminder is marked as sent only when its container has a
                                // reminder configuration asking for it, and it is committed in the
                                // reminder's own session.
                                if (rc.Configurazioni?.Any(c => c.Action == ActionConfigurazioneReport.CONFIGURAZIONE_SOLLECITO) == true)
                                {
                                    var irc = rc.Configurazioni.FirstOrDefault(c =>
                                            c.Action == ActionConfigurazioneReport.CONFIGURAZIONE_SOLLECITO) as
                                        ConfigurazioneReportSollecito;
                                    if (irc.AggiornaStatoInvioMail)
                                    {
                                        rc.Sollecito.Stato = StatoSollecito.Inviato;
                                        ((UnitOfWork)rc.Sollecito.Session).CommitChanges();
                                    }
                                }
                            }
                        }
                        else
                        {
                            falliti.Add(rc);
                        }

                        // The counter counts failed sends too, so the pause comes after every
                        // tenth attempt.
                        progressive++;
                        if (progressive % 10 == 0)
                        {
                            // Only a parameter named exactly DELAY is used, and its integer value
                            // is passed to Thread.Sleep in milliseconds.
                            var cfgDelay = allConfigs.Where(ec => ec.Parametro.StartsWith("DELAY")).FirstOrDefault(d => d.Parametro == "DELAY");
                            if (cfgDelay != null)
                            {
                                System.Threading.Thread.Sleep(cfgDelay.GetValoreInt());
                            }
                        }
                    }
                    dlg.Step("Operazione completata");

                    // After failures, the user may unselect the recipients that were sent so that
                    // a retry reaches only the failed ones.
                    if (falliti.Count > 0)
                    {
                        if (Msg.Confirm("Alcuni invii sono falliti, rimuovere dalla selezione destinatari le email inviate correttamente?"))
                        {
                            foreach (var rc in inviati)
                            {
                                _selection.Unselect<GenericReportContainer>(rc);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged; the log dialog, once opened, stays open with the steps it has
                // shown.
                LogUI.ReportException(ex, "Invio email");
            }
        }

        // export

        private string GetDirectoryStampa()
        {
            // Builds export root\Stampe\print title and strips characters that are invalid in
            // directory names; the subfolder is added by the callers.
            return System.IO.Path.Combine(FileUtils.DirectoryExport, "Stampe", TitoloStampa).RimuoviCaratteriNonValidiDaNomeDirectory();
        }

    }

}
