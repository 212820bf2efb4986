/*
 * Persists a manual deadline for a condominium, with an optional supplier and operator, a
 * category, recurrence and warning settings, and completion state. New objects default to today, a
 * yearly recurrence and a 15-day warning. On each save IntervalloUtils recomputes the warning date
 * from the current values, unless the caller sets the non-persistent IgnoreOnSavingChanges flag.
 * The next due date is computed on request and is not stored. ScadenzaManualeValidator enforces
 * the required references and the conditional interval rules.
 */
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Scadenzario.Scadenze
{    
    public class ScadenzaManualeValidator : AbstractValidator<ScadenzaManuale>
    {
        public ScadenzaManualeValidator()
        {
            RuleFor(x => x.DataScadenza)
                .NotNull()
                ;

            // Condominio and Categoria must be set. Fornitore and Operatore have no rule and may
            // stay null.
            RuleFor(x => x.Condominio)
                .NotNull()
                ;

            RuleFor(x => x.Categoria)
                .NotNull()
                ;

            // A maximum of -1 leaves the length unbounded, matching Size(Unlimited), and Length
            // ignores null. An absent description therefore passes, but "ab" fails.
            RuleFor(x => x.Descrizione)
                .Length(3, -1)
                .WithMessage("Descrizione deve essere almeno 3 caratteri se inserita");


            // Same pattern as for categories: Periodicita must be non-null and not Nessuno only
            // when Periodica is set, and the custom message goes to the Must check.
            RuleFor(x => x.Periodicita)
                .NotNull()
                .Must(x => x != TipoIntervallo.Nessuno)
                .When(x => x.Periodica)
                .WithMessage("Indicare la periodicità per le scadenze periodiche")
                ;


            // Unlike the category rule, this one also requires Periodica, so a one-off deadline
            // may keep an interval of 0 whatever Periodicita holds.
            RuleFor(x => x.PeriodicitaIntervallo)
                .GreaterThanOrEqualTo(1)
                .When(x => x.Periodica && x.Periodicita != TipoIntervallo.Nessuno);

            // Avviso Giorni with AvvisoIntervallo 0 fails, while Avviso Nessuno accepts any count.
            RuleFor(x => x.AvvisoIntervallo)
                .GreaterThanOrEqualTo(1)
                .When(x => x.Avviso != TipoIntervallo.Nessuno);

            // A completed deadline must carry its completion date, while an open one may have a
            // date or none.
            RuleFor(x => x.DataCompletamento)
                .NotNull()
                .When(x => x.Completata);
        }
    }

    [ValidatorAttribute(typeof(ScadenzaManualeValidator))]
    public class ScadenzaManuale : ConvertedEntity<Guid>
    {
        Fornitore _fornitore;
        Operatore _operatore;
        Condominio _condominio;
        CategoriaScadenza _categoria;
        string _sottocategoria;
        
        string _descrizione;
        DateTime _dataScadenza;
        bool _periodica;
        TipoIntervallo? _periodicita;
        int _periodicitaIntervallo;
        TipoIntervallo _avviso;
        int _avvisoIntervallo;
        bool _completata;
        DateTime? _dataCompletamento;
        
        /// <summary>
        /// Derived field: OnSaving overwrites it on every save, so a value assigned directly
        /// survives only when IgnoreOnSavingChanges is set.
        /// </summary>
        DateTime _dataAvviso;

        public ScadenzaManuale()
            : base() 
        {            
        }

        public ScadenzaManuale(Session session)
            : base(session)
        {
        }

        [Association("Fornitore-ScadenzaManuale")]
        [DevExpress.Xpo.DisplayName("Fornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue("Fornitore", ref _fornitore, value); }
        }

        [Association("Operatore-ScadenzaManuale")]
        [DevExpress.Xpo.DisplayName("Operatore")]
        public Operatore Operatore
        {
            get { return _operatore; }
            set { SetPropertyValue("Operatore", ref _operatore, value); }
        }

        [Association("Condominio-ScadenzaManuale")]
        [DevExpress.Xpo.DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        [Association("CategoriaScadenza-ScadenzaManuale")]
        [DevExpress.Xpo.DisplayName("Categoria")]
        public CategoriaScadenza Categoria
        {
            get { return _categoria; }
            set { SetPropertyValue("Categoria", ref _categoria, value); }
        }

        [Size(100)]
        [DisplayName("Sottocategoria")]
        public string Sottocategoria
        {
            get { return _sottocategoria; }
            set { SetPropertyValue("Sottocategoria", ref _sottocategoria, value); }
        }

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        [DisplayName("DataScadenza")]
        public DateTime DataScadenza
        {
            get { return _dataScadenza; }
            set { SetPropertyValue("DataScadenza", ref _dataScadenza, value); }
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
            get { return _avviso; }
            set { SetPropertyValue("Avviso", ref _avviso, value); }
        }

        [DisplayName("AvvisoIntervallo")]
        public int AvvisoIntervallo
        {
            get { return _avvisoIntervallo; }
            set { SetPropertyValue("AvvisoIntervallo", ref _avvisoIntervallo, value); }
        }

        [DisplayName("Completata")]
        public bool Completata
        {
            get { return _completata; }
            set { SetPropertyValue("Completata", ref _completata, value); }
        }

        [DisplayName("DataCompletamento")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime? DataCompletamento
        {
            get { return _dataCompletamento; }
            set { SetPropertyValue("DataCompletamento", ref _dataCompletamento, value); }
        }

        [DisplayName("DataAvviso")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataAvviso
        {
            get { return _dataAvviso; }
            set { SetPropertyValue("DataAvviso", ref _dataAvviso, value); }
        }

        /// <summary>
        /// Base saving logic runs first. Unless the flag is set, DataAvviso is then recalculated
        /// from this instance, so changes to the deadline or warning settings made before the save
        /// are reflected in the stored date.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();

            if(IgnoreOnSavingChanges)
            {
                return;
            }

            DataAvviso = IntervalloUtils.CalcolaDataAvviso(this);
        }

        /// <summary>
        /// Not stored, so it starts false on every object instance, loaded ones included, and must
        /// be set on the very instance being saved to keep DataAvviso as it is.
        /// </summary>
        [NonPersistent]
        public bool IgnoreOnSavingChanges { get; set; }

        /// <summary>
        /// Runs only for new objects. These defaults satisfy the interval rules, but Condominio and
        /// Categoria stay null, so a new deadline fails validation until both are assigned.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            DataScadenza = DateTime.Today;
            Periodica = true;
            Periodicita = TipoIntervallo.Anni;
            PeriodicitaIntervallo = 1;
            Avviso = TipoIntervallo.Giorni;
            AvvisoIntervallo = 15;
        }

        /// <summary>
        /// Computed by IntervalloUtils from this instance on each call and not persisted, unlike
        /// DataAvviso.
        /// </summary>
        public DateTime GetProssimaSczadenza()
        {
            return IntervalloUtils.CalcolaDataProssimaScadenza(this);
        }
    }

}
