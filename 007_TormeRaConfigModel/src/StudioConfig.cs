/*
 * Defines a studio's configuration record as an XPO persistent object with a Guid key. Each stored
 * property keeps its value in a backing field and writes it through SetPropertyValue, which lets
 * XPO track changes. The record links to two installations, Database and ConnectionStringReale,
 * and owns a set of user authorizations. It also holds group authorizations and a lookup
 * description built from the name and the Database installation.
 */
using DevExpress.Xpo;
using System;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.Interfaces;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// The attribute links the entity to StudioConfigValidator, so validation found through this
    /// attribute runs those rules.
    /// </summary>
    [Validator(typeof(StudioConfigValidator))]
    public class StudioConfig : Entity<Guid>, ILookupItem
    {
        /// <summary>
        /// Parameterless construction leaves the choice of session to the base class and XPO
        /// defaults.
        /// </summary>
        public StudioConfig() { }

        /// <summary>
        /// Passing a session ties the new object to that session for loading and saving.
        /// </summary>
        public StudioConfig(Session session) : base(session) { }

        Guid _idStudio;

		[DisplayName("IdStudio")]
        public Guid IdStudio
        {
            get { return _idStudio; }
            // The name string must match the property name exactly, or change notifications and
            // dirty tracking point to a non-existent member.
            set { SetPropertyValue("IdStudio", ref _idStudio, value); }
        }

        string _denominazione;

        /// <summary>
        /// Size sets the mapped column length, so names longer than 250 characters cannot be stored
        /// as is.
        /// </summary>
        [Size(250)]
        public string Denominazione
        {
            get { return _denominazione; }
            set { SetPropertyValue("Denominazione", ref _denominazione, value); }
        }

        string _webIdentificativo;

        [Size(200)]
        public string WebIdentificativo
        {
            get { return _webIdentificativo; }
            set { SetPropertyValue("WebIdentificativo", ref _webIdentificativo, value); }
        }

        string _webIdentificativoAlternativo;

        [Size(250)]
        public string WebIdentificativoAlternativo
        {
            get { return _webIdentificativoAlternativo; }
            set { SetPropertyValue("WebIdentificativoAlternativo", ref _webIdentificativoAlternativo, value); }
        }

        string _webRaggruppamento;

        [Size(50)]
        public string WebRaggruppamento
        {
            get { return _webRaggruppamento; }
            set { SetPropertyValue("WebRaggruppamento", ref _webRaggruppamento, value); }
        }

        int _webRaggruppamentoSort;

        [DisplayName("WebRaggruppamentoSort")]
        public int WebRaggruppamentoSort
        {
            get { return _webRaggruppamentoSort; }
            set { SetPropertyValue("WebRaggruppamentoSort", ref _webRaggruppamentoSort, value); }
        }

        bool _webAbilitato;

		[DisplayName("WebAbilitato")]
        public bool WebAbilitato
        {
            get { return _webAbilitato; }
            set { SetPropertyValue("WebAbilitato", ref _webAbilitato, value); }
        }

        bool _VotazioniSuApp;

        public bool VotazioniSuApp
        {
            get { return _VotazioniSuApp; }
            set { SetPropertyValue("VotazioniSuApp", ref _VotazioniSuApp, value); }
        }

        string _WebIdentificativoLayout;

        /// <summary>
        /// Without a Size attribute, XPO maps this string with its default length of 100
        /// characters.
        /// </summary>
        public string WebIdentificativoLayout
        {
            get { return _WebIdentificativoLayout; }
            set { SetPropertyValue("WebIdentificativoLayout", ref _WebIdentificativoLayout, value); }
        }

        bool _appAbilitato;

		[DisplayName("AppAbilitato")]
        public bool AppAbilitato
        {
            get { return _appAbilitato; }
            set { SetPropertyValue("AppAbilitato", ref _appAbilitato, value); }
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove, each authorization is owned by this studio: removing one
        /// from the collection deletes it rather than just unlinking it.
        /// </summary>
        [Aggregated,Association("StudioConfig-AutorizzazioneUtenteStudio"), DeleteOnRemove]
        public XPCollection<AutorizzazioneUtenteStudio> UtentiAutorizzati
        {
            get { return GetCollection<AutorizzazioneUtenteStudio>("UtentiAutorizzati"); }
        }

        /// <summary>
        /// Not aggregated, so removing a group authorization only breaks the link and keeps the
        /// object.
        /// </summary>
        [Association("StudioConfig-AutorizzazioneGruppoStudio")]
        public XPCollection<AutorizzazioneGruppoStudio> GruppiAutorizzati
        {
            get { return GetCollection<AutorizzazioneGruppoStudio>("GruppiAutorizzati"); }
        }

        Installazione _database;

        /// <summary>
        /// Database and ConnectionStringReale both point at Installazione but use distinct
        /// association names, so each pairs with its own collection on the other side.
        /// </summary>
        [Association("Installazione-StudioConfig"), DisplayName("Database")]
        public Installazione Database
        {
            get { return _database; }
            set { SetPropertyValue("Database", ref _database, value); }
        }

        bool _daRimuovere;

		[DisplayName("DaRimuovere")]
        [NonPersistent]
        public bool DaRimuovere
        {
            get { return _daRimuovere; }
            set { SetPropertyValue("DaRimuovere", ref _daRimuovere, value); }
        }

        Installazione _ConnectionStringReale;

        [Association("Installazione-StudioConfig-ConnectionStringReale"), DisplayName("ConnectionStringReale")]
        public Installazione ConnectionStringReale
        {
            get { return _ConnectionStringReale; }
            set { SetPropertyValue("ConnectionStringReale", ref _ConnectionStringReale, value); }
        }

        /// <summary>
        /// Shows empty parentheses when Database is not set; for "Rossi" on installation "A1"
        /// it yields "Rossi (A1)".
        /// </summary>
        public string DescrizioneLookup => $"{Denominazione} ({Database?.Identificativo})";
    }
}
