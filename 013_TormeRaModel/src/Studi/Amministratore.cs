/*
 * Defines the persistent record for a studio administrator and the FluentValidation rules tied to
 * it through the Validator attribute. Each property setter goes through SetPropertyValue, so XPO
 * sees every change. New objects get their defaults in AfterConstruction: an empty residence
 * address and the signature image size. Deletion is refused while bonifici or F24 models point at
 * the administrator. Otherwise the StudiFirmatario770 relation is released before the base
 * deletion runs.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using TormeRa.Core;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.FattWeb;
using TormeRa.Model.Pagamenti.Bonifici;
using TormeRa.Model.Pagamenti.F24;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using MoreLinq;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.Drawing;

namespace TormeRa.Model.Studi
{
    public class AmministratoreValidator : AbstractValidator<Amministratore>
    {
        #region Public Constructors
        public AmministratoreValidator()
            : base()
        {
            // The studio is the only reference the validator requires. Residenza and the other
            // references may stay empty.
            this.RuleFor(x => x.Studio).NotNull();
            // Length(3, 50) rejects a non-empty surname shorter than three characters, so "Bo"
            // fails. The upper bound matches the Size(50) column.
            this.RuleFor(x => x.Cognome).Length(3, 50);
            this.RuleFor(x => x.Nome).Length(3, 50);
            // The contact validator is taken from ValidatorFactory.Current once, when this
            // validator is built. Every contact in the collection is then checked with that same
            // instance.
            this.RuleForEach(x => x.Contatti).SetValidator(ValidatorFactory.Current.GetValidator<ContattoAmministratore>());
        }
        #endregion Public Constructors
    }

    /// <summary>
    /// Gestione delle generalità degli Amministratori.
    /// </summary>
    [Validator(typeof(AmministratoreValidator))]
    public class Amministratore : ConvertedEntity<Guid>, ILookupItem
    {
        #region Private Variables
        /// <summary>
        /// Backing fields for the persisted properties. They are written only through
        /// SetPropertyValue in the setters, not assigned directly.
        /// </summary>
        private string _codiceFiscale;
        private string _cognome;
        private string _comuneNascita;
        private DateTime? _dataNascita;
        private string _nome;
        private Indirizzo _residenza;
        private Sesso? _sesso;
        private StudioAmministratori _studio;
        private string _titolo;
        private string _provinciaNascita;
        private string _firma;
        private Image _firmaDigitale;
        private int _firmaDigitaleLarghezza;
        private int _firmaDigialeAltezza;
        private bool _isPersonaGiuridica;
        #endregion Private Variables

        #region Public Constructors
        /// <summary>
        /// The Session overload binds the object to a given XPO session. The parameterless one
        /// leaves that choice to the base class.
        /// </summary>
        public Amministratore()
            : base()
        {
        }

        public Amministratore(Session session)
            : base(session)
        {
        }
        #endregion Public Constructors

        #region Methods
        public override string ToString()
        {
            // Shows the same "Cognome Nome" text as Descrizione.
            return this.Descrizione;
        }
        #endregion Methods

        #region Public Instance Properties

        public string DenominazioneTracciatoDetrazioneFiscale
        {
            get
            {
                // Joins Nome before Cognome with no separator, the reverse order of Descrizione.
                // Nome "Luca" and Cognome "Neri" give "LucaNeri". A null part adds nothing.
                return this.Nome + this.Cognome;
            }
        }

        /// <summary>
        /// Cognome e nome dell'amministratore
        /// </summary>
        public string Descrizione
        {
            get
            {
                // A null part turns into an empty string, so Cognome "Neri" with Nome null gives
                // "Neri " with a trailing space.
                return string.Format("{0} {1}", this.Cognome, this.Nome);
            }
        }

        /// <summary>
        /// Lookup text required by ILookupItem. It is the same as Descrizione.
        /// </summary>
        public string DescrizioneLookup
        {
            get
            {
                return this.Descrizione;
            }
        }

        /// <summary>
        /// Cognome dell'amministratore
        /// </summary>
        [DisplayName("Cognome")]
        [Size(50)]
        public string Cognome
        {
            get
            {
                return _cognome;
            }
            set
            {
                SetPropertyValue("Cognome", ref _cognome, value);
            }
        }
        /// <summary>
        /// Nome dell'amministratore
        /// </summary>
        [DisplayName("Nome")]
        [Size(50)]
        public string Nome
        {
            get
            {
                return _nome;
            }
            set
            {
                SetPropertyValue("Nome", ref _nome, value);
            }
        }
        /// <summary>
        /// Sesso dell'amministratore
        /// <seealso cref="Anagrafiche.Sesso"/>
        /// </summary>
        [DisplayName("Sesso")]
        public Sesso? Sesso
        {
            get
            {
                return _sesso;
            }
            set
            {
                SetPropertyValue<Sesso?>("Sesso", ref _sesso, value);
            }
        }
        /// <summary>
        /// Titolo dell'amministratore
        /// </summary>
        [DisplayName("Titolo")]
        [Size(30)]
        public string Titolo
        {
            get
            {
                return _titolo;
            }
            set
            {
                SetPropertyValue("Titolo", ref _titolo, value);
            }
        }
        /// <summary>
        /// Data di nascita dell'amministratore
        /// </summary>
        [DisplayName("DataNascita")]
        public DateTime? DataNascita
        {
            get
            {
                return _dataNascita;
            }
            set
            {
                SetPropertyValue("DataNascita", ref _dataNascita, value);
            }
        }
        /// <summary>
        /// Comune di nascita dell'amministratore
        /// </summary>
        [DisplayName("ComuneNascita")]
        [Size(200)]
        public string ComuneNascita
        {
            get
            {
                return _comuneNascita;
            }
            set
            {
                SetPropertyValue("ComuneNascita", ref _comuneNascita, value);
            }
        }

        /// <summary>
        /// Provincia di nascita dell'amministratore
        /// </summary>
        [DisplayName("ProvinciaNascita")]
        [Size(2)]
        public string ProvinciaNascita
        {
            get => _provinciaNascita;
            set => SetPropertyValue(nameof(ProvinciaNascita), ref _provinciaNascita, value);
        }

        /// <summary>
        /// Indirizzo di residenza dell'amministratore
        /// </summary>
        [Aggregated]
        [DisplayName("Residenza")]
        public Indirizzo Residenza
        {
            get
            {
                return _residenza;
            }
            set
            {
                // Residenza is marked Aggregated, so XPO treats the address as part of this
                // administrator rather than as a separate shared object.
                SetPropertyValue<Indirizzo>("Residenza", ref _residenza, value);
            }
        }
        /// <summary>
        /// Codice Fiscale dell'Amministratore
        /// </summary>
        [DisplayName("CodiceFiscale")]
        [Size(16)]
        public string CodiceFiscale
        {
            get
            {
                return _codiceFiscale;
            }
            set
            {
                SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value);
            }
        }

        [DisplayName("Firma")]
        [Size(200)]
        public string Firma
        {
            get
            {
                return _firma;
            }
            set
            {
                SetPropertyValue("Firma", ref _firma, value);
            }
        }

        /// <summary>
        /// The image goes through ImageValueConverter, which turns it into a storable value for the
        /// column.
        /// </summary>
        [DisplayName("Firma Digitale")]
        [ValueConverter(typeof(DevExpress.Xpo.Metadata.ImageValueConverter))]
        public Image FirmaDigitale
        {
            get => _firmaDigitale;
            set => SetPropertyValue(nameof(FirmaDigitale), ref _firmaDigitale, value);
        }

        /// <summary>
        /// Tramite questa property è possibile aumentare o ridurre la larghezza utilizzata nelle elaborazioni per la firma digitale, oppure nella stampa.
        /// </summary>
        [DisplayName("FirmaDigitaleLarghezza")]
        public int FirmaDigitaleLarghezza
        {
            get => _firmaDigitaleLarghezza;

            set
            {
                // While XPO is loading the object, the stored value is taken as is. Only values
                // set afterwards are capped at 800. For example, 1200 becomes 800 and 500 stays
                // 500. There is no lower bound, so zero or negative widths pass.
                if (!IsLoading && value > 800)
                {
                    SetPropertyValue(nameof(FirmaDigitaleLarghezza), ref _firmaDigitaleLarghezza, 800);
                }
                else
                {
                    SetPropertyValue(nameof(FirmaDigitaleLarghezza), ref _firmaDigitaleLarghezza, value);
                }
            }
        }

        /// <summary>
        /// Tramite questa property è possibile aumentare o ridurre l'altezza utilizzata nelle elaborazioni per la firma digitale, oppure nella stampa.
        /// </summary>
        [DisplayName("FirmaDigialeAltezza")]
        public int FirmaDigialeAltezza
        {
            get => _firmaDigialeAltezza;
            // Unlike the width, the height has no cap and accepts any int.
            set => SetPropertyValue(nameof(FirmaDigialeAltezza), ref _firmaDigialeAltezza, value);
        }

        /// <summary>
        /// Amministratore giuridico con PIVA oppure no
        /// </summary>
        [DisplayName("IsPersonaGiuridica")]
        public bool IsPersonaGiuridica
        {
            get => _isPersonaGiuridica;

            set => SetPropertyValue(nameof(IsPersonaGiuridica), ref _isPersonaGiuridica, value);
        }

        #endregion Public Instance Properties

        #region Public Instance Collections

        /// <summary>
        /// Contatti dell'amministratore (e-mail, telefoni, ecc.)
        /// </summary>
        [Aggregated]
        [Association("Amministratore-ContattoAmministratore"), DeleteOnRemove]
        public XPCollection<ContattoAmministratore> Contatti
        {
            // With DeleteOnRemove, taking a contact out of this collection deletes that contact
            // rather than just unlinking it.
            get
            {
                return GetCollection<ContattoAmministratore>("Contatti");
            }
        }

        /// <summary>
        /// The F24 tax rows are owned the same way as the contacts: Aggregated with DeleteOnRemove.
        /// </summary>
        [Aggregated]
        [Association("Amministratore-CHAModelloF24"), DeleteOnRemove]
        public XPCollection<CHAModelloF24> RigheErario
        {
            get
            {
                return GetCollection<CHAModelloF24>(nameof(RigheErario));
            }
        }

        /// <summary>
        /// Studio del quale l'amministratore fa parte
        /// <seealso cref="StudioAmministratori"/> 
        /// </summary>
        [Association("StudioAmministratori-Amministratore")]
        [DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get
            {
                return _studio;
            }

            set
            {
                SetPropertyValue<StudioAmministratori>("Studio", ref _studio, value);
            }
        }


        /// <summary>
        /// Tutti i bonifici aventi questo amministratore come creditore
        /// <seealso cref="Bonifico"/>
        /// </summary>
        [Association("Amministratore-Bonifico")]
        public XPCollection<Bonifico> Bonifici
        {
            get
            {
                return GetCollection<Bonifico>("Bonifici");
            }
        }

        /// <summary>
        /// Tutti i modelli F24 firmati da questo amministratore
        /// <seealso cref="ModelloF24"/>
        /// </summary>
        [Association("Amministratore-ModelloF24")]
        public XPCollection<ModelloF24> ModelliF24
        {
            get
            {
                return GetCollection<ModelloF24>("ModelliF24");
            }
        }

        /// <summary>
        /// A second association to StudioAmministratori, separate from the single Studio reference
        /// above. OnDeleting releases it.
        /// </summary>
        [Association("Amministratore-StudioAmministratori")]
        public XPCollection<StudioAmministratori> StudiFirmatario770
        {
            get
            {
                return GetCollection<StudioAmministratori>("StudiFirmatario770");
            }
        }

        #endregion Public Instance Collections

        #region Overrides

        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, so loaded records keep their
        /// stored values.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Sesso = null;
            // The address is created in this administrator's own session, so both are saved
            // together.
            Residenza = new Indirizzo(Session);
            FirmaDigialeAltezza = 200;
            // The default width of 800 sits exactly at the setter's cap, so it is stored
            // unchanged.
            FirmaDigitaleLarghezza = 800;
        }

        protected override void OnDeleting()
        {
            // Both checks run before any relation is touched. A refused deletion throws
            // ModelException and leaves StudiFirmatario770 as it was. Reading Count loads each
            // collection.
            if (Bonifici.Count > 0) throw new ModelException(this, "Amministratore con bonifici collegati");

            if (ModelliF24.Count > 0) throw new ModelException(this, "Amministratore con modelli f24 collegati");

            // Runs only after both checks pass, and before base.OnDeleting.
            this.RimuoviRelazione(this.StudiFirmatario770);

            base.OnDeleting();
        }
        #endregion Overrides
    }
}
