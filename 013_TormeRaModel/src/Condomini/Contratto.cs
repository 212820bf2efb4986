/*
 * Models a supply contract between a Condominio and a Fornitore, together with its value lines
 * (DettaglioContratto), attachments, linked invoices and a parent–child chain of related
 * contracts. ContrattoValidator checks the header fields and runs DettaglioContrattoValidator on
 * each line, so validating a Contratto also covers all of its details. Details and attachments are
 * aggregated and are deleted with the contract. Invoices are only linked, and they are passed to
 * RimuoviRelazione before the contract is deleted. Helper members build a lookup label and the
 * export folder path.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;

namespace TormeRa.Model.Condomini {
	public class DettaglioContrattoValidator : AbstractValidator<DettaglioContratto> {
		public DettaglioContrattoValidator() {
			this.RuleFor(x => x.Contratto)
			    .NotNull();

			this.RuleFor(x => x.Tipologia)
			    .NotNull()
			    .Length(1, 100);

			// Strictly positive: a value of 0 fails and 0.01 passes.
			this.RuleFor(x => x.Valore)
			    .GreaterThan(0);
		}
	}

	[Validator(typeof(DettaglioContrattoValidator))]
	public class DettaglioContratto : ConvertedEntity<Guid> {
		private Contratto _contratto;
		private string _tipologia;
		private decimal _valore;

		public DettaglioContratto() : base() { }

		public DettaglioContratto(Session session) : base(session) { }

		[Association("Contratto-DettaglioContratto")]
		public Contratto Contratto {
			get {
				return this._contratto;
			}
			set {
				SetPropertyValue<Contratto>("Contratto", ref this._contratto, value);
			}
		}

		[Size(100)]
		public string Tipologia {
			get {
				return this._tipologia;
			}
			set {
				SetPropertyValue<string>("Tipologia", ref this._tipologia, value);
			}
		}

		public decimal Valore {
			get {
				return this._valore;
			}
			set {
				SetPropertyValue<decimal>("Valore", ref this._valore, value);
			}
		}
	}

	public class ContrattoValidator : AbstractValidator<Contratto> {
		public ContrattoValidator() {
			this.RuleFor(x => x.Condominio)
			    .NotNull();

			this.RuleFor(x => x.Fornitore)
			    .NotNull();

			this.RuleFor(x => x.NumeroContratto)
			    .NotEmpty();

			// Descrizione must be 1 to 100 characters; NotEmpty also rejects text that is only
			// whitespace.
			this.RuleFor(x => x.Descrizione)
			    .NotEmpty()
			    .Length(1, 100);

			// Each detail line is validated with its own rules, and its failures are reported as
			// part of the Contratto result.
			this.RuleForEach(x => x.Dettagli)
			    .SetValidator(new DettaglioContrattoValidator());

			// NotEmpty rejects default(DateTime), so an unset contract date fails even before the
			// lower-bound check.
			this.RuleFor(x => x.DataContratto)
			    .NotEmpty()
			    .GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
		}
	}

	[Validator(typeof(ContrattoValidator))]
	public class Contratto : TrackedEntity<Guid> {
		private Condominio _condominio;
		private Fornitore _fornitore;
		private string _numeroContratto;
		private string _descrizione;
		private string _tipologia;
		private DateTime _dataContratto;
		private DateTime _scadenza;
		private decimal _importo;
		private int _mesiDisdetta;
		private StatoContratto _statoContratto;
		private bool _riportaInScadenzarioPagamenti;
		private Contratto _contrattoPadre;

		public Contratto() : base() { }

		public Contratto(Session session) : base(session) { }

		[Association("Condominio-Contratto")]
		public Condominio Condominio {
			get {
				return this._condominio;
			}
			set {
				SetPropertyValue<Condominio>("Condominio", ref this._condominio, value);
			}
		}

		[Association("Fornitore-Contratto")]
		public Fornitore Fornitore {
			get {
				return this._fornitore;
			}
			set {
				SetPropertyValue<Fornitore>("Fornitore", ref this._fornitore, value);
			}
		}

		[Size(50)]
		public string NumeroContratto {
			get {
				return this._numeroContratto;
			}
			set {
				SetPropertyValue<string>("NumeroContratto", ref this._numeroContratto, value);
			}
		}

		[Size(200)]
		public string Descrizione {
			get {
				return this._descrizione;
			}
			set {
				SetPropertyValue<string>("Descrizione", ref this._descrizione, value);
			}
		}

		[Size(100)]
		public string Tipologia {
			get {
				return this._tipologia;
			}
			set {
				SetPropertyValue<string>("Tipologia", ref this._tipologia, value);
			}
		}

		public DateTime DataContratto {
			get {
				return this._dataContratto;
			}
			set {
				SetPropertyValue<DateTime>("DataContratto", ref this._dataContratto, value);
			}
		}

		public DateTime Scadenza {
			get {
				return this._scadenza;
			}
			set {
				SetPropertyValue<DateTime>("Scadenza", ref this._scadenza, value);
			}
		}

		public decimal Importo {
			get {
				return this._importo;
			}
			set {
				SetPropertyValue<decimal>("Importo", ref this._importo, value);
			}
		}

		public int MesiDisdetta {
			get {
				return this._mesiDisdetta;
			}
			set {
				SetPropertyValue<int>("MesiDisdetta", ref this._mesiDisdetta, value);
			}
		}

		public StatoContratto StatoContratto {
			get {
				return this._statoContratto;
			}
			set {
				SetPropertyValue<StatoContratto>("StatoContratto", ref this._statoContratto, value);
			}
		}

		public bool RiportaInScadenzarioPagamenti {
			get {
				return this._riportaInScadenzarioPagamenti;
			}
			set {
				SetPropertyValue<bool>("RiportaInScadenzarioPagamenti", ref this._riportaInScadenzarioPagamenti, value);
			}
		}

		/// <summary>
		/// Dettagli and Allegati are aggregated with DeleteOnRemove, so removing an item from
		/// either collection deletes it, and both are deleted along with the contract.
		/// </summary>
		[Association("Contratto-DettaglioContratto"), Aggregated(), DeleteOnRemove()]
		public XPCollection<DettaglioContratto> Dettagli {
			get {
				return GetCollection<DettaglioContratto>("Dettagli");
			}
		}

		[Association("Contratto-AllegatoContratto"), Aggregated(), DeleteOnRemove()]
		public XPCollection<AllegatoContratto> Allegati {
			get {
				return GetCollection<AllegatoContratto>("Allegati");
			}
		}

		/// <summary>
		/// Invoices are linked but not aggregated, so they outlive the contract; OnDeleting deals
		/// with this link before the deletion.
		/// </summary>
		[Association("Contratto-Fattura")]
		public XPCollection<TormeRa.Model.Fatture.Fattura> Fatture {
			get {
				return GetCollection<TormeRa.Model.Fatture.Fattura>("Fatture");
			}
		}

		/// <summary>
		/// ContrattoPadre and ContrattoFiglie share the same association name, which makes them the
		/// two ends of one self-referencing one-to-many link. Setting ContrattoPadre on a contract
		/// adds that contract to the parent's ContrattoFiglie.
		/// </summary>
		[Association("Contratto-ContrattoPadre")]
		public Contratto ContrattoPadre {
			get {
				return this._contrattoPadre;
			}
			set {
				SetPropertyValue<Contratto>("ContrattoPadre", ref this._contrattoPadre, value);
			}
		}

		[Association("Contratto-ContrattoPadre")]
		public XPCollection<Contratto> ContrattoFiglie {
			get {
				return GetCollection<Contratto>("ContrattoFiglie");
			}
		}

		/// <summary>
		/// Produces "number &gt; description [expiry as dd/MM/yy, then supplier name]". Fornitore
		/// must be set, which the validator also requires.
		/// </summary>
		public string DescrizioneLookup {
			get {
				return $"{this.NumeroContratto} > {this.Descrizione} [{this.Scadenza:dd/MM/yy} {this.Fornitore.Denominazione}]";
			}
		}

		/// <summary>
		/// Builds a relative path with a backslash separator. A contract whose Condominio has
		/// Denominazione "Alfa" gives Contratti\Alfa, and a contract with no Condominio gives just
		/// Contratti.
		/// </summary>
		public string GetCartellaEsportazione() {
			const string cartellaContratti = "Contratti";

			var condominio = this.Condominio;
			if (condominio == null)
				return cartellaContratti;

			return $@"{cartellaContratti}\{condominio.Denominazione}";
		}
		
		/// <summary>
		/// The linked invoices are passed to RimuoviRelazione before base.OnDeleting runs, so this
		/// step happens ahead of the base class's deletion logic.
		/// </summary>
		protected override void OnDeleting() {
			this.RimuoviRelazione(this.Fatture);

			base.OnDeleting();
		}
	}
}
