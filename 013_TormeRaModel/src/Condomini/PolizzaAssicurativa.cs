/*
 * Stores one insurance policy of a Condominio in XPO, with its company and agency, premium, expiry
 * and notice months. It owns limit, deadline and attachment rows, is linked to invoices and
 * claims, and can sit in a parent/child tree of policies. PolizzaAssicurativaValidator checks the
 * header fields and validates every Massimali and Scadenze row with that row's own validator.
 * OnDeleting refuses deletion while claims or child policies exist. Only when both checks pass
 * does it hand the invoices to RimuoviRelazione and let XPO delete the owned rows.
 */
namespace TormeRa.Model.Condomini
{
    using System;

    using DevExpress.Xpo;

    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using TormeRa.Common.Extensions;
    using TormeRa.Common.Interfaces;

    using TormeRa.Model.Anagrafiche;
    using TormeRa.Model.Documenti;
    using TormeRa.Model.Fatture;
    using TormeRa.Model.Condomini.Sinistri;

    using FluentValidation;
    using FluentValidation.Attributes;

    #region Validator
    /// <summary>
    /// Classe PolizzaAssicurativaValidator
    /// </summary>
    public class PolizzaAssicurativaValidator
        : AbstractValidator<PolizzaAssicurativa>
    {
        /// <summary>
        /// Costruttore di default
        /// </summary>
        public PolizzaAssicurativaValidator()
            : base()
        {
            // Both references are required. CompagniaAssicurativa is also dereferenced
            // unconditionally by DescrizioneLookup.
            this.RuleFor(x => x.Condominio).NotNull();
            this.RuleFor(x => x.CompagniaAssicurativa).NotNull();
            // NotEmpty rejects null, empty and whitespace-only numbers. No rule checks length
            // here, although the column is sized to 50 by the Size attribute.
            this.RuleFor(x => x.NumeroPolizza).NotEmpty();
            // A zero premium passes and any negative value fails. For example, 0 is accepted and
            // -0.01 is rejected.
            this.RuleFor(x => x.Premio).GreaterThanOrEqualTo(0);
            // The length is checked as 1 to 100 characters. NotEmpty is needed because
            // FluentValidation's Length rule lets null through.
            this.RuleFor(x => x.Descrizione).NotEmpty().Length(1, 100);

            // Each element is validated separately, so errors point to the failing row. An empty
            // collection produces no errors.
            this.RuleForEach(x => x.Massimali)
                .SetValidator(new MassimalePolizzaAssicurativaValidator());

            // The same per-row check is applied to the deadline rows. An empty collection passes.
            this.RuleForEach(x => x.Scadenze)
                .SetValidator(new ScadenzaPolizzaAssicurativaValidator());
        }
    }
    #endregion

    #region Business Class

