/*
 * Sends one recipient's documents by ordinary email and/or certified mail (PEC) and, when a send
 * succeeds, files them in a condominium's document archive. A caller creates the sender for a
 * condominium or a study and sets Oggetto, Messaggio and TitoloArchiviazione. It may then call
 * ConfiguraArchiviazione or ConfiguraArchiviazioneStudio, which store an archiver in DocArchive.
 * Each InviaEmail variant collects addresses and attachments, sends through the inherited
 * InviaStandard_v1 and InviaPec, and archives through DocArchive only if at least one channel
 * reported success. Errors inside the send and archive steps are logged and written to an optional
 * IProgressReporter instead of being rethrown.
 */
using TormeRa.Common.Enums;
using TormeRa.Common.Interfaces;
using TormeRa.ConfigModel;
using TormeRa.Core.Logging;
using TormeRa.Dto.MailSender;
using TormeRa.Mail;
using TormeRa.Core.Mail;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Documenti;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Utils;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace TormeRa.Reporting.InvioEmail
{
    /// <summary>
    /// Extends MailSender with archiving. The condominium kept by the first constructor is the one
    /// ConfiguraArchiviazione archives against.
    /// </summary>
    public class MailSenderConArchiviazione : MailSender
    {
        private static ILog Log = LogProvider.GetCurrentClassLogger();
        /// <summary>
        /// Read on each access, so it reflects whichever user is current at that moment. It is null
        /// when no user is current.
        /// </summary>
        private static SmtpConfig _currentUserConfig => SuiteApp.CurrentUtente != null ? SuiteApp.CurrentUtente.GetSmtpConfig() : null;
        /// <summary>
        /// Null when the sender is built from a study. In that case ConfiguraArchiviazione does
        /// nothing and returns true, and ConfiguraArchiviazioneStudio must be given a condominium
        /// as an argument.
        /// </summary>
        private readonly Model.Condomini.Condominio _condominio;
        /// <summary>
        /// The current user's SMTP settings go to the base only when the study's MittenteMailUser
        /// flag is set; otherwise null is passed. _currentUserConfig is static because arguments of
        /// a base constructor call cannot use instance members.
        /// </summary>
        public MailSenderConArchiviazione(Model.Condomini.Condominio condominio) : base(condominio.Studio, condominio.Studio.MittenteMailUser ? _currentUserConfig : null, false)
        {
            _condominio = condominio;
        }

        /// <summary>
        /// Same base setup as the condominium constructor but with no condominium, so only
        /// ConfiguraArchiviazioneStudio can enable archiving.
        /// </summary>
        public MailSenderConArchiviazione(Model.Studi.StudioAmministratori studio) : base(studio, studio.MittenteMailUser ? _currentUserConfig : null, false)
        {
            _condominio = null;
        }

        /// <summary>
        /// Fills DocArchive's defaults (date, title, description, a note naming the current user),
        /// then lets the archiver run its own configuration, with a dialog unless skipDialog is
        /// set. Returns true when archiving is not needed and when it is configured. Returns false
        /// only when the archiver's configuration fails. Reads TitoloArchiviazione and Messaggio,
        /// so set those first.
        /// </summary>
        public bool ConfiguraArchiviazione(bool skipDialog = false, CategoriaDocumenti categoria = null)
        {
            // With no condominium nothing is configured and DocArchive is left untouched, so a
            // value set earlier still applies.
            if (_condominio == null)
                return true;
            // Studies that do not archive communications skip configuration and still return true,
            // so the send can go ahead.
            if (!_condominio.Studio.ArchiviaDocumentiComunicazioni)
                return true;

            // Each call builds a new archiver, replacing any earlier one.
            DocArchive = new ArchiviatoreDocumenti(_condominio);
            DocArchive.ImpostazioniPredefinite.Data = DateTime.Today;
            DocArchive.ImpostazioniPredefinite.Titolo = this.TitoloArchiviazione;
            // The message converted by GetPlainTextMessage becomes the default archive
            // description.
            DocArchive.ImpostazioniPredefinite.Descrizione = GetPlainTextMessage(Messaggio);
            // The same DateTime.Now value fills both placeholders: {1:dd/MM/yyyy} gives the day
            // and {1:HH:mm} the 24-hour time, so a send at 14:07 ends with "alle 14:07". The
            // current user's Descrizione is read directly here.
            DocArchive.ImpostazioniPredefinite.Note = string.Format("Invio tramite email effettuato da {0} il {1:dd/MM/yyyy} alle {1:HH:mm}", SuiteApp.CurrentUtente.Descrizione, DateTime.Now);
            DocArchive.SkipDialog = skipDialog;
            DocArchive.Categoria = categoria;
            // A failed configuration clears DocArchive. The InviaEmail methods test DocArchive for
            // null, so they then send without archiving.
            if (!DocArchive.ConfiguraArchiviazione())
            {
                DocArchive = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same setup as ConfiguraArchiviazione but for a condominium passed in, so a sender built
        /// from a study can still archive. The optional ItemOptions replace the description options
        /// only when given.
        /// </summary>
        public bool ConfiguraArchiviazioneStudio(Model.Condomini.Condominio condominio, bool skipDialog = false, CategoriaDocumenti categoria = null, 
            ItemOptions descrizioneOptions = null)
        {
            // A null condominium means no archiving and counts as success.
            if (condominio == null)
                return true;
            if (!condominio.Studio.ArchiviaDocumentiComunicazioni)
                return true;

            DocArchive = new ArchiviatoreDocumenti(condominio);
            DocArchive.ImpostazioniPredefinite.Data = DateTime.Today;
            DocArchive.ImpostazioniPredefinite.Titolo = this.TitoloArchiviazione;
            DocArchive.ImpostazioniPredefinite.Descrizione = GetPlainTextMessage(Messaggio);
            // When no options are passed, the archiver keeps its own default description options.
            if (descrizioneOptions != null)
            {
                DocArchive.ImpostazioniPredefinite.DescrizioneOptions = descrizioneOptions;
            }
            DocArchive.ImpostazioniPredefinite.Note = string.Format("Invio tramite email effettuato da {0} il {1:dd/MM/yyyy} alle {1:HH:mm}", SuiteApp.CurrentUtente.Descrizione, DateTime.Now);
            DocArchive.SkipDialog = skipDialog;
            DocArchive.Categoria = categoria;
            // On failure DocArchive is cleared so later sends skip archiving.
            if (!DocArchive.ConfiguraArchiviazione())
            {
                DocArchive = null;
                return false;
            }
            return true;
        }

    	/// <summary>
    	/// Subject of the ordinary email. It is also passed to InviaPec next to the PEC message,
    	/// and the IDestinatarioEmail overload uses it as the archive title.
    	/// </summary>
    	public string Oggetto { get; set; }
        /// <summary>
        /// Read by both configuration methods as the default archive title, so it must be set
        /// before either is called.
        /// </summary>
        public string TitoloArchiviazione { get; set; }
        /// <summary>
        /// Template for every outgoing message: body, HTML flag and linked images are copied from
        /// it. The PEC message also takes its subject and address list from it.
        /// </summary>
        public SuiteEmailMessage Messaggio { get; set; }
        /// <summary>
        /// Set by the configuration methods. When it is null, sends are not archived.
        /// </summary>
        public ArchiviatoreDocumenti DocArchive { get; set; }
        /// <summary>
        /// Read only by the report-container InviaEmail: when true, the recipient's addresses for
        /// notices replace its ordinary ones.
        /// </summary>
        public bool InvioAvvisi { get; set; }

        /// <summary>
        /// Sends the reports of one report container to its recipient. It picks addresses, builds
        /// the attachment list with one main document, and sends on each enabled channel. It then
        /// archives the main document with the other reports as its attachments. Returns true if
        /// either channel sent. It also returns true when the recipient has no addresses, and then
        /// nothing is sent or archived.
        /// </summary>
        public bool InviaEmail(GenericReportContainer d, IProgressReporter dlg, Guid idStudio = new Guid())
        {
            if (dlg != null)
                dlg.Step("Elaborazione {0}", d.DestinatarioReport.Denominazione);

            // GetIndirizziEmail is called with false here. The list can mix normal and PEC
            // addresses, which are split later by Tipo.
            List<IndirizzoEmail> emailList = InvioAvvisi ? d.DestinatarioReport.GetIndirizziEmailForAvvisi() : d.DestinatarioReport.GetIndirizziEmail(false);
            if (emailList.Count == 0)
            {
                if (InvioAvvisi)
                {
                    if (dlg != null)
                        dlg.Step("Non ci sono contatti attivi per mandare avviso");
                }
                else
                {
                    if (dlg != null)
                        dlg.Step("Non ci sono contatti attivi per inviare email");
                }
                // No addresses is not treated as failure: the method returns true after a progress
                // note.
                return true;
            }
            var filesReports = d.GetReports();
            List<StampaInviata> ReportInviati = new List<StampaInviata>();
            // A single report is always the main document, titled with ".pdf" appended. Shared
            // reports are identified by ReportId, others by InstanceId.
            if (filesReports.Count == 1)
            {
                ReportInviati.Add(new StampaInviata
                {
                    TempFile = filesReports[0].FileName,
                    Titolo = FileUtils.RimuoviCaratteriNonValidiDaNomeFile(filesReports[0].Titolo + ".pdf"),
                    DocumentoPrincipale = true,
                    ReportId = filesReports[0].IsSharedReport ? filesReports[0].ReportId : filesReports[0].InstanceId
                });
            }
            else
            {
                bool documentoPrincipale = true;
                // Reports are taken by Sort, then by Titolo. The first one in that order becomes
                // the main document and every later one an attachment.
                foreach (var pdf in filesReports.OrderBy(x => x.Sort).ThenBy(x => x.Titolo))
                {
                    // A report whose FileName was already added is skipped, so duplicate entries
                    // produce a single attachment.
                    if (!ReportInviati.Any(x => x.TempFile == pdf.FileName))
                    {
                        // For attachments an existing ".pdf" is removed before ".pdf" is appended,
                        // so "Allegato.pdf" stays "Allegato.pdf". This also changes the report's
                        // own Titolo.
                        if (!documentoPrincipale)
                            pdf.Titolo = pdf.Titolo.Replace(".pdf", "");

                        ReportInviati.Add(new StampaInviata
                        {
                            TempFile = pdf.FileName,
                            Titolo = FileUtils.RimuoviCaratteriNonValidiDaNomeFile(pdf.Titolo + ".pdf"),
                            DocumentoPrincipale = documentoPrincipale,
                            ReportId = pdf.IsSharedReport ? pdf.ReportId : pdf.InstanceId
                        });
                        // After the first unique file, every further one is flagged as an
                        // attachment.
                        documentoPrincipale = false;
                    }
                }
            }

            // A null result means the channel was not tried or threw. Both cases count as not
            // sent.
            RisultatoInvioEmail RiscontroEmail = null;
            RisultatoInvioEmail RiscontroPec = null;

            // StandardInvia and PecInvia come from the base class and gate each channel
            // independently, so one recipient can get both.
            if (StandardInvia)
            {
                if (emailList.Any(x => x.Tipo == TipoIndirizzoEmail.Normale))
                {
                    try
                    {
                        // Only addresses of type Normale go on the ordinary email. PEC addresses
                        // are handled in the PEC block.
                        var emailNormali = emailList.Where(x => x.Tipo == TipoIndirizzoEmail.Normale);
                        foreach (var email in emailNormali)
                        {
                            if (dlg != null)
                                dlg.Step("\temail: {0} ({1})", email.Email, email.Tipo);
                        }

                        if (dlg != null)
                            dlg.Step("\tpreparazione email normale");
                        // The ordinary email takes its subject from Oggetto and its body, HTML
                        // flag and linked images from Messaggio.
                        var Email = new SuiteEmailMessage(Oggetto, Messaggio.BodyText, emailNormali.Select(x => x.Email).ToList(), Messaggio.IsHtmlEmail);
                        Email.LinkedImages = Messaggio.LinkedImages;

                        if (dlg != null)
                            dlg.Step("\tallego documenti a email normale");
                        // Each attachment is a report's temporary file, shown to the receiver
                        // under the cleaned title.
                        foreach (var pdf in ReportInviati)
                            Email.Attachments.Add(new SuiteEmailAttachment(pdf.TempFile, pdf.Titolo));

                        if (dlg != null)
                            dlg.Step("\tinvio email");
                        // The current installation's database name and id, the progress reporter
                        // and the current user's id go with the request.
                        RiscontroEmail = InviaStandard_v1(Email, idStudio, dlg, new CallApi.Dto.InstallazioneInfoDto(SuiteApp.Installazione.NomeDatabase, SuiteApp.Installazione.Id), false, SuiteApp.CurrentUtente.Id);

                        // A reply with Inviata false writes each error code and description to
                        // progress. The result is kept, so the archive step treats the channel as
                        // not sent.
                        if (!RiscontroEmail.Inviata)
                        {
                            if (dlg != null)
                                dlg.Step("\terrore invio email: {0}", RiscontroEmail.Messaggio);
                            foreach (var err in RiscontroEmail.Errori)
                            {
                                if (dlg != null)
                                    dlg.Step("\t\terrore {0} {1}", err.Codice, err.Descrizione);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception while building or sending marks this channel as not sent.
                        // It does not stop the PEC block or the archive step.
                        RiscontroEmail = null;
                        Log.ErrorException("InviaEmail", ex);
                        if (dlg != null)
                            dlg.Step("\terrore rilevato: {0}", ex.Message);
                    }
                }
            }
            if (PecInvia)
            {
                if (emailList.Any(x => x.Tipo == TipoIndirizzoEmail.Pec))
                {
                    try
                    {
                        // The PEC addresses are passed to InviaPec as a separate list. The message
                        // itself is built from Messaggio's subject and Indirizzi.
                        var emailPec = emailList.Where(x => x.Tipo == TipoIndirizzoEmail.Pec);
                        foreach (var email in emailPec)
                        {
                            if (dlg != null)
                                dlg.Step("\temail: {0} ({1})", email.Email, email.Tipo);
                        }
                        if (dlg != null)
                            dlg.Step("\tallego documenti a email certificata");
                        var Email = new SuiteEmailMessage(Messaggio.Oggetto, Messaggio.BodyText, Messaggio.Indirizzi, Messaggio.IsHtmlEmail);
                        Email.LinkedImages = Messaggio.LinkedImages;
                        foreach (var pdf in ReportInviati)
                            Email.Attachments.Add(new SuiteEmailAttachment(pdf.TempFile, pdf.Titolo));

                        if (dlg != null)
                            dlg.Step("\tinvio pec");
                        // InviaPec also receives Oggetto. The installation info is the same as for
                        // the ordinary email.
                        RiscontroPec = InviaPec(Email, idStudio, Oggetto, emailPec.Select(x => x.Email).ToList(), new CallApi.Dto.InstallazioneInfoDto(SuiteApp.Installazione.NomeDatabase, SuiteApp.Installazione.Id));
                        if (!RiscontroPec.Inviata)
                        {
                            if (dlg != null)
                                dlg.Step("\terrore invio email: {0}", RiscontroPec.Messaggio);
                            foreach (var err in RiscontroPec.Errori)
                            {
                                if (dlg != null)
                                    dlg.Step("\t\terrore {0} {1}", err.Codice, err.Descrizione);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // As with the ordinary email, a thrown exception leaves the PEC channel
                        // counted as not sent.
                        RiscontroPec = null;
                        Log.ErrorException("InviaEmail", ex);
                        if (dlg != null)
                            dlg.Step("\terrore rilevato: {0}", ex.Message);
                    }
                }
            }

            var inviatoNormale = RiscontroEmail != null && RiscontroEmail.Inviata;
            var inviataPec = RiscontroPec != null && RiscontroPec.Inviata;
            // The method's result: true as soon as one channel reported Inviata.
            bool inviataAlmenoUna = inviatoNormale || inviataPec;

            try
            {
                // Archiving runs only after a successful send, and only if a configuration method
                // left an archiver in DocArchive.
                if (DocArchive != null && inviataAlmenoUna)
                {
                    if (dlg != null)
                        dlg.Step("\tarchiviazione documento");

                    var info = DocArchive.GetInfoArchiviazione();
                    // The main document supplies the archived file, its name and its id. If no
                    // report was collected, First throws; the catch below logs it and the return
                    // value is unchanged.
                    var docPrincipale = ReportInviati.First(x => x.DocumentoPrincipale);
                    info.NomeFile = FileUtils.RimuoviCaratteriNonValidiDaNomeFile(docPrincipale.Titolo);
                    info.FileInfo = new FileInfo(docPrincipale.TempFile);
                    info.IdDoc = docPrincipale.ReportId;
                    info.InvioModalitaArchiviazione = ModalitaArchiviazione.Email;
                    info.InvioOperatore = SuiteApp.CurrentUtente.Descrizione;
                    // Records which channels succeeded: both give "NORMALE, PEC", PEC alone gives
                    // "PEC", otherwise "NORMALE".
                    info.InvioModalitaRecapito = inviataPec && inviatoNormale ? "NORMALE, PEC" : (inviataPec ? "PEC" : "NORMALE");
                    info.InvioData = DateTime.Now;

                    // The recipient fills its own references into the archive record before the
                    // attachments are added.
                    d.DestinatarioReport.CompilaRiferimentiPostalizzazione(info);
                    // Every non-main report is archived as an attachment of the main document,
                    // reusing its temporary file.
                    foreach (var allegato in ReportInviati.Where(x => !x.DocumentoPrincipale))
                    {
                        var infoAlleg = new InfoAllegato();
                        infoAlleg.Titolo = FileUtils.RimuoviCaratteriNonValidiDaNomeFile(allegato.Titolo);
                        infoAlleg.FileInfo = new FileInfo(allegato.TempFile);
                        infoAlleg.IdDoc = allegato.ReportId;
                        info.Allegati.Add(infoAlleg);
                    }

                    // A false result from the archiver only adds a progress note; the send result
                    // is not changed.
                    if (DocArchive.ArchiviaDocumento(info))
                    {
                        if (dlg != null)
                            dlg.Step("\tarchiviazione riuscita");
                    }
                    else
                    {
                        if (dlg != null)
                            dlg.Step("\tarchiviazione fallita");
                    }
                }
            }
            catch (Exception ex)
            {
                // Archive errors are logged and reported but never change the return value, since
                // the mail has already been sent.
                Log.ErrorException("InviaEmail", ex);
                if (dlg != null)
                    dlg.Step("\terrore archiviazione: {0}", ex.Message);
            }
            return inviataAlmenoUna;
        }

        /// <summary>
        /// Sends Messaggio to a recipient given only as string arrays of ordinary and PEC
        /// addresses, then archives a record of the communication. Returns true if either channel
        /// sent, or when both arrays are empty.
        /// </summary>
        public bool InviaEmail(IDestinatarioEmail d, IProgressReporter dlg, Guid idStudio = new Guid())
        {
            if (dlg != null)
                dlg.Step("Elaborazione {0}", d.DescrizioneDestinatario);

            string[] emailList = d.IndirizziEmail;
            string[] pecList = d.IndirizziPec;
            // With no ordinary and no PEC addresses the method returns true without sending or
            // archiving.
            if (emailList.Count() == 0 && pecList.Count() == 0)
                return true;

            List<StampaInviata> ReportInviati = new List<StampaInviata>();

            RisultatoInvioEmail RiscontroEmail = null;
            RisultatoInvioEmail RiscontroPec = null;

            // Each channel runs only if the base class enables it and its own array has entries.
            if (StandardInvia && emailList.Any())
            {
                try
                {
                    var emailNormali = emailList;
                    foreach (var email in emailNormali)
                    {
                        if (dlg != null)
                            dlg.Step("\temail: {0} (normale)", email);
                    }

                    if (dlg != null)
                        dlg.Step("\tpreparazione email normale");
                    // The recipients are the ordinary address strings as given, and the subject
                    // comes from Oggetto.
                    var Email = new SuiteEmailMessage(Oggetto, Messaggio.BodyText, emailNormali.Select(e => e).ToList(), Messaggio.IsHtmlEmail);
                    Email.LinkedImages = Messaggio.LinkedImages;

                    if (dlg != null)
                        dlg.Step("\tallego documenti a email normale");
                    foreach (var pdf in ReportInviati)
                        Email.Attachments.Add(new SuiteEmailAttachment(pdf.TempFile, pdf.Titolo));

                    if (dlg != null)
                        dlg.Step("\tinvio email");
                    // The request details match the report-container overload: current
                    // installation and current user.
                    RiscontroEmail = InviaStandard_v1(Email, idStudio, dlg, new CallApi.Dto.InstallazioneInfoDto(SuiteApp.Installazione.NomeDatabase, SuiteApp.Installazione.Id), false, SuiteApp.CurrentUtente.Id);

                    if (!RiscontroEmail.Inviata)
                    {
                        if (dlg != null)
                            dlg.Step("\terrore invio email: {0}", RiscontroEmail.Messaggio);
                        foreach (var err in RiscontroEmail.Errori)
                        {
                            if (dlg != null)
                                dlg.Step("\t\terrore {0} {1}", err.Codice, err.Descrizione);
                        }
                    }
                }
                catch (Exception ex)
                {
                    RiscontroEmail = null;
                    Log.ErrorException("InviaEmail", ex);
                    if (dlg != null)
                        dlg.Step("\terrore rilevato: {0}", ex.Message);
                }
            }
            // PEC addresses come from IndirizziPec and are kept apart from the ordinary list.
            if (PecInvia && pecList.Any())
            {
                try
                {
                    var emailPec = pecList;
                    foreach (var email in emailPec)
                    {
                        if (dlg != null)
                            dlg.Step("\temail: {0} (pec)", email);
                    }
                    if (dlg != null)
                        dlg.Step("\tallego documenti a email certificata");
                    var Email = new SuiteEmailMessage(Messaggio.Oggetto, Messaggio.BodyText, Messaggio.Indirizzi, Messaggio.IsHtmlEmail);
                    Email.LinkedImages = Messaggio.LinkedImages;
                    foreach (var pdf in ReportInviati)
                        Email.Attachments.Add(new SuiteEmailAttachment(pdf.TempFile, pdf.Titolo));

                    if (dlg != null)
                        dlg.Step("\tinvio pec");
                    // The PEC recipients are passed as a new list copied from the array, next to
                    // Oggetto.
                    RiscontroPec = InviaPec(Email, idStudio, Oggetto, emailPec.Select(e => e).ToList(), new CallApi.Dto.InstallazioneInfoDto(SuiteApp.Installazione.NomeDatabase, SuiteApp.Installazione.Id));
                    if (!RiscontroPec.Inviata)
                    {
                        if (dlg != null)
                            dlg.Step("\terrore invio email: {0}", RiscontroPec.Messaggio);
                        foreach (var err in RiscontroPec.Errori)
                        {
                            if (dlg != null)
                                dlg.Step("\t\terrore {0} {1}", err.Codice, err.Descrizione);
                        }
                    }
                }
                catch (Exception ex)
                {
                    RiscontroPec = null;
                    Log.ErrorException("InviaEmail", ex);
                    if (dlg != null)
                        dlg.Step("\terrore rilevato: {0}", ex.Message);
                }
            }

            var inviatoNormale = RiscontroEmail != null && RiscontroEmail.Inviata;
            var inviataPec = RiscontroPec != null && RiscontroPec.Inviata;
            bool inviataAlmenoUna = inviatoNormale || inviataPec;

            try
            {
                // Archives only after a successful send and only with a configured archiver.
                if (DocArchive != null && inviataAlmenoUna)
                {
                    if (dlg != null)
                        dlg.Step("\tarchiviazione documento");

                    // This overload sets a title and a description instead of a file name. The
                    // title is Oggetto, and the plain-text message is the description, with "" in
                    // place of null.
                    var info = DocArchive.GetInfoArchiviazione();
                    info.Titolo = Oggetto;
                    info.InvioModalitaArchiviazione = ModalitaArchiviazione.Email;
                    info.InvioOperatore = SuiteApp.CurrentUtente.Descrizione;
                    info.InvioModalitaRecapito = inviataPec && inviatoNormale ? "NORMALE, PEC" : (inviataPec ? "PEC" : "NORMALE");
                    info.Descrizione = GetPlainTextMessage(Messaggio) ?? "";

                    // The record is linked to the recipient when it is a Soggetto or a Fornitore.
                    // Other recipient types are archived without such a link.
                    if (d is Soggetto soggetto1) info.Soggetto = soggetto1;
                    if (d is Fornitore fornitore2) info.Fornitore = fornitore2;
                    
		            info.InvioData=DateTime.Now;
                    if (DocArchive.ArchiviaDocumento(info, true))
                    {
                        if (dlg != null)
                            dlg.Step("\tarchiviazione riuscita");
                    }
                    else
                    {
                        if (dlg != null) dlg.Step("\tarchiviazione fallita");
                    }
                }
            }
            catch (Exception ex)
            {
                // Archive errors are only logged and reported; the return value reflects the send
                // alone.
                Log.ErrorException("InviaEmail", ex);
                if (dlg != null) dlg.Step("\terrore archiviazione: {0}", ex.Message);
            }
            return inviataAlmenoUna;
        }

        /// <summary>
        /// Sends reminder documents that are kept in document storage, not as temporary files. The
        /// recipient is destinatarioEmail when given, else the container's, and config can replace
        /// its addresses. Attachments are read from storage as bytes, and installation info comes
        /// from the installazione argument. After the archive step uowConfig is committed, except
        /// on the early return when no address is found.
        /// </summary>
        public bool InviaEmailFromBytes(GenericReportContainer d, IProgressReporter dlg, List<AllegatoSollecito> allegatiSollecito, UnitOfWork uowConfig, Installazione installazione, ConfigInviaEmailFromBytes config = null, IDestinatarioReport destinatarioEmail = null, Guid idStudio = new Guid())
        {
            if (dlg != null)
                dlg.Step("Elaborazione {0}", d.DestinatarioReport.Denominazione);

            // A missing config is replaced by a default instance, so its members can be read
            // without null checks.
            if (config == null)
                config = new ConfigInviaEmailFromBytes();

            // config.SollecitoAutomatico is passed to GetIndirizziEmail when reading the
            // recipient's addresses.
            List<IndirizzoEmail> emailList = (destinatarioEmail ?? d.DestinatarioReport).GetIndirizziEmail(config.SollecitoAutomatico);

            // Substitute addresses replace the recipient's list entirely and are all typed
            // Normale. In that case the PEC channel has no address to send to.
            if (config.EmailDestinatariSostitutive != null && config.EmailDestinatariSostitutive.Any())
            {
                emailList = new List<IndirizzoEmail>();
                foreach (var l in config.EmailDestinatariSostitutive)
                {
                    emailList.Add(new IndirizzoEmail(l, TipoIndirizzoEmail.Normale));
                }
            }

            // Returns true without sending, archiving or committing uowConfig.
            if (emailList.Count == 0)
            {
                return true;
            }

            foreach (var email in emailList)
            {
                if (dlg != null)
                    dlg.Step("\temail: {0} ({1})", email.Email, email.Tipo);
            }

            List<StampaInviata> ReportInviati = new List<StampaInviata>();

            // With one attachment the title is "Sollecito - " + container name +
            // DestinatarioDenominazioneSuffix + " - " + cleaned file name. For example, name
            // "Scala A", an empty suffix and "Estratto.pdf" give "Sollecito - Scala A -
            // Estratto.pdf".
            if (allegatiSollecito.Count == 1)
            {
                ReportInviati.Add(new StampaInviata
                {
                    TempFile = allegatiSollecito[0].NomeFile,
                    Titolo = "Sollecito - " + d.Denominazione + config.DestinatarioDenominazioneSuffix + " - " + FileUtils.RimuoviCaratteriNonValidiDaNomeFile(allegatiSollecito[0].NomeFileConEstensione),
                    DocumentoPrincipale = true,
                    ReportId = allegatiSollecito[0].IdDoc
                });
            }
            else
            {
                bool documentoPrincipale = true;
                // Attachments keep their list order with no sorting, and the first unique NomeFile
                // becomes the main document. Titles here omit the suffix used in the
                // single-attachment case.
                foreach (var pdf in allegatiSollecito)
                {
                    // An entry whose NomeFile was already added is skipped.
                    if (!ReportInviati.Any(x => x.TempFile == pdf.NomeFile))
                    {
                        ReportInviati.Add(new StampaInviata
                        {
                            TempFile = pdf.NomeFile,
                            Titolo = "Sollecito - " + d.Denominazione + " - " + FileUtils.RimuoviCaratteriNonValidiDaNomeFile(pdf.NomeFileConEstensione),
                            DocumentoPrincipale = documentoPrincipale,
                            ReportId = pdf.IdDoc
                        });
                        documentoPrincipale = false;
                    }
                }
            }

            RisultatoInvioEmail RiscontroEmail = null;
            RisultatoInvioEmail RiscontroPec = null;

            if (StandardInvia)
            {
                if (emailList.Any(x => x.Tipo == TipoIndirizzoEmail.Normale))
                {
                    try
                    {
                        if (dlg != null)
                            dlg.Step("\tpreparazione email normale");
                        // Only Normale addresses receive the ordinary email.
                        var Email = new SuiteEmailMessage(Oggetto, Messaggio.BodyText, emailList.Where(x => x.Tipo == TipoIndirizzoEmail.Normale).Select(x => x.Email).ToList(), Messaggio.IsHtmlEmail);
                        Email.LinkedImages = Messaggio.LinkedImages;

                        if (dlg != null)
                            dlg.Step("\tallego documenti a email normale");
                        foreach (var pdf in ReportInviati)
                        {
                            // Each attachment's bytes are loaded from storage, using the first
                            // reminder attachment with the same IdDoc and the literal "SYSTEM"
                            // argument.
                            var doc = DocumentStorage.DocumentStorageManager.GetDocument(allegatiSollecito.FirstOrDefault(x => x.IdDoc == pdf.ReportId), "SYSTEM");
                            Email.Attachments.Add(new SuiteEmailAttachment(doc.StreamData, pdf.Titolo));
                        }

                        if (dlg != null)
                            dlg.Step("\tinvio email");
                        // No progress reporter is passed to the send here. The installation info
                        // comes from the installazione argument, not the current installation.
                        RiscontroEmail = InviaStandard_v1(Email, idStudio, null, new CallApi.Dto.InstallazioneInfoDto(installazione.NomeDatabase, installazione.Id), false, SuiteApp.CurrentUtente.Id);

                        if (!RiscontroEmail.Inviata)
                        {
                            if (dlg != null)
                                dlg.Step("\terrore invio email: {0}", RiscontroEmail.Messaggio);
                            foreach (var err in RiscontroEmail.Errori)
                            {
                                if (dlg != null)
                                    dlg.Step("\t\terrore {0} {1}", err.Codice, err.Descrizione);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        RiscontroEmail = null;
                        Log.ErrorException("InviaEmail", ex);
                        if (dlg != null)
                            dlg.Step("\terrore rilevato: {0}", ex.Message);
                    }
                }
            }
            if (PecInvia)
            {
                // False whenever substitute addresses were used, since they are all Normale.
                if (emailList.Any(x => x.Tipo == TipoIndirizzoEmail.Pec))
                {
                    try
                    {
                        if (dlg != null)
                            dlg.Step("\tallego documenti a email certificata");
                        // The PEC message is built from Messaggio as in the other overloads, and
                        // its recipients are passed separately below.
                        var Email = new SuiteEmailMessage(Messaggio.Oggetto, Messaggio.BodyText, Messaggio.Indirizzi, Messaggio.IsHtmlEmail);
                        Email.LinkedImages = Messaggio.LinkedImages;
                        foreach (var pdf in ReportInviati)
                        {
                            var doc = DocumentStorage.DocumentStorageManager.GetDocument(allegatiSollecito.FirstOrDefault(x => x.IdDoc == pdf.ReportId), "SYSTEM");
                            Email.Attachments.Add(new SuiteEmailAttachment(doc.StreamData, pdf.Titolo));
                        }

                        if (dlg != null)
                            dlg.Step("\tinvio pec");
                        // Only Pec-typed addresses are passed as PEC recipients.
                        RiscontroPec = InviaPec(Email, idStudio, Oggetto, emailList.Where(x => x.Tipo == TipoIndirizzoEmail.Pec).Select(x => x.Email).ToList(), new CallApi.Dto.InstallazioneInfoDto(installazione.NomeDatabase, installazione.Id));
                        if (!RiscontroPec.Inviata)
                        {
                            if (dlg != null)
                                dlg.Step("\terrore invio email: {0}", RiscontroPec.Messaggio);
                            foreach (var err in RiscontroPec.Errori)
                            {
                                if (dlg != null)
                                    dlg.Step("\t\terrore {0} {1}", err.Codice, err.Descrizione);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A thrown exception leaves PEC counted as not sent without stopping the
                        // archive step.
                        RiscontroPec = null;
                        Log.ErrorException("InviaEmail", ex);
                        if (dlg != null)
                            dlg.Step("\terrore rilevato: {0}", ex.Message);
                    }
                }
            }

            var inviatoNormale = RiscontroEmail != null && RiscontroEmail.Inviata;
            var inviataPec = RiscontroPec != null && RiscontroPec.Inviata;
            bool inviataAlmenoUna = inviatoNormale || inviataPec;

            try
            {
                // Archiving runs after a successful send and only with a configured archiver.
                if (DocArchive != null && inviataAlmenoUna)
                {
                    if (dlg != null)
                        dlg.Step("\tarchiviazione documento");

                    var info = DocArchive.GetInfoArchiviazione();
                    // If no attachment was collected, docPrincipale is null and the next line
                    // throws; the catch below logs it.
                    var docPrincipale = ReportInviati.FirstOrDefault(x => x.DocumentoPrincipale);
                    var docStorage = DocumentStorage.DocumentStorageManager.GetDocument(allegatiSollecito.FirstOrDefault(x => x.IdDoc == docPrincipale.ReportId), "SYSTEM");
                    // The archiver takes a FileInfo, so the stored bytes are written to a file in
                    // the application temp folder named after the attachment. WriteAllBytes
                    // replaces any existing file of that name.
                    string fileTemp = SuiteApp.AppTempFolder + "\\" + allegatiSollecito.FirstOrDefault(x => x.IdDoc == docPrincipale.ReportId).NomeFileConEstensione;
                    File.WriteAllBytes(fileTemp, docStorage.StreamData);
                    info.NomeFile = FileUtils.RimuoviCaratteriNonValidiDaNomeFile(docPrincipale.Titolo);
                    info.FileInfo = new FileInfo(fileTemp);
                    info.IdDoc = docPrincipale.ReportId;
                    info.InvioModalitaArchiviazione = ModalitaArchiviazione.Email;
                    info.InvioOperatore = SuiteApp.CurrentUtente.Descrizione;
                    info.InvioModalitaRecapito = inviataPec && inviatoNormale ? "NORMALE, PEC" : (inviataPec ? "PEC" : "NORMALE");
                    info.InvioData = DateTime.Now;

                    (destinatarioEmail ?? d.DestinatarioReport).CompilaRiferimentiPostalizzazione(info);
                    // Each non-main attachment is likewise written to the temp folder and added to
                    // the record.
                    foreach (var allegato in ReportInviati.Where(x => !x.DocumentoPrincipale))
                    {
                        var docStorage2 = DocumentStorage.DocumentStorageManager.GetDocument(allegatiSollecito.FirstOrDefault(x => x.IdDoc == allegato.ReportId), "SYSTEM");
                        string fileTemp2 = SuiteApp.AppTempFolder + "\\" + allegatiSollecito.FirstOrDefault(x => x.IdDoc == allegato.ReportId).NomeFileConEstensione;
                        File.WriteAllBytes(fileTemp2, docStorage2.StreamData);
                        var infoAlleg = new InfoAllegato();
                        infoAlleg.Titolo = FileUtils.RimuoviCaratteriNonValidiDaNomeFile(allegato.Titolo);
                        infoAlleg.FileInfo = new FileInfo(fileTemp2);
                        infoAlleg.IdDoc = allegato.ReportId;
                        info.Allegati.Add(infoAlleg);
                    }

                    // A false result from the archiver only adds a progress note.
                    if (DocArchive.ArchiviaDocumento(info))
                    {
                        if (dlg != null)
                            dlg.Step("\tarchiviazione riuscita");
                    }
                    else
                    {
                        if (dlg != null)
                            dlg.Step("\tarchiviazione fallita");
                    }
                }
            }
            catch (Exception ex)
            {
                // Archive errors are logged and reported without changing the send result.
                Log.ErrorException("InviaEmail", ex);
                if (dlg != null)
                    dlg.Step("\terrore archiviazione: {0}", ex.Message);
            }
            // uowConfig is committed after sending and archiving, whatever their outcome, as long
            // as no exception has escaped before this point.
            uowConfig.CommitChanges();
            return inviataAlmenoUna;
        }
    }
}
