/*
 * Part of the print process window: a small modeless wait box, the grid and toolbar handlers, and
 * sending through Multidialogo. ShowWait, WaitMessage and HideWait share _attesa and _attesaTesto
 * and pump messages, so progress paints during long synchronous work. Most handlers read the
 * focused row of gvDocumenti or the selected recipients, change _bundle or
 * _currentReportContainer, then reload the grids and the viewer. Postalizza sorts the selected
 * recipients into postal and email groups, checks the postal ones' CAP, merges each recipient's
 * PDFs into one temp file and builds a single request for the service. Dragging a document row or
 * dropping PDF files onto the documents grid reorders the current recipient's reports or adds to
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Base;
using TormeRa.Forms.Input;
using TormeRa.PdfGenerators;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Utils;
using TormeRa.Common.Extensions;
using TormeRa.Common.Enums;
using TormeRa.ImportExport.Import.Fatture.Multidialogo;
using TormeRa.Reporting.Postalizzazione.Multidialogo.MultiSend;

namespace TormeRa.Reporting.ProcessoStampa
{
    // The designer-wired handlers and the wait/preview helpers of the print process window.
    public partial class ProcessoStampaDialog
    {
        /// <summary>
        /// The wait window and its label exist only between ShowWait and HideWait; both are null
        /// otherwise.
        /// </summary>
        private Form _attesa;
        private Label _attesaTesto;
        /// <summary>
        /// Point.Empty means no drag is pending.
        /// </summary>
        private Point _dragStart = Point.Empty;

        private void ShowWait()
        {
            // Only one wait window is open at a time; a second call keeps the first.
            if (_attesa != null) return;
            _attesaTesto = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Text = "Attendere..." };
            _attesa = new Form { FormBorderStyle = FormBorderStyle.FixedToolWindow, StartPosition = FormStartPosition.CenterParent, Width = 360, Height = 90, ShowInTaskbar = false, Text = Text };
            _attesa.Controls.Add(_attesaTesto);
            _attesa.Show(this);
            // Lets the new window paint before the caller blocks the UI thread.
            Application.DoEvents();
        }

        private void WaitMessage(string messaggio)
        {
            // When no wait window is shown, the message is dropped.
            if (_attesaTesto == null) return;
            _attesaTesto.Text = messaggio;
            Application.DoEvents();
        }

        /// <summary>
        /// Can be called more than once, and Postalizza does this; the null-conditional calls and
        /// the resets make repeat calls do nothing.
        /// </summary>
        private void HideWait()
        {
            _attesa?.Close();
            _attesa?.Dispose();
            _attesa = null;
            _attesaTesto = null;
        }

        /// <summary>Shows the focused document of the current recipient in the viewer again.</summary>
        private void ShowCurrentReport()
        {
            var doc = gvDocumenti.GetRow(gvDocumenti.FocusedRowHandle) as PdfReportInstance;
            // A document whose file is gone leaves the viewer showing what it had before.
            if (doc != null && File.Exists(doc.FileName))
                viewer.LoadFile(doc.FileName);
        }

        private void gvDocumenti_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) => ShowCurrentReport();

        private void gridDocumenti_DataSourceChanged(object sender, EventArgs e) => ShowCurrentReport();

        private void gvReportContainers_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // The Residente column is unbound; its value is computed per row and is false when no
            // condominium is loaded.
            if (e.IsGetData && e.Column == colResidente && e.Row is GenericReportContainer rc)
                e.Value = _boCondominio != null && rc.DestinatarioReport.ResidenteIn(_boCondominio);
        }

        private void bbMemorizzaProcesso_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (ProcessoStampaUtils.Memorizza(_bundle, TitoloStampa))
                Msg.Information("Processo di stampa memorizzato");
        }

        private void bbRipristinaProcessoStampa_ItemClick(object sender, ItemClickEventArgs e) => ProcessoStampaUtils.AvviaGestione();

        private void bbRimuoviDestinatari_ItemClick(object sender, ItemClickEventArgs e)
        {
            var selezionati = GetReportContainersSelezionati();
            if (selezionati.Count == 0 || !Msg.Confirm($"Rimuovere {selezionati.Count} destinatari dal processo di stampa?"))
                return;
            // Removal is by reference against the selected containers.
            _bundle.ReportContainers.RemoveAll(selezionati.Contains);
            gridReportContainers.RefreshDataSource();
            // The recipient detail is refreshed after the removal.
            ShowCurrentDestinatario();
        }

        private void bbRimuoviStampe_ItemClick(object sender, ItemClickEventArgs e)
        {
            var doc = gvDocumenti.GetRow(gvDocumenti.FocusedRowHandle) as PdfReportInstance;
            if (doc == null || !Msg.Confirm($"Rimuovere '{doc.Titolo}' da tutti i destinatari selezionati?"))
                return;
            var destinatari = GetReportContainersSelezionati();
            // The recipient on screen is always included, even when it is not among the selected
            // rows.
            if (_currentReportContainer != null && !destinatari.Contains(_currentReportContainer)) destinatari.Add(_currentReportContainer);
            // Reports are matched by ReportId, so the same shared document is removed from every
            // chosen recipient.
            destinatari.ForEach(x => x.RemoveReport(doc.ReportId));
            LoadDestinatario(_currentReportContainer);
        }

        private void bbArchiviaDocumenti_ItemClick(object sender, ItemClickEventArgs e)
        {
            var file = CreateFullReport(false);
            // A null file means no merged report was produced, so nothing is archived.
            if (file == null) return;
            DocumentiUtils.ArchiviaPdf(_boCondominio, file, TitoloStampa);
        }

        private void bbAggiungiDocumento_ItemClick(object sender, ItemClickEventArgs e) => bbiAggiungiFile_ItemClick(sender, e);

        /// <summary>Unisci: shows the selected recipients' documents merged into one PDF.</summary>
        private void barButtonItem4_ItemClick(object sender, ItemClickEventArgs e)
        {
            var file = CreateFullReport(false);
            if (file != null) viewer.LoadFile(file);
        }

        private void bbResetLayout_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Puts every column back in its collection order, numbering the visible positions from
            // 0.
            var i = 0;
            foreach (DevExpress.XtraGrid.Columns.GridColumn c in gvReportContainers.Columns) c.VisibleIndex = i++;
        }

        private void bbPostalizzazione_ItemClick(object sender, ItemClickEventArgs e) => Postalizza(false);

        private void bbPostalizzazioneDocumentiPostali_ItemClick(object sender, ItemClickEventArgs e) => Postalizza(true);

        /// <summary>
        /// Sends the selected recipients' documents (merged per recipient) through the office's
        /// Multidialogo account: by post (Prioritaria) to those who receive by post, after the CAP
        /// check and, unless soloPosta ("Documenti Postali"), by email/PEC to the others having an
        /// address. The outcome (dispatch code or error) is shown.
        /// </summary>
        private void Postalizza(bool soloPosta)
        {
            // The office comes from the dialog, or failing that from the condominium; without a
            // Multidialogo username nothing is sent.
            var studio = _boStudio ?? _boCondominio?.Studio;
            if (Msg.MsgIfTrue(studio == null || string.IsNullOrWhiteSpace(studio.MultidialogoUsername), "Credenziali Multidialogo dello studio non configurate"))
                return;
            var selezionati = GetReportContainersSelezionati();
            // A recipient goes by post only when it is marked for post and has a correspondence
            // address.
            var posta = selezionati.Where(x => x.Posta && x.DestinatarioReport.IndirizzoPerCorrispondenza != null).ToList();
            // Email recipients are the selected ones not sent by post that have an email; when
            // only post is requested, this group is empty.
            var email = soloPosta ? new List<GenericReportContainer>() : selezionati.Except(posta).Where(x => x.HasEmail).ToList();
            if (Msg.MsgIfTrue(posta.Count + email.Count == 0, "Nessun destinatario da postalizzare tra quelli selezionati"))
                return;
            var sender = new MultiSendSender(studio.MultidialogoUsername, studio.MultidialogoPassword);
            ShowWait();
            try
            {
                WaitMessage("Verifica CAP");
                // Only the postal recipients go through the CAP check.
                var verifica = posta.Select(x => new MdContainerGenerico { ReportContainer = x }).ToList();
                if (!sender.VerificaCap(verifica, MdDeliveryType.Prioritaria))
                {
                    // The wait box is closed before the error, so the message is not hidden behind
                    // it.
                    HideWait();
                    Msg.Error("CAP non validi:\n" + string.Join("\n", verifica.Where(x => x.CapErrato).Select(x => x.ReportContainer.Denominazione)));
                    return;
                }
                var item = new Postalizzazione.Multidialogo.MultiSend.Postalizzazione { EmailNotifiche = studio.EmailComunicazioni, Note = TitoloStampa };
                item.AnagraficaMittente.RagioneSociale = studio.Denominazione;
                item.AnagraficaMittente.CodiceFiscale = studio.CodiceFiscale;
                CopiaIndirizzo(studio.Indirizzo, item.AnagraficaMittente.Indirizzo);
                var invioPosta = new PostalizzazionePosta();
                var invioEmail = new PostalizzazioneEmail { EmailFrom = studio.EmailComunicazioni, PecFrom = studio.EmailComunicazioniPEC, EmailOggetto = TitoloStampa, EmailCorpo = TitoloStampa };
                // Postal recipients come first; each recipient yields one destination entry with
                // one merged PDF.
                foreach (var rc in posta.Concat(email))
                {
                    WaitMessage(rc.Denominazione);
                    // Each recipient's reports are merged, in the order GetPdfFileNames returns
                    // them, into a new temp PDF that is sent under the print title as its file
                    // name.
                    var file = FileUtils.GetTempFile(".pdf");
                    PdfTools.MergePdfs(file, rc.GetPdfFileNames(), false);
                    var d = new PostalizzazioneDestinatario { RagioneSociale = rc.DestinatarioReport.DenominazionePostale, Presso = rc.DestinatarioReport.Presso, CodiceFiscale = rc.CodiceFiscale, ModalitaConsegna = MdDeliveryType.Prioritaria };
                    d.DOCUMENTI.Add(new PostalizzazioneDocumento { NomeFile = $"{TitoloStampa}.pdf".SafeRemoveFileNameInvalidChars(), PercorsoFile = file });
                    d.CODICI_POSTALIZZAZIONE.Add(new PostalizzazioneRiferimento { Chiave = rc.DestinatarioReport.TipoRiferimentoPostalizzazione, Valore = rc.DestinatarioReport.RiferimentoPostalizzazione });
                    // Membership in the postal list decides which of the two dispatches gets the
                    // entry.
                    if (posta.Contains(rc))
                    {
                        d.InviaPosta = true;
                        CopiaIndirizzo(rc.DestinatarioReport.IndirizzoPerCorrispondenza, d.Indirizzo);
                        invioPosta.DESTINATARI.Add(d);
                    }
                    else
                    {
                        d.IndirizziEmail = rc.DestinatarioReport.GetIndirizziEmail(new List<TipoContatto> { TipoContatto.Email }).Select(x => x.Email).ToList();
                        d.IndirizziPec = rc.DestinatarioReport.GetIndirizziEmail(new List<TipoContatto> { TipoContatto.EmailPec }).Select(x => x.Email).ToList();
                        // Email and PEC are flagged separately; each is set only when at least one
                        // address of that kind exists.
                        d.InviaEmail = d.IndirizziEmail.Any();
                        d.InviaPec = d.IndirizziPec.Any();
                        invioEmail.DESTINATARI.Add(d);
                    }
                }
                // An empty dispatch is left out, so a request may carry only the postal part, only
                // the email part, or both.
                if (invioPosta.DESTINATARI.Any()) item.ELENCO_INVII.Add(invioPosta);
                if (invioEmail.DESTINATARI.Any()) item.ELENCO_INVII.Add(invioEmail);
                WaitMessage("Invio a Multidialogo");
                sender.Invia(item);
                HideWait();
                // The outcome is read from the request object after Invia.
                if (item.Success)
                    Msg.Information("Postalizzazione inviata, codice {0}", item.MultiSendCode);
                else
                    Msg.Error("Postalizzazione non riuscita: {0}", item.ResultMessage);
            }
            catch (Exception ex)
            {
                // Failures are logged and reported, not rethrown; the finally block still closes
                // the wait box.
                TormeRa.CoreUI.Logging.LogUI.ReportException(ex, "Postalizzazione");
            }
            finally
            {
                HideWait();
            }
        }

        private static void CopiaIndirizzo(TormeRa.Model.Anagrafiche.Indirizzo da, PostalizzazioneIndirizzo a)
        {
            // With no source address, the target is left as it was.
            if (da == null) return;
            a.Via = da.Via; a.Civico = da.Civico; a.Interno = da.Interno; a.Localita = da.Localita;
            a.Comune = da.Comune; a.Cap = da.Cap; a.Pr = da.SiglaProvincia; a.Nazione = da.Nazione;
        }

        /// <summary>
        /// Only a left-button press arms a drag; any other button clears it.
        /// </summary>
        private void gvDocumenti_MouseDown(object sender, MouseEventArgs e) => _dragStart = e.Button == MouseButtons.Left ? e.Location : Point.Empty;

        private void gvDocumenti_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStart == Point.Empty || e.Button != MouseButtons.Left) return;
            // The drag starts only once the pointer has moved past the system drag threshold on at
            // least one axis.
            if (Math.Abs(e.X - _dragStart.X) < SystemInformation.DragSize.Width && Math.Abs(e.Y - _dragStart.Y) < SystemInformation.DragSize.Height) return;
            if (gvDocumenti.GetRow(gvDocumenti.FocusedRowHandle) is PdfReportInstance doc)
                gridDocumenti.DoDragDrop(doc, DragDropEffects.Move);
            // Cleared after starting, so one press gives one drag.
            _dragStart = Point.Empty;
        }

        private void gridDocumenti_DragOver(object sender, DragEventArgs e)
        {
            // Accepts a document row dragged from this grid or files from the shell; everything
            // else is refused.
            e.Effect = e.Data.GetDataPresent(typeof(PdfReportInstance)) || e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Move : DragDropEffects.None;
        }

        /// <summary>A dragged document moves to the end of the order; dropped PDF files are added to the current recipient.</summary>
        private void gridDocumenti_DragDrop(object sender, DragEventArgs e)
        {
            if (_currentReportContainer == null) return;
            if (e.Data.GetData(typeof(PdfReportInstance)) is PdfReportInstance doc)
            {
                // The dropped document is moved to the end; with sorts 1, 2, 3 it gets 4.
                doc.Sort = _currentReportContainer.GetReports().Max(x => x.Sort) + 1;
            }
            else if (e.Data.GetData(DataFormats.FileDrop) is string[] files)
            {
                // Only files ending in .pdf in any case are added, each as a new report with its
                // own id and its file name as the title.
                foreach (var f in files.Where(x => Path.GetExtension(x).Equals(".pdf", StringComparison.OrdinalIgnoreCase)))
                    _currentReportContainer.AddReport(new PdfReportInstance(f, Path.GetFileNameWithoutExtension(f), Guid.NewGuid()));
            }
            // Reloads the recipient so the grids show the new order or the added files.
            LoadDestinatario(_currentReportContainer);
        }

        private void viewer_SaveRequest(object sender, EventArgs e)
        {
            var doc = gvDocumenti.GetRow(gvDocumenti.FocusedRowHandle) as PdfReportInstance;
            if (doc == null) return;
            // The suggested file name is the document title with invalid characters removed.
            using (var dlg = new SaveFileDialog { FileName = doc.Titolo.SafeRemoveFileNameInvalidChars() + ".pdf", Filter = "PDF (*.pdf)|*.pdf" })
                if (dlg.ShowDialog(this) == DialogResult.OK) File.Copy(doc.FileName, dlg.FileName, true);
        }

        /// <summary>
        /// Makes sure no wait window outlives the form.
        /// </summary>
        private void ProcessoStampaSoggettoDialog_FormClosed(object sender, FormClosedEventArgs e) => HideWait();
    }
}
