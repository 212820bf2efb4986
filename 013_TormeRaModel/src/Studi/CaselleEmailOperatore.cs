/*
 * Maps an operator's mailbox settings for XPO: the address, the SMTP and IMAP servers and ports,
 * the TLS, TLS12 and SSL flags, the login data, an enabled flag and the synchronisation status
 * fields. Each value is its own column, and no code here checks that a port is set or that the
 * security flags agree. A new record therefore starts with both ports at 0 and every non-nullable
 * flag false. DescrizioneLookup shows Indirizzo in lookups, and every setter goes through XPO's
 * SetPropertyValue, so the owning session tracks each change and saves it.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using TormeRa.Model.Studi;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Studi
{

    /// <summary>
    /// Anagrafica delle caselle email di un operatore
    /// </summary>
    public class CaselleEmailOperatoreValidator : AbstractValidator<CaselleEmailOperatore>
    {
        public CaselleEmailOperatoreValidator()
        {

        }

    }


    [Validator(typeof(CaselleEmailOperatoreValidator))]
    public partial class CaselleEmailOperatore : ConvertedEntity<Guid>, ILookupItem 
    {
        /// <summary>Text shown for the item in lookups (ILookupItem).</summary>
        public string DescrizioneLookup => Indirizzo;

        public CaselleEmailOperatore() { }

        public CaselleEmailOperatore(Session session) : base(session) { }

        /// <summary>
        /// The address is capped at 250 characters. It is also the lookup text, so a null address
        /// gives a null description.
        /// </summary>
        private string _indirizzo;
        [DisplayName("Indirizzo")]
        [Size(250)]
        public string Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue("Indirizzo", ref _indirizzo, value); }
        }

        private string _ServerSMTP;
        [DisplayName("ServerSMTP")]
        [Size(250)]
        public string ServerSMTP
        {
            get { return _ServerSMTP; }
            set { SetPropertyValue("ServerSMTP", ref _ServerSMTP, value); }
        }

        /// <summary>
        /// The column is a NOT NULL int, so an unset port reads 0 rather than null, and PortaIMAP
        /// below behaves the same way.
        /// </summary>
        private int _PortaSMTP;
        [DisplayName("PortaSMTP")]
        [Nullable(false)]
        public int PortaSMTP
        {
            get { return _PortaSMTP; }
            set { SetPropertyValue("PortaSMTP", ref _PortaSMTP, value); }
        }

        /// <summary>
        /// TLS, TLS12 and SSL are separate NOT NULL columns. Any of them can be true at the same
        /// time, and this class sets no rule on how they combine.
        /// </summary>
        private bool _TLS;
        [DisplayName("TLS")]
        [Nullable(false)]
        public bool TLS
        {
            get { return _TLS; }
            set { SetPropertyValue("TLS", ref _TLS, value); }
        }

        private bool _TLS12;
        [DisplayName("TLS12")]
        [Nullable(false)]
        public bool TLS12
        {
            get { return _TLS12; }
            set { SetPropertyValue("TLS12", ref _TLS12, value); }
        }

        private bool _SSL;
        [DisplayName("SSL")]
        [Nullable(false)]
        public bool SSL
        {
            get { return _SSL; }
            set { SetPropertyValue("SSL", ref _SSL, value); }
        }

        /// <summary>
        /// There is no Size attribute, so XPO gives this column its default string length of 100
        /// characters, which is shorter than the 250 allowed for ServerSMTP.
        /// </summary>
        private string _ServerIMAP;
        [DisplayName("ServerIMAP")]
        public string ServerIMAP
        {
            get { return _ServerIMAP; }
            set { SetPropertyValue("ServerIMAP", ref _ServerIMAP, value); }
        }

        private int _PortaIMAP;
        [DisplayName("PortaIMAP")]
        [Nullable(false)]
        public int PortaIMAP
        {
            get { return _PortaIMAP; }
            set { SetPropertyValue("PortaIMAP", ref _PortaIMAP, value); }
        }

        private string _Username;
        [DisplayName("Username")]
        [Size(250)]
        public string Username
        {
            get { return _Username; }
            set { SetPropertyValue("Username", ref _Username, value); }
        }

        /// <summary>
        /// The password is an ordinary string property capped at 250 characters, written and read
        /// through SetPropertyValue in the same way as Username.
        /// </summary>
        private string _Password;
        [DisplayName("Password")]
        [Size(250)]
        public string Password
        {
            get { return _Password; }
            set { SetPropertyValue("Password", ref _Password, value); }
        }

        /// <summary>
        /// The column is NOT NULL, so a new mailbox starts with Abilitato set to false until
        /// someone changes it.
        /// </summary>
        private bool _Abilitato;
        [DisplayName("Abilitato")]
        [Nullable(false)]
        public bool Abilitato
        {
            get { return _Abilitato; }
            set
            {
                SetPropertyValue(nameof(Abilitato), ref _Abilitato, value);
            }
        }                        

        /// <summary>
        /// The flag is nullable, so null, false and true are three distinct stored states, as with
        /// SincronizzazioneInCorso below.
        /// </summary>
        private bool? _PrimaSincronizzazioneCompletata;
        [DisplayName("PrimaSincronizzazioneCompletata")]
        public bool? PrimaSincronizzazioneCompletata
        {
            get { return _PrimaSincronizzazioneCompletata; }
            set
            {
                SetPropertyValue(nameof(PrimaSincronizzazioneCompletata), ref _PrimaSincronizzazioneCompletata, value);
            }
        }

        /// <summary>
        /// Size(-1) is XPO's unlimited size, so an error text of any length fits, unlike the capped
        /// string columns above.
        /// </summary>
        private string _erroreSincronizzazione;
        [System.ComponentModel.DisplayName("ErroreSincronizzazione")]
        [Size(-1)]
        public string ErroreSincronizzazione
        {
            get { return _erroreSincronizzazione; }
            set
            {
                SetPropertyValue(nameof(ErroreSincronizzazione), ref _erroreSincronizzazione, value);
            }
        }

        private bool? _sincronizzazioneInCorso;
        [System.ComponentModel.DisplayName("SincronizzazioneInCorso")]
        public bool? SincronizzazioneInCorso
        {
            get { return _sincronizzazioneInCorso; }
            set
            {
                SetPropertyValue(nameof(SincronizzazioneInCorso), ref _sincronizzazioneInCorso, value);
            }
        }
    }
}
