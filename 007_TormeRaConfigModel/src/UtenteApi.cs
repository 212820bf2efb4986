using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.ConfigModel
{
    public class UtenteApiValidator : AbstractValidator<UtenteApi>
    {
        public UtenteApiValidator()
        {
        }
    }

    /// <summary>
    /// A user of the API, with a name, a password and an enabled flag.
    /// </summary>
    [Validator(typeof(UtenteApiValidator))]
    public class UtenteApi : TrackedEntity<Guid>
    {
        public UtenteApi()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public UtenteApi(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        string _denominazione;
        [Size(200)]
        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get { return _denominazione; }
            set { SetPropertyValue("Denominazione", ref _denominazione, value); }
        }

        string _password;
        [Size(200)]
        [DisplayName("Password")]
        public string Password
        {
            get { return _password; }
            set { SetPropertyValue("Password", ref _password, value); }
        }

        /// <summary>
        /// No DisplayName attribute, so any UI that reads the attribute falls back to the property
        /// name.
        /// </summary>
        bool _abilitato;
        public bool Abilitato
        {
            get
            {
                return _abilitato;
            }
            set
            {
                SetPropertyValue("Abilitato", ref _abilitato, value);
            }
        }
    }
}
