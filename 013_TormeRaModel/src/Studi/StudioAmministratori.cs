/*
 * Persistent DevExpress XPO entity that holds the whole configuration of one administrators'
 * studio. It covers identity and tax data, print headers and logos, four separate mail setups
 * (communications, certified PEC, interventions sending and a second interventions mailbox), bank
 * and SFTP transfer data, reminder options and integration credentials. Almost every member is a
 * field-backed property whose setter goes through SetPropertyValue, so XPO tracks and persists the
 * change; images and RTF texts are delayed and load only on first read. Owned child records hang
 * off the studio through named XPO associations. A few methods read these fields to judge whether
 * a mail or Zoom setup is complete, to build the print contact line and portal URL, and to keep a
 * single studio-level payment-reminder configuration; AfterConstruction gives new studios their
 * defaults and the next free Codice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI.WebControls;
using DevExpress.Xpo;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.Solleciti;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Zoom.Enums;
using TormeRa.Model.CRM;
using TormeRa.Model.Movimenti.MetodiRiconciliazione;

namespace TormeRa.Model.Studi
{
    /// <summary>
    /// The FluentValidation Validator attribute binds StudioAmministratoriValidator to this type,
    /// so any code that resolves validators from the attribute checks studios with that class.
    /// ILookupItem is met through DescrizioneLookup. DescrizioneLookup, Descrizione and ToString
    /// all return Denominazione, so lookups, lists and debug output show the same text, and all
    /// show null while Denominazione is unset.
    /// </summary>
    [Validator(typeof(StudioAmministratoriValidator))]
    public class StudioAmministratori : ConvertedEntity<Guid>, ILookupItem
    {
        /// <summary>
        /// Backing fields for the persisted properties below. Each one is written only through its
        /// property setter, so XPO records every change. On a new object the value-type fields
        /// start at their C# defaults (false, 0, 0m and the enum value 0) unless AfterConstruction
        /// assigns them. The bool? and int? fields start as null; most getters return that null
        /// unchanged, and only the two portal-URL getters replace it with a computed default.
        /// </summary>
        private bool _webEnabled;
        private string _webIdentificativo;
        private string _webUrlAccessoAlternativo;
        private string _webRaggruppamento;
        private int _webRaggruppamentoSort;
        private string _webTemplate;
        private string _webSkinColor;
        private bool _webGoogleTrackingAbilitato;
        private string _webGoogleTrackingAccount;
        private string _campoInps;
        private string _campoIva;
        private string _causale770;
        private string _codiceFiscale;
        private string _codiceTributo;
        private Anagrafiche.Indirizzo _indirizzo;
        private Anagrafiche.Indirizzo _indirizzoFiscale;
        private int _ritenutaAcconto;
        private string _oggettoMailSolleciti;
        private string _testoMailSolleciti;
        private string _datiStudioSolleciti;
        private string _codiceCUC;
        private string _homeBankingAbi;
        private string _homeBankingCab;
        private string _firma;
        private bool _logoBollettiniAttivo;
        private string _testoBollettini;
        private bool _QRCodeFattureIncluso;
        private bool _compilaRiferimentoIncasso;
        private bool _utilizzaDataProprietarioInSolleciti;
        private int _intestazioneLetteraTopMargin;
        private int _intestazioneLetteraLeftMargin;
        private string _codiceProtocolli;
        private bool _separaDebitiCreditiCondominiStatoPatrimoniale;
        /// <summary>
        /// Nullable, so that a setting nobody has answered (null) stays distinct from an explicit
        /// false; the getter passes the null through unchanged, and callers must decide what null
        /// means for them.
        /// </summary>
        private bool? _confermaConsuntivoConApprovazione;
        private bool _archiviaDocumentiComunicazioni;
        private bool _inviaCopiaComunicazioniEmailAStudio;
        private string _emailComunicazioni;
        private string _emailComunicazioniCopia;
        private ModalitaCopiaComunicazioni _modalitaComunicazioniCopia;
        private bool _emailConfermaLettura;
        private string _emailComunicazioniPEC;
        private string _emailInterventi;
        private bool _abilitaInvioEmail;
        private bool _abilitaInvioEmailPEC;
        private bool _TLS12;
        private string _smtpHost;
        private int _smtpPort;
        private string _smtpUsername;
        private string _smtpPassword;
        private string _smtpTenantIdOauth;
        private string _smtpSecretOauth;
        private string _smtpApplicationIdOauth;
        private SmtpSecurityModel _smtpSecurity;
        private EmailAuthorizationType _smtpAuthorizationType;
        private string _smtpPecHost;
        private int _smtpPecPort;
        private string _smtpPecUsername;
        private string _smtpPecPassword;
        private SmtpSecurityModel _smtpPecSecurity;
        private string _smtpPECTenantIdOauth;
        private string _smtpPECSecretOauth;
        private string _smtpPECApplicationIdOauth;
        private EmailAuthorizationType _smtpPECAuthorizationType;
        private string _smtpInterventiHost;
        private int _smtpInterventiPort;
        private string _smtpInterventiUsername;
        private string _smtpInterventiPassword;
        private SmtpSecurityModel _smtpInterventiSecurity;
        private string _smtpInterventiTenantIdOauth;
        private string _smtpInterventiSecretOauth;
        private string _smtpInterventiApplicationIdOauth;
        private EmailAuthorizationType _smtpInterventiAuthorizationType;
        private bool? _PrimaSincronizzazioneInterventiCompletata;
        private string _imapInterventiHost;
        private int _imapInterventiPort;
        private DateTime? _ultimaDataAggiornamentoMailRicevute;
        private bool _TLS12Interventi;
        private bool _emailConfermaLetturaInterventi;
        private bool _abilitaInvioEmailInterventi;
        private bool _pdfBookmarkSeparatorAttivo;
        private string _pdfBookmarkSeparator;
        private Amministratore _firmatario770;
        private bool _stampaDicituraLegge42013;
        private string _dicituraLegge42013;
        private bool _generaSollecitiDaModelliDocumento;
        private bool _generaSollecitiSelezioneManualeTipoSollecito;
        private Mav.TipoMav _tipoMavPredefinito;
        private Anagrafiche.ModalitaCaratteriCBI _modalitaCaratteriCbi;
        private ExportFilenameFattura _FatturaFilenameExport;
        private string _multidialogoUsername;
        private string _multidialogoPassword;
        private int _multidialogoLogo;
        private bool _abilitaGestioneInterventiWeb;
        private string _note;
        private decimal _solleciti_tariffa1;
        private DateTime? _dataDisdetta;
        private bool? _fatturaFineAnno;
        private bool? _saldoAProprietario;
        private decimal _solleciti_tariffa2;
        private decimal _solleciti_tariffa3;
        private int _scadenzeGgPreavvisoMav;
        private int _scadenzeGgScadenzaMav;
        private int _scadenzeGgIncassoSolleciti;
        private int _scadenzeGgRateScadute;
        private int _scadenzeGgRateInScadenza;
        private bool _ReminderSiNoAtAM;
        private int _ReminderGGAtAM;
        private bool _ReminderMail;
        private bool _ReminderSMS;
        private string _regimeFiscale;
        private string _tipoRitenuta;
        private decimal _percentualeritenuta;
        private bool _regimeMinimo;
        private bool _cassaPrevidenziale;
        private string _tipoCassa;
        private decimal _valorePercentuale;
        private string _tipoModalitaPagamento;
        private decimal _percentualecassa;
        private bool _soggettoRitenuta;
        private bool _DayReminder;
        private bool _DayReminderSms;
        private decimal _ImportoMinimo;
        /// <summary>
        /// Stored as nullable, but the matching properties never return null: while nothing has
        /// been saved, they substitute a default that depends on whether WebUrlAccessoAlternativo
        /// is filled.
        /// </summary>
        private bool? _AvvisiAggiungiUrlPortaleCondomini;
        private bool? _SollecitiAggiungiUrlPortaleCondomini;
        private bool _AttivaSollecitoUtenteSenzaContattoValido;
        private bool? _TestoAvvisiPersonalizzato;
        private string _TestoOggettoIniziale;
        /// <summary>
        /// The Obsolete attribute only makes the compiler warn callers. It does not change XPO
        /// mapping, so the related property is still read from and written to its column.
        /// </summary>
        [Obsolete]
        private string _TestoAvvisiIniziale;
        [Obsolete]
        private string _TestoAvvisiFinale;
        private string _TestoAvvisiPersonalizzatiIniziale;
        private string _TestoAvvisiPersonalizzatiFinale;
        private string _PasswordAndXor;
        private TipoSinteticoAnalitico _TipoSinteticoAnalitico;
        private SMSVettore _SMSVettore;
        private string _CodiceDestinatarioSDI;
        private bool _MittenteMailUser;
        private string _denominazioneintermediario;
        private string _partitaIvaIntermediario;
        private bool _CompilaIntermediario;
        private string _ibanIntermediario;
        private string _flussoIntermediario;
        private string _capIntermediario;
        private string _comuneNascitaIntermediario;
        private string _provinciaNascitaIntermediario;
        private string _indirizzoIntermediario;
        private string _cognomeIntermediario;
        private string _nomeIntermediario;
        private string _sessoIntermediario;
        private string _dataDiNascitaIntermediario;
        [Obsolete]
        private bool _ArubaUsaStd;
        [Obsolete]
        private bool _ArubaUsaInterventi;
        /// <summary>
        /// A fourth mail setup (enable flag, security, IMAP host and port, credentials, OAuth
        /// identifiers and authorization type), kept apart from the interventions sending fields.
        /// None of the validity methods in this class reads these fields.
        /// </summary>
        private bool _abilitaEmailRicezioneInterventiAlternativa;
        private SmtpSecurityModel _smtpRicezioneInterventiSecurity;
        private string _imapRicezioneInterventiHost;
        private int _imapRicezioneInterventiPort;
        private string _smtpRicezioneInterventiUsername;
        private string _smtpRicezioneInterventiPassword;
        private string _smtpRicezioneInterventiTenantIdOauth;
        private string _smtpRicezioneInterventiSecretOauth;
        private string _smtpRicezioneInterventiApplicationIdOauth;
        private EmailAuthorizationType _smtpRicezioneInterventiAuthorizationType;
        private string _abiBcc;
        private string _abiSondrio;
        private string _abiIntesa;
        private string _codiceSiaSondrio;
        private string _codiceServizio;
        private string _numeroListaSondrio;
        private string _webServiceSondrio;
        private string _pfxSondrio;
        private string _passwordPfxSondrio;
        private string _sftpHost;
        private int _sftpPort;
        private string _sftpUsername;
        private string _sftpPassword;
        private string _codiceEnteIntesa;
        private string _webServiceIntesa;
        private string _sftpHostIntesa;
        private int _sftpPortIntesa;
        private string _sftpUsernameIntesa;
        private string _sftpPasswordIntesa;
        private decimal _sogliaMinimaMav;
        private bool? _IntegrazioneGecowAbilitata;
        private string _codiceStudioGecow;
        private int? _limiteInterventiFornitore;
        private bool? _limiteInterventiBloccante;
        private bool? _assegnazioneAutomaticaInterventi;
        private int? _tempiAccettazioneIntervento;
        private bool? _showDownPayment;
        private AgenziaEntrate.AC.ModelloAcFormatoTracciato _modelloAcFormatoTracciato;
        private string _NexiPath;
        private string _NexiUsername;
        private string _NexiSecretKey;
        private string _NexiJavaHome;
        private string _NexiUrl;
        private string _MobyPayUsername;
        private string _MobyPayPassword;
        private string _WildixUrl;
        private string _WildixIncomingCallUrl;
        private string _zoomApiKey;
        private string _zoomApiSecret;
        private ZoomAuthenticationTypes _zoomApiAuthenticationType;
        private string _zoomApiApplicationId;
        private string _zoomApiClientId;
        private string _zoomApiClientSecret;
        private string _StampaTestoIniziale;
        private string _goToMeetingMail;
        private string _webexMail;
        /// <summary>
        /// One-to-one partner object; the ConfigurazioneScadenzaPagamento setter keeps the
        /// partner's Studio back-reference in step with this field.
        /// </summary>
        private StudioAmministratoriConfigurazioneScadenzaPagamento _configurazioneScadenzaPagamento;
        
        /// <SUMMARY>
        /// Descrizione da mostrare nella lookup per la selezione dello stesso
        /// </SUMMARY>
        public string DescrizioneLookup { get { return this.Denominazione; }}
        
        
        /// <summary>
        /// Controlla se i campi di configurazione riguardanti Zoom sono compilati correttamente
        /// </summary>
        public bool CheckZoomCompiledCorrectly()
        {
            // Only two authentication types have rules. Any other value, including an unset enum
            // value that matches neither case, falls to default and returns false, so the Zoom
            // setup then always counts as incomplete. Whitespace-only values count as empty in
            // both branches.
            switch (this.ZoomApiAuthenticationType)
            {
                case ZoomAuthenticationTypes.SERVER_TO_SERVER:
                    // Per l'autorizzazione OAuth gli attributi necessari sono:
                    // - ZoomApiApplicationID
                    // - ZoomApiClientID
                    // - ZoomApiClientSecret
                    // Ritorniamo true se tutti e tre gli attributi sono stati valorizzati 
                    return !string.IsNullOrWhiteSpace(this.ZoomApiApplicationId)
                           && !string.IsNullOrWhiteSpace(this.ZoomApiClientId)
                           && !string.IsNullOrWhiteSpace(this.ZoomApiClientSecret);
                case ZoomAuthenticationTypes.JWT:
                    // Per l'autorizzazione JWT gli attributi necessari sono:
                    // - ZoomApiKey
                    // - ZoomApiSecret
                    // Ritorniamo true se tutti e due gli attributi sono stati valorizzati
                    return !string.IsNullOrWhiteSpace(this.ZoomApiKey)
                           && !string.IsNullOrWhiteSpace(this.ZoomApiSecret);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Autogenera una stringa di testo con i contatti da inserire nelle stampe dello studio
        /// </summary>
        public string ContattiPerStampe
        {
            get
            {
                // Keeps only contacts flagged IncludiInStampe, sorts them by OrdineStampa, and
                // appends the short type description, a space, the reference and a space for each
                // one. The final Trim removes the trailing space. For example, with contacts
                // (order 2, type Fax, R2), (order 1, type Tel, R1) and one not flagged, the result
                // is "Tel R1 Fax R2", assuming those are the short descriptions. With no flagged
                // contacts the result is an empty string, never null.
                var sb = new StringBuilder();

                // ToList materialises the filtered and ordered sequence so that List.ForEach can
                // run over it. Enumerable.OrderBy is stable, so contacts with the same
                // OrdineStampa keep their order from the collection.
                Contatti.Where(x => x.IncludiInStampe).OrderBy(x => x.OrdineStampa).ToList().ForEach(c => sb.Append(string.Format("{0} {1} ", c.Tipologia.GetDescrizioneBreve(), c.Riferimento)));

                return sb.ToString().Trim();
            }
        }

        /// <summary>
        /// Returns the studio-level payment-reminder configuration, which is the entry in
        /// ConfigurazioniSolleciti whose Condominio is null. Before returning, it also removes any
        /// extra studio-level entries, so a call that looks like a read can change the collection.
        /// Entries tied to a Condominio are never touched. If there is no studio-level entry the
        /// result is null, and callers must handle that.
        /// </summary>
        public ConfigurazioneSollecito GetConfigurazioneSollecito()
        {
            // Cleanup runs only when two or more studio-level entries exist. With exactly one, the
            // loop is skipped and that entry is returned; with none, the method goes straight to
            // the final FirstOrDefault and returns null.
            if (ConfigurazioniSolleciti.Count(x => x.Condominio is null) > 1)
            {
                // The first studio-level entry in collection order wins, and its Id is the one
                // kept. For example, with entries A, B and C without a Condominio plus D for a
                // condominium: A is kept, B and C are removed, D stays, and A is returned.
                var confValidaId = ConfigurazioniSolleciti
                    .FirstOrDefault(x => x.Condominio is null).Id;

                // ToList copies the entries to remove before the loop starts, so Remove does not
                // change the collection while it is being enumerated. The association carries
                // DeleteOnRemove, so XPO also deletes each removed entry instead of just unlinking
                // it.
                foreach (var configurazione in ConfigurazioniSolleciti
                    .Where(x => x.Condominio is null && x.Id != confValidaId).ToList())
                {
                    ConfigurazioniSolleciti.Remove(configurazione);
                }
            }

            // After the cleanup at most one studio-level entry remains, so this returns the same
            // object the cleanup kept. SollecitiAutomaticiAttivi uses the same first-match rule.
            return ConfigurazioniSolleciti.FirstOrDefault(x => x.Condominio is null);
        }

        /// <summary>
        /// Checks the communications mail setup; the rules depend on SmtpAuthorizationType. For any
        /// type other than OAuth_Microsoft, EmailComunicazioni and SmtpHost must be filled, and a
        /// username without a password fails. For OAuth_Microsoft, only the username and the three
        /// OAuth values count, and address, host and password are ignored. For example, basic auth
        /// with address, host and username filled but a blank password returns false; the same
        /// setup with a blank username returns true.
        /// </summary>
        public bool ConfigurazioneEmailValida()
        {
            if (SmtpAuthorizationType != EmailAuthorizationType.OAuth_Microsoft)
            {
                if (string.IsNullOrWhiteSpace(this.EmailComunicazioni)) return false;

                if (string.IsNullOrWhiteSpace(this.SmtpHost)) return false;

                // A blank username is accepted as sending without credentials. Only a half-filled
                // pair, with a username but no password, is rejected; a password without a
                // username passes.
                if (!string.IsNullOrWhiteSpace(this.SmtpUsername)
                    && string.IsNullOrWhiteSpace(this.SmtpPassword)) return false;
            }
            else
            {
                // This branch returns directly, so the final return true is reached only on the
                // non-OAuth path. All four values must be non-blank, and whitespace-only strings
                // count as blank.
                return !string.IsNullOrWhiteSpace(this.SmtpUsername)
                       && !string.IsNullOrWhiteSpace(this.SmtpTenantIdOauth)
                       && !string.IsNullOrWhiteSpace(this.SmtpSecretOauth)
                       && !string.IsNullOrWhiteSpace(this.SmtpApplicationIdOauth);
            }

            return true;
        }

        /// <summary>
        /// Checks the PEC mail setup with the same three rules as the non-OAuth branch of
        /// ConfigurazioneEmailValida: the PEC address and host must be non-blank, and a PEC
        /// username needs a PEC password. The result depends only on those four fields, whatever
        /// SmtpPECAuthorizationType holds.
        /// </summary>
        public bool ConfigurazionePecValida()
        {

            if (string.IsNullOrWhiteSpace(this.EmailComunicazioniPEC)) return false;

            if (string.IsNullOrWhiteSpace(this.SmtpPecHost)) return false;

            if (!string.IsNullOrWhiteSpace(this.SmtpPecUsername)
                && string.IsNullOrWhiteSpace(this.SmtpPecPassword)) return false;

            return true;

        }

        /// <summary>
        /// Exact, case-sensitive string equality with one fixed host name. A difference in letter
        /// case or surrounding spaces does not match, and a null host returns false without
        /// throwing.
        /// </summary>
        public bool IsSmtpInterventoOffice365()
        {
            return this.SmtpInterventiHost == "smtp.office365.com";
        }

        /// <summary>
        /// Loose shape check on SmtpInterventiUsername: word characters, optionally joined by the
        /// listed punctuation, then an @, then a domain with at least one dot. The pattern has no
        /// start or end anchors, so IsMatch succeeds if any part of the text has that shape.
        /// Regex.IsMatch throws ArgumentNullException for null input, so the username must be set
        /// before this is called.
        /// </summary>
        public bool IsSmtpInterventiUsernameValid()
        {
            return System.Text.RegularExpressions.Regex.IsMatch(this.SmtpInterventiUsername, @"\w+([-+.'&]\w+)*@\w+([-.&]\w+)*\.\w+([-.]\w+)*");
        }
        /// <summary>
        /// Applies the username shape rule only when the interventions host is the one tested by
        /// IsSmtpInterventoOffice365 and a username is filled; every other combination returns
        /// true. For example, that host with a username lacking an @ returns false, another host
        /// with the same username returns true, and that host with a blank username returns true.
        /// </summary>
        public bool CheckSmtpInterventiUsername()
        {
            // The non-blank test also keeps a null username away from the regex call, which would
            // otherwise throw ArgumentNullException.
            if (this.IsSmtpInterventoOffice365() && !string.IsNullOrWhiteSpace(this.SmtpInterventiUsername))
            {
                if (this.IsSmtpInterventiUsernameValid())
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the rules of ConfigurazioneEmailValida to the interventions setup. For basic
        /// auth it checks EmailInterventi, SmtpInterventiHost and the interventions
        /// username/password pair; for OAuth_Microsoft it needs the username plus the three
        /// interventions OAuth values. It does not call CheckSmtpInterventiUsername, so the
        /// host-specific username rule has to be checked separately.
        /// </summary>
        public bool ConfigurazioneInterventiValida()
        {
            if (SmtpInterventiAuthorizationType != EmailAuthorizationType.OAuth_Microsoft)
            {
                if (string.IsNullOrWhiteSpace(this.EmailInterventi)) return false;

                if (string.IsNullOrWhiteSpace(this.SmtpInterventiHost)) return false;

                if (!string.IsNullOrWhiteSpace(this.SmtpInterventiUsername)
                    && string.IsNullOrWhiteSpace(this.SmtpInterventiPassword)) return false;

            }
            else
            {
                return !string.IsNullOrWhiteSpace(this.SmtpInterventiUsername)
                       && !string.IsNullOrWhiteSpace(this.SmtpInterventiTenantIdOauth)
                       && !string.IsNullOrWhiteSpace(this.SmtpInterventiSecretOauth)
                       && !string.IsNullOrWhiteSpace(this.SmtpInterventiApplicationIdOauth);
            }

            return true;
        }

        /// <summary>
        /// Setters in this class use XPO's SetPropertyValue. It stores the value in the backing
        /// field and, when the value differs, raises the change notification and marks the object
        /// as modified so the next commit saves it.
        /// </summary>
        public bool WebEnabled
        {
            get { return _webEnabled; }
            set { SetPropertyValue("WebEnabled", ref _webEnabled, value); }
        }

        /// <summary>
        /// Size sets the length of the column XPO creates for the string, here 200 characters.
        /// Strings without a Size attribute get XPO's default string length, so check column length
        /// before storing long values in them.
        /// </summary>
        [Size(200)]
        [DevExpress.Xpo.DisplayName("WebIdentificativo")]
        public string WebIdentificativo
        {
            get { return _webIdentificativo; }
            set { SetPropertyValue("WebIdentificativo", ref _webIdentificativo, value); }
        }

        /// <summary>
        /// When filled, WebUrlAccessoAlternativo replaces the generated address in WebUrlAccesso.
        /// It also switches on, by default, the two portal-URL options
        /// AvvisiAggiungiUrlPortaleCondomini and SollecitiAggiungiUrlPortaleCondomini while those
        /// have never been set.
        /// </summary>
        [Size(400)]
        [DisplayName("WebUrlAccessoAlternativo")]
        public string WebUrlAccessoAlternativo
        {
            get { return _webUrlAccessoAlternativo; }
            set { SetPropertyValue("WebUrlAccessoAlternativo", ref _webUrlAccessoAlternativo, value); }
        }

        [Size(50)]
        public string WebRaggruppamento
        {
            get { return _webRaggruppamento; }
            set { SetPropertyValue("WebRaggruppamento", ref _webRaggruppamento, value); }
        }

        [DevExpress.Xpo.DisplayName("WebRaggruppamentoSort")]
        public int WebRaggruppamentoSort
        {
            get { return _webRaggruppamentoSort; }
            set { SetPropertyValue("WebRaggruppamentoSort", ref _webRaggruppamentoSort, value); }
        }

        [Size(50)]
        public string WebTemplate
        {
            get { return _webTemplate; }
            set { SetPropertyValue("WebTemplate", ref _webTemplate, value); }
        }

        [Size(50)]
        public string WebSkinColor
        {
            get { return _webSkinColor; }
            set { SetPropertyValue("WebSkinColor", ref _webSkinColor, value); }
        }

        [DisplayName("WebGoogleTrackingAbilitato")]
        public bool WebGoogleTrackingAbilitato
        {
            get { return _webGoogleTrackingAbilitato; }
            set { SetPropertyValue("WebGoogleTrackingAbilitato", ref _webGoogleTrackingAbilitato, value); }
        }

        [Size(20)] 
        [DisplayName("WebGoogleTrackingAccount")]
        public string WebGoogleTrackingAccount
        {
            get { return _webGoogleTrackingAccount; }
            set { SetPropertyValue("WebGoogleTrackingAccount", ref _webGoogleTrackingAccount, value); }
        }

        /// <summary>
        /// Aggregated together with DeleteOnRemove makes the profiles belong to this studio: XPO
        /// deletes them along with the studio, and deletes a profile that is removed from the
        /// collection. The association name must be the same string used on the profile's reference
        /// property, or XPO cannot pair the two sides.
        /// </summary>
        [DoNotClone]
        [Aggregated]
        [TormeRa.Common.Attributes.SortCollection("Descrizione")]
        [Association("StudioAmministratori-ProfiloAbilitazione"), DeleteOnRemove]
        public XPCollection<TormeRa.Model.Web.Abilitazioni.ProfiloAbilitazione> ProfiliAbilitazioni => GetCollection<TormeRa.Model.Web.Abilitazioni.ProfiloAbilitazione>("ProfiliAbilitazioni");

        /// <summary>
        /// Uses the alternative URL when it is non-blank. Otherwise it builds an http address that
        /// puts WebIdentificativo in front of a fixed domain as the first host label. For example,
        /// WebIdentificativo "studio1" with no alternative gives an address whose host starts with
        /// "studio1.". The result is computed on every read and is not stored.
        /// </summary>
        public string WebUrlAccesso
        {
            get
            {
                if(!string.IsNullOrWhiteSpace(this.WebUrlAccessoAlternativo))
                {
                    return this.WebUrlAccessoAlternativo;
                }

                return $"http://{this.WebIdentificativo}.tormera.example";
            }
        }

        public StudioAmministratori() { }

        /// <summary>
        /// Attaches the object to the given XPO Session. XPO calls AfterConstruction only for
        /// objects created new in code, not for objects loaded from the database, so the defaults
        /// set there never overwrite stored values.
        /// </summary>
        public StudioAmministratori(Session session) : base(session) { }

        private int _codice;

        /// <summary>
        /// A new studio gets its initial Codice from AfterConstruction, as the highest existing
        /// Codice plus one; after that it can be changed through this setter like any other field.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Codice")]
        public int Codice
        {
            get { return _codice; }
            set { SetPropertyValue("Codice", ref _codice, value); }
        }

        private string _denominazione;

        [Size(250)]
        [DevExpress.Xpo.DisplayName("Denominazione")]
        public string Denominazione
        {
            get { return _denominazione; }
            set { SetPropertyValue("Denominazione", ref _denominazione, value); }
        }

        private string _denominazioneFiscale;

        [Size(250)]
        [DevExpress.Xpo.DisplayName("Denominazione Fiscale")]
        public string DenominazioneFiscale
        {
            get { return _denominazioneFiscale; }
            set { SetPropertyValue("DenominazioneFiscale", ref _denominazioneFiscale, value); }
        }

        private string _partitaIva;

        /// <summary>
        /// Size(11) matches the 11 digits of an Italian VAT number, and CodiceFiscale's Size(16)
        /// matches the 16 characters of an Italian fiscal code. Longer values do not fit the
        /// columns.
        /// </summary>
        [Size(11)]
        [DevExpress.Xpo.DisplayName("Partita Iva")]
        public string PartitaIva
        {
            get { return _partitaIva; }
            set { SetPropertyValue("PartitaIva", ref _partitaIva, value); }
        }

        private string _esigibilitaiva;

        [DevExpress.Xpo.DisplayName("EsigibilitaIva")]
        public string EsigibilitaIva
        {
            get { return _esigibilitaiva; }
            set { SetPropertyValue("EsigibilitaIva", ref _esigibilitaiva, value); }
        }

        /// <summary>
        /// The reminder mail subject, body and studio data are held in 8000-character columns; they
        /// load with the rest of the row because they are not Delayed.
        /// </summary>
        [Size(8000)]
        [DevExpress.Xpo.DisplayName("OggettoMailSolleciti")]
        public string OggettoMailSolleciti
        {
            get { return _oggettoMailSolleciti; }
            set { SetPropertyValue("OggettoMailSolleciti", ref _oggettoMailSolleciti, value); }
        }

        [Size(8000)]
        [DevExpress.Xpo.DisplayName("TestoMailSolleciti")]
        public string TestoMailSolleciti
        {
            get { return _testoMailSolleciti; }
            set { SetPropertyValue("TestoMailSolleciti", ref _testoMailSolleciti, value); }
        }

        [Size(8000)]
        [DevExpress.Xpo.DisplayName("DatiStudioSolleciti")]
        public string DatiStudioSolleciti
        {
            get { return _datiStudioSolleciti; }
            set { SetPropertyValue("DatiStudioSolleciti", ref _datiStudioSolleciti, value); }
        }

        [Size(16)]
        [DevExpress.Xpo.DisplayName("Codice Fiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        /// <summary>
        /// Every instance starts with the two-letter value "IT". For objects read from the
        /// database, the stored value then replaces it, including a stored null. Size(2) limits the
        /// column to two characters.
        /// </summary>
        private string _nazione = "IT";

        [Size(2)]
        [DevExpress.Xpo.DisplayName("Nazione")]
        public string Nazione
        {
            get { return _nazione; }
            set { SetPropertyValue("Nazione", ref _nazione, value); }
        }

        private string _codiceSia;

        [Size(5)]
        [DevExpress.Xpo.DisplayName("Codice Sia")]
        public string CodiceSia
        {
            get { return _codiceSia; }
            set { SetPropertyValue("CodiceSia", ref _codiceSia, value); }
        }

        [DevExpress.Xpo.DisplayName("Causale770")]
        public string Causale770
        {
            get { return _causale770; }
            set { SetPropertyValue("Causale770", ref _causale770, value); }
        }

        [Size(8)]
        public string CodiceCUC
        {
            get { return _codiceCUC; }
            set { SetPropertyValue("CodiceCUC", ref _codiceCUC, value); }
        }

        [Size(5)]
        [DevExpress.Xpo.DisplayName("Home Banking Abi")]
        public string HomeBankingAbi
        {
            get { return _homeBankingAbi; }
            set { SetPropertyValue("HomeBankingAbi", ref _homeBankingAbi, value); }
        }

        [Size(5)]
        [DevExpress.Xpo.DisplayName("HomeBankingCab")]
        public string HomeBankingCab
        {
            get { return _homeBankingCab; }
            set { SetPropertyValue("HomeBankingCab", ref _homeBankingCab, value); }
        }

        /// <summary>
        /// Aggregated: the address object is owned by the studio and deleted with it.
        /// AfterConstruction creates a separate Indirizzo for this property and for
        /// IndirizzoFiscale, so on a new studio the two never share one instance and neither is
        /// null.
        /// </summary>
        [Aggregated]
        [DevExpress.Xpo.DisplayName("Indirizzo")]
        public Anagrafiche.Indirizzo Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue("Indirizzo", ref _indirizzo, value); }
        }

        [Aggregated]
        [DevExpress.Xpo.DisplayName("IndirizzoFiscale")]
        public Anagrafiche.Indirizzo IndirizzoFiscale
        {
            get
            {
                return _indirizzoFiscale;
            }
            set
            {
                SetPropertyValue("IndirizzoFiscale", ref _indirizzoFiscale, value);
            }
        }

        [Size(4)]
        [DevExpress.Xpo.DisplayName("Codice Tributo")]
        public string CodiceTributo
        {
            get { return _codiceTributo; }
            set { SetPropertyValue("CodiceTributo", ref _codiceTributo, value); }
        }

        [Size(10)]
        [DevExpress.Xpo.DisplayName("CampoIva")]
        public string CampoIva
        {
            get
            {
                return _campoIva;
            }
            set
            {
                SetPropertyValue("CampoIva", ref _campoIva, value);
            }
        }

        [Size(10)]
        [DevExpress.Xpo.DisplayName("CampoInps")]
        public string CampoInps
        {
            get
            {
                return _campoInps;
            }
            set
            {
                SetPropertyValue("CampoInps", ref _campoInps, value);
            }
        }

        [DevExpress.Xpo.DisplayName("RitenutaAcconto")]
        public int RitenutaAcconto
        {
            get { return _ritenutaAcconto; }
            set { SetPropertyValue("RitenutaAcconto", ref _ritenutaAcconto, value); }
        }

        [Size(200)]
        [DevExpress.Xpo.DisplayName("Firma")]
        public string Firma
        {
            get { return _firma; }
            set { SetPropertyValue("Firma", ref _firma, value); }
        }

        /// <summary>
        /// Delayed: the image is not read with the rest of the row but fetched on the first access
        /// to the getter. ImageValueConverter turns the stored bytes into a System.Drawing.Image
        /// and back. Because of the delayed load, reading Logo for many studios in a loop causes an
        /// extra database round trip per studio.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Logo")]
        [ValueConverter(typeof(DevExpress.Xpo.Metadata.ImageValueConverter))]
        [Delayed]
        public System.Drawing.Image Logo
        {
            get { return GetDelayedPropertyValue<System.Drawing.Image>("Logo"); }
            set { SetDelayedPropertyValue<System.Drawing.Image>("Logo", value); }
        }

        [DevExpress.Xpo.DisplayName("LogoWeb")]
        [ValueConverter(typeof(DevExpress.Xpo.Metadata.ImageValueConverter))]
        [Delayed]
        public System.Drawing.Image LogoWeb
        {
            get { return GetDelayedPropertyValue<System.Drawing.Image>("LogoWeb"); }
            set { SetDelayedPropertyValue<System.Drawing.Image>("LogoWeb", value); }
        }

        [DevExpress.Xpo.DisplayName("LogoBollettini")]
        [ValueConverter(typeof(DevExpress.Xpo.Metadata.ImageValueConverter))]
        [Delayed]
        public System.Drawing.Image LogoBollettini
        {
            get {

                var im = GetDelayedPropertyValue<System.Drawing.Image>("LogoBollettini");

                return im;

            }
            set {

                SetDelayedPropertyValue<System.Drawing.Image>("LogoBollettini", value);

            }
        }

        /// <summary>
        /// LogoBollettiniAttivo is stored separately from LogoBollettini; nothing in this class
        /// ties the flag to whether an image exists, so either can be set without the other.
        /// </summary>
        [DevExpress.Xpo.DisplayName("LogoBollettiniAttivo")]
        public bool LogoBollettiniAttivo
        {
            get { return _logoBollettiniAttivo; }
            set { SetPropertyValue("LogoBollettiniAttivo", ref _logoBollettiniAttivo, value); }
        }

        [Size(255)]
        [DevExpress.Xpo.DisplayName("TestoBollettini")]
        public string TestoBollettini
        {
            get { return _testoBollettini; }
            set { SetPropertyValue("TestoBollettini", ref _testoBollettini, value); }
        }

        [DevExpress.Xpo.DisplayName("QRCodeFattureIncluso")]
        public bool QRCodeFattureIncluso
        {
            get { return _QRCodeFattureIncluso; }
            set { SetPropertyValue("QRCodeFattureIncluso", ref _QRCodeFattureIncluso, value); }
        }

        /// <summary>
        /// Same delayed-image pattern as Logo and LogoWeb: the bytes are stored through
        /// ImageValueConverter and read only when IntestazioneGrafica is first accessed.
        /// </summary>
        [DevExpress.Xpo.DisplayName("IntestazioneGrafica")]
        [ValueConverter(typeof(DevExpress.Xpo.Metadata.ImageValueConverter))]
        [Delayed]
        public System.Drawing.Image IntestazioneGrafica
        {
            get { return GetDelayedPropertyValue<System.Drawing.Image>("IntestazioneGrafica"); }
            set {
                SetDelayedPropertyValue<System.Drawing.Image>("IntestazioneGrafica", value);
            }
        }
        
        [DevExpress.Xpo.DisplayName("CompilaRiferimentoIncasso")]
        public bool CompilaRiferimentoIncasso
        {
            get { return _compilaRiferimentoIncasso; }
            set { SetPropertyValue("CompilaRiferimentoIncasso", ref _compilaRiferimentoIncasso, value); }
        }

        [DevExpress.Xpo.DisplayName("UtilizzaDataProprietarioInSolleciti")]
        public bool UtilizzaDataProprietarioInSolleciti
        {
            get { return _utilizzaDataProprietarioInSolleciti; }
            set { SetPropertyValue("UtilizzaDataProprietarioInSolleciti", ref _utilizzaDataProprietarioInSolleciti, value); }
        }

        /// <summary>
        /// SizeAttribute.Unlimited makes XPO create a column with no length limit. Delayed keeps
        /// the possibly large RTF text out of the normal row load until the getter is first read;
        /// FirmaEmailRtf works the same way.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DevExpress.Xpo.DisplayName("IntestazioneStudioRtf")]
        [Delayed]
        public string IntestazioneStudioRtf
        {
            get { return GetDelayedPropertyValue<string>("IntestazioneStudioRtf"); }
            set { SetDelayedPropertyValue<string>("IntestazioneStudioRtf", value); }
        }
        
        /// <summary>
        /// The two header margins are plain ints that start at 0 on a new studio. This class stores
        /// any int value and does not check a range.
        /// </summary>
        [DevExpress.Xpo.DisplayName("IntestazioneLetteraTopMargin")]
        public int IntestazioneLetteraTopMargin
        {
            get { return _intestazioneLetteraTopMargin; }
            set { SetPropertyValue("IntestazioneLetteraTopMargin", ref _intestazioneLetteraTopMargin, value); }
        }

        [DevExpress.Xpo.DisplayName("IntestazioneLetteraLeftMargin")]
        public int IntestazioneLetteraLeftMargin
        {
            get { return _intestazioneLetteraLeftMargin; }
            set { SetPropertyValue("IntestazioneLetteraLeftMargin", ref _intestazioneLetteraLeftMargin, value); }
        }

        [Size(SizeAttribute.Unlimited)]
        [DevExpress.Xpo.DisplayName("FirmaEmailRtf")]
        [Delayed]
        public string FirmaEmailRtf
        {
            get { return GetDelayedPropertyValue<string>("FirmaEmailRtf"); }
            set { SetDelayedPropertyValue<string>("FirmaEmailRtf", value); }
        }

        [Size(15)]
        [DevExpress.Xpo.DisplayName("CodiceProtocolli")]
        public string CodiceProtocolli
        {
            get { return _codiceProtocolli; }
            set { SetPropertyValue("CodiceProtocolli", ref _codiceProtocolli, value); }
        }

        [DevExpress.Xpo.DisplayName("SeparaDebitiCreditiCondominiStatoPatrimoniale")]
        public bool SeparaDebitiCreditiCondominiStatoPatrimoniale
        {
            get { return _separaDebitiCreditiCondominiStatoPatrimoniale; }
            set { SetPropertyValue("SeparaDebitiCreditiCondominiStatoPatrimoniale", ref _separaDebitiCreditiCondominiStatoPatrimoniale, value); }
        }

        [DevExpress.Xpo.DisplayName("ConfermaConsuntivoConApprovazione")]
        public bool? ConfermaConsuntivoConApprovazione
        {
            get { return _confermaConsuntivoConApprovazione; }
            set { SetPropertyValue("ConfermaConsuntivoConApprovazione", ref _confermaConsuntivoConApprovazione, value); }
        }

        [DisplayName("ArchiviaDocumentiComunicazioni")]
        public bool ArchiviaDocumentiComunicazioni
        {
            get { return _archiviaDocumentiComunicazioni; }
            set { SetPropertyValue("ArchiviaDocumentiComunicazioni", ref _archiviaDocumentiComunicazioni, value); }
        }

        [DisplayName("InviaCopiaComunicazioniEmailAStudio")]
        public bool InviaCopiaComunicazioniEmailAStudio
        {
            get { return this._inviaCopiaComunicazioniEmailAStudio; }
            set { SetPropertyValue(nameof(InviaCopiaComunicazioniEmailAStudio), ref this._inviaCopiaComunicazioniEmailAStudio, value); }
        }

        /// <summary>
        /// EmailComunicazioni is one of the two values that ConfigurazioneEmailValida requires for
        /// any setup that is not OAuth_Microsoft.
        /// </summary>
        [Size(400)]
        [DisplayName("EmailComunicazioni")]
        public string EmailComunicazioni
        {
            get { return this._emailComunicazioni; }
            set { SetPropertyValue(nameof(EmailComunicazioni), ref this._emailComunicazioni, value); }
        }

        [Size(400)]
        [DisplayName("EmailComunicazioniCopia")]
        public string EmailComunicazioniCopia
        {
            get { return this._emailComunicazioniCopia; }
            set { SetPropertyValue(nameof(EmailComunicazioniCopia), ref this._emailComunicazioniCopia, value); }
        }

        [DisplayName("ModalitaComunicazioniCopia")]
        public ModalitaCopiaComunicazioni ModalitaComunicazioniCopia
        {
            get { return this._modalitaComunicazioniCopia; }
            set { SetPropertyValue(nameof(ModalitaComunicazioniCopia), ref this._modalitaComunicazioniCopia, value); }
        }

        [DisplayName("EmailConfermaLettura")]
        public bool EmailConfermaLettura
        {
            get { return this._emailConfermaLettura; }
            set { SetPropertyValue(nameof(EmailConfermaLettura), ref this._emailConfermaLettura, value); }
        }

        [Size(400)]
        [DisplayName("EmailComunicazioniPEC")]
        public string EmailComunicazioniPEC
        {
            get { return _emailComunicazioniPEC; }
            set { SetPropertyValue("EmailComunicazioniPEC", ref _emailComunicazioniPEC, value); }
        }

        [DisplayName("EmailInterventi")]
        public string EmailInterventi
        {
            get { return _emailInterventi; }
            set { SetPropertyValue("EmailInterventi", ref _emailInterventi, value); }
        }

        [DisplayName("AbilitaInvioEmail")]
        public bool AbilitaInvioEmail
        {
            get { return _abilitaInvioEmail; }
            set { SetPropertyValue("AbilitaInvioEmail", ref _abilitaInvioEmail, value); }
        }

        [DisplayName("AbilitaInvioEmailPEC")]
        public bool AbilitaInvioEmailPEC
        {
            get { return _abilitaInvioEmailPEC; }
            set { SetPropertyValue("AbilitaInvioEmailPEC", ref _abilitaInvioEmailPEC, value); }
        }

        [DisplayName("ProtocolloTLS12")]
        public bool TLS12
        {
            get { return this._TLS12; }
            set { SetPropertyValue("ProtocolloTLS12", ref this._TLS12, value); }
        }

        /// <summary>
        /// SmtpHost, SmtpPort, SmtpUsername, SmtpPassword, SmtpSecurity and the three OAuth strings
        /// form the communications mail setup. ConfigurazioneEmailValida checks host, username,
        /// password and the OAuth values but not SmtpPort or SmtpSecurity, so a port of 0 still
        /// passes that check.
        /// </summary>
        [Size(400)]
        [DisplayName("SmtpHost")]
        public string SmtpHost
        {
            get { return this._smtpHost; }
            set { SetPropertyValue(nameof(SmtpHost), ref this._smtpHost, value); }
        }

        [DisplayName("SmtpPort")]
        public int SmtpPort
        {
            get { return this._smtpPort; }
            set { SetPropertyValue(nameof(SmtpPort), ref this._smtpPort, value); }
        }

        [Size(400)]
        [DisplayName("SmtpUsername")]
        public string SmtpUsername
        {
            get { return this._smtpUsername; }
            set { SetPropertyValue(nameof(SmtpUsername), ref this._smtpUsername, value); }
        }

        [Size(400)]
        [DisplayName("SmtpPassword")]
        public string SmtpPassword
        {
            get { return this._smtpPassword; }
            set { SetPropertyValue(nameof(SmtpPassword), ref this._smtpPassword, value); }
        }

        /// <summary>
        /// The three OAuth values are required together only when SmtpAuthorizationType is
        /// OAuth_Microsoft; under any other type ConfigurazioneEmailValida ignores them.
        /// </summary>
        [Size(500)]
        [DisplayName("SmtpTenantIdOauth")]
        public string SmtpTenantIdOauth
        {
            get { return this._smtpTenantIdOauth; }
            set { SetPropertyValue(nameof(SmtpTenantIdOauth), ref this._smtpTenantIdOauth, value); }
        }

        [Size(500)]
        [DisplayName("SmtpSecretOauth")]
        public string SmtpSecretOauth
        {
            get { return this._smtpSecretOauth; }
            set { SetPropertyValue(nameof(SmtpSecretOauth), ref this._smtpSecretOauth, value); }
        }

        [Size(500)]
        [DisplayName("SmtpApplicationIdOauth")]
        public string SmtpApplicationIdOauth
        {
            get { return this._smtpApplicationIdOauth; }
            set { SetPropertyValue(nameof(SmtpApplicationIdOauth), ref this._smtpApplicationIdOauth, value); }
        }

        public SmtpSecurityModel SmtpSecurity
        {
            get { return this._smtpSecurity; }
            set { SetPropertyValue(nameof(SmtpSecurity), ref this._smtpSecurity, value); }
        }

        /// <summary>
        /// Nullable(false) makes XPO create the column as NOT NULL. A new studio stores the enum
        /// value 0 unless another type is chosen, and that value decides which branch
        /// ConfigurazioneEmailValida takes.
        /// </summary>
        [DisplayName("SmtpAuthorizationType")]
        [Nullable(false)]
        public EmailAuthorizationType SmtpAuthorizationType
        {
            get { return this._smtpAuthorizationType; }
            set { SetPropertyValue(nameof(SmtpAuthorizationType), ref this._smtpAuthorizationType, value); }
        }

        [Size(400)]
        [DisplayName("SmtpPecHost")]
        public string SmtpPecHost
        {
            get { return this._smtpPecHost; }
            set { SetPropertyValue(nameof(SmtpPecHost), ref this._smtpPecHost, value); }
        }

        [DisplayName("SmtpPecPort")]
        public int SmtpPecPort
        {
            get { return this._smtpPecPort; }
            set { SetPropertyValue(nameof(SmtpPecPort), ref this._smtpPecPort, value); }
        }

        [Size(400)]
        [DisplayName("SmtpPecUsername")]
        public string SmtpPecUsername
        {
            get { return this._smtpPecUsername; }
            set { SetPropertyValue(nameof(SmtpPecUsername), ref this._smtpPecUsername, value); }
        }

        [Size(400)]
        [DisplayName("SmtpPecPassword")]
        public string SmtpPecPassword
        {
            get { return this._smtpPecPassword; }
            set { SetPropertyValue(nameof(SmtpPecPassword), ref this._smtpPecPassword, value); }
        }

        public SmtpSecurityModel SmtpPecSecurity
        {
            get { return _smtpPecSecurity; }
            set { SetPropertyValue(nameof(SmtpPecSecurity), ref _smtpPecSecurity, value); }
        }

        /// <summary>
        /// These PEC OAuth strings and SmtpPECAuthorizationType are stored, but no method of this
        /// class reads them; ConfigurazionePecValida looks only at the PEC address, host, username
        /// and password.
        /// </summary>
        [Size(500)]
        [DisplayName("SmtpPECTenantIdOauth")]
        public string SmtpPECTenantIdOauth
        {
            get { return this._smtpPECTenantIdOauth; }
            set { SetPropertyValue(nameof(SmtpPECTenantIdOauth), ref this._smtpPECTenantIdOauth, value); }
        }

        [Size(500)]
        [DisplayName("SmtpPECSecretOauth")]
        public string SmtpPECSecretOauth
        {
            get { return this._smtpPECSecretOauth; }
            set { SetPropertyValue(nameof(SmtpPECSecretOauth), ref this._smtpPECSecretOauth, value); }
        }

        [Size(500)]
        [DisplayName("SmtpPECApplicationIdOauth")]
        public string SmtpPECApplicationIdOauth
        {
            get { return this._smtpPECApplicationIdOauth; }
            set { SetPropertyValue(nameof(SmtpPECApplicationIdOauth), ref this._smtpPECApplicationIdOauth, value); }
        }

        [DisplayName("SmtpPECAuthorizationType")]
        [Nullable(false)]
        public EmailAuthorizationType SmtpPECAuthorizationType
        {
            get { return this._smtpPECAuthorizationType; }
            set { SetPropertyValue(nameof(SmtpPECAuthorizationType), ref this._smtpPECAuthorizationType, value); }
        }

        /// <summary>
        /// Interventions sending setup checked by ConfigurazioneInterventiValida.
        /// SmtpInterventiHost also drives CheckSmtpInterventiUsername, because only the host
        /// matched by IsSmtpInterventoOffice365 triggers the username shape check.
        /// </summary>
        [Size(400)]
        [DisplayName("SmtpInterventiHost")]
        public string SmtpInterventiHost
        {
            get { return this._smtpInterventiHost; }
            set { SetPropertyValue(nameof(SmtpInterventiHost), ref this._smtpInterventiHost, value); }
        }

        [DisplayName("SmtpInterventiPort")]
        public int SmtpInterventiPort
        {
            get { return this._smtpInterventiPort; }
            set { SetPropertyValue(nameof(SmtpInterventiPort), ref this._smtpInterventiPort, value); }
        }

        [Size(400)]
        [DisplayName("SmtpInterventiUsername")]
        public string SmtpInterventiUsername
        {
            get { return this._smtpInterventiUsername; }
            set { SetPropertyValue(nameof(SmtpInterventiUsername), ref this._smtpInterventiUsername, value); }
        }

        [Size(400)]
        [DisplayName("SmtpInterventiPassword")]
        public string SmtpInterventiPassword
        {
            get { return this._smtpInterventiPassword; }
            set { SetPropertyValue(nameof(SmtpInterventiPassword), ref this._smtpInterventiPassword, value); }
        }

        public SmtpSecurityModel SmtpInterventiSecurity
        {
            get { return this._smtpInterventiSecurity; }
            set { SetPropertyValue(nameof(SmtpInterventiSecurity), ref this._smtpInterventiSecurity, value); }
        }

        [Size(500)]
        [DisplayName("SmtpInterventiTenantIdOauth")]
        public string SmtpInterventiTenantIdOauth
        {
            get { return this._smtpInterventiTenantIdOauth; }
            set { SetPropertyValue(nameof(SmtpInterventiTenantIdOauth), ref this._smtpInterventiTenantIdOauth, value); }
        }

        [Size(500)]
        [DisplayName("SmtpInterventiSecretOauth")]
        public string SmtpInterventiSecretOauth
        {
            get { return this._smtpInterventiSecretOauth; }
            set { SetPropertyValue(nameof(SmtpInterventiSecretOauth), ref this._smtpInterventiSecretOauth, value); }
        }

        [Size(500)]
        [DisplayName("SmtpInterventiApplicationIdOauth")]
        public string SmtpInterventiApplicationIdOauth
        {
            get { return this._smtpInterventiApplicationIdOauth; }
            set { SetPropertyValue(nameof(SmtpInterventiApplicationIdOauth), ref this._smtpInterventiApplicationIdOauth, value); }
        }

        [DisplayName("SmtpInterventiAuthorizationType")]
        [Nullable(false)]
        public EmailAuthorizationType SmtpInterventiAuthorizationType
        {
            get { return this._smtpInterventiAuthorizationType; }
            set { SetPropertyValue(nameof(SmtpInterventiAuthorizationType), ref this._smtpInterventiAuthorizationType, value); }
        }

        /// <summary>
        /// Nullable flag: null and false are different stored states. Nothing in this class sets
        /// it, so it stays null until other code assigns it.
        /// </summary>
        [DisplayName("PrimaSincronizzazioneInterventiCompletata")]
        public bool? PrimaSincronizzazioneInterventiCompletata
        {
            get { return this._PrimaSincronizzazioneInterventiCompletata; }
            set { SetPropertyValue(nameof(PrimaSincronizzazioneInterventiCompletata), ref this._PrimaSincronizzazioneInterventiCompletata, value); }
        }

        /// <summary>
        /// IMAP host and port stored with the interventions mail fields.
        /// ConfigurazioneInterventiValida does not read them, so a setup can be judged valid while
        /// these are empty.
        /// </summary>
        [Size(400)]
        [DisplayName("ImapInterventiHost")]
        public string ImapInterventiHost
        {
            get { return this._imapInterventiHost; }
            set { SetPropertyValue(nameof(ImapInterventiHost), ref this._imapInterventiHost, value); }
        }

        [DisplayName("ImapInterventiPort")]
        public int ImapInterventiPort
        {
            get { return this._imapInterventiPort; }
            set { SetPropertyValue(nameof(ImapInterventiPort), ref this._imapInterventiPort, value); }
        }

        /// <summary>
        /// Null until a value is assigned; the getter returns it as is, so readers must handle the
        /// case where no date has been recorded.
        /// </summary>
        public DateTime? UltimaDataAggiornamentoMailRicevute
        {
            get { return this._ultimaDataAggiornamentoMailRicevute; }
            set { SetPropertyValue(nameof(UltimaDataAggiornamentoMailRicevute), ref this._ultimaDataAggiornamentoMailRicevute, value); }
        }

        [DisplayName("ProtocolloTLS12Interventi")]
        public bool TLS12Interventi
        {
            get { return this._TLS12Interventi; }
            set { SetPropertyValue("ProtocolloTLS12Interventi", ref this._TLS12Interventi, value); }
        }

        [DisplayName("EmailConfermaLetturaInterventi")]
        public bool EmailConfermaLetturaInterventi
        {
            get { return _emailConfermaLetturaInterventi; }
            set { SetPropertyValue(nameof(EmailConfermaLetturaInterventi), ref _emailConfermaLetturaInterventi, value); }
        }

        [DisplayName("AbilitaInvioEmailInterventi")]
        public bool AbilitaInvioEmailInterventi
        {
            get { return _abilitaInvioEmailInterventi; }
            set { SetPropertyValue(nameof(AbilitaInvioEmailInterventi), ref _abilitaInvioEmailInterventi, value); }
        }

        /// <summary>
        /// Obsolete only produces compiler warnings for callers. Because the property has no
        /// NonPersistent attribute, XPO still maps and saves it.
        /// </summary>
        [Obsolete]
        public bool ArubaUsaStd
        {
            get
            {
                return _ArubaUsaStd;
            }
            set
            {
                SetPropertyValue(nameof(ArubaUsaStd), ref _ArubaUsaStd, value);
            }
        }

        [Obsolete]
        public bool ArubaUsaInterventi
        {
            get
            {
                return _ArubaUsaInterventi;
            }
            set
            {
                SetPropertyValue(nameof(ArubaUsaInterventi), ref _ArubaUsaInterventi, value);
            }
        }

        [DisplayName("AbilitaEmailRicezioneInterventiAlternativa")]
        public bool AbilitaEmailRicezioneInterventiAlternativa
        {
            get
            {
                return _abilitaEmailRicezioneInterventiAlternativa;
            }
            set
            {
                SetPropertyValue(nameof(AbilitaEmailRicezioneInterventiAlternativa), ref _abilitaEmailRicezioneInterventiAlternativa, value);
            }
        }

        public SmtpSecurityModel SmtpRicezioneInterventiSecurity
        {
            get { return this._smtpRicezioneInterventiSecurity; }
            set { SetPropertyValue(nameof(SmtpRicezioneInterventiSecurity), ref this._smtpRicezioneInterventiSecurity, value); }
        }

        [Size(400)]
        [DisplayName("ImapRicezioneInterventiHost")]
        public string ImapRicezioneInterventiHost
        {
            get { return this._imapRicezioneInterventiHost; }
            set { SetPropertyValue(nameof(ImapRicezioneInterventiHost), ref this._imapRicezioneInterventiHost, value); }
        }

        [DisplayName("ImapRicezioneInterventiPort")]
        public int ImapRicezioneInterventiPort
        {
            get { return this._imapRicezioneInterventiPort; }
            set { SetPropertyValue(nameof(ImapRicezioneInterventiPort), ref this._imapRicezioneInterventiPort, value); }
        }

        [Size(400)]
        [DisplayName("SmtpRicezioneInterventiUsername")]
        public string SmtpRicezioneInterventiUsername
        {
            get { return this._smtpRicezioneInterventiUsername; }
            set { SetPropertyValue(nameof(SmtpRicezioneInterventiUsername), ref this._smtpRicezioneInterventiUsername, value); }
        }

        [Size(400)]
        [DisplayName("SmtpRicezioneInterventiPassword")]
        public string SmtpRicezioneInterventiPassword
        {
            get { return this._smtpRicezioneInterventiPassword; }
            set { SetPropertyValue(nameof(SmtpRicezioneInterventiPassword), ref this._smtpRicezioneInterventiPassword, value); }
        }

        [Size(500)]
        [DisplayName("SmtpRicezioneInterventiTenantIdOauth")]
        public string SmtpRicezioneInterventiTenantIdOauth
        {
            get { return this._smtpRicezioneInterventiTenantIdOauth; }
            set { SetPropertyValue(nameof(SmtpRicezioneInterventiTenantIdOauth), ref this._smtpRicezioneInterventiTenantIdOauth, value); }
        }

        [Size(500)]
        [DisplayName("SmtpRicezioneInterventiSecretOauth")]
        public string SmtpRicezioneInterventiSecretOauth
        {
            get { return this._smtpRicezioneInterventiSecretOauth; }
            set { SetPropertyValue(nameof(SmtpRicezioneInterventiSecretOauth), ref this._smtpRicezioneInterventiSecretOauth, value); }
        }

        [Size(500)]
        [DisplayName("SmtpRicezioneInterventiApplicationIdOauth")]
        public string SmtpRicezioneInterventiApplicationIdOauth
        {
            get { return this._smtpRicezioneInterventiApplicationIdOauth; }
            set { SetPropertyValue(nameof(SmtpRicezioneInterventiApplicationIdOauth), ref this._smtpRicezioneInterventiApplicationIdOauth, value); }
        }

        [DisplayName("SmtpRicezioneInterventiAuthorizationType")]
        [Nullable(false)]
        public EmailAuthorizationType SmtpRicezioneInterventiAuthorizationType
        {
            get { return this._smtpRicezioneInterventiAuthorizationType; }
            set { SetPropertyValue(nameof(SmtpRicezioneInterventiAuthorizationType), ref this._smtpRicezioneInterventiAuthorizationType, value); }
        }

        /// <summary>
        /// The enable flag and the separator text are independent stored values; switching the flag
        /// off leaves the text in place.
        /// </summary>
        [DisplayName("PdfBookmarkSeparatorAttivo")]
        public bool PdfBookmarkSeparatorAttivo
        {
            get { return this._pdfBookmarkSeparatorAttivo; }
            set { SetPropertyValue(nameof(PdfBookmarkSeparatorAttivo), ref this._pdfBookmarkSeparatorAttivo, value); }
        }

        [Size(400)]
        [DisplayName("PdfBookmarkSeparator")]
        public string PdfBookmarkSeparator
        {
            get { return this._pdfBookmarkSeparator; }
            set { SetPropertyValue(nameof(PdfBookmarkSeparator), ref this._pdfBookmarkSeparator, value); }
        }

        /// <summary>
        /// Reference side of the "Amministratore-StudioAmministratori" association, so the
        /// Amministratore class must hold the matching collection under the same name. It is a
        /// separate association from the Amministratori collection below: the signer link and the
        /// list membership are stored independently.
        /// </summary>
        [Association("Amministratore-StudioAmministratori")]
        [DevExpress.Xpo.DisplayName("Firmatario770")]
        public Amministratore Firmatario770
        {
            get { return this._firmatario770; }
            set { SetPropertyValue(nameof(Firmatario770), ref this._firmatario770, value); }
        }

        [DisplayName("StampaDicituraLegge42013")]
        public bool StampaDicituraLegge42013
        {
            get { return this._stampaDicituraLegge42013; }
            set { SetPropertyValue(nameof(StampaDicituraLegge42013), ref this._stampaDicituraLegge42013, value); }
        }

        [Size(800)]
        [DisplayName("DicituraLegge42013")]
        public string DicituraLegge42013
        {
            get { return this._dicituraLegge42013; }
            set { SetPropertyValue(nameof(DicituraLegge42013), ref this._dicituraLegge42013, value); }
        }

        [DisplayName("GeneraSollecitiDaModelliDocumento")]
        public bool GeneraSollecitiDaModelliDocumento
        {
            get { return this._generaSollecitiDaModelliDocumento; }
            set { SetPropertyValue(nameof(GeneraSollecitiDaModelliDocumento), ref this._generaSollecitiDaModelliDocumento, value); }
        }

        [DisplayName("GeneraSollecitiSelezioneManualeTipoSollecito")]
        public bool GeneraSollecitiSelezioneManualeTipoSollecito
        {
            get
            {
                return _generaSollecitiSelezioneManualeTipoSollecito;
            }
            set
            {
                SetPropertyValue(nameof(GeneraSollecitiSelezioneManualeTipoSollecito), ref _generaSollecitiSelezioneManualeTipoSollecito, value);
            }
        }

        /// <summary>
        /// AfterConstruction sets this to Mav.TipoMav.Bancario on new studios; loaded studios keep
        /// their stored value.
        /// </summary>
        [DisplayName("TipoMavPredefinito")]
        public Mav.TipoMav TipoMavPredefinito
        {
            get { return this._tipoMavPredefinito; }
            set { SetPropertyValue(nameof(TipoMavPredefinito), ref this._tipoMavPredefinito, value); }
        }

        [DisplayName("ModalitaCaratteriCbi")]
        public Anagrafiche.ModalitaCaratteriCBI ModalitaCaratteriCbi
        {
            get { return this._modalitaCaratteriCbi; }
            set { SetPropertyValue(nameof(ModalitaCaratteriCbi), ref this._modalitaCaratteriCbi, value); }
        }

        /// <summary>
        /// Nullable(false) gives a NOT NULL column. Unlike TipoMavPredefinito, AfterConstruction
        /// assigns no default here, so new studios store the enum value 0.
        /// </summary>
        [DisplayName("Fattura nome esportazione")]
        [Nullable(false)]
        public ExportFilenameFattura FatturaFilenameExport
        {
            get { return _FatturaFilenameExport; }
            set { SetPropertyValue(nameof(FatturaFilenameExport), ref _FatturaFilenameExport, value); }
        }

        [Size(100)]
        [DisplayName("MultidialogoUsername")]
        public string MultidialogoUsername
        {
            get { return this._multidialogoUsername; }
            set { SetPropertyValue(nameof(MultidialogoUsername), ref this._multidialogoUsername, value); }
        }

        [Size(100)]
        [DisplayName("MultidialogoPassword")]
        public string MultidialogoPassword
        {
            get { return this._multidialogoPassword; }
            set { SetPropertyValue(nameof(MultidialogoPassword), ref this._multidialogoPassword, value); }
        }

        /// <summary>
        /// NonPersistent means XPO creates no column for this property. The value lives only in the
        /// in-memory object and is lost when the studio is reloaded, unlike the Obsolete properties
        /// above, which are still saved.
        /// </summary>
        [Obsolete, NonPersistent]
        public int MultidialogoLogo
        {
            get { return this._multidialogoLogo; }
            set { SetPropertyValue(nameof(MultidialogoLogo), ref this._multidialogoLogo, value); }
        }

        [DisplayName("AbilitaGestioneInterventiWeb")]
        public bool AbilitaGestioneInterventiWeb
        {
            get { return this._abilitaGestioneInterventiWeb; }
            set { SetPropertyValue(nameof(AbilitaGestioneInterventiWeb), ref this._abilitaGestioneInterventiWeb, value); }
        }

        /// <summary>
        /// Unlimited size gives free text with no column length limit. Unlike the RTF fields it is
        /// not Delayed, so it is loaded with every studio row.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Note
        {
            get { return this._note; }
            set { SetPropertyValue(nameof(Note), ref this._note, value); }
        }

        /// <summary>
        /// The three tariff amounts are plain decimals with no DbType attribute, so they use XPO's
        /// default decimal column. PercentualeRitenuta, ValorePercentuale and PercentualeCassa
        /// instead declare decimal(10,2).
        /// </summary>
        public decimal SollecitiTariffa1
        {
            get { return this._solleciti_tariffa1; }
            set { SetPropertyValue(nameof(SollecitiTariffa1), ref this._solleciti_tariffa1, value); }
        }

        public DateTime? DataDisdetta
        {
            get { return this._dataDisdetta; }
            set { SetPropertyValue(nameof(DataDisdetta), ref this._dataDisdetta, value); }
        }
        
        public bool? FatturaFineAnno
        {
            get { return this._fatturaFineAnno; }
            set { SetPropertyValue(nameof(FatturaFineAnno), ref this._fatturaFineAnno, value); }
        }

        public bool? SaldoAProprietario
        {
            get { return this._saldoAProprietario; }
            set { SetPropertyValue(nameof(SaldoAProprietario), ref this._saldoAProprietario, value); }
        }

        public decimal SollecitiTariffa2
        {
            get { return this._solleciti_tariffa2; }
            set { SetPropertyValue(nameof(SollecitiTariffa2), ref this._solleciti_tariffa2, value); }
        }

        public decimal SollecitiTariffa3
        {
            get { return this._solleciti_tariffa3; }
            set { SetPropertyValue(nameof(SollecitiTariffa3), ref this._solleciti_tariffa3, value); }
        }

        /// <summary>
        /// Day counts for MAV and reminder deadlines. They are 0 on a new studio, since
        /// AfterConstruction does not set them, and the class itself stores any int, including 0 or
        /// negative values.
        /// </summary>
        public int ScadenzeGgPreavvisoMav
        {
            get { return this._scadenzeGgPreavvisoMav; }
            set { SetPropertyValue(nameof(ScadenzeGgPreavvisoMav), ref this._scadenzeGgPreavvisoMav, value); }
        }

        public int ScadenzeGgScadenzaMav
        {
            get { return this._scadenzeGgScadenzaMav; }
            set { SetPropertyValue(nameof(ScadenzeGgScadenzaMav), ref this._scadenzeGgScadenzaMav, value); }
        }

        public int ScadenzeGgIncassoSolleciti
        {
            get { return this._scadenzeGgIncassoSolleciti; }
            set { SetPropertyValue(nameof(ScadenzeGgIncassoSolleciti), ref this._scadenzeGgIncassoSolleciti, value); }
        }

        public int ScadenzeGgRateScadute
        {
            get { return this._scadenzeGgRateScadute; }
            set { SetPropertyValue(nameof(ScadenzeGgRateScadute), ref this._scadenzeGgRateScadute, value); }
        }

        public int ScadenzeGgRateInScadenza
        {
            get { return this._scadenzeGgRateInScadenza; }
            set { SetPropertyValue(nameof(ScadenzeGgRateInScadenza), ref this._scadenzeGgRateInScadenza, value); }
        }

        public bool ReminderSiNoAtAM
        {
            get { return this._ReminderSiNoAtAM; }
            set { SetPropertyValue("ReminderSiNoAtAm", ref this._ReminderSiNoAtAM, value); }
        }

        public int ReminderGGAtAM
        {
            get { return this._ReminderGGAtAM; }
            set { SetPropertyValue(nameof(ReminderGGAtAM), ref this._ReminderGGAtAM, value); }
        }

        public bool ReminderMail
        {
            get { return this._ReminderMail; }
            set { SetPropertyValue(nameof(ReminderMail), ref this._ReminderMail, value); }
        }

        public bool ReminderSMS
        {
            get { return this._ReminderSMS; }
            set { SetPropertyValue(nameof(ReminderSMS), ref this._ReminderSMS, value); }
        }

        public string RegimeFiscale
        {
            get { return this._regimeFiscale; }
            set { SetPropertyValue(nameof(RegimeFiscale), ref this._regimeFiscale, value); }
        }

        public string TipoRitenuta
        {
            get { return this._tipoRitenuta; }
            set { SetPropertyValue(nameof(TipoRitenuta), ref this._tipoRitenuta, value); }
        }

        /// <summary>
        /// decimal(10,2) fixes the column at 10 digits, 2 of them after the point, so the largest
        /// storable value is 99999999.99 and any third decimal is not kept after saving and
        /// reloading.
        /// </summary>
        [DbType("decimal(10,2)")]
        public decimal PercentualeRitenuta
        {
            get { return this._percentualeritenuta; }
            set { SetPropertyValue(nameof(PercentualeRitenuta), ref this._percentualeritenuta, value); }
        }

        public bool RegimeMinimo
        {
            get { return this._regimeMinimo; }
            set { SetPropertyValue(nameof(RegimeMinimo), ref this._regimeMinimo, value); }
        }

        public bool CassaPrevidenziale
        {
            get { return this._cassaPrevidenziale; }
            set { SetPropertyValue(nameof(CassaPrevidenziale), ref this._cassaPrevidenziale, value); }
        }

        public string TipoCassa
        {
            get { return this._tipoCassa; }
            set { SetPropertyValue(nameof(TipoCassa), ref this._tipoCassa, value); }
        }

        [DbType("decimal(10,2)")]
        public decimal ValorePercentuale
        {
            get { return this._valorePercentuale; }
            set { SetPropertyValue(nameof(ValorePercentuale), ref this._valorePercentuale, value); }
        }

        public string TipoModalitaPagamento
        {
            get { return this._tipoModalitaPagamento; }
            set { SetPropertyValue(nameof(TipoModalitaPagamento), ref this._tipoModalitaPagamento, value); }
        }

        [DbType("decimal(10,2)")]
        public decimal PercentualeCassa
        {
            get { return this._percentualecassa; }
            set { SetPropertyValue(nameof(PercentualeCassa), ref this._percentualecassa, value); }
        }

        public bool SoggettoRitenuta
        {
            get { return this._soggettoRitenuta; }
            set { SetPropertyValue(nameof(SoggettoRitenuta), ref this._soggettoRitenuta, value); }
        }

        public bool DayReminder
        {
            get { return this._DayReminder; }
            set { SetPropertyValue(nameof(DayReminder), ref this._DayReminder, value); }
        }

        [Nullable(false)]
        public bool DayReminderSms
        {
            get { return this._DayReminderSms; }
            set { SetPropertyValue(nameof(DayReminderSms), ref this._DayReminderSms, value); }
        }

        public decimal ImportoMinimo
        {
            get { return this._ImportoMinimo; }
            set { SetPropertyValue(nameof(ImportoMinimo), ref this._ImportoMinimo, value); }
        }

        /// <summary>
        /// Reads the first studio-level entry (Condominio null) without the duplicate cleanup done
        /// by GetConfigurazioneSollecito. Both take the first such entry in collection order, so
        /// they agree on which one counts. If there is no studio-level entry, or its Attiva is
        /// false, the result is false.
        /// </summary>
        public bool SollecitiAutomaticiAttivi
        {
            get {
                var sollecito = ConfigurazioniSolleciti.FirstOrDefault(x => x.Condominio is null);

                return sollecito?.Attiva ?? false;

            }
        }

        /// <summary>
        /// Never returns null despite its bool? type. A stored value wins; when nothing is stored,
        /// the result is true exactly when WebUrlAccessoAlternativo is non-blank. For example,
        /// stored null with the alternative URL filled gives true, and stored false gives false
        /// whatever the URL. The setter can store null again, which brings back the computed
        /// default.
        /// </summary>
        public bool? AvvisiAggiungiUrlPortaleCondomini
        {
            get
            {
                return _AvvisiAggiungiUrlPortaleCondomini
                    .GetValueOrDefault(!string.IsNullOrWhiteSpace(WebUrlAccessoAlternativo));
            }
            set { SetPropertyValue(nameof(AvvisiAggiungiUrlPortaleCondomini), ref this._AvvisiAggiungiUrlPortaleCondomini, value); }
        }

        /// <summary>
        /// Same defaulting rule as AvvisiAggiungiUrlPortaleCondomini but with its own stored value.
        /// Changing WebUrlAccessoAlternativo changes the result of both properties only while they
        /// are unset.
        /// </summary>
        public bool? SollecitiAggiungiUrlPortaleCondomini
        {
            get
            {
                return _SollecitiAggiungiUrlPortaleCondomini
                    .GetValueOrDefault(!string.IsNullOrWhiteSpace(WebUrlAccessoAlternativo));
            }
            set { SetPropertyValue(nameof(SollecitiAggiungiUrlPortaleCondomini), ref this._SollecitiAggiungiUrlPortaleCondomini, value); }
        }

        [DevExpress.Xpo.DisplayName("Attiva sollecito utente senza contatto valido")]
        [Nullable(false)]
        public bool AttivaSollecitoUtenteSenzaContattoValido
        {
            get { return this._AttivaSollecitoUtenteSenzaContattoValido; }
            set { SetPropertyValue(nameof(AttivaSollecitoUtenteSenzaContattoValido), ref this._AttivaSollecitoUtenteSenzaContattoValido, value); }
        }

        public bool? TestoAvvisiPersonalizzato
        {
            get { return this._TestoAvvisiPersonalizzato; }
            set { SetPropertyValue(nameof(TestoAvvisiPersonalizzato), ref this._TestoAvvisiPersonalizzato, value); }
        }

        [Size(255)]
        public string TestoOggettoIniziale
        {
            get { return this._TestoOggettoIniziale; }
            set { SetPropertyValue(nameof(TestoOggettoIniziale), ref this._TestoOggettoIniziale, value); }
        }

        [Obsolete]
        public string TestoAvvisiIniziale
        {
            get { return this._TestoAvvisiIniziale; }
            set { SetPropertyValue(nameof(TestoAvvisiIniziale), ref this._TestoAvvisiIniziale, value); }
        }

        [Obsolete]
        public string TestoAvvisiFinale
        {
            get { return this._TestoAvvisiFinale; }
            set { SetPropertyValue(nameof(TestoAvvisiFinale), ref this._TestoAvvisiFinale, value); }
        }

        /// <summary>
        /// Size(4000) columns for the opening and closing notice texts. TestoAvvisiPersonalizzato
        /// is a separate nullable flag, and nothing in this class links the flag to these texts.
        /// </summary>
        [Size(4000)]
        public string TestoAvvisiPersonalizzatiIniziale
        {
            get { return this._TestoAvvisiPersonalizzatiIniziale; }
            set { SetPropertyValue(nameof(TestoAvvisiPersonalizzatiIniziale), ref this._TestoAvvisiPersonalizzatiIniziale, value); }
        }

        [Size(4000)]
        public string TestoAvvisiPersonalizzatiFinale
        {
            get { return this._TestoAvvisiPersonalizzatiFinale; }
            set { SetPropertyValue(nameof(TestoAvvisiPersonalizzatiFinale), ref this._TestoAvvisiPersonalizzatiFinale, value); }
        }

        public string PasswordAndXor
        {
            get { return this._PasswordAndXor; }
            set { SetPropertyValue(nameof(PasswordAndXor), ref this._PasswordAndXor, value); }
        }

        [DisplayName("TipoSinteticoAnalitico")]
        public TipoSinteticoAnalitico TipoSinteticoAnalitico
        {
            get { return this._TipoSinteticoAnalitico; }
            set { SetPropertyValue(nameof(TipoSinteticoAnalitico) + "\t", ref this._TipoSinteticoAnalitico, value); }
        }

        [DisplayName("SMSVettore")]
        public SMSVettore SMSVettore
        {
            get { return this._SMSVettore; }
            set { SetPropertyValue(nameof(SMSVettore) + "\t", ref this._SMSVettore, value); }
        }
        public string CodiceDestinatarioSDI
        {
            get { return this._CodiceDestinatarioSDI; }
            set { SetPropertyValue(nameof(CodiceDestinatarioSDI), ref this._CodiceDestinatarioSDI, value); }
        }

        public bool MittenteMailUser
        {
            get { return this._MittenteMailUser; }
            set { SetPropertyValue(nameof(MittenteMailUser), ref this._MittenteMailUser, value); }
        }

        /// <summary>
        /// The intermediary fields are plain stored strings with lengths fixed by Size. They are
        /// kept whatever CompilaIntermediario holds, since no code here reads that flag.
        /// </summary>
        [Size(250)]
        [DevExpress.Xpo.DisplayName("Denominazione Intermediario")]
        public string DenominazioneIntermediario
        {
            get
            {
                return _denominazioneintermediario;
            }
            set
            {
                SetPropertyValue("Denominazioneintermediario", ref _denominazioneintermediario, value);
            }
        }

        [Size(16)]
        [DevExpress.Xpo.DisplayName("Partita Iva Intermediario")]
        public string PartitaIvaIntermediario
        {
            get { return _partitaIvaIntermediario; }
            set { SetPropertyValue("PartitaIvaIntermediario", ref _partitaIvaIntermediario, value); }
        }

        [DevExpress.Xpo.DisplayName("CompilaIntermediario")]
        public bool CompilaIntermediario
        {
            get { return _CompilaIntermediario; }
            set { SetPropertyValue("CompilaIntermediario", ref _CompilaIntermediario, value); }
        }

        /// <summary>
        /// Size(27) matches the length of an Italian IBAN; longer IBANs do not fit the column.
        /// </summary>
        [Size(27)]
        [DevExpress.Xpo.DisplayName("IBANIntermediario")]
        public string IBANIntermediario
        {
            get { return _ibanIntermediario; }
            set { SetPropertyValue("IBANIntermediario", ref _ibanIntermediario, value); }
        }

        [DevExpress.Xpo.DisplayName("FlussoIntermediario")]
        public string FlussoIntermediario
        {
            get { return _flussoIntermediario; }
            set { SetPropertyValue("FlussoIntermediario", ref _flussoIntermediario, value); }
        }

        [DevExpress.Xpo.DisplayName("CapIntermediario")]
        public string CapIntermediario
        {
            get { return _capIntermediario; }
            set { SetPropertyValue("CapIntermediario", ref _capIntermediario, value); }
        }

        [Size(200)]
        [DevExpress.Xpo.DisplayName("ComuneNascitaIntermediario")]
        public string ComuneNascitaIntermediario
        {
            get { return _comuneNascitaIntermediario; }
            set { SetPropertyValue("ComuneNascitaIntermediario", ref _comuneNascitaIntermediario, value); }
        }

        [Size(2)]
        [DisplayName("ProvinciaNascitaIntermediario")]
        public string ProvinciaNascitaIntermediario
        {
            get { return _provinciaNascitaIntermediario; }
            set { SetPropertyValue("ProvinciaNascitaIntermediario", ref _provinciaNascitaIntermediario, value); }
        }

        [Size(50)]
        [DevExpress.Xpo.DisplayName("IndirizzoIntermediario")]
        public string IndirizzoIntermediario
        {
            get { return _indirizzoIntermediario; }
            set { SetPropertyValue("IndirizzoIntermediario", ref _indirizzoIntermediario, value); }
        }

        [Size(24)]
        [DevExpress.Xpo.DisplayName("CognomeIntermediario")]
        public string CognomeIntermediario
        {
            get { return _cognomeIntermediario; }
            set { SetPropertyValue("CognomeIntermediario", ref _cognomeIntermediario, value); }
        }

        [Size(20)]
        [DevExpress.Xpo.DisplayName("NomeIntermediario")]
        public string NomeIntermediario
        {
            get { return _nomeIntermediario; }
            set { SetPropertyValue("NomeIntermediario", ref _nomeIntermediario, value); }
        }

        [Size(1)]
        [DevExpress.Xpo.DisplayName("SessoIntermediario")]
        public string SessoIntermediario
        {
            get { return _sessoIntermediario; }
            set { SetPropertyValue("SessoIntermediario", ref _sessoIntermediario, value); }
        }

        /// <summary>
        /// The birth date is text of up to 10 characters rather than a DateTime, so this class
        /// applies no date parsing or range check to it.
        /// </summary>
        [Size(10)]
        [DevExpress.Xpo.DisplayName("DataDiNascitaIntermediario")]
        public string DataDiNascitaIntermediario
        {
            get { return _dataDiNascitaIntermediario; }
            set { SetPropertyValue("DataDiNascitaIntermediario", ref _dataDiNascitaIntermediario, value); }
        }

        /// <summary>
        /// The current account, contact and referent collections are owned by the studio
        /// (Aggregated). DeleteOnRemove means that removing an item from the collection deletes it
        /// instead of just unlinking it. Contatti is the source that ContattiPerStampe reads.
        /// </summary>
        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-ContoCorrenteStudio")]
        public XPCollection<TormeRa.Model.Anagrafiche.ContoCorrenteStudio> ContiCorrenti => GetCollection<TormeRa.Model.Anagrafiche.ContoCorrenteStudio>("ContiCorrenti");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-ContattoStudio")]
        public XPCollection<TormeRa.Model.Anagrafiche.ContattoStudio> Contatti => GetCollection<TormeRa.Model.Anagrafiche.ContattoStudio>("Contatti");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-ReferenteStudio")]
        public XPCollection<TormeRa.Model.Anagrafiche.ReferenteStudio> Referenti => GetCollection<TormeRa.Model.Anagrafiche.ReferenteStudio>("Referenti");

        /// <summary>
        /// Administrators are aggregated and DeleteOnRemove: they are deleted with the studio or
        /// when removed from this list. Firmatario770 uses a different association, so it is not
        /// affected by changes to this list.
        /// </summary>
        [Aggregated, DeleteOnRemove]
        [Association("StudioAmministratori-Amministratore")]
        public XPCollection<Amministratore> Amministratori => GetCollection<Amministratore>("Amministratori");

        /// <summary>
        /// Not Aggregated: deleting a studio does not delete its condominiums through this
        /// association, and removing one from the collection only clears its link. Soggetti below
        /// behaves the same way.
        /// </summary>
        [Association("StudioAmministratori-Condominio")]
        public XPCollection<Condomini.Condominio> Condomini => GetCollection<Condomini.Condominio>("Condomini");

        [Association("Studio-Soggetto")]
        public XPCollection<TormeRa.Model.Anagrafiche.Soggetto> Soggetti => GetCollection<TormeRa.Model.Anagrafiche.Soggetto>("Soggetti");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-DocumentoFattura")]
        public XPCollection<TormeRa.Model.Documenti.DocumentoFattura> DocumentiFattura => GetCollection<TormeRa.Model.Documenti.DocumentoFattura>("DocumentiFattura");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-FatturaAttiva")]
        public XPCollection<TormeRa.Model.FattWeb.FatturaAttiva> FatturaAttiva => GetCollection<TormeRa.Model.FattWeb.FatturaAttiva>("FatturaAttiva");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-PrenotazioneProtocollo")]
        public XPCollection<Protocolli.PrenotazioneProtocollo> PrenotazioniProtocolli => GetCollection<Protocolli.PrenotazioneProtocollo>("PrenotazioniProtocolli");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-LetturaModello")]
        public XPCollection<TormeRa.Model.Gestioni.Letture.LetturaModello> ModelliLetture => GetCollection<TormeRa.Model.Gestioni.Letture.LetturaModello>("ModelliLetture");

        /// <summary>
        /// Aggregated without DeleteOnRemove: models are deleted along with the studio, but
        /// removing a model from the collection only unlinks it and leaves the model in the
        /// database.
        /// </summary>
        [Aggregated]
        [Association("StudioAmministratori-ModelloDocumento")]
        public XPCollection<TormeRa.Model.Modelli.ModelloDocumento> Modelli => GetCollection<TormeRa.Model.Modelli.ModelloDocumento>("Modelli");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-ModelloPredefinitoDocumento")]
        public XPCollection<TormeRa.Model.Modelli.ModelloPredefinitoDocumento> ModelliPredefiniti => GetCollection<TormeRa.Model.Modelli.ModelloPredefinitoDocumento>("ModelliPredefiniti");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-StudioAmministratoriSedeAssemblea")]
        public XPCollection<StudioAmministratoriSedeAssemblea> SediAssemblea => GetCollection<StudioAmministratoriSedeAssemblea>("SediAssemblea");

        [DoNotClone]
        [Aggregated]
        [Association("StudioAmministratori-ComunicazioneWebStudio")]
        public XPCollection<TormeRa.Model.Web.ComunicazioneWebStudio> ComunicazioniWeb => GetCollection<TormeRa.Model.Web.ComunicazioneWebStudio>("ComunicazioniWeb");

        /// <summary>
        /// Plain reference with no Association or Aggregated attribute, so the referenced object is
        /// neither owned by the studio nor deleted with it, and no back-collection is kept on the
        /// other side.
        /// </summary>
        private StudioAmministratoriTitoli _titoli;

        public StudioAmministratoriTitoli Titoli
        {
            get { return _titoli; }
            set { SetPropertyValue("Titoli", ref _titoli, value); }
        }

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-StudioAmministratoriTestoPersonalizzato")]
        public XPCollection<StudioAmministratoriTestoPersonalizzato> TestiPersonalizzati => GetCollection<StudioAmministratoriTestoPersonalizzato>("TestiPersonalizzati");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-OperatoreStudio")]
        public XPCollection<TormeRa.Model.Scadenzario.OperatoreStudio> Operatori => GetCollection<TormeRa.Model.Scadenzario.OperatoreStudio>("Operatori");

        /// <summary>
        /// The collection that GetConfigurazioneSollecito and SollecitiAutomaticiAttivi read.
        /// Entries with a null Condominio are studio-level; the others belong to a single
        /// condominium.
        /// </summary>
        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-ConfigurazioneSollecito")]
        public XPCollection<ConfigurazioneSollecito> ConfigurazioniSolleciti => GetCollection<ConfigurazioneSollecito>("ConfigurazioniSolleciti");

        /// <summary>
        /// Aggregated without DeleteOnRemove, like ComunicazioniWeb: these records go with the
        /// studio when it is deleted, but removing one from the collection only unlinks it.
        /// </summary>
        [DoNotClone]
        [Aggregated]
        [Association("StudioAmministratori-Postalizzazione")]
        public XPCollection<TormeRa.Model.Postalizzazioni.Postalizzazione> Postalizzazioni => GetCollection<TormeRa.Model.Postalizzazioni.Postalizzazione>("Postalizzazioni");

        /// <summary>
        /// Aggregated one-to-one reference managed by hand instead of through SetPropertyValue, so
        /// the setter itself keeps the partner's Studio pointing back at this studio.
        /// </summary>
        [DevExpress.Xpo.DisplayName("ConfigurazioneScadenzaPagamento")]
        [Aggregated]
        public StudioAmministratoriConfigurazioneScadenzaPagamento ConfigurazioneScadenzaPagamento
        {
            get
            {
                return _configurazioneScadenzaPagamento;
            }
            set
            {
                // Assigning the same reference changes nothing and raises no change notification.
                if (_configurazioneScadenzaPagamento == value)
                {
                    return;
                }

                var oldStudioAmministratoriConfigurazioneScadenzaPagamento = _configurazioneScadenzaPagamento;
                // The field is updated before the IsLoading check, so values read from the
                // database are stored, but the back-reference work below is skipped while XPO is
                // still loading the object.
                _configurazioneScadenzaPagamento = value;

                if (IsLoading)
                {
                    return;
                }

                // The old partner is detached only if it still points at this studio, so a partner
                // that already belongs to another studio keeps its link.
                if (oldStudioAmministratoriConfigurazioneScadenzaPagamento != null && oldStudioAmministratoriConfigurazioneScadenzaPagamento.Studio == this)
                {
                    oldStudioAmministratoriConfigurazioneScadenzaPagamento.Studio = null;
                }

                if (_configurazioneScadenzaPagamento != null)
                {
                    // Setting Studio on the new partner makes the pairing visible from both sides.
                    _configurazioneScadenzaPagamento.Studio = this;
                }
                // OnChanged is raised by hand because this setter does not go through
                // SetPropertyValue; without it XPO would not mark the studio as modified, and the
                // change would not be saved on commit.
                OnChanged("ConfigurazioneScadenzaPagamento");
            }
        }

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-RiconciliazioneConfig")]
        public XPCollection<RiconciliazioneConfig> ConfigurazioniRiconciliazione => GetCollection<RiconciliazioneConfig>("ConfigurazioniRiconciliazione");

        [DoNotClone]
        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-StudioAmministratoriFornitore")]
        public XPCollection<StudioAmministratoriFornitore> FornitoriAassociati => GetCollection<StudioAmministratoriFornitore>("FornitoriAassociati");

        [DoNotClone]
        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-StudioAttivazione")]
        public XPCollection<StudioAttivazione> StudiAttivati => GetCollection<StudioAttivazione>("StudiAttivati");

        [DoNotClone]
        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-AllegatoPrivacyStudio")]
        public XPCollection<TormeRa.Model.Documenti.AllegatoPrivacyStudio> AllegatiPrivacy => GetCollection<TormeRa.Model.Documenti.AllegatoPrivacyStudio>("AllegatiPrivacy");

        [Aggregated]
        [DeleteOnRemove]
        [Association("StudioAmministratori-CasellaEmail")]
        public XPCollection<CasellaEmail> CaselleEmail => GetCollection<CasellaEmail>("CaselleEmail");

        /// <summary>
        /// The bank codes, web-service endpoints, certificate path and password, and SFTP host,
        /// port and credentials for the two bank integrations are fixed-size strings and ints; ABI
        /// codes use 5 characters. No method in this class reads them.
        /// </summary>
        [Size(5)]
        [DisplayName("AbiBcc")]
        public string AbiBcc
        {
            get { return _abiBcc; }
            set { SetPropertyValue("AbiBcc", ref _abiBcc, value); }
        }

        [Size(5)]
        [DisplayName("AbiSondrio")]
        public string AbiSondrio
        {
            get { return _abiSondrio; }
            set { SetPropertyValue("AbiSondrio", ref _abiSondrio, value); }
        }

        [Size(5)]
        [DisplayName("AbiIntesa")]
        public string AbiIntesa
        {
            get { return _abiIntesa; }
            set { SetPropertyValue("AbiIntesa", ref _abiIntesa, value); }
        }

        [Size(5)]
        [DisplayName("CodiceSiaSondrio")]
        public string CodiceSiaSondrio
        {
            get { return _codiceSiaSondrio; }
            set { SetPropertyValue("CodiceSiaSondrio", ref _codiceSiaSondrio, value); }
        }

        [Size(7)]
        [DisplayName("CodiceServizio")]
        public string CodiceServizio
        {
            get { return _codiceServizio; }
            set { SetPropertyValue("CodiceServizio", ref _codiceServizio, value); }
        }

        [Size(13)]
        [DisplayName("NumeroListaSondrio")]
        public string NumeroListaSondrio
        {
            get { return _numeroListaSondrio; }
            set { SetPropertyValue("NumeroListaSondrio", ref _numeroListaSondrio, value); }
        }

        [Size(400)]
        [DisplayName("WebServiceSondrio")]
        public string WebServiceSondrio
        {
            get { return _webServiceSondrio; }
            set { SetPropertyValue("WebServiceSondrio", ref _webServiceSondrio, value); }
        }

        [Size(400)]
        [DisplayName("PfxSondrio")]
        public string PfxSondrio
        {
            get { return _pfxSondrio; }
            set { SetPropertyValue("PfxSondrio", ref _pfxSondrio, value); }
        }

        [Size(400)]
        [DisplayName("PasswordPfxSondrio")]
        public string PasswordPfxSondrio
        {
            get { return _passwordPfxSondrio; }
            set { SetPropertyValue("PasswordPfxSondrio", ref _passwordPfxSondrio, value); }
        }

        [Size(400)]
        [DisplayName("SftpHost")]
        public string SftpHost
        {
            get { return _sftpHost; }
            set { SetPropertyValue("SftpHost", ref _sftpHost, value); }
        }

        [DisplayName("SftpPort")]
        public int SftpPort
        {
            get { return _sftpPort; }
            set { SetPropertyValue("SftpPort", ref _sftpPort, value); }
        }

        [Size(400)]
        [DisplayName("SftpUsername")]
        public string SftpUsername
        {
            get { return _sftpUsername; }
            set { SetPropertyValue("SftpUsername", ref _sftpUsername, value); }
        }

        [Size(400)]
        [DisplayName("SftpPassword")]
        public string SftpPassword
        {
            get { return _sftpPassword; }
            set { SetPropertyValue("SftpPassword", ref _sftpPassword, value); }
        }

        [Size(32)]
        [DisplayName("CodiceEnteIntesa")]
        public string CodiceEnteIntesa
        {
            get { return _codiceEnteIntesa; }
            set { SetPropertyValue("CodiceEnteIntesa", ref _codiceEnteIntesa, value); }
        }

        [Size(400)]
        [DisplayName("WebServiceIntesa")]
        public string WebServiceIntesa
        {
            get { return _webServiceIntesa; }
            set { SetPropertyValue("WebServiceIntesa", ref _webServiceIntesa, value); }
        }

        [Size(400)]
        [DisplayName("SftpHostIntesa")]
        public string SftpHostIntesa
        {
            get { return _sftpHostIntesa; }
            set { SetPropertyValue("SftpHostIntesa", ref _sftpHostIntesa, value); }
        }

        [DisplayName("SftpPortIntesa")]
        public int SftpPortIntesa
        {
            get { return _sftpPortIntesa; }
            set { SetPropertyValue("SftpPortIntesa", ref _sftpPortIntesa, value); }
        }

        [Size(400)]
        [DisplayName("SftpUsernameIntesa")]
        public string SftpUsernameIntesa
        {
            get { return _sftpUsernameIntesa; }
            set { SetPropertyValue("SftpUsernameIntesa", ref _sftpUsernameIntesa, value); }
        }

        [Size(400)]
        [DisplayName("SftpPasswordIntesa")]
        public string SftpPasswordIntesa
        {
            get { return _sftpPasswordIntesa; }
            set { SetPropertyValue("SftpPasswordIntesa", ref _sftpPasswordIntesa, value); }
        }

        /// <summary>
        /// A decimal without a DbType attribute, so it uses XPO's default decimal column; it is 0
        /// on a new studio.
        /// </summary>
        public decimal SogliaMinimaMav
        {
            get { return _sogliaMinimaMav; }
            set { SetPropertyValue("SogliaMinimaMav", ref _sogliaMinimaMav, value); }
        }

        public bool? IntegrazioneGecowAbilitata
        {
            get { return _IntegrazioneGecowAbilitata; }
            set { SetPropertyValue("IntegrazioneGecowAbilitata", ref _IntegrazioneGecowAbilitata, value); }
        }

        public string CodiceStudioGecow
        {
            get { return _codiceStudioGecow; }
            set { SetPropertyValue("CodiceStudioGecow", ref _codiceStudioGecow, value); }
        }

        /// <summary>
        /// Nullable int and bool settings for interventions. Null means unset and is returned as
        /// null, unlike the portal-URL flags, which compute a default.
        /// </summary>
        public int? LimiteInterventiForntitore
        {
            get { return _limiteInterventiFornitore; }
            set { SetPropertyValue("LimiteInterventiForntitore", ref _limiteInterventiFornitore, value); }
        }

        public bool? LimiteInterventiBloccante
        {
            get { return _limiteInterventiBloccante; }
            set { SetPropertyValue("LimiteInterventiBloccante", ref _limiteInterventiBloccante, value); }
        }

        public bool? AssegnazioneAutomaticaInterventi
        {
            get { return _assegnazioneAutomaticaInterventi; }
            set { SetPropertyValue("AssegnazioneAutomaticaInterventi", ref _assegnazioneAutomaticaInterventi, value); }
        }

        public int? TempiAccettazioneIntervento
        {
            get { return _tempiAccettazioneIntervento; }
            set { SetPropertyValue("TempiAccettazioneIntervento", ref _tempiAccettazioneIntervento, value); }
        }

        [DisplayName("Mostra anticipi in stampa solleciti")]
        public bool? ShowDownPayment
        {
            get { return _showDownPayment; }
            set { SetPropertyValue("ShowDownPayment", ref _showDownPayment, value); }
        }

        [DisplayName("ModelloAcFormatoTracciato")]
        public AgenziaEntrate.AC.ModelloAcFormatoTracciato ModelloAcFormatoTracciato
        {
            get { return _modelloAcFormatoTracciato; }
            set { SetPropertyValue("ModelloAcFormatoTracciato", ref _modelloAcFormatoTracciato, value); }
        }

        /// <summary>
        /// Integration endpoints and credentials are stored as strings up to their Size limits. The
        /// only ones read in this class are the Zoom values, which CheckZoomCompiledCorrectly
        /// inspects.
        /// </summary>
        [Size(400)]
        [DisplayName("NexiPath")]
        public string NexiPath
        {
            get { return _NexiPath; }
            set { SetPropertyValue("NexiPath", ref _NexiPath, value); }
        }

        [Size(400)]
        [DisplayName("NexiUsername")]
        public string NexiUsername
        {
            get { return _NexiUsername; }
            set { SetPropertyValue("NexiUsername", ref _NexiUsername, value); }
        }

        [Size(400)]
        [DisplayName("NexiSecretKey")]
        public string NexiSecretKey
        {
            get { return _NexiSecretKey; }
            set { SetPropertyValue("NexiSecretKey", ref _NexiSecretKey, value); }
        }

        [Size(400)]
        [DisplayName("NexiJavaHome")]
        public string NexiJavaHome
        {
            get { return _NexiJavaHome; }
            set { SetPropertyValue("NexiJavaHome", ref _NexiJavaHome, value); }
        }

        [Size(400)]
        [DisplayName("NexiUrl")]
        public string NexiUrl
        {
            get { return _NexiUrl; }
            set { SetPropertyValue("NexiUrl", ref _NexiUrl, value); }
        }

        [Size(256)]
        [DisplayName("MobyPayUsername")]
        public string MobyPayUsername
        {
            get { return _MobyPayUsername; }
            set { SetPropertyValue("MobyPayUsername", ref _MobyPayUsername, value); }
        }

        [Size(256)]
        [DisplayName("MobyPayPassword")]
        public string MobyPayPassword
        {
            get { return _MobyPayPassword; }
            set { SetPropertyValue("MobyPayPassword", ref _MobyPayPassword, value); }
        }

        [Size(256)]
        [DisplayName("WildixUrl")]
        public string WildixUrl
        {
            get { return _WildixUrl; }
            set { SetPropertyValue("_WildixUrl", ref _WildixUrl, value); }
        }

        [Size(256)]
        [DisplayName("WildixIncomingCallUrl")]
        public string WildixIncomingCallUrl
        {
            get { return _WildixIncomingCallUrl; }
            set { SetPropertyValue("_WildixIncomingCallUrl", ref this._WildixIncomingCallUrl, value); }
        }

        /// <summary>
        /// ZoomApiKey and ZoomApiSecret count only for the JWT authentication type, and the
        /// application id, client id and client secret only for SERVER_TO_SERVER. Key and secret
        /// have no Size attribute, so they get XPO's default string length.
        /// </summary>
        public string ZoomApiKey
        {
            get { return _zoomApiKey; }
            set { SetPropertyValue("_zoomApiKey", ref this._zoomApiKey, value); }
        }

        public string ZoomApiSecret
        {
            get { return this._zoomApiSecret; }
            set { SetPropertyValue("_zoomApiSecret", ref _zoomApiSecret, value); }
        }

        /// <summary>
        /// Stores the enum value 0 on a new studio. CheckZoomCompiledCorrectly returns false for
        /// any value other than SERVER_TO_SERVER and JWT.
        /// </summary>
        public ZoomAuthenticationTypes ZoomApiAuthenticationType
        {
            get { return this._zoomApiAuthenticationType; }
            set { SetPropertyValue("_zoomApiAuthenticationType", ref _zoomApiAuthenticationType, value); }
        }

        [Size(256)]
        [DisplayName("ZoomApiApplicationId")]
        public string ZoomApiApplicationId
        {
            get { return this._zoomApiApplicationId; }
            set { SetPropertyValue("_zoomApiApplicationId", ref _zoomApiApplicationId, value); }
        }

        [Size(256)]
        [DisplayName("ZoomApiClientId")]
        public string ZoomApiClientId
        {
            get { return this._zoomApiClientId; }
            set { SetPropertyValue("_zoomApiClientId", ref _zoomApiClientId, value); }
        }

        [Size(256)]
        [DisplayName("ZoomApiClientSecret")]
        public string ZoomApiClientSecret
        {
            get { return this._zoomApiClientSecret; }
            set { SetPropertyValue("_zoomApiClientSecret", ref _zoomApiClientSecret, value); }
        }

        [Size(250)]
        [DisplayName("Testo iniziale")]
        public string StampaTestoIniziale
        {
            get { return this._StampaTestoIniziale; }
            set { SetPropertyValue("StampaTestoIniziale", ref _StampaTestoIniziale, value); }
        }

        [Size(300)]
        public string GoToMeetingMail
        {
            get { return this._goToMeetingMail; }
            set { SetPropertyValue("_goToMeetingMail", ref _goToMeetingMail, value); }
        }

        [Size(300)]
        public string WebexMail
        {
            get { return this._webexMail; }
            set { SetPropertyValue("_webexMail", ref _webexMail, value); }
        }
        /// <summary>
        /// Descrizione da mostrare in liste e searchbox
        /// </summary>
        public string Descrizione { get { return this.Denominazione; } }

        /// <summary>
        /// Runs only once, for a newly created studio, and sets defaults that later edits or loads
        /// can replace.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();

            // Two separate Indirizzo objects in the same Session, so both address properties are
            // non-null from the start and editing one never changes the other.
            this.Indirizzo = new Anagrafiche.Indirizzo(Session);
            this.IndirizzoFiscale = new Anagrafiche.Indirizzo(Session);
            // Default MAV type and web template; every other setting keeps its field default.
            this.TipoMavPredefinito = Mav.TipoMav.Bancario;
            this.WebTemplate = "default";

            // The next Codice is the highest existing Codice plus one. Casting to int? lets an
            // empty table give null instead of failing, and ?? 0 turns that null into 0, so the
            // first studio gets 1. For example, existing codes 3 and 7 give 8, and gaps such as 4
            // to 6 are not reused.
            int codice = (from s in new XPQuery<StudioAmministratori>(Session) select s).Max(x => (int?)x.Codice) ?? 0;
            this.Codice = codice + 1;
        }

        /// <summary>
        /// Returns Descrizione, which is Denominazione, so a studio without a name shows as null in
        /// any list that relies on ToString.
        /// </summary>
        public override string ToString()
        {
            return this.Descrizione;
        }
    }
}
