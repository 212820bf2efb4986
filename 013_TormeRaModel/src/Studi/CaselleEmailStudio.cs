using DevExpress.Xpo;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Core;
using TormeRa.Model.CRM;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Studi
{
    /// <summary>
    /// No rules are defined, so address, ports and credentials are saved without any checks.
    /// </summary>
    public class CaselleEmailStudioValidator : AbstractValidator<CaselleEmailStudio>
    {
        #region Public Constructors
        public CaselleEmailStudioValidator()
            : base()
        {
        }
        #endregion Public Constructors
    }
    /// <summary>
    /// Caselle email da cui vengono importati i <see cref="MessaggioEmail">messaggi</see> nella tabella <see cref="MessaggioEmail"/>
    /// </summary>
    [Validator(typeof(CaselleEmailStudioValidator))]
    public class CaselleEmailStudio : ConvertedEntity<Guid>, ILookupItem
    {
        private string _indirizzo;
        private string _ServerSMTP;
        /// <summary>
        /// Non-nullable ints: a mailbox never configured stores port 0, not null.
        /// </summary>
        private int _PortaSMTP;
        /// <summary>
        /// TLS, TLS12 and SSL are independent flags. The code that opens the connection decides how
        /// combinations are handled.
        /// </summary>
        private bool _TLS;
        private bool _TLS12;
        private bool _SSL;
        private string _ServerIMAP;
        private int _PortaIMAP;
        private string _Username;
        /// <summary>
        /// Stored as given, in a 250-character column. Nothing in this class encodes the value.
        /// </summary>
        private string _Password;
        private bool _PerInterventi;
        private bool _Abilitato;

        /// <summary>
        /// Nullable: null means the sync state was never recorded, which is not the same as false.
        /// </summary>
        private bool ? _PrimaSincronizzazioneCompletata;
        /// <summary>
        /// Unlimited text, so a full exception text fits. Nothing here clears it after a sync that
        /// succeeds.
        /// </summary>
        private string _erroreSincronizzazione;
        /// <summary>
        /// Tri-state flag. Callers must treat null separately from false. If a sync stops without
        /// resetting the flag, it can stay true.
        /// </summary>
        private bool? _sincronizzazioneInCorso;

        public string DescrizioneLookup
        {
            get
            {
                // Lookups show the address, so a mailbox without Indirizzo appears blank.
                return Indirizzo;
            }
        }

        #region Public Constructors
        public CaselleEmailStudio()
            : base()
        {

        }

        public CaselleEmailStudio(Session session)
            : base(session)
        {
        }
        #endregion Public Constructors

        #region Public Instance Properties

        /// <summary>
        /// Indirizzo email della casella
        /// SICCOME SONO CASELLE A PAGAMENTO DI GOOGLE BISOGNA ATTIVAREL'APP SICUREZZE NELLE IMPOSTAZIONI ----> 
        /// https://accounts.google.com/b/0/DisplayUnlockCaptcha?continue=https://myaccount.google.com/security
        /// </summary>
        [DisplayName("Indirizzo")]
        [Size(250)]
        public string Indirizzo
        {
            get
            {
                return _indirizzo;
            }
            set
            {
                SetPropertyValue("Indirizzo", ref _indirizzo, value);
            }
        }

        /// <summary>
        /// Indirizzo del server SMTP
        /// </summary>
        [DisplayName("ServerSMTP")]
        [Size(250)]
        public string ServerSMTP
        {
            get
            {
                return _ServerSMTP;
            }
            set
            {
                SetPropertyValue("ServerSMTP", ref _ServerSMTP, value);
            }
        }

        /// <summary>
        /// Porta del server SMTP
        /// </summary>
        [DisplayName("PortaSMTP")]
        [Nullable(false)]
        public int PortaSMTP
        {
            get
            {
                return _PortaSMTP;
            }
            set
            {
                SetPropertyValue("PortaSMTP", ref _PortaSMTP, value);
            }
        }

        /// <summary>
        /// Indica se il server SMTP richiede una comunicazione cifrata TLS
        /// </summary>
        [DisplayName("TLS")]
        [Nullable(false)]
        public bool TLS
        {
            get
            {
                return _TLS;
            }
            set
            {
                SetPropertyValue("TLS", ref _TLS, value);
            }
        }

        /// <summary>
        /// Indica se il server SMTP richiede una comunicazione cifrata TLS 1.2
        /// </summary>
        [DisplayName("TLS12")]
        [Nullable(false)]
        public bool TLS12
        {
            get
            {
                return _TLS12;
            }
            set
            {
                SetPropertyValue("TLS12", ref _TLS12, value);
            }
        }

        /// <summary>
        /// Indica se il server SMTP richiede una comunicazione cifrata SSL/TLS
        /// </summary>
        [DisplayName("SSL")]
        [Nullable(false)]
        public bool SSL
        {
            get
            {
                return _SSL;
            }
            set
            {
                SetPropertyValue("SSL", ref _SSL, value);
            }
        }

        /// <summary>
        /// Indirizzo del server IMAP
        /// </summary>
        [DisplayName("ServerIMAP")]
        public string ServerIMAP
        {
            // No Size attribute, so XPO uses its default string length for this column.
            get
            {
                return _ServerIMAP;
            }
            set
            {
                SetPropertyValue("ServerIMAP", ref _ServerIMAP, value);
            }
        }

        /// <summary>
        /// Porta del server IMAP
        /// </summary>
        [DisplayName("PortaIMAP")]
        [Nullable(false)]
        public int PortaIMAP
        {
            get
            {
                return _PortaIMAP;
            }
            set
            {
                SetPropertyValue("PortaIMAP", ref _PortaIMAP, value);
            }
        }

        /// <summary>
        /// Username utente utilizzato per l'autenticazione
        /// </summary>
        [DisplayName("Username")]
        [Size(250)]
        public string Username
        {
            get
            {
                return _Username;
            }
            set
            {
                SetPropertyValue("Username", ref _Username, value);
            }
        }

        /// <summary>
        /// Password utilizzata per l'autenticazione
        /// </summary>
        [DisplayName("Password")]
        [Size(250)]
        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                SetPropertyValue("Password", ref _Password, value);
            }
        }

        /// <summary>
        /// Indica se i messaggi di questa casella di posta vanno gestiti come interventi oppure no
        /// </summary>
        [DisplayName("PerInterventi")]
        [Nullable(false)]
        public bool PerInterventi
        {
            get
            {
                return _PerInterventi;
            }
            set
            {
                // Marks the mailbox's messages to be handled as interventions. Only the caller
                // reads this flag.
                SetPropertyValue("PerInterventi", ref _PerInterventi, value);
            }
        }

        /// <summary>
        /// Indica se questa casella di posta è da processare oppure no
        /// </summary>
        [DisplayName("Abilitato")]
        [Nullable(false)]
        public bool Abilitato
        {
            get
            {
                return _Abilitato;
            }
            set
            {
                // Only mailboxes with Abilitato true are meant to be processed. False keeps the
                // configuration but skips the mailbox.
                SetPropertyValue("Abilitato", ref _Abilitato, value);
            }
        }

        /// <summary>
        /// Indica se la casella è stata sincronizzata/scaricata almeno una volta in passato
        /// </summary>
        [DisplayName("PrimaSincronizzazioneCompletata")]
        public bool? PrimaSincronizzazioneCompletata
        {
            get => _PrimaSincronizzazioneCompletata;
            set => SetPropertyValue("PrimaSincronizzazioneCompletata", ref _PrimaSincronizzazioneCompletata, value);
        }

        /// <summary>
        /// In caso di errore durante la sincronizzazione, memorizziamo l'errore in questo campo.
        /// </summary>
        [DisplayName(nameof(ErroreSincronizzazione))]
        [Size(SizeAttribute.Unlimited)]
        public string ErroreSincronizzazione
        {
            get => _erroreSincronizzazione;
            set => SetPropertyValue(nameof(ErroreSincronizzazione), ref _erroreSincronizzazione, value);
        }

        /// <summary>
        /// Sincronizzazione in corso
        /// </summary>
        [DisplayName(nameof(SincronizzazioneInCorso))]
        public bool? SincronizzazioneInCorso
        {
            get => _sincronizzazioneInCorso;
            set => SetPropertyValue(nameof(SincronizzazioneInCorso), ref _sincronizzazioneInCorso, value);
        }

        #endregion Public Instance Properties
    }
}
