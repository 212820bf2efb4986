/*
 * Defines a persisted movement record, which XPO maps to the CHA_Movimento table. The record ties
 * an amount and its sign to a condominium, a studio, a group, a studio bank account and two
 * separate fund references. It also carries reconciliation flags, a reference code and an optional
 * link to a DistintaGestioneIncassi. Every property setter passes through SetPropertyValue with
 * the property's name as a string. New instances receive their starting values in
 * AfterConstruction, after the base class has initialised itself.
 */
namespace TormeRa.Model.FattWeb
{
    using TormeRa.Common;
    using TormeRa.Model.Anagrafiche;
    using TormeRa.Model.Condomini;
    using TormeRa.Model.Condomini.Fondi;
    using TormeRa.Model.Movimenti;
    using TormeRa.Model.Pagamenti;
    using TormeRa.Model.Studi;
    using DevExpress.Xpo;
    using FluentValidation;
    using FluentValidation.Attributes;
    using System;

    /// <summary>
    /// FluentValidation validator for CHAMovimento. Rules belong in the constructor as RuleFor
    /// calls. Its constructor is empty, so every CHAMovimento currently passes validation.
    /// </summary>
    public class CHAMovimentoValidator : AbstractValidator<CHAMovimento>
    {
        public CHAMovimentoValidator()
        {
        }
    }

    /// <summary>
    /// Persistent fixes the table name independently of the class name, so renaming the class keeps
    /// the CHA_Movimento table. The Validator attribute is how FluentValidation's attribute-based
    /// factory finds CHAMovimentoValidator for this type.
    /// </summary>
    [Persistent("CHA_Movimento")]
    [Validator(typeof(CHAMovimentoValidator))]
    public class CHAMovimento : ConvertedEntity<Guid>
    {
        #region CONSTRUCTORS

        public CHAMovimento() : base() { }
        /// <summary>
        /// The Session overload binds the object to a specific XPO session, through which it is
        /// loaded and saved. The parameterless overload calls the base constructor without a
        /// session.
        /// </summary>
        public CHAMovimento(Session session) : base(session) { }

        #endregion

        #region FIELDS

        private Condominio _condominio;
        private StudioAmministratori _studio;
        private CHA_GruppoMovimento _gruppo;
        private ContoCorrenteStudio _contoCorrente;
        private Fondo _fondo;
        /// <summary>
        /// Backs the CHAFondo property. A movement can reference a Fondo and a CHAFondo at the same
        /// time, and neither setter changes the other reference.
        /// </summary>
        private CHAFondo _fondoCHA;
        private DateTime _data;
        private SegnoMovimento _segno;
        private decimal _importo;
        private TipoMovimento _tipo;
        private string _descrizione;
        private string _raggruppamento;
        private bool _sospendiRiconciliazione;
        private bool _riconciliato;
        private string _codiceRiferimento;
        private DistintaGestioneIncassi _distintaGestioneIncassi;

        #endregion

        #region PROPERTIES

        [DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set
            {
                // The first argument names the property for change tracking and must stay equal to
                // the property name. If Condominio is renamed, this string has to change with it.
                // The same holds for every setter in this class.
                SetPropertyValue("Condominio", ref _condominio, value);
            }
        }

        [DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set
            {
                SetPropertyValue("Studio", ref _studio, value);
            }
        }

        [DisplayName("Gruppo")]
        public CHA_GruppoMovimento Gruppo
        {
            get { return _gruppo; }
            set
            {
                SetPropertyValue("Gruppo", ref _gruppo, value);
            }
        }

        [DisplayName("ContoCorrente")]
        public ContoCorrenteStudio ContoCorrente
        {
            get { return _contoCorrente; }
            set
            {
                SetPropertyValue("ContoCorrente", ref _contoCorrente, value);
            }
        }

        [DisplayName("Fondo")]
        public Fondo Fondo
        {
            get { return _fondo; }
            set
            {
                SetPropertyValue("Fondo", ref _fondo, value);
            }
        }

        [DisplayName("CHAFondo")]
        public CHAFondo CHAFondo
        {
            get { return _fondoCHA; }
            set
            {
                SetPropertyValue("CHAFondo", ref _fondoCHA, value);
            }
        }

        [DisplayName("Data")]
        public DateTime Data
        {
            get { return _data; }
            set { SetPropertyValue("Data", ref _data, value); }
        }

        [DisplayName("Segno")]
        public SegnoMovimento Segno
        {
            get { return _segno; }
            set { SetPropertyValue("Segno", ref _segno, value); }
        }

        /// <summary>
        /// The amount and its direction are stored separately. Importo holds the value as given,
        /// and the direction comes from Segno, which new objects get as Uscita.
        /// </summary>
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        [DisplayName("Tipo")]
        public TipoMovimento Tipo
        {
            get { return _tipo; }
            set
            {
                SetPropertyValue("Tipo", ref _tipo, value);
            }
        }

        /// <summary>
        /// Size sets the database column length: 500 characters for Descrizione, 100 for
        /// Raggruppamento and 20 for CodiceRiferimento.
        /// </summary>
        [DisplayName("Descrizione")]
        [Size(500)]
        public string Descrizione
        {
            get { return _descrizione; }
            set
            {
                SetPropertyValue("Descrizione", ref _descrizione, value);
            }
        }

        [DisplayName("Raggruppamento")]
        [Size(100)]
        public string Raggruppamento
        {
            get { return _raggruppamento; }
            set
            {
                SetPropertyValue("Raggruppamento", ref _raggruppamento, value);
            }
        }

        /// <summary>
        /// SospendiRiconciliazione and Riconciliato are independent booleans. Nothing in this class
        /// stops a movement from having both set to true.
        /// </summary>
        [System.ComponentModel.DisplayName("SospendiRiconciliazione")]
        public bool SospendiRiconciliazione
        {
            get { return _sospendiRiconciliazione; }
            set
            {
                SetPropertyValue("SospendiRiconciliazione", ref _sospendiRiconciliazione, value);
            }
        }

        [System.ComponentModel.DisplayName("Riconciliato")]
        public bool Riconciliato
        {
            get { return _riconciliato; }
            set
            {
                SetPropertyValue("Riconciliato", ref _riconciliato, value);
            }
        }

        [DisplayName("CodiceRiferimento")]
        [Size(20)]
        public string CodiceRiferimento
        {
            get { return _codiceRiferimento; }
            set
            {
                SetPropertyValue("CodiceRiferimento", ref _codiceRiferimento, value);
            }
        }

        [DisplayName("DistintaGestioneIncassi")]
        public DistintaGestioneIncassi DistintaGestioneIncassi
        {
            get { return _distintaGestioneIncassi; }
            set
            {
                SetPropertyValue("DistintaGestioneIncassi", ref _distintaGestioneIncassi, value);
            }
        }

        #endregion

        #region EVENTHANDLERS

        /// <summary>
        /// XPO runs AfterConstruction when a new object is created in code, not when an existing
        /// row is loaded. These defaults therefore never overwrite stored values. Data gets
        /// DateTime.Today, which is the local date with a midnight time part.
        /// </summary>
        public override void AfterConstruction()
        {
            // Base initialisation runs first. The three assignments below therefore come last and
            // take precedence over anything the base sets on these properties.
            base.AfterConstruction();

            Segno = SegnoMovimento.Uscita;
            Tipo = TipoMovimento.Movimento;
            Data = DateTime.Today;
        }

        #endregion
    }
}
