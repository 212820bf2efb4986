/*
 * Models one coverage limit of an insurance policy, with a category label, a maximum amount and a
 * deductible. Each instance belongs to a PolizzaAssicurativa through a two-sided association.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Condomini;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Model.Condomini {
	public class MassimalePolizzaAssicurativaValidator : AbstractValidator<MassimalePolizzaAssicurativa> {
		public MassimalePolizzaAssicurativaValidator(){
			this.RuleFor(x => x.Polizza)
			    .NotNull();

			// NotNull together with Length(1, 100) rejects null and empty labels and keeps labels
			// within the 100-character column size.
			this.RuleFor(x => x.Tipologia)
			    .NotNull()
			    .Length(1, 100);

			// The limit must be strictly positive, while the deductible may be zero: Valore 0
			// fails, Franchigia 0 passes and Franchigia -1 fails.
			this.RuleFor(x => x.Valore)
			    .GreaterThan(0);

			this.RuleFor(x => x.Franchigia)
			    .GreaterThanOrEqualTo(0);
		}
	}

	[Validator(typeof(MassimalePolizzaAssicurativaValidator))]
	public class MassimalePolizzaAssicurativa : ConvertedEntity<Guid> {
		private PolizzaAssicurativa _polizza;
		private string _tipologia;
		private decimal _valore;
		private decimal _franchigia;

		public MassimalePolizzaAssicurativa() : base() { }

		public MassimalePolizzaAssicurativa(Session session) : base(session) { }

		/// <summary>
		/// The association name pairs this reference with the matching collection on
		/// PolizzaAssicurativa, so both ends stay in step.
		/// </summary>
		[Association("PolizzaAssicurativa-MassimalePolizzaAssicurativa")]
		public PolizzaAssicurativa Polizza {
			get {
				return this._polizza;
			}
			set {
				SetPropertyValue<PolizzaAssicurativa>("Polizza", ref this._polizza, value);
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

		public decimal Franchigia {
			get {
				return this._franchigia;
			}
			set {
				SetPropertyValue<decimal>("Franchigia", ref this._franchigia, value);
			}
		}
	}
}
