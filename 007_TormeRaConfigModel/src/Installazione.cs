/*
 * Persisted record for one installation. It holds connection details, web portal settings,
 * document-exchange flags and monitoring fields, plus collections of studios, user and group
 * authorizations, call centers and webhook tokens. The validator ties paired fields together:
 * Username and Password are both filled or both blank, and DocExchangePath is required once import
 * or export is switched on. On the first save OnSaving assigns a sequential IntId, and
 * AfterConstruction gives each newly created object the "default" WebTemplate. Info builds a
 * readable list of the enabled users from UtentiAbilitati.
 */
using DevExpress.Xpo;
using System;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.ConfigModel.Commesse;

namespace TormeRa.ConfigModel
{
    public class InstallazioneValidator : AbstractValidator<Installazione>
    {
        public InstallazioneValidator()
        {
            // If either credential is given, the other becomes mandatory. For example, Username
            // "sa" with Password "" fails, while both blank passes.
            RuleFor(x => x.Password).NotEmpty().When(x => !string.IsNullOrWhiteSpace(x.Username));
            RuleFor(x => x.Username).NotEmpty().When(x => !string.IsNullOrWhiteSpace(x.Password));
            // A path is required when either flag is true. With both flags false, an empty path
            // passes.
            RuleFor(x => x.DocExchangePath).NotEmpty().When(x => x.DocExchangeExport || x.DocExchangeImport);
        }
    }

    [Validator(typeof(InstallazioneValidator))]
    public class Installazione : Entity<Guid>, ILookupItem
    {
        public Installazione() { }

        /// <summary>
        /// XPO runs this when it persists the object. base.OnSaving comes first, so the base
        /// entity's save logic runs before IntId is assigned.
        /// </summary>
        protected override void OnSaving()
        {

            base.OnSaving();

            // Only new objects get a number, so IntId stays fixed across later saves of the same
            // record.
            if (IsNew)
            {
                // Takes the highest stored IntId plus one, e.g. 7 after 1..6 exist, and 1 on an
                // empty table. The read and the insert are separate steps, so two sessions saving
                // at once can obtain the same number.
                IntId = ((from i in Session.Query<Installazione>() select (int?)i.IntId).Max() ?? 0) + 1;
            }
        }


        public Installazione(Session session) : base(session) { }


		/// <summary>
		/// XPO calls AfterConstruction for objects created in code, not for objects loaded from the
		/// database, so a stored WebTemplate is not overwritten on load.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();
            WebTemplate = "default";
		}

		/// <summary>
		/// OnSaving overwrites this on the first save, so any value set before then does not last.
		/// </summary>
		int _intId;
        public int IntId
        {
            get { return _intId; }
            set { SetPropertyValue("IntId", ref _intId, value); }
        }

        string _identificativo;

		[Size(50), DisplayName("Identificativo")]
        public string Identificativo
        {
            get { return _identificativo; }
            set { SetPropertyValue("Identificativo", ref _identificativo, value); }
        }

        string _nomeDatabase;

		[Size(100), DisplayName("NomeDatabase")]
        public string NomeDatabase
        {
            get { return _nomeDatabase; }
            set { SetPropertyValue("NomeDatabase", ref _nomeDatabase, value); }
        }

        string _nomeServer;

		[Size(100), DisplayName("NomeServer")]
        public string NomeServer
        {
            get { return _nomeServer; }
            set { SetPropertyValue("NomeServer", ref _nomeServer, value); }
        }

        string _username;

		[Size(100), System.ComponentModel.DisplayName("Username")]
        public string Username
        {
            get { return _username; }
            set { SetPropertyValue("Username", ref _username, value); }
        }

        string _password;

		[Size(100), System.ComponentModel.DisplayName("Password")]
        public string Password
        {
            get { return _password; }
            set { SetPropertyValue("Password", ref _password, value); }
        }

        bool _webPortaleMultistudio;

        public bool WebPortaleMultistudio
        {
            get { return _webPortaleMultistudio; }
            set { SetPropertyValue("WebPortaleMultistudio", ref _webPortaleMultistudio, value); }
        }

        bool _VotazioniSuApp;

        public bool VotazioniSuApp
        {
            get { return _VotazioniSuApp; }
            set { SetPropertyValue("VotazioniSuApp", ref _VotazioniSuApp, value); }
        }

        string _webIdentificativoPortaleMultistudio;

        [Size(30)]
        public string WebIdentificativoPortaleMultistudio
        {
            get { return _webIdentificativoPortaleMultistudio; }
            set { SetPropertyValue("WebIdentificativoPortaleMultistudio", ref _webIdentificativoPortaleMultistudio, value); }
        }

        string _webUrlPortaleMultistudio;

        [Size(400)]
        public string WebUrlPortaleMultistudio
        {
            get { return _webUrlPortaleMultistudio; }
            set { SetPropertyValue("WebUrlPortaleMultistudio", ref _webUrlPortaleMultistudio, value); }
        }

        string _webTemplate;

        [Size(50)]
        public string WebTemplate
        {
            get { return _webTemplate; }
            set { SetPropertyValue("WebTemplate", ref _webTemplate, value); }
        }

        string _webSkinColor;

        [Size(50)]
        public string WebSkinColor
        {
            get { return _webSkinColor; }
            set { SetPropertyValue("WebSkinColor", ref _webSkinColor, value); }
        }

        string _webIdentificativo;

		[Size(30), System.ComponentModel.DisplayName("WebIdentificativo")]
        public string WebIdentificativo
        {
            get { return _webIdentificativo; }
            set { SetPropertyValue("WebIdentificativo", ref _webIdentificativo, value); }
        }

