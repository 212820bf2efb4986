/*
 * Persists a category for manual deadlines with default recurrence and warning settings, and
 * builds display strings from them. New categories start as yearly with a warning 15 days ahead.
 * CategoriaScadenzaValidator enforces the description length, the icon range and the interval
 * minimums, with conditions keyed on Periodica, Periodicita and Avviso. A category cannot be
 * deleted while manual deadlines reference it through the shared association.
 */
using TormeRa.Common.Interfaces;
using TormeRa.Model.Documenti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using TormeRa.Common;
using TormeRa.Common.Extensions;
using DevExpress.Data.Filtering;
using System.Linq;
using TormeRa.Common.ValueConverters;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Scadenzario.Scadenze
{
    [ValidatorAttribute(typeof(CategoriaScadenzaValidator))]
    public class CategoriaScadenza : ConvertedEntity<Guid> ,IConsolidableItem
    {
        string _descrizione;
        int _icona;
        bool _periodica;
        TipoIntervallo? _periodicita;
        int _periodicitaIntervallo;
        TipoIntervallo _avviso;
        int _avvisoIntervallo;

        string _exStudio;

        /// <summary>
        /// Any() enumerates the XPCollection and loads the linked manual deadlines, and a single
        /// one is enough to abort the delete with a ModelException.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();
            if (ScadenzeManuali.Any())
            {
                throw new ModelException(this, "Impossibile eliminare categoria con scadenze manuali associate");
            }
        }

        /// <summary>
        /// Runs only for newly created objects. The values set here satisfy every rule in the
        /// validator, so a fresh category validates without edits: a 24-character description, icon
        /// 0, and intervals of 1 and 15.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Descrizione = "Nuova categoria scadenza";
            Avviso = TipoIntervallo.Giorni;
            AvvisoIntervallo = 15;
            Periodica = true;
            Periodicita = TipoIntervallo.Anni;
            PeriodicitaIntervallo = 1;
            Icona = 0;            
        }

        /// <summary>
        /// With Periodica set, this joins the interval count and the enum description, so 1 and
        /// Anni give "1 " followed by the description of Anni. The cast boxes the nullable value so
        /// the Enum extension can be called. Otherwise the fixed placeholder is returned whatever
        /// Periodicita holds.
        /// </summary>
        public string InfoPeriodicita
        {
            get
            {
                if (Periodica)
                {
                    return string.Format("{0} {1}", PeriodicitaIntervallo, ((Enum)Periodicita).GetDescrizione());
                }

                return "<non periodica>";
            }
        }

        /// <summary>
        /// Nessuno means the warning falls on the deadline itself, so the interval count is
        /// ignored. Any other unit gives the count plus its description, as with 15 and Giorni.
        /// </summary>
        public string InfoAvviso
        {
            get 
            {
                if (Avviso == TipoIntervallo.Nessuno)
                {
                    return ("alla scadenza");
                }

                return string.Format("{0} {1}", AvvisoIntervallo, Avviso.GetDescrizione());
            }
        }

        #region IConsolidableItem
        public string DescrizioneConsolidamento =>
            $"{Descrizione} (Ex Studio = {ExStudio})";
        #endregion

        public CategoriaScadenza()
            : base()
        {            
        }

        public CategoriaScadenza(Session session)
            : base(session)
        {
        }        

        [Size(50)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        [DisplayName("Icona")]
        public int Icona
        {
            get { return _icona; }
            set { SetPropertyValue("Icona", ref _icona, value); }
        }

        [DisplayName("Periodica")]
        public bool Periodica
        {
            get { return _periodica; }
            set { SetPropertyValue("Periodica", ref _periodica, value); }
        }

        [DisplayName("Periodicita")]
        public TipoIntervallo? Periodicita
        {
            get { return _periodicita; }
            set { SetPropertyValue("Periodicita", ref _periodicita, value); }
        }

        [DisplayName("PeriodicitaIntervallo")]
        public int PeriodicitaIntervallo
        {
            get { return _periodicitaIntervallo; }
            set { SetPropertyValue("PeriodicitaIntervallo", ref _periodicitaIntervallo, value); }
        }

        [DisplayName("Avviso")]
        public TipoIntervallo Avviso
        {
            get
            {
                return _avviso;
            }
            set
            {
                SetPropertyValue("Avviso", ref _avviso, value);
            }
        }

        [DisplayName("AvvisoIntervallo")]
        public int AvvisoIntervallo
        {
            get { return _avvisoIntervallo; }
            set { SetPropertyValue("AvvisoIntervallo", ref _avvisoIntervallo, value); }
        }

        [Size(200)]
        [DisplayName("ExStudio")]
        public string ExStudio
        {
            get { return _exStudio; }
            set { SetPropertyValue("ExStudio", ref _exStudio, value); }
        }

        [Association("CategoriaScadenza-ScadenzaManuale")]
        public XPCollection<ScadenzaManuale> ScadenzeManuali
        {
            get { return GetCollection<ScadenzaManuale>("ScadenzeManuali"); }
        }
    }

    public class CategoriaScadenzaValidator : AbstractValidator<CategoriaScadenza>
    {
        public CategoriaScadenzaValidator()
        {
            // The upper bound agrees with Size(50). FluentValidation's Length lets null pass, so
            // only a non-null description shorter than 3 characters fails.
            RuleFor(x => x.Descrizione)
                .Length(3, 50);

            RuleFor(x => x.Icona)
                .InclusiveBetween(0, 63);

            // When applies to both NotNull and Must, so a non-periodic category may leave
            // Periodicita null or Nessuno. Must alone lets null through because null differs from
            // Nessuno, hence the NotNull. The custom message is attached to the Must check.
            RuleFor(x => x.Periodicita)
                .NotNull()
                .Must(x => x != TipoIntervallo.Nessuno)
                .When(x => x.Periodica)
                .WithMessage("Indicare la periodicità predefintia per le scadenze periodiche");

            // The condition ignores Periodica, so the minimum of 1 holds whenever Periodicita is
            // not Nessuno, including when it is null.
            RuleFor(x => x.PeriodicitaIntervallo)
                .GreaterThanOrEqualTo(1)
                .When(x => x.Periodicita != TipoIntervallo.Nessuno);

            RuleFor(x => x.AvvisoIntervallo)
                .GreaterThanOrEqualTo(1)
                .When(x => x.Avviso != TipoIntervallo.Nessuno);
        }
    }

}
