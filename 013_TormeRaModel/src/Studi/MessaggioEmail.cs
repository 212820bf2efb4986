using System;
using DevExpress.Xpo;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using TormeRa.Common;
using TormeRa.Core;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Model.CRM;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Studi
{
    /// <summary>
    /// Entità che rappresenta un singolo <see cref="MessaggioEmail">Messaggio Email</see> dello studio.
    /// I singoli <see cref="MessaggioEmail">Messaggi Email</see> possono, come da configurazione, provenire dai seguenti canali:
    /// <inheritdoc cref="CasellaEmailStudioTipo"/>
    /// </summary>
    [Validator(typeof(MessaggioEmailValidator))]
    [Obsolete("Fare riferimento alle tabelle sul database CHCMail")]
    public class MessaggioEmail : ConvertedEntity<Guid>, ILookupItem
    {
        /// <summary>
        /// The whole type is marked Obsolete, so every use of it raises a compiler warning.
        /// </summary>
        private DateTime _Data;
        private string _Oggetto;
        private int _NumeroAllegati;
        private string _MailBodyFullHtml;
        private string _MailBodyFullText;
        private string _BodyShort;
        private string _MessageId;
        private CartellaEmail _CartellaEmail;
        private CasellaEmail _CasellaEmail;
        private bool _MessaggioLetto;
        private string _MittenteMessaggio;
        private string _MittenteMessaggioEmail;
        private bool _Completata;

        /// <summary>
        /// Processing state is kept in Stato, Completata and Deleted as separate fields. Nothing in
        /// this class keeps them consistent, so callers have to update all three together.
        /// </summary>
        private MessaggioEmailStato _Stato;
        private string _MessageHash;

        /// <summary>
        /// Deleted is a flag: setting it does not remove the row.
        /// </summary>
        private bool _deleted;

        /// <summary>
        /// Non-nullable column. When a message is created, it takes the enum's default value unless
        /// set.
        /// </summary>
        private EmailAuthorizationType _CasellaAuthorizationType;
        private bool _TrasferitoSuCHCMail;
        private DateTime? _DataTrasferimento;

        public string DescrizioneLookup
        {
            get
            {
                // Lookups show the subject, so a null or empty Oggetto gives an empty lookup text.
                return Oggetto;
            }
        }

        /// <summary>
        /// Indica la tipologia di autorizzazione associata alla casella email con la quale è stato inviato il messaggio.
        /// </summary>
        [DisplayName("CasellaAuthorizationType")]
        [DevExpress.Xpo.Nullable(false)]
        public EmailAuthorizationType CasellaAuthorizationType
        {
            get => _CasellaAuthorizationType;
            set => SetPropertyValue(nameof(CasellaAuthorizationType), ref _CasellaAuthorizationType, value);
        }

        #region Public Constructors
        public MessaggioEmail()
            : base()
        {
        }

        public MessaggioEmail(Session session)
            : base(session)
        {
        }
        #endregion Public Constructors

        #region Public Instance Properties
        /// <summary>
        /// Data e ora di ricevimento del messaggio
        /// </summary>
        [DisplayName("Data")]
        public DateTime Data
        {
            get
            {
                return _Data;
            }
            set
            {
                // XPO stores DateTime without a time zone. Callers must use the same kind of time
                // (local or UTC) on read and write.
                SetPropertyValue("Data", ref _Data, value);
            }
        }
        /// <summary>
        /// Oggetto del messaggio
        /// </summary>
        [Size(500)]
        [DisplayName("Oggetto")]
        public string Oggetto
        {
            get
            {
                return _Oggetto;
            }
            set
            {
                SetPropertyValue("Oggetto", ref _Oggetto, value);
            }
        }
        /// <summary>
        /// Numero di allegati contenuti nel messaggio
        /// </summary>
        [DisplayName("NumeroAllegati")]
        [Nullable(false)]
        public int NumeroAllegati
        {
            get
            {
                return _NumeroAllegati;
            }
            set
            {
                // Non-nullable: a message with no attachments stores 0, never null.
                SetPropertyValue("NumeroAllegati", ref _NumeroAllegati, value);
            }
        }
        /// <summary>
        /// Corpo completo del messaggio in formato <c>HTML</c>
        /// </summary>
        [DisplayName("MailBodyFullHtml")]
        [Size(SizeAttribute.Unlimited)]
        public string MailBodyFullHtml
        {
            get
            {
                return _MailBodyFullHtml;
            }
            set
            {
                // Size Unlimited maps to an unbounded text column, so full bodies are never cut
                // off by the column size.
                SetPropertyValue("MailBodyFullHtml", ref _MailBodyFullHtml, value);
            }
        }
        /// <summary>
        /// Corpo completo del messaggio in formato <c>Plain Text</c>
        /// </summary>
        [DisplayName("MailBodyFullText")]
        [Size(SizeAttribute.Unlimited)]
        public string MailBodyFullText
        {
            get
            {
                return _MailBodyFullText;
            }
            set
            {
                SetPropertyValue("MailBodyFullText", ref _MailBodyFullText, value);
            }
        }
        /// <summary>
        /// Riassunto dei primi 100 caratteri del corpo del messaggio
        /// </summary>
        [DisplayName("BodyShort")]
        [Size(100)]
        public string BodyShort
        {
            get
            {
                return _BodyShort;
            }
            set
            {
                // The column holds 100 characters. Longer text must be shortened before saving or
                // the database write can fail.
                SetPropertyValue("BodyShort", ref _BodyShort, value);
            }
        }
        /// <summary>
        /// Identificativo univoco del messaggio
        /// </summary>
        [DisplayName("MessageId")]
        [Size(255)]
        public string MessageId
        {
            get
            {
                return _MessageId;
            }
            set
            {
                // 255-character column; Message-ID header values longer than this will not fit.
                SetPropertyValue("MessageId", ref _MessageId, value);
            }
        }
        /// <summary>
        /// Cartella di di destinazione nella casella di posta
        /// </summary>
        [Association("MessaggioEmail-CartellaEmail")]
        [DisplayName("CartellaEmail")]
        public CartellaEmail CartellaEmail
        {
            get
            {
                return _CartellaEmail;
            }
            set
            {
                // This relation and CasellaEmail use Association names, which must match the name
                // on the other side's collection or XPO cannot pair them.
                SetPropertyValue<CartellaEmail>("CartellaEmail", ref _CartellaEmail, value);
            }
        }
        /// <summary>
        /// Casella email sorgente del messaggio
        /// </summary>
        [Association("MessaggioEmail-CasellaEmail")]
        [DisplayName("CasellaEmail")]
        public CasellaEmail CasellaEmail
        {
            get
            {
                return _CasellaEmail;
            }
            set
            {
                SetPropertyValue<CasellaEmail>("CasellaEmail", ref _CasellaEmail, value);
            }
        }
        /// <summary>
        /// Indica se il messaggio è stato già letto
        /// </summary>
        [DisplayName("MessaggioLetto")]
        public bool MessaggioLetto
        {
            get
            {
                return _MessaggioLetto;
            }
            set
            {
                SetPropertyValue("MessaggioLetto", ref _MessaggioLetto, value);
            }
        }
        /// <summary>
        /// Nome completo del mittente del messaggio
        /// </summary>
        [DisplayName("MittenteMessaggio")]
        [Size(500)]
        public string MittenteMessaggio
        {
            get
            {
                return _MittenteMessaggio;
            }
            set
            {
                SetPropertyValue("MittenteMessaggio", ref _MittenteMessaggio, value);
            }
        }
        /// <summary>
        /// Indirizzo email del mittente del messaggio
        /// </summary>
        [DisplayName("MittenteMessaggioEmail")]
        [Size(500)]
        public string MittenteMessaggioEmail
        {
            get
            {
                return _MittenteMessaggioEmail;
            }
            set
            {
                SetPropertyValue("MittenteMessaggioEmail", ref _MittenteMessaggioEmail, value);
            }
        }
        /// <summary>
        /// Indica se il messaggio può essere eliminato una volta elabotario
        /// </summary>
        [DisplayName("Deleted")]
        [DevExpress.Xpo.Nullable(false)]
        public bool Deleted
        {
            get
            {
                return _deleted;
            }
            set
            {
                SetPropertyValue("Deleted", ref _deleted, value);
            }
        }

        /// <summary>
        /// Indica se il messaggio è stato lavorato oppure no
        /// </summary>
        [DisplayName("Completata")]
        public bool Completata
        {
            get
            {
                return _Completata;
            }
            set
            {
                SetPropertyValue("Completata", ref _Completata, value);
            }
        }

        /// <summary>
        /// Stato del messaggio
        /// </summary>
        [DisplayName("Stato")]
        public MessaggioEmailStato Stato
        {
            get
            {
                return _Stato;
            }
            set
            {
                SetPropertyValue("Stato", ref _Stato, value);
            }
        }

        /// <summary>
        /// Hash univoco associato al contenuto del messaggio
        /// </summary>
        [DisplayName("MessageHash")]
        [Size(-1)]
        public string MessageHash
        {
            // Size(-1) means unlimited length, like SizeAttribute.Unlimited, so hashes of any
            // length fit.
            get => _MessageHash;
            set => SetPropertyValue(nameof(MessageHash), ref _MessageHash, value);
        }

        #region CHCMail

        [DevExpress.Xpo.Nullable(false)]
        public bool TrasferitoSuCHCMail
        {
            // Non-nullable, so messages not yet moved to CHCMail store false.
            get => _TrasferitoSuCHCMail;
            set => SetPropertyValue(nameof(TrasferitoSuCHCMail), ref _TrasferitoSuCHCMail, value);
        }

        /// <summary>
        /// Null until the message has been transferred. It is expected to be set together with
        /// TrasferitoSuCHCMail, but this class does not enforce that.
        /// </summary>
        [DevExpress.Xpo.Nullable(true)]
        public DateTime? DataTrasferimento
        {
            get => _DataTrasferimento;
            set => SetPropertyValue(nameof(DataTrasferimento), ref _DataTrasferimento, value);
        }

        #endregion

        #endregion Public Instance Properties
    }
}
