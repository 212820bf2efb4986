/*
 * Builds and sends a studio's outgoing email over three channels (standard, interventi and PEC),
 * using the StudioAmministratori settings read once in a constructor. Each constructor copies the
 * enable flags, the validity checks and the SMTP settings into fields. It also creates the sender
 * MailBox for each channel whose configuration is valid, so later calls only read that state.
 * Standard and interventi mail go through ClassCallAPI, and standard mail may retry on a second
 * route built from the first Smtp_server row. PEC mail also goes through ClassCallAPI.
 * CreaStandard, CreaInterventi, Send and GetSmtp build Limilabs messages and clients for direct
 * SMTP delivery, with a bounded retry on one specific network error, and outcomes are reported
 * through RisultatoInvioEmail.
 */
using CallApi;
using CallApi.Dto;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Segnalazioni;
using TormeRa.Common.Utils;
using TormeRa.ConfigModel;
using TormeRa.Core.Mail;
using TormeRa.DocumentStorage;
using TormeRa.Model;
using TormeRa.Model.CRM;
using TormeRa.Model.Studi;
using TormeRa.Utility;
using DevExpress.Xpo;
using Limilabs.Client;
using Limilabs.Client.SMTP;
using Limilabs.Mail;
using Limilabs.Mail.Fluent;
using Limilabs.Mail.Headers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace TormeRa.Mail
{
    /// <summary>
    /// Holds state for one studio, all set in the constructors. The only later changes are the
    /// standard and PEC request flags, changed by CambiaStatoInvio*, and the interventi sender and
    /// copy address, changed by CambiaIndirizzoMittenteInterventi.
    /// </summary>
    public class MailSender
    {
        /// <summary>
        /// Sender mailboxes. Each stays null when its configuration check fails, except that
        /// activation mode always sets _stdBox, so code that reads their Address depends on the
        /// matching ConfigOk flag.
        /// </summary>
        private MailBox _stdBox;
        private MailBox _interventiBox;
        private MailBox _pecBox;

        /// <summary>
        /// The standard, interventi and PEC settings are always built. _arubaSmtpConfig is null
        /// when the Smtp_server query returns no rows.
        /// </summary>
        private readonly SmtpConfig _stdSmtpConfig;
        private readonly SmtpConfig _interventiSmtpConfig;
        private readonly SmtpConfig _pecSmtpConfig;
        private readonly SmtpConfig _arubaSmtpConfig;

        /// <summary>
        /// CodiceFiscale, PartitaIva, Denominazione and Indirizzo joined with a pipe character;
        /// used only as a suffix on the PEC test body.
        /// </summary>
        private readonly string _DatiStudio;

        /// <summary>
        /// Per-channel enable flags. Standard and PEC can be changed after construction; interventi
        /// is set only in the constructor.
        /// </summary>
        private bool _stdInvioRichiesto;
        private bool _pecInvioRichiesto;
        private bool _interventiInvioRichiesto;

        /// <summary>
        /// These flags pick TLS 1.2 over the generic SslProtocols.Tls only for implicit SSL
        /// connections. The StartTLS branch always uses TLS 1.2.
        /// </summary>
        private bool _TLS12;
        private bool _interventiTLS12;


        /// <summary>
        /// Results of the studio's validation methods. The second constructor can force
        /// _stdConfigOk to true when a valid user configuration is supplied.
        /// </summary>
        private readonly bool _stdConfigOk;
        private readonly bool _pecConfigOk;
        private readonly bool _interventiConfigOk;

        /// <summary>
        /// True when either the interventi or the general read-receipt flag is set. Only
        /// CreaInterventi reads it.
        /// </summary>
        private readonly bool _confermaLettura;

        private readonly bool _inviaCopiaStudio;

        /// <summary>
        /// Chosen in the constructor from EmailComunicazioniCopia, then EmailComunicazioni, through
        /// FirstNotNullNotEmpty. CambiaIndirizzoMittenteInterventi may replace it.
        /// </summary>
        private string _indirizzoCopiaStudio;

        /// <summary>
        /// ModalitaCopiaComunicazioni.Cc puts the studio copy in Cc; every other value sends it as
        /// Bcc.
        /// </summary>
        private readonly ModalitaCopiaComunicazioni _modalitaCopiaStudio;

        /// <summary>
        /// Selects which SmtpConfig GetHost builds. Utente has no case of its own there and goes
        /// through the default branch, the same as Standard.
        /// </summary>
        private enum OverrideArubaHostSmtpServerType
        {
            Standard = 1,
            Interventi = 2,
            Utente = 3,
            Aruba = 4
        }

        /// <summary>
        /// Counts only the standard and PEC channels; whether interventi mail can be sent plays no
        /// part.
        /// </summary>
        public bool InvioOk
        {
            get
            {
                return StandardInvia || PecInvia;
            }
        }

        public bool StandardRichiesto
        {
            get
            {
                return _stdInvioRichiesto;
            }
        }

        public bool PecRichiesto
        {
            get
            {
                return _pecInvioRichiesto;
            }
        }

        public bool StandardConfigOk
        {
            get
            {
                return _stdConfigOk;
            }
        }

        public bool PecConfigOk
        {
            get
            {
                return _pecConfigOk;
            }
        }

        /// <summary>
        /// A channel is sendable only when it is both requested and validly configured. PecInvia
        /// below follows the same rule.
        /// </summary>
        public bool StandardInvia
        {
            get
            {
                return _stdInvioRichiesto && _stdConfigOk;
            }
        }

        public bool PecInvia
        {
            get
            {
                return _pecInvioRichiesto && _pecConfigOk;
            }
        }

        public bool InterventiRichiesto
        {
            get
            {
                return _interventiInvioRichiesto;
            }
        }

        /// <summary>
        /// Returns the standard host, which is the user's host when the second constructor accepted
        /// a valid userConfig. Null only if the stored config were null.
        /// </summary>
        public string GetHost()
        {
            return _stdSmtpConfig?.Host;
        }

        /// <summary>
        /// Changes only the request flag. A channel with an invalid configuration stays unsendable
        /// whatever is passed here.
        /// </summary>
        public void CambiaStatoInvioStandard(bool invia)
        {
            _stdInvioRichiesto = invia;
        }

        public void CambiaStatoInvioPec(bool invia)
        {
            _pecInvioRichiesto = invia;
        }

        /// <summary>
        /// Only standard sendable gives "normali", only PEC gives "pec". Every other combination
        /// falls through to the last return, including the case where neither is sendable.
        /// </summary>
        public string DescrizioneEmailInviabili
        {
            get
            {
                if (StandardInvia && !PecInvia)
                {
                    return "normali";
                }

                if (PecInvia && !StandardInvia)
                {
                    return "pec";
                }

                return "normali e pec";
            }
        }

        /// <summary>
        /// HTML bodies are parsed into a Limilabs message only to pull its text out; plain-text
        /// bodies come back unchanged.
        /// </summary>
        public string GetPlainTextMessage(SuiteEmailMessage msg)
        {
            if (msg.IsHtmlEmail)
            {
                return Limilabs.Mail.Fluent.Mail.Html(msg.BodyText).Create().GetTextFromHtml();
            }
            else
            {
                return msg.BodyText;
            }
        }

        /// <summary>
        /// Sets every field from the studio. The standard sender is _UserEmail only when it is
        /// non-empty and MittenteMailUser is set; otherwise it is EmailComunicazioni.
        /// </summary>
        public MailSender(StudioAmministratori studio, string _UserEmail, bool Attivazione = false)
        {
            _DatiStudio = studio.CodiceFiscale + "|" + studio.PartitaIva + "|" + studio.Denominazione + "|" + studio.Indirizzo;

            _stdInvioRichiesto = studio.AbilitaInvioEmail;
            _pecInvioRichiesto = studio.AbilitaInvioEmailPEC;
            _interventiInvioRichiesto = studio.AbilitaInvioEmailInterventi;

            _stdConfigOk = studio.ConfigurazioneEmailValida();
            _pecConfigOk = studio.ConfigurazionePecValida();
            _interventiConfigOk = studio.ConfigurazioneInterventiValida();

            _TLS12 = studio.TLS12;
            _interventiTLS12 = studio.TLS12Interventi;

            // Building _arubaSmtpConfig runs the Smtp_server configuration query, so every
            // construction of a MailSender hits that query service.
            _arubaSmtpConfig = GetHost(studio, OverrideArubaHostSmtpServerType.Aruba);
            _interventiSmtpConfig = GetHost(studio, OverrideArubaHostSmtpServerType.Interventi);
            // PEC settings are copied without AuthorizationType or the OAuth fields, unlike the
            // channels that GetHost builds.
            _pecSmtpConfig = new SmtpConfig()
            {
                Host = studio.SmtpPecHost,
                Username = studio.SmtpPecUsername,
                Password = studio.SmtpPecPassword,
                Port = studio.SmtpPecPort,
                Security = studio.SmtpPecSecurity
            };
            _stdSmtpConfig = GetHost(studio, OverrideArubaHostSmtpServerType.Standard);

            // Works as an OR. An interventi flag of true gives true; a false one falls back to
            // EmailConfermaLettura, so false and true also gives true.
            _confermaLettura = studio.EmailConfermaLetturaInterventi
                ? studio.EmailConfermaLetturaInterventi
                : studio.EmailConfermaLettura;


            _inviaCopiaStudio = studio.InviaCopiaComunicazioniEmailAStudio;

            //se non ho un indirizzo preferenziale per le copie metto l'email per le comunicazioni
            _indirizzoCopiaStudio =
                new[] {
                    studio.EmailComunicazioniCopia,
                    studio.EmailComunicazioni,
                }.FirstNotNullNotEmpty();

            _modalitaCopiaStudio = studio.ModalitaComunicazioniCopia;

            // Activation mode always sets a fixed standard sender, even when the standard
            // configuration is invalid, and leaves the interventi box null. The PEC box is still
            // created whenever PEC is valid.
            if (Attivazione)
            {
                _stdBox = new MailBox("attivazione@mittente.example", studio.Denominazione);
            }
            else if (_stdConfigOk && !Attivazione)
            {
                // Either condition is enough to use EmailComunicazioni. For example, an empty
                // _UserEmail with MittenteMailUser set still sends from EmailComunicazioni.
                if (_UserEmail == "" || !studio.MittenteMailUser)
                {
                    _stdBox = new MailBox(studio.EmailComunicazioni, studio.Denominazione);
                }
                else
                {
                    _stdBox = new MailBox(_UserEmail, studio.Denominazione);
                }
            }
            if (_interventiConfigOk && !Attivazione)
            {
                _interventiBox = new MailBox(studio.EmailInterventi, studio.Denominazione);
            }

            if (_pecConfigOk)
            {
                _pecBox = new MailBox(studio.EmailComunicazioniPEC, studio.Denominazione);
            }
        }


        /// <summary>
        /// Same setup as the other constructor, except that a valid userConfig replaces the
        /// standard SMTP settings and marks the standard configuration valid, whatever the studio's
        /// own check returned.
        /// </summary>
        public MailSender(StudioAmministratori studio, SmtpConfig userConfig = null, bool Attivazione = false)
        {
            _DatiStudio = studio.CodiceFiscale + "|" + studio.PartitaIva + "|" + studio.Denominazione + "|" + studio.Indirizzo;

            _stdInvioRichiesto = studio.AbilitaInvioEmail;
            _pecInvioRichiesto = studio.AbilitaInvioEmailPEC;
            _interventiInvioRichiesto = studio.AbilitaInvioEmailInterventi;

            _stdConfigOk = studio.ConfigurazioneEmailValida();
            _pecConfigOk = studio.ConfigurazionePecValida();
            _interventiConfigOk = studio.ConfigurazioneInterventiValida();

            _TLS12 = studio.TLS12;
            _interventiTLS12 = studio.TLS12Interventi;

            _arubaSmtpConfig = GetHost(studio, OverrideArubaHostSmtpServerType.Aruba);
            _interventiSmtpConfig = GetHost(studio, OverrideArubaHostSmtpServerType.Interventi);

            _pecSmtpConfig = new SmtpConfig()
            {
                Host = studio.SmtpPecHost,
                Username = studio.SmtpPecUsername,
                Password = studio.SmtpPecPassword,
                Port = studio.SmtpPecPort,
                Security = studio.SmtpPecSecurity
            };

            // userConfig is judged by its own ConfigurazioneEmailValida. When it is null or
            // invalid, the studio's standard settings are used and _stdConfigOk keeps the studio's
            // result.
            if (userConfig != null && userConfig.ConfigurazioneEmailValida())
            {
                _stdConfigOk = true;
                _stdSmtpConfig = GetHost(studio, OverrideArubaHostSmtpServerType.Standard, userConfig);
            }
            else
            {
                _stdSmtpConfig = GetHost(studio, OverrideArubaHostSmtpServerType.Standard);
            }

            _confermaLettura = studio.EmailConfermaLetturaInterventi
                ? studio.EmailConfermaLetturaInterventi
                : studio.EmailConfermaLettura;

            _inviaCopiaStudio = studio.InviaCopiaComunicazioniEmailAStudio;

            //se non ho un indirizzo preferenziale per le copie metto l'email per le comunicazioni
            _indirizzoCopiaStudio =
                new[] {
                    studio.EmailComunicazioniCopia,
                    studio.EmailComunicazioni,
                }.FirstNotNullNotEmpty();


            _modalitaCopiaStudio = studio.ModalitaComunicazioniCopia;

            if (Attivazione)
            {
                _stdBox = new MailBox("attivazione@mittente.example", studio.Denominazione);
            }
            else if (_stdConfigOk && !Attivazione)
            {
                // The user's SMTP Username becomes the sender address only with MittenteMailUser
                // set and a valid userConfig. A valid userConfig without MittenteMailUser still
                // routes through the user's server, but sends from EmailComunicazioni.
                if(studio.MittenteMailUser && userConfig != null && userConfig.ConfigurazioneEmailValida())
                {
                    _stdBox = new MailBox(userConfig.Username, studio.Denominazione);
                }
                else
                {
                    _stdBox = new MailBox(studio.EmailComunicazioni, studio.Denominazione);
                }
            }

            if (_interventiConfigOk && !Attivazione)
            {
                _interventiBox = new MailBox(studio.EmailInterventi, studio.Denominazione);
            }

            if (_pecConfigOk)
            {
                _pecBox = new MailBox(studio.EmailComunicazioniPEC, studio.Denominazione);
            }
        }

        /// <summary>
        /// Does nothing when there is no interventi box or when the new address is blank or fails
        /// MailUtils.IndirizzoEmailValido, so an invalid input leaves the sender unchanged.
        /// </summary>
        protected void CambiaIndirizzoMittenteInterventi(string emailAddress)
        {
            if (_interventiBox == null || string.IsNullOrWhiteSpace(emailAddress) || !MailUtils.IndirizzoEmailValido(emailAddress))
            {
                return;
            }

            // When studio copies are on, the copy address follows the sender if it was the old
            // interventi address or blank. Example: copy and sender both A, new address B, and the
            // copy becomes B. A copy address C distinct from A stays C.
            if (_inviaCopiaStudio)
            {
                if (_indirizzoCopiaStudio == _interventiBox.Address || string.IsNullOrWhiteSpace(_indirizzoCopiaStudio))
                {
                    _indirizzoCopiaStudio = emailAddress;
                }
            }

            // A new MailBox keeps the old display name; only the address changes.
            _interventiBox = new MailBox(emailAddress, _interventiBox.Name);
        }

        /// <summary>
        /// Checks enablement before configuration, so the message names the first unmet
        /// requirement. It then sends a plain-text test to the interventi sender's own address.
        /// </summary>
        public RisultatoInvioEmail TestInterventi(CallApi.Dto.InstallazioneInfoDto installazioneInfo, Guid idStudio, Guid idUtente)
        {
            if (!InterventiRichiesto)
            {
                return new RisultatoInvioEmail()
                {
                    Inviata = false,
                    Messaggio = "Invio email INTERVENTI non abilitato"
                };
            }

            if (!_interventiConfigOk)
            {
                return new RisultatoInvioEmail()
                {
                    Inviata = false,
                    Messaggio = "Configurazione email INTERVENTO non valida"
                };
            }

            // skipAruba is forwarded to the API call. _interventiBox is non-null here because
            // _interventiConfigOk was checked and TestInterventi is not used in activation mode.
            return InviaInterventi(new SuiteEmailMessage(
                oggetto: "Verifica configurazione email INTERVENTO",
                messaggio: "Email di prova inviata da TormeRa",
                indirizzo: _interventiBox.Address,
                isHtmlEmail: false),
                studio: idStudio,
                installazioneInfo: installazioneInfo,
                skipAruba: true,
                idUtente: idUtente);
        }


        /// <summary>
        /// Same pattern for standard mail. skipAruba true makes InviaStandard_v1 return after the
        /// first API attempt, so only the configured route is tested.
        /// </summary>
        public RisultatoInvioEmail TestNormale(CallApi.Dto.InstallazioneInfoDto installazioneInfo, Guid idStudio, Guid idUtente)
        {
            if (!StandardRichiesto)
            {
                return new RisultatoInvioEmail()
                {
                    Inviata = false,
                    Messaggio = "Invio email NORMALI non abilitato"
                };
            }

            if (!_stdConfigOk)
            {
                return new RisultatoInvioEmail()
                {
                    Inviata = false,
                    Messaggio = "Configurazione email NORMALI non valida"
                };
            }

            return InviaStandard_v1(new SuiteEmailMessage(
                oggetto: "Verifica configurazione email NORMALI",
                messaggio: "Email di prova inviata da TormeRa",
                indirizzo: _stdBox.Address,
                isHtmlEmail: false),
                studio: idStudio,
                installazioneInfo: installazioneInfo,
                skipAruba: true,
                idUtente: idUtente);
        }


        /// <summary>
        /// The PEC test goes to the PEC box's own address. The body is the fixed text with
        /// _DatiStudio appended directly, with no separator.
        /// </summary>
        public RisultatoInvioEmail TestPec(CallApi.Dto.InstallazioneInfoDto installazioneInfo, Guid idStudio)
        {
            if (!PecRichiesto)
            {
                return new RisultatoInvioEmail()
                {
                    Inviata = false,
                    Messaggio = "Invio email PEC non abilitato"
                };
            }

            if (!_pecConfigOk)
            {
                return new RisultatoInvioEmail()
                {
                    Inviata = false,
                    Messaggio = "Configurazione email PEC non valida"
                };
            }

            // This constructor overload receives only the body; subject and recipients are passed
            // separately to InviaPec.
            var msg = new SuiteEmailMessage("Email di prova inviata da TormeRa" + _DatiStudio);
            return InviaPec(message: msg,
                studio: idStudio,
                oggetto: "Verifica configurazione email PEC",
                indirizzi: new List<string>
                {
                    _pecBox.Address
                },
                installazioneInfo: installazioneInfo);
        }

        /// <summary>
        /// Builds an unsent interventi message. Recipients that fail cleaning or validation are
        /// dropped silently, so the result may carry no To address.
        /// </summary>
        private IFluentMail CreaInterventi(SuiteEmailMessage data, Smtp smtp = null)
        {
            IFluentMail ret = null;

            if (data.IsHtmlEmail)
            {
                // Each linked image stream is read fully into memory and added as an inline visual
                // under its ContentId, so the HTML body can reference it.
                ret = Limilabs.Mail.Fluent.Mail.Html(data.BodyText);

                foreach (var image in data.LinkedImages)
                {
                    ret.AddVisual(image.Stream.ReadToEnd())
                         .SetContentId(image.ContentId);
                }
            }
            else
            {
                ret = Limilabs.Mail.Fluent.Mail.Text(data.BodyText);
            }

            ret.Subject(data.Oggetto);

            // Without an Smtp client, the From is always the interventi box.
            if (smtp == null)
            {
                ret.From(_interventiBox);
            }
            else
            {
                // Reads the configured Smtp_server rows and uses only the first one.
                var getConfigSqlString = TormeRa.ConfigModel.SmtpServerViewUtils.SelectQuery();
                var queryConfigService = new QueryCommonService();
                var configuazioniSmtp = queryConfigService.ExecuteQueryConfig<Smtp_server>(getConfigSqlString);
                var smtpServer = configuazioniSmtp.FirstOrDefault();

                // If the client's CustomHost or SSL TargetHost contains that row's SmtpServer, the
                // From address becomes the row's Username, with the interventi address as display
                // name, and replies go to the interventi box. Otherwise the interventi box is the
                // From.
                if (smtpServer != null
                    && ((smtp.Configuration != null && (smtp.Configuration?.CustomHost?.Contains(smtpServer.SmtpServer) ?? false))
                    || (smtp.SSLConfiguration != null && (smtp.SSLConfiguration?.TargetHost?.Contains(smtpServer.SmtpServer) ?? false))))
                {
                    ret.From(new MailBox(smtpServer.Username, _interventiBox.Address));
                    ret.ReplyTo(_interventiBox);
                }
                else
                {
                    ret.From(_interventiBox);
                }
            }

            // Each address is cleaned by PulisciIndirizzoEmail before validation, and only valid
            // results are added as To.
            data.Indirizzi.ForEach(x =>
            {
                string pulito = MailUtils.PulisciIndirizzoEmail(x);
                if (MailUtils.IndirizzoEmailValido(pulito))
                {
                    ret.To(pulito);
                }
            });

            // A read receipt is requested only on interventi mail, never in CreaStandard.
            if (_confermaLettura)
            {
                ret.RequestReadReceipt();
            }

            // The studio copy is added on top of the recipients, using _indirizzoCopiaStudio as
            // currently set.
            if (_inviaCopiaStudio)
            {
                if (_modalitaCopiaStudio == ModalitaCopiaComunicazioni.Cc)
                {
                    ret.Cc(_indirizzoCopiaStudio);
                }
                else
                {

                    ret.Bcc(_indirizzoCopiaStudio);
                }
            }

            // A non-empty Content byte array takes priority; an empty or null one falls back to
            // ContentFromPath.
            foreach (var attachment in data.Attachments)
            {
                if (attachment.Content?.Any() ?? false)
                {
                    ret.AddAttachment(attachment.Content).SetFileName(attachment.FileName);
                }
                else
                {
                    ret.AddAttachment(attachment.ContentFromPath).SetFileName(attachment.FileName);
                }
            }

            // Extra Bcc addresses from the message are added as given, without cleaning or
            // validation.
            foreach (var bcc in data.Bcc)
            {
                ret.Bcc(bcc);
            }


            return ret;
        }

        /// <summary>
        /// Prepara un oggetto <see cref="IFluentMail"/> da poter inviare.
        /// Bisogna comunque specificare almeno un destinatario.
        /// </summary>
        /// <param name="data">Non può essere null</param>
        /// <param name="smtp">istanza di Smtp per l'invio dell'email. Può essere null</param>
        /// <returns>Un oggetto <see cref="IFluentMail"/> da passare a uno dei metodi di invio (asincroni o sincroni)</returns>
        public IFluentMail CreaStandard(SuiteEmailMessage data, Smtp smtp = null, bool useAruba = false)
        {
            // Mirrors CreaInterventi with the standard box, but never requests a read receipt. The
            // From switches to the server account only when useAruba is set and the host matches.
            IFluentMail ret = null;

            if (data.IsHtmlEmail)
            {
                ret = Limilabs.Mail.Fluent.Mail.Html(data.BodyText);

                foreach (var image in data.LinkedImages)
                {
                    ret.AddVisual(image.Stream.ReadToEnd())
                        .SetContentId(image.ContentId);
                }
            }
            else
            {
                ret = Limilabs.Mail.Fluent.Mail.Text(data.BodyText);
            }

            ret.Subject(data.Oggetto);
            
            
            if (smtp == null)
            {
                ret.From(_stdBox); 
            }
            else
            {
                var getConfigSqlString = TormeRa.ConfigModel.SmtpServerViewUtils.SelectQuery();
                var queryConfigService = new QueryCommonService();
                var configuazioniSmtp = queryConfigService.ExecuteQueryConfig<Smtp_server>(getConfigSqlString);
                var smtpServer = configuazioniSmtp.FirstOrDefault();
                
                // Without useAruba the standard box stays the From even when the client's host
                // matches the Smtp_server row.
                if (useAruba && smtpServer != null 
                    && ((smtp.Configuration != null && (smtp.Configuration?.CustomHost?.Contains(smtpServer.SmtpServer)??false)) 
                    || (smtp.SSLConfiguration != null && (smtp.SSLConfiguration?.TargetHost?.Contains(smtpServer.SmtpServer)??false))))
                {
                    ret.From(new MailBox(smtpServer.Username, _stdBox.Address));
                    ret.ReplyTo(_stdBox);
                }
                else
                {
                    ret.From(_stdBox);
                }
                
            }
            
            
            
            // Invalid recipients are skipped here. InviaStandardFromSMTP later refuses the message
            // if none remain.
            data.Indirizzi.ForEach(x =>
                                   {
                                       string pulito = MailUtils.PulisciIndirizzoEmail(x);
                                       if (MailUtils.IndirizzoEmailValido(pulito))
                                       {
                                           ret.To(pulito);
                                       }
                                   });

            // Same studio copy rule as CreaInterventi: Cc for ModalitaCopiaComunicazioni.Cc, Bcc
            // for any other mode.
            if (_inviaCopiaStudio)
            {
                if (_modalitaCopiaStudio == ModalitaCopiaComunicazioni.Cc)
                {
                    ret.Cc(_indirizzoCopiaStudio);
                }
                else
                {
                    ret.Bcc(_indirizzoCopiaStudio);
                }
            }
            
            foreach (var attachment in data.Attachments)
            {
                if (attachment.Content?.Any() ?? false)
                {
                    ret.AddAttachment(attachment.Content).SetFileName(attachment.FileName);
                }
                else
                {
                    ret.AddAttachment(attachment.ContentFromPath).SetFileName(attachment.FileName);
                }
            }
            
            foreach (var bcc in data.Bcc)
            {
                ret.Bcc(bcc);
            }

            
            return ret;
        }
        
        /// <summary>
        /// Sends interventi mail through ClassCallAPI.InviaEmailInterventi rather than by direct
        /// SMTP. It checks, in order, the configuration, the installation info and the recipients.
        /// </summary>
        public RisultatoInvioEmail InviaInterventi(SuiteEmailMessage data, 
                                                   Guid studio, 
                                                   InstallazioneInfoDto installazioneInfo = null,
                                                   bool skipAruba = false,
                                                   Guid? idUtente = null)
        {
            var ret = new RisultatoInvioEmail();
        
            // This early return sets Messaggio and leaves Errori untouched, while the later checks
            // report through Errori.
            if (!_interventiConfigOk)
            {
                ret.Messaggio = "Tentativo invio email standard con configurazione non corretta";
                ret.Inviata = false;
                return ret;
            }
        
            try
            {
                if (installazioneInfo == null)
                {
                    return new RisultatoInvioEmail()
                    {
                        Inviata = false,
                        Errori = new List<ErroreInvioEmail>()
                        {
                            new ErroreInvioEmail(-1, "Non è stato possibile recuperare informazioni sulla installazione.")
                        }
                    };
                }
        
                if (data.Indirizzi == null || data.Indirizzi.Count == 0)
                {
                    return new RisultatoInvioEmail()
                    {
                        Inviata = false,
                        Errori = new List<ErroreInvioEmail>()
                        {
                            new ErroreInvioEmail(-1, "Indirizzi email assenti.")
                        }
                    };
                }
        
                // Replaces data.Indirizzi with the cleaned, valid addresses, so the caller's
                // message object is changed by this call.
                var indirizziPuliti = new List<string>();
                data.Indirizzi.ForEach(x =>
                                       {
                                           string pulito = MailUtils.PulisciIndirizzoEmail(x);
                                           if (MailUtils.IndirizzoEmailValido(pulito))
                                           {
                                               indirizziPuliti.Add(pulito);
                                           }
                                       });
                data.Indirizzi = indirizziPuliti;
                

                var classCallAPI = new ClassCallAPI(installazioneInfo);
                // fromOperatoreElratia receives the interventi SMTP username, and skipAruba is
                // passed on to the API.
                var risultatoEmailStd = classCallAPI.InviaEmailInterventi(
                        idStudio: studio,
                        oggetto: data.Oggetto,
                        indirizzi: data.Indirizzi,
                        message: data,
                        fromOperatoreElratia: _interventiSmtpConfig.Username,
                        idUtente: idUtente,
                        skipAruba: skipAruba);

                // A warning counts as failure. Each returned item becomes an error with code -1.
                // When there are no items, only an error adds a generic entry, so a bare warning
                // gives Inviata false with an empty Errori list.
                if (risultatoEmailStd.IsWarning() || risultatoEmailStd.IsError())
                {
                    ret.Inviata = false;
                    ret.Errori = new List<ErroreInvioEmail>();

                    if(risultatoEmailStd.Item != null && risultatoEmailStd.Item.Any())
                    {
                        foreach (var item in risultatoEmailStd.Item)
                        {
                            ret.Errori.Add(new ErroreInvioEmail(-1, item.Categoria + " " + item.Messaggio));
                        }
                    }
                    else
                    {
                        if (risultatoEmailStd.IsError())
                        {
                            ret.Errori.Add(new ErroreInvioEmail(-1, "Errore " + risultatoEmailStd.Message));
                        }
                    }
                }
                else
                {
                    ret.Inviata = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the API client, ends as an unsent result
                // carrying only the exception message.
                ret.Inviata = false;
                ret.Messaggio = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Sends standard mail through the API, first with InviaEmailTradizionale. If that fails
        /// and skipAruba is false, it tries InviaAruba with the same cleaned recipients. dlg only
        /// receives a progress line before the second attempt.
        /// </summary>
        public RisultatoInvioEmail InviaStandard_v1(SuiteEmailMessage data,
                                                    Guid studio,
                                                    IProgressReporter dlg = null,
                                                    InstallazioneInfoDto installazioneInfo = null,
                                                    bool skipAruba = false,
                                                    Guid? idUtente = null)
        {
            // Rejects a null message or an empty studio Guid before anything else, including the
            // configuration check.
            if (data == null || studio == Guid.Empty)
            {
                return new RisultatoInvioEmail()
                {
                    Inviata = false,
                    Errori = new List<ErroreInvioEmail>()
                    {
                        new ErroreInvioEmail(-1, "Dati non validi.")
                    }
                };
            }

            var ret = new RisultatoInvioEmail();
            
            if (!_stdConfigOk)
            {
                ret.Messaggio = "Tentativo invio email standard con configurazione non corretta";
                ret.Inviata = false;
                return ret;
            }
            
            try
            {
                if (installazioneInfo == null)
                {
                    return new RisultatoInvioEmail()
                    {
                        Inviata = false,
                        Errori = new List<ErroreInvioEmail>()
                        {
                            new ErroreInvioEmail(-1, "Non è stato possibile recuperare informazioni sulla installazione.")
                        }
                    };
                }

                if (data.Indirizzi == null || data.Indirizzi.Count == 0)
                {
                    return new RisultatoInvioEmail()
                    {
                        Inviata = false,
                        Errori = new List<ErroreInvioEmail>()
                        {
                            new ErroreInvioEmail(-1, "Indirizzi email assenti.")
                        }
                    };
                }

                // The cleaned list replaces data.Indirizzi and is reused unchanged for the
                // fallback call.
                var indirizziPuliti = new List<string>();
                data.Indirizzi.ForEach(x =>
                {
                    string pulito = MailUtils.PulisciIndirizzoEmail(x);
                    if (MailUtils.IndirizzoEmailValido(pulito))
                    {
                        indirizziPuliti.Add(pulito);
                    }
                });
                data.Indirizzi = indirizziPuliti;

                var classCallAPI = new ClassCallAPI(installazioneInfo);
                var risultatoEmailStd = classCallAPI.InviaEmailTradizionale(
                        idStudio: studio,
                        oggetto: data.Oggetto,
                        indirizzi: data.Indirizzi,
                        message: data,
                        fromOperatoreElratia: _stdSmtpConfig.Username,
                        idUtente: idUtente);
                
                // Same failure mapping as InviaInterventi, but Messaggio is also set to a fixed
                // not-sent text, and success clears it to empty.
                if(risultatoEmailStd.IsWarning() || risultatoEmailStd.IsError())
                {
                    ret.Inviata = false;
                    ret.Errori = new List<ErroreInvioEmail>();
                    ret.Messaggio = "Email non inviata";
                    
                    if(risultatoEmailStd.Item != null && risultatoEmailStd.Item.Any())
                    {
                        foreach(var item in risultatoEmailStd.Item)
                        {
                            ret.Errori.Add(new ErroreInvioEmail(-1, item.Categoria + " " + item.Messaggio));
                        }
                    }
                    else
                    {
                        if(risultatoEmailStd.IsError())
                        {
                            ret.Errori.Add(new ErroreInvioEmail(-1, "Errore " + risultatoEmailStd.Message));
                        }
                    }
                } 
                else
                {
                    ret.Inviata = true;
                    ret.Messaggio = "";
                }

                // Success, or a caller that asked to skip the fallback, ends here. Only a failed
                // first attempt with skipAruba false goes on.
                if (ret.Inviata || skipAruba)
                {
                    return ret;
                }

                // Progress reporting is optional; a null dlg just skips the step line.
                if (dlg != null)
                {
                    dlg.Step("\tTentativo invio email tramite server LorraRio");
                }
                var risultatoEmailAruba = classCallAPI.InviaAruba(
                        idStudio: studio,
                        oggetto: data.Oggetto,
                        indirizzi: data.Indirizzi,
                        message: data,
                        fromOperatoreElratia: _stdSmtpConfig.Username);

                // The fallback result replaces the first attempt's. Errori is rebuilt, so only the
                // fallback's errors remain, and a successful fallback sets Inviata true.
                if (risultatoEmailAruba.IsWarning() || risultatoEmailAruba.IsError())
                {
                    ret.Inviata = false;
                    ret.Errori = new List<ErroreInvioEmail>();
                    ret.Messaggio = "Email non inviata";

                    if (risultatoEmailAruba.Item != null && risultatoEmailAruba.Item.Any())
                    {
                        foreach (var item in risultatoEmailAruba.Item)
                        {
                            ret.Errori.Add(new ErroreInvioEmail(-1, item.Categoria + " " + item.Messaggio));
                        }
                    }
                    else
                    {
                        if (risultatoEmailAruba.IsError())
                        {
                            ret.Errori.Add(new ErroreInvioEmail(-1, "Errore " + risultatoEmailAruba.Message));
                        }
                    }
                }
                else
                {
                    ret.Inviata = true;
                    ret.Messaggio = "";
                }

            }
            catch (Exception ex)
            {
                // Exceptions from either API call land here and overwrite whatever the first
                // attempt had recorded in Messaggio.
                ret.Inviata = false;
                ret.Messaggio = ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Delivers a standard message by direct SMTP. A supplied container keeps its connection
        /// across calls and reopens it when disconnected; without one, a client is opened, used
        /// once and closed. recursionCount is by ref, so the caller sees how many retries ran.
        /// </summary>
        private RisultatoInvioEmail Send(SuiteEmailMessage data, SmtpContainer smtpContainer, IProgressReporter dlg, ref int recursionCount, RisultatoInvioEmail ret, bool useAruba = false)
        {
            if (smtpContainer != null)
            {                
                // Stops at once when the container reports too many login attempts. The message
                // names the standard host, port and username.
                if (smtpContainer.LoginAttemptsExceeded)
                {
                    ret.Messaggio = string.Format("Login attempts exceeded for smtp: {0} | {1} | {2}", _stdSmtpConfig.Host, _stdSmtpConfig.Port, _stdSmtpConfig.Username);
                    ret.Inviata = false;
                    return ret;
                }

                // Reconnects through GetSmtp and records on the container which host was used.
                if (!smtpContainer.IsConnected)
                {
                    string usedHost;
                    smtpContainer.SMTP = GetSmtp(out usedHost, useAruba);
                    smtpContainer.Host = usedHost;
                }

                // GetSmtp swallows connection errors, so the connection is checked again before
                // sending. If it is still down, ret is left as it was passed in.
                if (smtpContainer.IsConnected)
                {
                    InviaStandardFromSMTP(this.CreaStandard(data: data, smtp: smtpContainer.SMTP, useAruba: useAruba), ret, smtpContainer.SMTP);
                }

                if (!ret.Inviata)
                {
                    // After a failure the container is disposed, so the retry can reach the
                    // reconnect branch above.
                    if (smtpContainer.IsConnected)
                    {
                        smtpContainer.Dispose();
                    }

                    // Retries only when the message holds both fixed phrases and recursionCount is
                    // at most 2. Trace from 0: fail, wait, count 1; fail, count 2; fail, count 3;
                    // then the check fails and ret returns. That is at most three retries after
                    // the first try.
                    if (ret.Messaggio.Contains("Tried to read a line.") && ret.Messaggio.Contains("Please make sure that antivirus and firewall software are disabled or configured correctly.") && recursionCount <= 2)
                    {
                        // The first retry tells the user it may take up to a minute; later retries
                        // show the retry number.
                        if (recursionCount == 0)
                        {
                            if (dlg != null)
                            {
                                dlg.Step("\tper inviare l'email potrebbe volerci anche un minuto...");
                            }
                        }
                        else
                        {
                            if (dlg != null)
                            {
                                dlg.Step($"\ttentativo invio email n° {recursionCount}");
                            }
                        }
                        // Waits 10 seconds before each retry, blocking the calling thread.
                        System.Threading.Thread.Sleep(10000);
                        recursionCount++;
                        return Send(data: data, smtpContainer: smtpContainer, dlg: dlg, recursionCount: ref recursionCount, ret: ret);
                    }
                    else
                    {
                        ret.Messaggio = ret.Messaggio;
                        ret.Inviata = false;
                        return ret;
                    }
                }
            }
            else
            {
                // The using block disposes the client even when it never connected; in that case
                // nothing is sent and ret comes back as passed in.
                using (var client = GetSmtp(out string usedHost, useAruba))
                {
                    if (client.Connected)
                    {
                        InviaStandardFromSMTP(this.CreaStandard(data: data, smtp: client, useAruba: useAruba), ret, client);
                        client.Close();
                        client.Dispose();
                    }
                }

                if (!ret.Inviata)
                {
                    ret.Messaggio = ret.Messaggio;
                    ret.Inviata = false;
                    return ret;
                }
            }

            return ret;
        }

        /// <summary>
        /// Creates the final IMail and sends it on the given client, writing the status, the result
        /// text and the general errors into ret. Any exception, including from Create, ends as an
        /// unsent result with the exception text.
        /// </summary>
        private static void InviaStandardFromSMTP(IFluentMail email, RisultatoInvioEmail ret, Smtp smtpTransient)
        {
            try
            {
                IMail g = email.Create();
                // A message with no To recipient left after cleaning is refused before the server
                // is contacted.
                if(g?.To?.Any() != true)
                {
                    ret.Inviata = false;
                    ret.Messaggio = "Destinatario risulta vuoto.";
                    return;
                }

                ISendMessageResult result = smtpTransient.SendMessage(g);
                // Only SendMessageStatus.Success counts as sent, and the result's ToString becomes
                // Messaggio. Each general error is appended to ret.Errori with its own code.
                ret.Inviata = result.Status == SendMessageStatus.Success;
                ret.Messaggio = result.ToString();
                foreach (var errore in result.GeneralErrors)
                {
                    ret.Errori.Add(new ErroreInvioEmail(errore.Code, errore.Message));
                }
            }
            catch (Exception e)
            {
                ret.Inviata = false;
                ret.Messaggio = e.Message;
            }
        }

        /// <summary>
        /// Invia una PEC tramite il servizio API
        /// </summary>
        /// <param name="message">Email da inviare</param>        
        /// <param name="indirizzi">Nullo = nessun invio</param>
        /// <returns></returns>
        public RisultatoInvioEmail InviaPec(SuiteEmailMessage message, Guid studio, string oggetto, List<string> indirizzi, InstallazioneInfoDto installazioneInfo = null)
        {
            // Returns null rather than a result object, so callers of this method have to handle
            // null separately from a failed send.
            if (indirizzi == null)
            {
                return null;
            }

            // Invalid addresses are dropped into a new list. Unlike the standard and interventi
            // paths, the caller's list is not modified.
            var indirizziPuliti = new List<string>();
            indirizzi.ForEach(x =>
                                   {
                                       string pulito = MailUtils.PulisciIndirizzoEmail(x);
                                       if (MailUtils.IndirizzoEmailValido(pulito))
                                       {
                                           indirizziPuliti.Add(pulito);
                                       }
                                   });

            // No configuration or installation check is done here; TestPec checks _pecConfigOk
            // before calling.
            var classCallAPI = new ClassCallAPI(installazioneInfo);
            var risultatoEmail = classCallAPI.InviaPec(
                studio: studio,
                oggetto: oggetto,
                indirizzi: indirizziPuliti,
                message: message);

            var ret = new RisultatoInvioEmail();
            // Unlike the other API paths, both every item and a non-blank Code plus Message are
            // added, so one failure can produce several errors.
            if (risultatoEmail.IsWarning() || risultatoEmail.IsError())
            {
                ret.Inviata = false;
                ret.Errori = new List<ErroreInvioEmail>();

                if (risultatoEmail.Item != null)
                {
                    foreach (var item in risultatoEmail.Item)
                    {
                        ret.Errori.Add(new ErroreInvioEmail(-1, item.Categoria + " " + item.Messaggio));
                    }
                }

                if (!string.IsNullOrWhiteSpace(risultatoEmail.Message))
                {
                    ret.Errori.Add(new ErroreInvioEmail(-1, string.Format("{0} {1}", risultatoEmail.Code, risultatoEmail.Message)));
                }
            }
            else
            {
                ret.Inviata = true;
            }

            return ret;
        }

        private Smtp GetSmtpInterventi()
        {
            Smtp client = new Smtp();
            client.ServerCertificateValidate += ServerCertificateValidate;
            //Timeouts
            client.SendTimeout = TimeSpan.FromSeconds(360);
            // The send timeout is 360 seconds and the receive timeout is 180 seconds, long enough
            // for large attachments on slow servers.
            client.ReceiveTimeout = TimeSpan.FromSeconds(180);

            // Connection errors are caught and dropped, so the returned client may not be
            // connected.
            try
            {
                if (_interventiSmtpConfig.Security == SmtpSecurityModel.NoSecurity)
                {
                    client.Connect(_interventiSmtpConfig.Host, _interventiSmtpConfig.Port);
                }
                else if (_interventiSmtpConfig.Security == SmtpSecurityModel.SSL)
                {
                    if (_interventiTLS12)
                        client.SSLConfiguration.EnabledSslProtocols = SslProtocols.Tls12;
                    else
                        client.SSLConfiguration.EnabledSslProtocols = SslProtocols.Tls;

                    client.SSLConfiguration.CheckCertificateRevocation = false;

                    client.ConnectSSL(_interventiSmtpConfig.Host, _interventiSmtpConfig.Port);
                }
                else
                {
                    client.SSLConfiguration.EnabledSslProtocols = SslProtocols.Tls12;

                    client.Connect(_interventiSmtpConfig.Host, _interventiSmtpConfig.Port);
                    client.StartTLS();
                }
            }
            catch (Exception)
            {

            }

            // Logs in only when a username is configured; a blank username means sending without
            // authentication.
            if (!string.IsNullOrWhiteSpace(_interventiSmtpConfig.Username))
            {
                client.Login(_interventiSmtpConfig.Username, _interventiSmtpConfig.Password);
            }

            return client;
        }

        /// <summary>
        /// Same connection logic for the standard settings or, with useAruba, for _arubaSmtpConfig.
        /// usedHost is set before connecting, so the caller learns the host even when the
        /// connection fails.
        /// </summary>
        private Smtp GetSmtp(out string usedHost, bool useAruba = false)
        {
            var smtpConfigUsed = useAruba ? _arubaSmtpConfig : _stdSmtpConfig;
            usedHost = smtpConfigUsed.Host;
            Smtp client = new Smtp();
            client.ServerCertificateValidate += ServerCertificateValidate;
            //Timeouts
            client.SendTimeout = TimeSpan.FromSeconds(360);
            client.ReceiveTimeout = TimeSpan.FromSeconds(180);

            try
            {

                if (smtpConfigUsed.Security == SmtpSecurityModel.NoSecurity)
                {
                    client.Connect(smtpConfigUsed.Host, smtpConfigUsed.Port);
                }
                else if (smtpConfigUsed.Security == SmtpSecurityModel.SSL)
                {
                    // _TLS12 is the standard channel's flag and applies here whichever
                    // configuration was chosen.
                    if (_TLS12)
                        client.SSLConfiguration.EnabledSslProtocols = SslProtocols.Tls12;
                    else
                        client.SSLConfiguration.EnabledSslProtocols = SslProtocols.Tls;

                    client.ConnectSSL(smtpConfigUsed.Host, smtpConfigUsed.Port);
                }
                else
                {
                    client.SSLConfiguration.EnabledSslProtocols = SslProtocols.Tls12;

                    client.Connect(smtpConfigUsed.Host, smtpConfigUsed.Port);
                    client.StartTLS();
                }

                // Login is inside the try here, so a failed login also returns the client without
                // raising; callers check Connected or IsConnected before sending.
                if (!string.IsNullOrWhiteSpace(smtpConfigUsed.Username))
                {
                    client.Login(smtpConfigUsed.Username, smtpConfigUsed.Password);
                }
            }
            catch (Exception)
            {

            }

            return client;
        }

        /// <summary>
        /// Accepts the server certificate only when no SSL policy errors were reported; a chain or
        /// name mismatch error rejects the connection.
        /// </summary>
        private void ServerCertificateValidate(object s, ServerCertificateValidateEventArgs e)
        {
            e.IsValid = e.SslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Builds a new SmtpConfig for the requested channel each time. Standard and any value
        /// without its own case share the default branch.
        /// </summary>
        private SmtpConfig GetHost(StudioAmministratori studio, OverrideArubaHostSmtpServerType smtpType, SmtpConfig userConfig = null)
        {
            switch (smtpType)
            {
                case OverrideArubaHostSmtpServerType.Interventi:
                    return new SmtpConfig()
                    {
                        Host = studio.SmtpInterventiHost,
                        Username = studio.SmtpInterventiUsername,
                        Password = studio.SmtpInterventiPassword,
                        Port = studio.SmtpInterventiPort,
                        Security = studio.SmtpInterventiSecurity,
                        AuthorizationType = studio.SmtpInterventiAuthorizationType,
                        ClientId = studio.SmtpInterventiApplicationIdOauth,
                        ClientSecret = studio.SmtpInterventiSecretOauth,
                        TenantId = studio.SmtpInterventiTenantIdOauth
                    };
                // Uses the first Smtp_server row with fixed port 465, implicit SSL and basic
                // authorization, and returns null when the query finds no rows.
                case OverrideArubaHostSmtpServerType.Aruba:
                    var getConfigSqlString = TormeRa.ConfigModel.SmtpServerViewUtils.SelectQuery();
                    var queryConfigService = new QueryCommonService();
                    var configuazioniSmtp = queryConfigService.ExecuteQueryConfig<Smtp_server>(getConfigSqlString);
                    var smtpServer = configuazioniSmtp.FirstOrDefault();
                    if (smtpServer != null)
                    {
                        return new SmtpConfig()
                        {
                            Host = smtpServer.SmtpServer,
                            Username = smtpServer.Username,
                            Password = smtpServer.Password,
                            Port = 465,
                            Security = SmtpSecurityModel.SSL,
                            AuthorizationType = EmailAuthorizationType.Basic,
                        };
                    }
                    return null;

                case OverrideArubaHostSmtpServerType.Standard:
                default:
                    // A supplied userConfig is copied field by field, so later changes to the
                    // caller's object do not reach this sender.
                    if (userConfig != null)
                    {
                        return new SmtpConfig()
                        {
                            Host = userConfig.Host,
                            Username = userConfig.Username,
                            Password = userConfig.Password,
                            Port = userConfig.Port,
                            Security = userConfig.Security,
                            AuthorizationType = userConfig.AuthorizationType,
                            ClientId = userConfig.ClientId,
                            ClientSecret = userConfig.ClientSecret,
                            TenantId = userConfig.TenantId,
                        };
                    }

                    // Without a userConfig, the standard settings, including the OAuth client,
                    // secret and tenant, come from the studio record.
                    return new SmtpConfig()
                    {
                        Host = studio.SmtpHost,
                        Username = studio.SmtpUsername,
                        Password = studio.SmtpPassword,
                        Port = studio.SmtpPort,
                        Security = studio.SmtpSecurity,
                        AuthorizationType = studio.SmtpAuthorizationType,
                        ClientId = studio.SmtpApplicationIdOauth,
                        ClientSecret = studio.SmtpSecretOauth,
                        TenantId = studio.SmtpTenantIdOauth,
                    };
            }
        }
    }
}
