/*
 * Defines the persisted contact entities and the FluentValidation rules for them and for subjects.
 * Contatto holds the fields shared by every contact kind, and ContattoStudio is mapped into the
 * parent table, with a validator attached through the Validator attribute. The generic
 * ContattoValidator carries the common contact rules, and the empty subclasses at the end close it
 * over each concrete contact type. SoggettoValidator checks a subject's own fields and hands
 * addresses, contacts and web profiles to child validators. It also enforces the rules on links
 * between real and virtual subjects. InfoContatto copies a contact's values into an object that is
 * not persisted.
 */
using System;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Validation;
using TormeRa.Model.Studi;
using TormeRa.Model.Web.Abilitazioni;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    public class SoggettoValidator : AbstractValidator<Soggetto>
    {
        public SoggettoValidator()
        {
            RuleFor(x => x.Denominazione).NotEmpty();
            RuleFor(x => x.Studio).NotNull();
            
            // The child validators are fetched from ValidatorFactory.Current once, while this
            // validator is being built, so whatever the factory returns at that moment is used for
            // every later validation done by this instance.
            RuleFor(x => x.Indirizzo)
                .SetValidator(ValidatorFactory.Current.GetValidator<Indirizzo>());

            RuleFor(x => x.IndirizzoCorrispondenza)
                .SetValidator(ValidatorFactory.Current.GetValidator<Indirizzo>());
            
            RuleForEach(x => x.Contatti)
                .SetValidator(ValidatorFactory.Current.GetValidator<ContattoSoggetto>());

            // Together these two rules require at least one of the two usernames when web access
            // is on. If both are blank, both rules fail; if either is filled, neither rule
            // applies. With WebEnabled false, neither is checked.
            RuleFor(x => x.WebUsername).NotEmpty().When(x => x.WebEnabled && string.IsNullOrWhiteSpace(x.WebLinkedUsername));
            RuleFor(x => x.WebLinkedUsername).NotEmpty().When(x => x.WebEnabled && string.IsNullOrWhiteSpace(x.WebUsername));

            // A virtual subject is valid only if at least one of its SoggettiCollegati links is
            // marked SoggettoReale, so an empty collection fails this rule.
            RuleFor(x => x.SoggettiCollegati).Must(x => x.Any(s => s.SoggettoReale)).When(x => x.Tipo == TipoSoggetto.Virtuale)
                .WithMessage("Soggetto virtuale DEVE avere almeno un soggetto reale collegato");

            // Compares each link's Destinazione Id with this subject's Id, so a link pointing back
            // at the same subject fails. Unlike the neighbouring rules, this one runs for every
            // type of subject.
            RuleFor(x => x.SoggettiCollegati).Must((item, x) => x.All(s => s.Destinazione.Id != item.Id))
                .WithMessage("Impossibile collegare il soggetto a se stesso");

            // Applies only to virtual subjects: none of the links in SoggettiOrigine may carry the
            // SoggettoReale flag.
            RuleFor(x => x.SoggettiOrigine).Must(x => x.All(s => s.SoggettoReale == false)).When(x => x.Tipo == TipoSoggetto.Virtuale)
                .WithMessage("Soggetto virtuale NON PUO' essere collegato ad altri soggetti come soggetto reale");

            // For any subject, links whose Destinazione is virtual must not be flagged
            // SoggettoReale; links to subjects of other types are not restricted by this rule.
            RuleFor(x => x.SoggettiCollegati).Must(x => x.Where(s => s.Destinazione.Tipo == TipoSoggetto.Virtuale).All(s => s.SoggettoReale == false))
                .WithMessage("I soggetti VIRTUALI non possono essere collegati come soggetti REALLI");

            RuleForEach(x => x.CondominiWebAssociati)
                .SetValidator(ValidatorFactory.Current.GetValidator<ProfiloAbilitazioneSoggetto>());

            // Nazione passes when it is empty or holds at most two characters.
            RuleFor(x => x.Nazione)
                .Length(0, 2);
        }
    }

    /// <summary>
    /// Shared rules for all contact types, reused through the closed subclasses at the end of the
    /// file. The 200-character limit matches FieldSizes.Riferimento, so validation rejects what the
    /// column could not store.
    /// </summary>
    public class ContattoValidator<T> : AbstractValidator<T> where T : Contatto
    {
        public ContattoValidator()
        {
            RuleFor(x => x.Tipologia).NotNull();
            RuleFor(x => x.Riferimento)
                .NotEmpty()
                .Length(1, 200);
            // The email format check is a separate rule so that it runs only for Email and
            // EmailPec contacts; other types need only the non-empty and length checks above.
            RuleFor(x => x.Riferimento)
                .EmailAddress()
                .When(x => x.Tipologia == TipoContatto.Email || x.Tipologia == TipoContatto.EmailPec);
        }
    }

    /// <summary>
    /// A plain copy of a contact's values, taken at construction. Later changes to the source
    /// contact are not reflected, and PubblicaSuWeb is not carried over.
    /// </summary>
    public class InfoContatto : IContatto
    {
        public InfoContatto(Contatto item)
        {
            Tipologia = item.Tipologia;
            Riferimento = item.Riferimento;
            Note = item.Note;
            UtilizzaPerComunicazioni = item.UtilizzaPerComunicazioni;
            Scadenze = item.Scadenze;
        }

        #region Implementation of IContatto

        public TipoContatto Tipologia { get; set; }
        public string Riferimento { get; set; }
        public string Note { get; set; }
        public bool UtilizzaPerComunicazioni { get; set; }
        public bool Scadenze { get; set; }

        #endregion
    }

    /// <summary>
    /// Base persistent contact. Each setter goes through SetPropertyValue, which stores the value
    /// and raises XPO's change notification so that the object is tracked as modified.
    /// </summary>
    public abstract class Contatto : Entity<Guid>, IContatto
    {
        private string _note;
        private string _riferimento;
        private TipoContatto _tipologia;
        private bool _Scadenze;

        [DisplayName("Scadenze")]
        public bool Scadenze
        {
            get
            {
                return _Scadenze;
            }

            set
            {
                SetPropertyValue("Scadenze", ref _Scadenze, value);
            }
        }
        protected Contatto()
        {
        }

        protected Contatto(Session session)
            : base(session)
        {
        }

        [DisplayName("Tipologia")]
        public TipoContatto Tipologia
        {
            get
            {
                return _tipologia;
            }

            set
            {
                SetPropertyValue("Tipologia", ref _tipologia, value);
            }
        }

        public sealed class FieldSizes
        {
            public const int Riferimento = 200;
            /// <summary>
            /// -1 is XPO's unlimited size, so Note maps to an unbounded text column.
            /// </summary>
            public const int Note = -1;
        }

        [Size(FieldSizes.Riferimento)]
        [DisplayName("Riferimento")]
        public string Riferimento
        {
            get
            {
                return _riferimento;
            }

            set
            {
                SetPropertyValue("Riferimento", ref _riferimento, value);
            }
        }

        [Size(FieldSizes.Note)]
        [DisplayName("Note")]
        public string Note
        {
            get
            {
                return _note;
            }

            set
            {
                SetPropertyValue("Note", ref _note, value);
            }
        }

        private bool _utilizzaPerComunicazioni;
        [System.ComponentModel.DisplayName("UtilizzaPerComunicazioni")]
        public bool UtilizzaPerComunicazioni
        {
            get
            {
                return _utilizzaPerComunicazioni;
            }

            set
            {
                SetPropertyValue("UtilizzaPerComunicazioni", ref _utilizzaPerComunicazioni, value);
            }
        }

        private bool _pubblicaSuWeb;
        [System.ComponentModel.DisplayName("PubblicaSuWeb")]
        public bool PubblicaSuWeb
        {
            get
            {
                return _pubblicaSuWeb;
            }

            set
            {
                SetPropertyValue("PubblicaSuWeb", ref _pubblicaSuWeb, value);
            }
        }

        public override string ToString()
        {
            return $"{Tipologia} {Riferimento}";
        }

        /// <summary>
        /// XPO calls AfterConstruction for newly created objects, not for ones loaded from the
        /// database. New contacts therefore default to being used for communications, while stored
        /// values are left as they are.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            UtilizzaPerComunicazioni = true;
        }
    }

    /// <summary>
    /// ParentTable mapping stores studio contacts in the same table as the other Contatto
    /// subclasses; the Validator attribute ties this type to ContattoStudioValidator.
    /// </summary>
    [MapInheritance(MapInheritanceType.ParentTable)]
    [Validator(typeof(ContattoStudioValidator))]
    public class ContattoStudio : Contatto
    {
        public ContattoStudio()
        {
        }

        public ContattoStudio(Session session)
            : base(session)
        {
        }

        private StudioAmministratori _studioAmministratori;
        /// <summary>
        /// Paired with a collection on StudioAmministratori under the same association name, so XPO
        /// keeps this reference and that collection in step.
        /// </summary>
        [Association("StudioAmministratori-ContattoStudio")]
        [DisplayName("Studio Amministratori")]
        public StudioAmministratori StudioAmministratori
        {
            get
            {
                return _studioAmministratori;
            }

            set
            {
                SetPropertyValue("StudioAmministratori", ref _studioAmministratori, value);
            }
        }

        private bool _includiInStampe;
        [DisplayName("Includi In Stampe")]
        public bool IncludiInStampe
        {
            get
            {
                return _includiInStampe;
            }

            set
            {
                SetPropertyValue("IncludiInStampe", ref _includiInStampe, value);
            }
        }

        private int _ordineStampa;
        [DisplayName("Ordine Stampa")]
        public int OrdineStampa
        {
            get
            {
                return _ordineStampa;
            }

            set
            {
                SetPropertyValue("OrdineStampa", ref _ordineStampa, value);
            }
        }
    }

    /// <summary>
    /// These empty subclasses give each contact type a concrete validator carrying the shared
    /// ContattoValidator rules, for the Validator attributes to reference.
    /// </summary>
    public class ContattoStudioValidator : ContattoValidator<ContattoStudio> { }

    public class ContattoSoggettoValidator : ContattoValidator<ContattoSoggetto> { }

    public class ContattoSoggettoPrivatoValidator : ContattoValidator<ContattoSoggettoPrivato> { }

    public class ContattoFornitoreValidator : ContattoValidator<ContattoFornitore> { }
}
