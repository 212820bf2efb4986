/*
 * Models a member of a condominium's council: a Soggetto linked to a Condominio, with an
 * appointment date and an optional end date, checked by ConsigliereCondominioValidator through the
 * Validator attribute. The entity also owns its web communications and intervention links, which
 * are deleted with it, and references Corpo records through a shared association. InCaricaAl uses
 * the two dates to tell whether the member held office on a given day.
 */
using System;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;

using FluentValidation;
using FluentValidation.Attributes;

using TormeRa.Common.ValueConverters;

using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;

using TormeRa.Model.Anagrafiche;

using TormeRa.Model.Scadenzario.Interventi;

using TormeRa.Model.Web;

namespace TormeRa.Model.Condomini {
	public class ConsigliereCondominioValidator : AbstractValidator<ConsigliereCondominio> {
		public ConsigliereCondominioValidator(){
			this.RuleFor(x => x.Condominio)
			    .NotNull();

			this.RuleFor(x => x.Soggetto)
			    .NotNull();

			this.RuleFor(x => x.DataNomina)
			    .GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);

			// The end date is checked only when it is present and must be strictly later than
			// DataNomina, so an appointment and cessation on the same day fails; a null end date
			// means the member is still in office.
			this.RuleFor(x => x.DataCessazione)
			    .GreaterThan(x => x.DataNomina)
			    .When(x => x.DataCessazione.HasValue);

		}
	}

	[Validator(typeof(ConsigliereCondominioValidator))]
	public class ConsigliereCondominio : TrackedEntity<Guid>, ILookupItem {
		private Condominio _condominio;
		private Soggetto _soggetto;
		private DateTime _dataNomina;
		private DateTime? _dataCessazione;

		public ConsigliereCondominio() : base() {
		}

		public ConsigliereCondominio(Session session) : base(session) {
		}

		[Association("Condominio-ConsigliereCondominio"), DisplayName("Condominio")]
		public Condominio Condominio {
			get {
				return this._condominio;
			}
			set {
				SetPropertyValue<Condominio>("Condominio", ref this._condominio, value);
			}
		}

		[Association("Soggetto-ConsigliereCondominio"), DisplayName("Soggetto")]
		public Soggetto Soggetto {
			get {
				return this._soggetto;
			}
			set {
				SetPropertyValue<Soggetto>("Soggetto", ref this._soggetto, value);
			}
		}

		[System.ComponentModel.DisplayName("DataNomina"), ValueConverter(typeof(StripTimeConverter))]
		public DateTime DataNomina {
			get {
				return this._dataNomina;
			}
			set {
				SetPropertyValue<DateTime>("DataNomina", ref this._dataNomina, value);
			}
		}

		[System.ComponentModel.DisplayName("DataCessazione"), ValueConverter(typeof(StripTimeConverter))]
		public DateTime? DataCessazione {
			get {
				return this._dataCessazione;
			}
			set {
				SetPropertyValue<DateTime?>("DataCessazione", ref this._dataCessazione, value);
			}
		}

		[Association("Consigliere-Corpi")]
		public XPCollection<Corpo> Corpi {
			get {
				return GetCollection<Corpo>("Corpi");
			}
		}

		/// <summary>
		/// Aggregated with DeleteOnRemove: removing an item from this collection deletes it, and
		/// the items are deleted together with the owner.
		/// </summary>
		[Association("ConsigliereCondominio-ComunicazioneWebConsigliere"), Aggregated(), DeleteOnRemove()]
		public XPCollection<ComunicazioneWebConsigliere> ComunicazioniWeb {
			get {
				return GetCollection<ComunicazioneWebConsigliere>("ComunicazioniWeb");
			}
		}

		[Association("ConsigliereCondominio-InterventoConsigliereCondominio"), Aggregated(), DeleteOnRemove()]
		public XPCollection<InterventoConsigliereCondominio> Interventi {
			get {
				return GetCollection<InterventoConsigliereCondominio>("Interventi");
			}
		}

		/// <summary>
		/// Relies on Soggetto being assigned, which the validator also requires; a null
		/// Denominazione yields an empty string instead of null.
		/// </summary>
		public string DescrizioneLookup {
			get {
				return this.Soggetto.Denominazione ?? "";
			}
		}

		/// <summary>
		/// Both bounds are inclusive and the comparison uses the full DateTime values. With
		/// DataNomina on the 10th and DataCessazione on the 30th of a month, a reference on the
		/// 30th returns true and one on the 31st returns false.
		/// </summary>
		public bool InCaricaAl(DateTime dataRiferimento) {
			return this.DataNomina <= dataRiferimento && (this.DataCessazione == null || this.DataCessazione >= dataRiferimento);
		}
	}
}