    /// <summary>
    /// Classe PolizzaAssicurativa
    /// </summary>
    [Validator(typeof(PolizzaAssicurativaValidator))]
    public class PolizzaAssicurativa
        : TrackedEntity<Guid>
    {
        #region Campi

        private Condominio _condominio;
        /// <summary>
        /// The company and the agency are both Fornitore but use separate associations. A supplier
        /// therefore lists its policies under each role independently.
        /// </summary>
        private Fornitore _compagniaAssicurativa;
        private Fornitore _agenzia;

        private string _numeroPolizza;
        private string _descrizione;

        /// <summary>
        /// No rule checks Scadenza. It keeps DateTime's default until it is set, and that default
        /// would appear in DescrizioneLookup.
        /// </summary>
        private DateTime _scadenza;
        private decimal _premio;
        /// <summary>
        /// No rule limits MesiDisdetta, so zero or negative values are stored as given.
        /// </summary>
        private Int32 _mesiDisdetta;
        private StatoPolizzaAssicurativa _statoPolizza;
        #endregion

        #region Costruttori

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="PolizzaAssicurativa" />.
        /// </summary>
        public PolizzaAssicurativa()
            : base()
        {
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="PolizzaAssicurativa" />.
        /// </summary>
        /// <param name="session">Session.</param>
        public PolizzaAssicurativa(Session session)
            : base(session)
        { }
        #endregion

        #region Proprietà

        /// <summary>
        /// Ottiene o imposta Condominio
        /// </summary>
        [Association("Condominio-PolizzaAssicurativa")]
        public Condominio Condominio
        {
            get
            {
                return _condominio;
            }
            set
            {
                // SetPropertyValue stores the value and raises XPO's change notification. Because
                // this is an association end, the policy also shows up in the condominio's
                // matching collection.
                base.SetPropertyValue<Condominio>("Condominio", ref _condominio, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta CompagniaAssicurativa
        /// </summary>
        [Association("Fornitore-PolizzaAssicurativa-Compagnia")]
        public Fornitore CompagniaAssicurativa
        {
            get
            {
                return _compagniaAssicurativa;
            }
            set
            {
                base.SetPropertyValue<Fornitore>("CompagniaAssicurativa", ref _compagniaAssicurativa, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Agenzia
        /// </summary>
        [Association("Fornitore-PolizzaAssicurativa-Agenzia")]
        public Fornitore Agenzia
        {
            get
            {
                return _agenzia;
            }
            set
            {
                base.SetPropertyValue<Fornitore>("Agenzia", ref _agenzia, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta NumeroPolizza
        /// </summary>
        [Size(50)]
        public string NumeroPolizza
        {
            get
            {
                return this._numeroPolizza;
            }
            set
            {
                base.SetPropertyValue("NumeroPolizza", ref this._numeroPolizza, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Descrizione
        /// </summary>
        [Size(200)]
        public string Descrizione
        {
            get
            {
                return this._descrizione;
            }
            set
            {
                base.SetPropertyValue("Descrizione", ref this._descrizione, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Scadenza
        /// </summary>
        public DateTime Scadenza
        {
            get
            {
                return this._scadenza;
            }
            set
            {
                base.SetPropertyValue("Scadenza", ref this._scadenza, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Premio
        /// </summary>
        public decimal Premio
        {
            get
            {
                return this._premio;
            }
            set
            {
                base.SetPropertyValue("Premio", ref this._premio, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta MesiDisdetta
        /// </summary>
        public int MesiDisdetta
        {
            get
            {
                return this._mesiDisdetta;
            }
            set
            {
                base.SetPropertyValue("MesiDisdetta", ref this._mesiDisdetta, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta StatoPolizzaAssicurativa
        /// </summary>
        public StatoPolizzaAssicurativa StatoPolizzaAssicurativa
        {
            get
            {
                return _statoPolizza;
            }
            set
            {
                base.SetPropertyValue<StatoPolizzaAssicurativa>("StatoPolizzaAssicurativa", ref _statoPolizza, value);
            }
        }

        /// <summary>
        /// Ottiene la collezione di Massimali
        /// </summary>
        [Aggregated, Association("PolizzaAssicurativa-MassimalePolizzaAssicurativa"), DeleteOnRemove]
        public XPCollection<MassimalePolizzaAssicurativa> Massimali
        {
            get
            {
                // Aggregated makes these rows part of the policy, so they are deleted with it.
                // DeleteOnRemove means removing a row from the collection deletes it instead of
                // only detaching it. The same applies to Scadenze and Allegati.
                return GetCollection<MassimalePolizzaAssicurativa>("Massimali");
            }
        }

        /// <summary>
        /// Ottiene la collezione di Scadenze
        /// </summary>
        [Aggregated, Association("PolizzaAssicurativa-ScadenzaPolizzaAssicurativa"), DeleteOnRemove]
        public XPCollection<ScadenzaPolizzaAssicurativa> Scadenze
        {
            get
            {
                return GetCollection<ScadenzaPolizzaAssicurativa>("Scadenze");
            }
        }

        /// <summary>
        /// Ottiene la collezione di Allegati
        /// </summary>
        [Aggregated, Association("PolizzaAssicurativa-AllegatoPolizzaAssicurativa"), DeleteOnRemove]
        public XPCollection<AllegatoPolizzaAssicurativa> Allegati
        {
            get
            {
                return GetCollection<AllegatoPolizzaAssicurativa>("Allegati");
            }
        }

        /// <summary>
        /// Ottiene la collezione di Fatture
        /// </summary>
        [Association("PolizzaAssicurativa-Fattura")]
        public XPCollection<Fattura> Fatture
        {
            get
            {
                // This collection is not Aggregated, so invoices are not deleted with the policy.
                // OnDeleting passes them to RimuoviRelazione instead.
                return GetCollection<Fattura>("Fatture");
            }
        }

        /// <summary>
        /// Ottiene la collezione di Sinistri
        /// </summary>
        [Association("PolizzaAssicurativa-Sinistro")]
        public XPCollection<Sinistro> Sinistri
        {
            get
            {
                // Claims are not owned by the policy. While any exist, OnDeleting refuses to
                // delete it.
                return GetCollection<Sinistro>("Sinistri");
            }
        }

        /// <summary>
        /// This is one end of a self-association whose other end is PolizzaAssicurativaFiglie. Both
        /// ends share the association name, which is what pairs them.
        /// </summary>
        private PolizzaAssicurativa _polizzaAssicurativaPadre;
        /// <summary>
        /// Ottiene o imposta PolizzaAssicurativa
        /// </summary>
        [Association("PolizzaAssicurativa-PolizzaAssicurativaPadre")]
        public PolizzaAssicurativa PolizzaAssicurativaPadre
        {
            get
            {
                return _polizzaAssicurativaPadre;
            }
            set
            {
                base.SetPropertyValue<PolizzaAssicurativa>("PolizzaAssicurativaPadre", ref _polizzaAssicurativaPadre, value);
            }
        }

        /// <summary>
        /// Ottiene la collezione di PolizzaAssicurativaFiglie
        /// </summary>
        [Association("PolizzaAssicurativa-PolizzaAssicurativaPadre")]
        public XPCollection<PolizzaAssicurativa> PolizzaAssicurativaFiglie
        {
            get
            {
                // Policies whose PolizzaAssicurativaPadre is this one. Any entry here blocks
                // deletion of this policy.
                return GetCollection<PolizzaAssicurativa>("PolizzaAssicurativaFiglie");
            }
        }

        public string DescrizioneLookup
        {
            get
            {
                // The format is "number > description [expiry as dd/MM/yy company]". For example,
                // number "A1", description "Globale" and company "Alfa" give "A1 > Globale
                // [<expiry> Alfa]". CompagniaAssicurativa must be non-null or this throws.
                return String.Format("{0} > {1} [{2:dd/MM/yy} {3}]", this.NumeroPolizza, this.Descrizione, this.Scadenza, this.CompagniaAssicurativa.Denominazione);
            }
        }
        #endregion

        #region Metodi
        /// <summary>
        /// Restituisce la cartella rispetto a quella radice per l'esportazione dei dati
        /// </summary>
        public String GetCartellaEsportazione()
        {
            var con = this.Condominio;

            // Without a condominio, exports go to the root policies folder alone.
            if (con == null) return "PolizzeAssicurative";

            // The result is a relative Windows-style path. For example, a condominio named
            // "Condominio A" gives "PolizzeAssicurative\Condominio A".
            return "PolizzeAssicurative\\" + con.Denominazione;
        }
        #endregion

        protected override void OnDeleting()
        {
            // Both checks run before anything is changed. A refused delete, raised as
            // ModelException with this policy, therefore leaves the invoice links untouched.
            if (Sinistri.Count > 0)
                throw new ModelException(this, "Polizza con Sinistri collegati");
            if (PolizzaAssicurativaFiglie.Count > 0)
                throw new ModelException(this, "Polizza con Polizze figlie collegate");

            // This runs only after both checks pass, and before the base deletion that also
            // removes the aggregated rows.
            this.RimuoviRelazione(this.Fatture);

            base.OnDeleting();
        }
    }
    #endregion
}