        string _webTitolo;

		[Size(400), System.ComponentModel.DisplayName("WebTitolo")]
        public string WebTitolo
        {
            get { return _webTitolo; }
            set { SetPropertyValue("WebTitolo", ref _webTitolo, value); }
        }

		// INIZIO: PROPRIETA' PER DOCEXCHANGE
		string _docExchangePath;

		public string DocExchangePath
		{
			get { return _docExchangePath; }
			set { SetPropertyValue("DocExchangePath", ref _docExchangePath, value); }
		}


		bool _docExchangeExport;

		public bool DocExchangeExport
		{
			get { return _docExchangeExport; }
			set { SetPropertyValue("DocExchangeExport", ref _docExchangeExport, value); }
		}


		bool _docExchangeImport;

		public bool DocExchangeImport
		{
			get { return _docExchangeImport; }
			set { SetPropertyValue("DocExchangeImport", ref _docExchangeImport, value); }
		}
		// FINE: PROPRIETA' PER DOCEXCHANGE

		// INIZIO: PROPRIETA' PER MONITORAGGIO
		bool? _sospesa;

		/// <summary>
		/// Nullable, so a stored null is distinct from false and readers must handle three states.
		/// </summary>
		public bool? Sospesa
		{
			get { return _sospesa; }
			set { SetPropertyValue("Sospesa", ref _sospesa, value); }
		}


		string _fasciaIstallazione;

		[Size(30), System.ComponentModel.DisplayName("FasciaIstallazione")]
		public string FasciaIstallazione
		{
			get { return _fasciaIstallazione; }
			set { SetPropertyValue("FasciaIstallazione", ref _fasciaIstallazione, value); }
		}
		// FINE: PROPRIETA' PER MONITORAGGIO

		// INIZIO: PROPRIETA' PER PM
		string _livelloarchiviazione;

		/// <summary>
		/// Size(1) limits the column to a single character.
		/// </summary>
		[Size(1), System.ComponentModel.DisplayName("LivelloArchiviazione")]
		public string LivelloArchiviazione
		{
			get { return _livelloarchiviazione; }
			set { SetPropertyValue("LivelloArchiviazione", ref _livelloarchiviazione, value); }
		}
		// FINE: PROPRIETA' PER PM

		#region AssociationList
		[Aggregated, Association("Installazione-StudioConfig"), DeleteOnRemove]
        public XPCollection<StudioConfig> Studi
        {
            get { return GetCollection<StudioConfig>("Studi"); }
        }

		/// <summary>
		/// Both Studi and this collection hold StudioConfig objects, but under different
		/// association names. Each is therefore backed by its own reference property on
		/// StudioConfig.
		/// </summary>
		[Aggregated, Association("Installazione-StudioConfig-ConnectionStringReale"), DeleteOnRemove]
        public XPCollection<StudioConfig> StudiConnectionStringReale
        {
            get { return GetCollection<StudioConfig>("StudiConnectionStringReale"); }
        }

		/// <summary>
		/// Marked Obsolete, so code that reads it gets a compiler warning. It is still mapped and
		/// aggregated.
		/// </summary>
		[Aggregated,Obsolete,Association("Installazione-StoricoReminder"), DeleteOnRemove]
        public XPCollection<StoricoReminder> StoricoReminders
        {
            get { return GetCollection<StoricoReminder>("StoricoReminders"); }
        }

		[Aggregated,Association("Installazione-AutorizzazioneUtenteInstallazione"), DeleteOnRemove]
        public XPCollection<AutorizzazioneUtenteInstallazione> UtentiAbilitati
        {
            get { return GetCollection<AutorizzazioneUtenteInstallazione>("UtentiAbilitati"); }
        }

		[Aggregated,Association("Installazione-AutorizzazioneGruppoInstallazione"), DeleteOnRemove]
        public XPCollection<AutorizzazioneGruppoInstallazione> GruppiAbilitati
        {
            get { return GetCollection<AutorizzazioneGruppoInstallazione>("GruppiAbilitati"); }
        }

        /// <summary>
        /// Unlike the collections above, Callcenters and WildixWebhookTokens are not aggregated, so
        /// XPO does not delete their items along with the installation.
        /// </summary>
        [Association("Installazione-InstallazioneCallcenter")]
        public XPCollection<InstallazioneCallcenter> Callcenters
        {
            get { return GetCollection<InstallazioneCallcenter>("Callcenters"); }
        }

        [Association("WildixWebhookToken-Installazione")]
        public XPCollection<WildixWebhookToken> WildixWebhookTokens
        {
            get { return GetCollection<WildixWebhookToken>("WildixWebhookTokens"); }
        }
        #endregion AssociationList

        /// <summary>
        /// Every entry's Utente must be non-null, because each lambda below dereferences it.
        /// </summary>
        public string Info
        {
            get
            {
                // Guarded with Any because Aggregate without a seed throws on an empty sequence.
                // With no enabled users, the result is an empty string.
                if (UtentiAbilitati.Any())
                {
                    // Sorts by surname, then first name, and joins entries as "Cognome Nome
                    // (Username)". For example, two users give "A B (ab), C D (cd)".
                    return UtentiAbilitati.OrderBy(u => u.Utente.Cognome)
                        .ThenBy(u => u.Utente.Nome)
                        .Select(u => $"{u.Utente.Cognome} {u.Utente.Nome} ({u.Utente.Username})")
                        .Aggregate((cur, next) => cur + ", " + next);
                }
                else return String.Empty;
            }
        }

        /// <summary>
        /// The lookup text is Identificativo, up to 50 characters.
        /// </summary>
        public string DescrizioneLookup => Identificativo;
    }
}
