using TormeRa.Common;
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.ConfigModel
{
    public class UtenteAPPCodiciAutenticazioniValidator : AbstractValidator<UtenteAPPCodiciAutenticazioni>
    {
        public UtenteAPPCodiciAutenticazioniValidator()
        {
        }
    }

    /// <summary>
    /// Authentication code issued to an app user for one application. It is tied to the user only
    /// by IdUtenteAPP.
    /// </summary>
    [Validator(typeof(UtenteAPPCodiciAutenticazioniValidator))]
    public class UtenteAPPCodiciAutenticazioni : TrackedEntity<Guid>
    {
        public UtenteAPPCodiciAutenticazioni()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public UtenteAPPCodiciAutenticazioni(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        /// <summary>
        /// Marked non-nullable in the schema. Rows need a value for both Tipo and Applicazione.
        /// </summary>
        TormeRa.Common.Enums.UtenteAppAutenticazione.CodiceAutenticazioneUtenteAPP _tipo;
        [DisplayName("Tipo")]
        [Nullable(false)]
        public TormeRa.Common.Enums.UtenteAppAutenticazione.CodiceAutenticazioneUtenteAPP Tipo { get { return _tipo; } set => SetPropertyValue(ref _tipo, value); }

        TormeRa.Common.Enums.UtenteAppAutenticazione.ApplicazioneAutenticazioneUtenteAPP _Applicazione;
        [DisplayName("Applicazione")]
        [Nullable(false)]
        public TormeRa.Common.Enums.UtenteAppAutenticazione.ApplicazioneAutenticazioneUtenteAPP Applicazione { get { return _Applicazione; } set => SetPropertyValue(ref _Applicazione, value); }


        string _Codice;
        /// <summary>
        /// Codes are limited to 500 characters.
        /// </summary>
        [Size(500)]
        [DisplayName("Codice")]
        public string Codice { get { return _Codice; } set => SetPropertyValue(ref _Codice, value); }



        /// <summary>
        /// A raw Guid, not an association, so codes are not removed when the app user is removed.
        /// </summary>
        Guid _IdUtenteAPP;
        [DisplayName("IdUtenteAPP")]
        [Nullable(false)]
        public Guid IdUtenteAPP { get { return _IdUtenteAPP; } set => SetPropertyValue(ref _IdUtenteAPP, value); }

        /// <summary>
        /// Non-nullable, so a code saved without an expiry holds DateTime.MinValue.
        /// </summary>
        DateTime _Scadenza;
        [DisplayName("Scadenza")]
        public DateTime Scadenza { get => _Scadenza; set => SetPropertyValue(ref _Scadenza, value); }

        /// <summary>
        /// A deleted code stays in the table with this flag set to true.
        /// </summary>
        private bool _Deleted;
        [DisplayName("Deleted")]
        [Nullable(false)]
        public bool Deleted
        {
            get { return _Deleted; }
            set { SetPropertyValue(ref _Deleted, value); }
        }



    }
}
