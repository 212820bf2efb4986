using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;
using DevExpress.Xpo.DB;

namespace TormeRa.ConfigModel
{
    public class AutorizzazioneUtenteInstallazioneValidator : AbstractValidator<AutorizzazioneUtenteInstallazione>
    {
        public AutorizzazioneUtenteInstallazioneValidator()
        {
        }
    }

    /// <summary>
    /// Links a user to an installation and to the authorization profile that applies there.
    /// </summary>
    [Validator(typeof(AutorizzazioneUtenteInstallazioneValidator))]
    public class AutorizzazioneUtenteInstallazione : Entity<Guid>
    {
        public AutorizzazioneUtenteInstallazione()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public AutorizzazioneUtenteInstallazione(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        private Utente _utente;
        [Association("Utente-AutorizzazioneUtenteInstallazione")]
        [DisplayName("Utente")]
        public Utente Utente
        {
            get
            {
                return _utente;
            }
            set
            {
                SetPropertyValue("Utente", ref _utente, value);
            }
        }

        private Installazione _installazione;
        [Association("Installazione-AutorizzazioneUtenteInstallazione")]
        [DisplayName("Installazione")]
        public Installazione Installazione
        {
            get
            {
                return _installazione;
            }
            set
            {
                SetPropertyValue("Installazione", ref _installazione, value);
            }
        }

        /// <summary>
        /// When true, the grant covers every office of the installation. Per-office rows in
        /// AutorizzazioneUtenteStudio cover the case where it is false.
        /// </summary>
        private bool _allStudi;
        [DisplayName("AllStudi")]
        public bool AllStudi
        {
            get { return _allStudi; }
            set { SetPropertyValue("AllStudi", ref _allStudi, value); }
        }
        /// <summary>
        /// The profile is optional at the schema level, because the validator has no rules.
        /// </summary>
        private ProfiloAutorizzazioni _profiloAutorizzazioniInstallazione;
        [Association("ProfiloAutorizzazioni-AutorizzazioneUtenteInstallazione")]
        [DisplayName("ProfiloAutorizzazioniInstallazione")]
        public ProfiloAutorizzazioni ProfiloAutorizzazioniInstallazione
        {
            get
            {
                return _profiloAutorizzazioniInstallazione;
            }
            set
            {
                SetPropertyValue("ProfiloAutorizzazioniInstallazione", ref _profiloAutorizzazioniInstallazione, value);
            }
        }

    }
}
