/*
 * Defines the persisted XPO entity Operatore, its link entities OperatoreStudio,
 * OperatoreCategoria and OperatoreCondominio, and the FluentValidation validators that the
 * [Validator] attributes bind to them. Operatore keeps its scalar fields behind SetPropertyValue
 * so XPO tracks every change. It owns aggregated collections of link rows and email/chat records
 * that go away with it, and refers to Intervento and ScadenzaManuale through non-aggregated
 * associations. Deletion is refused while interventions still point at it. Its single Email value
 * is exposed as recipient addresses for IDestinatarioEmail consumers.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.CRM;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Scadenzario.Scadenze;
using IndirizzoEmail = TormeRa.Common.Enums.IndirizzoEmail;

namespace TormeRa.Model.Scadenzario
{
    /// <summary>
    /// ILookupItem and IDestinatarioEmail are served by the members in the IDestinatarioEmail
    /// region, which both show Descrizione as the display text.
    /// </summary>
    [Validator(typeof(OperatoreValidator))]
    public class Operatore : ConvertedEntity<Guid>, ILookupItem, IDestinatarioEmail
    {
        private string _descrizione;
        [System.ComponentModel.DisplayName("Descrizione"), Size(100)]
        public string Descrizione
        {
            get => _descrizione;
            // Assigning through SetPropertyValue rather than the field lets XPO mark the object
            // modified and raise change notification; every property in this file follows the same
            // pattern.
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }

        private string _email;
        /// <summary>
        /// Email is the only source for IndirizziEmail, so a blank or whitespace value leaves the
        /// operator with no recipient address.
        /// </summary>
        [System.ComponentModel.DisplayName("Email"), Size(400)]
        public string Email
        {
            get => _email;
            set => SetPropertyValue(nameof(Email), ref _email, value);
        }

        private string _username;
        [System.ComponentModel.DisplayName("Username"), Size(50)]
        public string Username
        {
            get => _username;
            set => SetPropertyValue(nameof(Username), ref _username, value);
        }

        private string _password;
        [System.ComponentModel.DisplayName("Password"), Size(50)]
        public string Password
        {
            get => _password;
            set => SetPropertyValue(nameof(Password), ref _password, value);
        }

        /// <summary>
        /// Kept separately from Password; nothing in this file derives one from the other.
        /// </summary>
        private string _passwordHash;
        [System.ComponentModel.DisplayName("PasswordHash"), Size(500)]
        public string PasswordHash
        {
            get => _passwordHash;
            set => SetPropertyValue(nameof(PasswordHash), ref _passwordHash, value);
        }

        private bool _webEnabled;
        [System.ComponentModel.DisplayName("WebEnabled")]
        public bool WebEnabled
        {
            get => _webEnabled;
            set => SetPropertyValue(nameof(WebEnabled), ref _webEnabled, value);
        }

        private TipoOperatore _tipo;
        [System.ComponentModel.DisplayName("Tipo")]
        public TipoOperatore Tipo
        {
            get => _tipo;
            set => SetPropertyValue(nameof(Tipo), ref _tipo, value);
        }

        /// <summary>
        /// New objects get true from AfterConstruction, while loaded objects keep the stored value.
        /// </summary>
        private bool _multiStudio;

        public bool MultiStudio
        {
            get => _multiStudio;
            set => SetPropertyValue(nameof(MultiStudio), ref _multiStudio, value);
        }

        private string _utentiAssociati;
        [System.ComponentModel.DisplayName("UtentiAssociati"), Size(400)]
        public string UtentiAssociati
        {
            get => _utentiAssociati;
            set => SetPropertyValue(nameof(UtentiAssociati), ref _utentiAssociati, value);
        }

        /// <summary>
        /// Nullable enum; NotificheMailAbilitate treats null the same as the mail-enabled values.
        /// </summary>
        private NotificheInterventiConfigurazione? _notificheInterventiConfigurazione;
        [System.ComponentModel.DisplayName("NotificheInterventiConfigurazione")]
        public NotificheInterventiConfigurazione? NotificheInterventiConfigurazione
        {
            get => _notificheInterventiConfigurazione;
            set => SetPropertyValue(nameof(NotificheInterventiConfigurazione), ref _notificheInterventiConfigurazione, value);
        }    

        private string _Appuser;
        [DisplayName("AppUser")]
        public  string AppUser
        {
            get { return _Appuser ; }
            set { SetPropertyValue(nameof(AppUser), ref _Appuser , value); }
        }


        private DateTime? _lastMyRaldaVikLogin;
        [DisplayName("LastMyRaldaVikLogin")]
        public  DateTime? LastMyRaldaVikLogin
        {
            get { return _lastMyRaldaVikLogin ; }
            set { SetPropertyValue(nameof(LastMyRaldaVikLogin), ref _lastMyRaldaVikLogin , value); }
        }

        /// <summary>
        /// Nullable(false) makes the column non-null; a new object starts at 0 because nothing here
        /// initialises it.
        /// </summary>
        private int _myRaldaVikLoginNumber ;
        [Nullable(false)]
        [DisplayName("MyRaldaVikLoginNumber")]
        public int MyRaldaVikLoginNumber 
        {
            get { return _myRaldaVikLoginNumber ; }
            set { SetPropertyValue(nameof(MyRaldaVikLoginNumber), ref _myRaldaVikLoginNumber , value); }
        }

        /// <summary>
        /// ColumnDefaultValue(true) sets the database column default, but a newly created object
        /// still starts false in memory, since neither the field nor AfterConstruction sets it.
        /// </summary>
        private bool _myRaldaVikPushEnabled;
        [Nullable(false)]
        [ColumnDefaultValue(true)]
        [DisplayName("MyRaldaVikPushEnabled")]
        public bool  MyRaldaVikPushEnabled
        {
            get => _myRaldaVikPushEnabled;
            set => SetPropertyValue(nameof(MyRaldaVikPushEnabled), ref _myRaldaVikPushEnabled, value);
        }
        private string _codiceFiscale;
        [DisplayName("CodiceFiscale")]
        public  string CodiceFiscale
        {
            get { return _codiceFiscale ; }
            set { SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale , value); }
        }  
        private bool _abilitazioneCRM;
        [DisplayName("AbilitazioneCRM")]
        public  bool AbilitazioneCRM
        {
            get { return _abilitazioneCRM ; }
            set { SetPropertyValue(nameof(AbilitazioneCRM), ref _abilitazioneCRM , value); }
        }   

        private string _usernameWildix;
        [DisplayName("UsernameWildix"),Size(50)]
        public  string UsernameWildix
        {
            get { return _usernameWildix ; }
            set { SetPropertyValue(nameof(UsernameWildix), ref _usernameWildix , value); }
        } 

        private string _coloreCHC;
        [DisplayName("ColoreCHC"), Size(50)]
        public string ColoreCHC
        {
            get { return _coloreCHC;}
            set { SetPropertyValue(nameof(ColoreCHC), ref _coloreCHC, value); }
        }

        private string _numCellulare;
        [DisplayName("NumCellulare"),Size(20)]
        public  string NumCellulare
        {
            get { return _numCellulare ; }
            set { SetPropertyValue(nameof(NumCellulare), ref _numCellulare , value); }
        }   
        private string _numFisso;
        [DisplayName("NumFisso"),Size(20)]
        public  string NumFisso
        {
            get { return _numFisso ; }
            set { SetPropertyValue(nameof(NumFisso), ref _numFisso , value); }
        }


    /// <summary>
    /// Three-state value: Nullable(true) lets the column store null, which is kept distinct from
    /// false.
    /// </summary>
    private bool? _fornitoriInterventiSoloPreferenziali;
        [DisplayName("Mostra solo fornitori preferenziali per interventi")]
        [Nullable(true)]
        public bool? FornitoriInterventiSoloPreferenziali
        {
            get { return _fornitoriInterventiSoloPreferenziali;}
            set { SetPropertyValue(nameof(FornitoriInterventiSoloPreferenziali), ref _fornitoriInterventiSoloPreferenziali, value);}
        }



        /// <summary>
        /// Not aggregated, so interventions outlive the operator. OnDeleting refuses deletion while
        /// this collection or InterventiGestiti is non-empty. The association name must match the
        /// one on the Intervento side.
        /// </summary>
        [Association("Operatore-Intervento")]
        public XPCollection<Intervento> InterventiSegnalati => GetCollection<Intervento>(nameof(InterventiSegnalati));

        [Association("Operatore-Intervento-Gestore")]
        public XPCollection<Intervento> InterventiGestiti => GetCollection<Intervento>(nameof(InterventiGestiti));

        /// <summary>
        /// Aggregated with DeleteOnRemove: the link rows belong to this operator, and removing one
        /// from the collection deletes the row instead of just detaching it.
        /// </summary>
        [Association("Operatore-OperatoreStudio"), Aggregated]
        [DoNotClone, DeleteOnRemove]
        public XPCollection<OperatoreStudio> Studi => GetCollection<OperatoreStudio>(nameof(Studi));

        [Association("Operatore-OperatoreCategoria"), Aggregated]
        [DoNotClone, DeleteOnRemove]
        public XPCollection<OperatoreCategoria> Categorie => GetCollection<OperatoreCategoria>(nameof(Categorie));

        [Association("Operatore-OperatoreCondominio"), Aggregated]
        [DoNotClone, DeleteOnRemove]
        public XPCollection<OperatoreCondominio> Condomini => GetCollection<OperatoreCondominio>(nameof(Condomini));

        [Association("Operatore-PermessiEmailOperatore"), Aggregated]
        [DoNotClone, DeleteOnRemove]
        public XPCollection<PermessiEmailOperatore> PermessiEmail => GetCollection<PermessiEmailOperatore>(nameof(PermessiEmail));


        /// <summary>
        /// The type is fully qualified because the IndirizzoEmail alias at the top resolves to
        /// TormeRa.Common.Enums.IndirizzoEmail, not to this Studi entity.
        /// </summary>
        [Association("OperatoreContatto-IndirizziEmail"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<TormeRa.Model.Studi.IndirizzoEmail> IndirizziMessaggiEmail => GetCollection<TormeRa.Model.Studi.IndirizzoEmail>(nameof(IndirizziMessaggiEmail));

        [Association("Operatore-VisualizzazioneEmailOperatore"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<VisualizzazioneEmailOperatore> VisualizzazioniEmailOperatore => GetCollection<VisualizzazioneEmailOperatore>(nameof(VisualizzazioniEmailOperatore));

        [Association("PartecipanteChat-Operatore"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<PartecipanteChat> PartecipantiChat => GetCollection<PartecipanteChat>(nameof(PartecipantiChat));

        [Association("CondivisioneEmailOperatore-Operatore"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<CondivisioneEmailOperatore> CondivisioniEmailOperatori => GetCollection<CondivisioneEmailOperatore>(nameof(CondivisioniEmailOperatori));

        [Association("VisualizzazioneChatOperatore-Operatore"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<VisualizzazioneChatOperatore> VisualizzazioniChatOperatori => GetCollection<VisualizzazioneChatOperatore>(nameof(VisualizzazioniChatOperatori));

        [Association("Operatore-CasellaEmail"), Aggregated]
        [DoNotClone, DeleteOnRemove]
        public XPCollection<CasellaEmail> CaselleEmail => GetCollection<CasellaEmail>(nameof(CaselleEmail));

        /// <summary>
        /// Not aggregated and not checked by OnDeleting, unlike the two intervention collections.
        /// </summary>
        [Association("Operatore-ScadenzaManuale")]
        public XPCollection<ScadenzaManuale> ScadenzaManuale => GetCollection<ScadenzaManuale >(nameof(ScadenzaManuale));


        /// <summary>
        /// Runs the base logic first, then checks managed interventions before reported ones. The
        /// thrown ModelException aborts the delete, so callers must reassign or detach those
        /// interventions beforehand. Any() loads each collection.
        /// </summary>
        override protected void OnDeleting()
        {
            base.OnDeleting();
            if(InterventiGestiti.Any())
                throw new ModelException(this,"Operatore con internveti assegnati collegati");
            
            if(InterventiSegnalati.Any())
                throw new ModelException(this,"Operatore con internveti segnalati collegati");
        }
        #region IDestinatarioEmail
        public string DescrizioneDestinatario => Descrizione;
        public string DescrizioneLookup => Descrizione;
        public string[] IndirizziEmail => string.IsNullOrWhiteSpace(Email) ? Array.Empty<string>() : new[] { Email  };
        /// <summary>
        /// Always empty, so GetIndirizziEmail never returns Pec entries for an operator.
        /// </summary>
        public string[] IndirizziPec => Array.Empty<string>();

        public List<IndirizzoEmail> GetIndirizziEmail(IEnumerable<TipoContatto>  tipiEmail)
        {
            List<IndirizzoEmail> indirizzi = new List<IndirizzoEmail>();
            // The Email branch must come before the Pec branch, because it replaces the list
            // rather than appending to it. Any Pec entries added earlier would be lost.
            if (tipiEmail.Contains(TipoContatto.Email) && IndirizziEmail != null)
            {
                indirizzi = IndirizziEmail.Select(i => new IndirizzoEmail { Email = i, Tipo = TipoIndirizzoEmail.Normale, Abilitazioni = AbilitazioniIndirizzoEmail.Comunicazioni }).ToList();
            }

            if (tipiEmail.Contains(TipoContatto.EmailPec) && IndirizziPec != null)
            {
                indirizzi.AddRange(IndirizziPec.Select(i => new IndirizzoEmail { Email = i, Tipo = TipoIndirizzoEmail.Pec, Abilitazioni = AbilitazioniIndirizzoEmail.Comunicazioni }).ToList());
            }

            return indirizzi;
        }
        #endregion IDestinatarioEmail

        /// <summary>
        /// True for null, Mail or MailPush; any other configuration value disables mail
        /// notifications.
        /// </summary>
        public bool NotificheMailAbilitate => NotificheInterventiConfigurazione == null || NotificheInterventiConfigurazione == TormeRa.Common.Enums.NotificheInterventiConfigurazione.Mail || NotificheInterventiConfigurazione == TormeRa.Common.Enums.NotificheInterventiConfigurazione.MailPush;

        public Operatore() : base() { }
        /// <summary>
        /// Binds the object to the given XPO session, which is used for loading and saving it.
        /// </summary>
        public Operatore(Session session) : base(session) { }
        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, not for objects loaded from
        /// the database, so the MultiStudio default never overwrites a stored value.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            MultiStudio = true;
        }
    }

    /// <summary>
    /// The rules apply when an Operatore is validated through its [Validator] binding; the link
    /// collections are checked item by item with their own validators.
    /// </summary>
    public class OperatoreValidator : AbstractValidator<Operatore>
    {
        public OperatoreValidator()
        {
            RuleFor(x => x.Descrizione).NotEmpty();
            // The upper bound of 50 matches the Size(50) column length, so a value that passes
            // validation also fits the column.
            RuleFor(x => x.Username).NotEmpty().Length(5, 50);
            RuleFor(x => x.Password).NotEmpty().Length(6,50);
            // Because Email is required here, an operator with empty IndirizziEmail can only exist
            // while it is unvalidated.
            RuleFor(x => x.Email).NotEmpty().EmailAddress();
            // Child validators are fetched from ValidatorFactory.Current when this constructor
            // runs, so the factory must be set up, with those validators available, before
            // OperatoreValidator is created.
            RuleForEach(x => x.Studi).SetValidator(ValidatorFactory.Current.GetValidator<OperatoreStudio>());
            RuleForEach(x => x.Categorie).SetValidator(ValidatorFactory.Current.GetValidator<OperatoreCategoria>());
            RuleForEach(x => x.Condomini).SetValidator(ValidatorFactory.Current.GetValidator<OperatoreCondominio>());
        }
    }


    /// <summary>
    /// A link row is valid only when both ends are set, so a half-built OperatoreStudio fails the
    /// per-item check in OperatoreValidator.
    /// </summary>
    public class OperatoreStudioValidator : AbstractValidator<OperatoreStudio>
    {
        public OperatoreStudioValidator()
        {
            RuleFor(x => x.Studio).NotNull();
            RuleFor(x => x.Operatore).NotNull();
        }
    }


    /// <summary>
    /// Link row between one Operatore and one StudioAmministratori. It also carries its own
    /// Descrizione, Email, IdUtente and update fields, which nothing in this file fills in.
    /// </summary>
    [Validator(typeof(OperatoreStudioValidator))]
    public class OperatoreStudio : Entity<Guid>
    {
        private string _updatedBy;
        [DisplayName("UpdatedBy"), Size(400)]
        public string UpdatedBy
        {
            get => _updatedBy;
            set => SetPropertyValue(nameof(UpdatedBy), ref _updatedBy, value);
        }

        private DateTime? _updated;
        [Nullable(true)]
        [DisplayName("Updated")]
        public DateTime? Updated
        {
            get => _updated;
            set => SetPropertyValue(nameof(Updated), ref _updated, value);
        }

        private string _descrizione;
        [DisplayName("Descrizione"), Size(400)]
        public string Descrizione
        {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }

        private string _email;
        [DisplayName("Email"), Size(400)]
        public string Email
        {
            get => _email;
            set => SetPropertyValue(nameof(Email), ref _email, value);
        }

        private Guid? _idUtente;
        [Nullable(true)]
        [DisplayName("IdUtente")]
        public Guid? IdUtente
        {
            get => _idUtente;
            set => SetPropertyValue(nameof(IdUtente), ref _idUtente, value);
        }

        private Operatore _operatore;
        /// <summary>
        /// The association name must equal the one on Operatore.Studi; XPO uses it to keep this
        /// reference and that collection in step.
        /// </summary>
        [Association("Operatore-OperatoreStudio")]
        public Operatore Operatore
        {
            get => _operatore;
            set => SetPropertyValue(nameof(Operatore), ref _operatore, value);
        }

        private Studi.StudioAmministratori _studio;
        /// <summary>
        /// The association name must match the one declared on StudioAmministratori for this link.
        /// </summary>
        [Association("StudioAmministratori-OperatoreStudio")]
        public Studi.StudioAmministratori Studio
        {
            get => _studio;
            set => SetPropertyValue(nameof(Studio), ref _studio, value);
        }

        public OperatoreStudio() : base() { }
        public OperatoreStudio(Session session) : base(session) { }
    }

    public class OperatoreCategoriaValidator : AbstractValidator<OperatoreCategoria>
    {
        public OperatoreCategoriaValidator()
        {
            RuleFor(x => x.Categoria).NotNull();
            RuleFor(x => x.Operatore).NotNull();
        }
    }

    /// <summary>
    /// Link row between one Operatore and one CategoriaIntervento; both ends are required by
    /// OperatoreCategoriaValidator.
    /// </summary>
    [Validator(typeof(OperatoreCategoriaValidator))]
    public class OperatoreCategoria : Entity<Guid>
    {
        private Operatore _operatore;
        /// <summary>
        /// Paired with Operatore.Categorie by association name, so setting this reference places
        /// the row in that aggregated collection.
        /// </summary>
        [Association("Operatore-OperatoreCategoria")]
        public Operatore Operatore
        {
            get => _operatore;
            set => SetPropertyValue(nameof(Operatore), ref _operatore, value);
        }

        private Scadenzario.Interventi.CategoriaIntervento _categoria;
        [Association("CategoriaIntervento-OperatoreCategoria")]
        public Scadenzario.Interventi.CategoriaIntervento Categoria
        {
            get => _categoria;
            set => SetPropertyValue(nameof(Categoria), ref _categoria, value);
        }

        public OperatoreCategoria() : base() { }
        public OperatoreCategoria(Session session) : base(session) { }
    }



    public class OperatoreCondominioValidator : AbstractValidator<OperatoreCondominio>
    {
        public OperatoreCondominioValidator()
        {
            RuleFor(x => x.Condominio).NotNull();
            RuleFor(x => x.Operatore).NotNull();
        }
    }

    /// <summary>
    /// Link row between one Operatore and one Condominio; both ends are required by
    /// OperatoreCondominioValidator.
    /// </summary>
    [Validator(typeof(OperatoreCondominioValidator))]
    public class OperatoreCondominio : Entity<Guid>
    {
        private Operatore _operatore;
        /// <summary>
        /// Paired with Operatore.Condomini by association name; removing the row from that
        /// collection deletes it because of DeleteOnRemove.
        /// </summary>
        [Association("Operatore-OperatoreCondominio")]
        public Operatore Operatore
        {
            get => _operatore;
            set => SetPropertyValue(nameof(Operatore), ref _operatore, value);
        }

        private Condomini.Condominio _condominio;
        [Association("Condominio-OperatoreCondominio")]
        public Condomini.Condominio Condominio
        {
            get => _condominio;
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }


        public OperatoreCondominio() : base() { }
        public OperatoreCondominio(Session session) : base(session) { }

    }

    public class SchemaNotificheInterventiValidator : AbstractValidator<SchemaNotificheInterventi>
    {
        public SchemaNotificheInterventiValidator()
        {
        }
    }




}
