/*
 * XPO persistent class. Every scalar setter goes through SetPropertyValue so XPO tracks the
 * change. Each Association name pairs a collection here with a reference on the item class.
 * Collections are fetched from the session when first read. SystemConfiguration has no
 * Association, so its setter keeps both ends linked by hand. UtenteValidator is attached for
 * FluentValidation.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// A user of the suite, kept in the configuration database: identity, local credentials, base
    /// authorization profile and the per-user records that point at it.
    /// </summary>
    [Validator(typeof(UtenteValidator))]
    public class Utente : Entity<Guid>
    {
        public Utente()
            : base()
        {
        }

        /// <summary>
        /// XPO uses the Session constructor when it loads a user from the database.
        /// </summary>
        public Utente(Session session) : base(session)
        {
        }

        string _username;
        /// <summary>
        /// Size sets the width of the string column XPO maps this property to.
        /// </summary>
        [Size(50)]
        [System.ComponentModel.DisplayName("Username")]
        public string Username
        {
            get { return _username; }
            // The name passed must match the property name, because it is the name XPO reports in
            // the change notification.
            set { SetPropertyValue("Username", ref _username, value); }
        }

        string _nome;
        [Size(100)]
        [System.ComponentModel.DisplayName("Nome")]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue("Nome", ref _nome, value); }
        }

        string _cognome;
        [Size(100)]
        [System.ComponentModel.DisplayName("Cognome")]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue("Cognome", ref _cognome, value); }
        }

        string _email;
        [Size(200)]
        [System.ComponentModel.DisplayName("Email")]
        public string Email
        {
            get { return _email; }
            set { SetPropertyValue("Email", ref _email, value); }
        }

        bool _superAdmin;
        [System.ComponentModel.DisplayName("SuperAdmin")]
        public bool SuperAdmin
        {
            get { return _superAdmin; }
            set { SetPropertyValue("SuperAdmin", ref _superAdmin, value); }
        }

        bool _autenticazioneLocale;
        [System.ComponentModel.DisplayName("AutenticazioneLocale")]
        public bool AutenticazioneLocale
        {
            get { return _autenticazioneLocale; }
            set { SetPropertyValue("AutenticazioneLocale", ref _autenticazioneLocale, value); }
        }

        string _passwordHash;
        [Size(200)]
        [System.ComponentModel.DisplayName("PasswordHash")]
        public string PasswordHash
        {
            get { return _passwordHash; }
            // The value is stored as given; nothing in this class hashes it.
            set { SetPropertyValue("PasswordHash", ref _passwordHash, value); }
        }

        ProfiloAutorizzazioni _profiloAutorizzazioniBase;
        /// <summary>
        /// Profile used when the user has no profile on the current installation.
        /// </summary>
        [Association("ProfiloAutorizzazioni-Utente")]
        [System.ComponentModel.DisplayName("ProfiloAutorizzazioniBase")]
        public ProfiloAutorizzazioni ProfiloAutorizzazioniBase
        {
            get { return _profiloAutorizzazioniBase; }
            // The association name must match the one on ProfiloAutorizzazioni's collection, so
            // that XPO can keep that collection in step with this reference.
            set { SetPropertyValue("ProfiloAutorizzazioniBase", ref _profiloAutorizzazioniBase, value); }
        }

        UtenteSystemConfiguration _systemConfiguration;
        /// <summary>
        /// One-to-one with UtenteSystemConfiguration.Utente: each setter keeps the other end in step.
        /// </summary>
        public UtenteSystemConfiguration SystemConfiguration
        {
            get { return _systemConfiguration; }
            set
            {
                // A call with the value already stored returns here, which ends any back-and-forth
                // with the other end's setter.
                if (_systemConfiguration == value)
                {
                    return;
                }
                var previous = _systemConfiguration;
                _systemConfiguration = value;
                // While XPO is loading, only the field is set: no back-link and no OnChanged, so
                // loading neither marks the object dirty nor rewrites the other side.
                if (IsLoading)
                {
                    return;
                }
                // The previous configuration is detached only if it still points at this user, so
                // a link already moved to another user is not cleared.
                if (previous != null && previous.Utente == this)
                {
                    previous.Utente = null;
                }
                if (_systemConfiguration != null)
                {
                    _systemConfiguration.Utente = this;
                }
                // OnChanged is raised only after both ends agree.
                OnChanged(nameof(SystemConfiguration));
            }
        }

        /// <summary>
        /// "Cognome Nome", as the user is shown in lists and notes.
        /// </summary>
        public string Descrizione => $"{Cognome} {Nome}";

        /// <summary>
        /// Each collection is loaded through GetCollection on first access, using the property
        /// name; its Association name must match the reference property on the item class.
        /// </summary>
        [Association("Utente-AutorizzazioneUtenteStudio")]
        public XPCollection<AutorizzazioneUtenteStudio> AutorizzazioniStudio
        {
            get { return GetCollection<AutorizzazioneUtenteStudio>("AutorizzazioniStudio"); }
        }

        [Association("Utente-AutorizzazioneUtenteInstallazione")]
        public XPCollection<AutorizzazioneUtenteInstallazione> AutorizzazioniInstallazione
        {
            get { return GetCollection<AutorizzazioneUtenteInstallazione>("AutorizzazioniInstallazione"); }
        }

        [Association("Utente-GruppoUtente")]
        public XPCollection<GruppoUtente> Gruppi
        {
            get { return GetCollection<GruppoUtente>("Gruppi"); }
        }

        [Association("Utente-UtenteClaim")]
        public XPCollection<UtenteClaim> Claims
        {
            get { return GetCollection<UtenteClaim>("Claims"); }
        }

        [Association("Utente-GenericLayout")]
        public XPCollection<GenericLayout> Layouts
        {
            get { return GetCollection<GenericLayout>("Layouts"); }
        }

        [Association("Utente-FormGeometry")]
        public XPCollection<FormGeometry> FormGeometries
        {
            get { return GetCollection<FormGeometry>("FormGeometries"); }
        }

        [Association("Utente-ImpostazioneUtente")]
        public XPCollection<ImpostazioneUtente> Impostazioni
        {
            get { return GetCollection<ImpostazioneUtente>("Impostazioni"); }
        }

        [Association("Utente-OggettoSerializzato")]
        public XPCollection<OggettoSerializzato> OggettiSerializzati
        {
            get { return GetCollection<OggettoSerializzato>("OggettiSerializzati"); }
        }

        [Association("Utente-PersonalizzazioniPostazione")]
        public XPCollection<PersonalizzazioniPostazione> Postazioni
        {
            // The property is named Postazioni, but the pairing name uses
            // PersonalizzazioniPostazione; renaming either side on its own breaks the pairing.
            get { return GetCollection<PersonalizzazioniPostazione>("Postazioni"); }
        }
    }
}
