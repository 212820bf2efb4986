using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using HtmlAgilityPack;
using System;
using System.Linq;

namespace TormeRa.ConfigModel
{
/// <summary>
/// 28/01/2016 - Aggiunta tabella di storico delle segnalazioni di reminder/RANCORE ai proprietari
/// </summary>
    public class StoricoReminder : Entity<Guid>
    {
        /// <summary>
        /// One row per reminder sent to an owner. Each row records the target ids, the text that
        /// was sent, and any error that came back.
        /// </summary>
        public StoricoReminder()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public StoricoReminder(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        /// <summary>
        /// 28/01/2016 - Legame verso installatione
        /// </summary>
        private Installazione _installazione;
        /// <summary>
        /// Its name must match the collection on Installazione for XPO to link both sides.
        /// </summary>
        [Association("Installazione-StoricoReminder")]
        [DisplayName("Installazione")]
        public Installazione Installazione
        {
            get { return _installazione; }
            set { SetPropertyValue("Installazione", ref _installazione, value); }
        }

        /// <summary>
        /// This is a plain Guid, not an association, so no foreign key ties it to an office row.
        /// Guid.Empty means it was never set.
        /// </summary>
        private Guid _IdStudio;
        /// <summary>
        /// 28/01/2016 - Id dello studio nel medesimo archivio citato sopra
        /// </summary>
        public Guid IdStudio
        {
            get { return _IdStudio; }
            set { SetPropertyValue("IdStudio", ref _IdStudio, value); }
        }

        /// <summary>
        /// 28/01/2016 - Identificativo dello studio (solo per facilitarne la lettura)
        /// </summary>
        private string _identificativoStudio;
        /// <summary>
        /// The readable identifiers are capped at 50 characters. Longer values will not fit the
        /// column.
        /// </summary>
        [Size(50)]
        [DisplayName("IdentificativoStudio")]
        public string IdentificativoStudio
        {
            get { return _identificativoStudio; }
            set { SetPropertyValue("IdentificativoStudio", ref _identificativoStudio, value); }
        }


        /// <summary>
        /// This is a plain Guid like IdStudio, so nothing in the store checks that the building
        /// exists.
        /// </summary>
        private Guid _IdCondominio;
        /// <summary>
        /// 28/01/2016 - Id del condominio
        /// </summary>
        public Guid IdCondominio
        {
            get { return _IdCondominio; }
            set { SetPropertyValue("IdCondominio", ref _IdCondominio, value); }
        }

        /// <summary>
        /// 28/01/2016 - Identificativo del condominio (solo per facilitarne la lettura)
        /// </summary>
        private string _identificativoCondominio;
        [Size(50)]
        [DisplayName("IdentificativoCondominio")]
        public string IdentificativoCondominio
        {
            get { return _identificativoCondominio; }
            set { SetPropertyValue("IdentificativoCondominio", ref _identificativoCondominio, value); }
        }

        private Guid _IdIntestatario;
        /// <summary>
        /// 28/01/2016 - Id dell'intestatario
        /// </summary>
        public Guid IdIntestatario
        {
            get { return _IdIntestatario; }
            set { SetPropertyValue("IdIntestatario", ref _IdIntestatario, value); }
        }

        /// <summary>
        /// 28/01/2016 - Identificativo dell'intestatario (solo per facilitarne la lettura)
        /// </summary>
        private string _identificativoIntestatario;
        [Size(50)]
        [DisplayName("identificativoIntestatario")]
        public string identificativoIntestatario
        {
            get { return _identificativoIntestatario; }
            set { SetPropertyValue("identificativoIntestatario", ref _identificativoIntestatario, value); }
        }

        /// <summary>
        /// A non-nullable DateTime, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _DataOraInvio;
        /// <summary>
        /// 28/01/2016 - Data/Ora di invio Reminder/Rancore al condominio
        /// </summary>
        public DateTime DataoraInvio
        {
            get { return _DataOraInvio; }
            set { SetPropertyValue("DataoraInvio", ref _DataOraInvio, value); }
        }


        /// <summary>
        /// 28/01/2016 - Possibili tipologie di Rancore/reminder (sms o email)
        /// </summary>
        public enum Tipo { SMS = 1, Email = 2 };
        /// <summary>
        /// Stored as the enum's integer: SMS = 1, Email = 2. A default-constructed row holds 0,
        /// which matches neither.
        /// </summary>
        Tipo _Tipo;
        /// <summary>
        /// 28/01/2016 - Tipologia di invio (SMS o Email)
        /// </summary>
        public Tipo tipo
        {
            get { return _Tipo; }
            set { SetPropertyValue("Tipo", ref _Tipo, value); }
        }

        private string _Mittente;
        [Size(255)]
        /// <summary>
        /// 28/01/2016 - Mittente reminder/rancore (spesso un amministratore che può aver inviato il rancore anche se il reminder è stato fatto da ELRATIA)
        /// </summary>
        [DisplayName("Mittente")]
        public string Mittente
        {
            get { return _Mittente; }
            set { SetPropertyValue("Mittente", ref _Mittente, value); }
        }

        private string _Destinatario;
        [Size(255)]
        /// <summary>
        /// 28/01/2016 - Desinatario Reminder/Rancore (sempre l'intestatario)
        /// </summary>
        [DisplayName("Destinatario")]
        public string Desinatario
        {
            get { return _Destinatario; }
            set { SetPropertyValue("Destinatario", ref _Destinatario, value); }
        }




        private string _Oggetto;
        [Size(500)]
        /// <summary>
        /// 28/01/2016 - Oggetto dell'email o dell'SMS
        /// </summary>
        [DisplayName("Oggetto")]
        public string Oggetto
        {
            get { return _Oggetto; }
            set { SetPropertyValue("Oggetto", ref _Oggetto, value); }
        }



        private string _Corpo;
        /// <summary>
        /// Unlimited size maps to a large text column, so bodies of any length are kept whole.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        /// <summary>
        /// 28/01/2016 - Corpo dell'email o dell'SMS
        /// </summary>
        [DisplayName("Corpo")]
        public string Corpo
        {
            get { return _Corpo; }
            set { SetPropertyValue("Corpo", ref _Corpo, value); }
        }

        private string _CorpoFull;
        [Size(SizeAttribute.Unlimited)]
        /// <summary>
        /// 28/01/2016 - Corpo dell'email o dell'SMS
        /// </summary>
        [DisplayName("CorpoFull")]
        public string CorpoFull
        {
            get { return _CorpoFull; }
            set { SetPropertyValue("CorpoFull", ref _CorpoFull, value); }
        }

        /// <summary>
        /// Plain-text view of the message. It uses CorpoFull unless that is null or whitespace, and
        /// otherwise falls back to Corpo.
        /// </summary>
        public string GetCorpo
        {
            get
            {
                var doc = new HtmlDocument();
                doc.LoadHtml(string.IsNullOrWhiteSpace(CorpoFull) ? Corpo : CorpoFull);
                // InnerText drops the markup and keeps only the text, so "<p>Ciao
                // <b>Mario</b></p>" becomes "Ciao Mario". HTML entities are not decoded here.
                return doc.DocumentNode.InnerText;
            }
        }

        private string _ErrorLog;
        /// <summary>
        /// Capped at 500 characters, so longer error text will not fit.
        /// </summary>
        [Size(500)]
        [DisplayName("Error Log")]
        public string ErrorLog
        {
            get { return _ErrorLog; }
            set { SetPropertyValue("ErrorLog", ref _ErrorLog, value); }
        }


    }
}
