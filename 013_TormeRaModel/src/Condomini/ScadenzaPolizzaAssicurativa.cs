/*
 * Models one scheduled payment of an insurance policy: an amount due on a date, tied to a
 * PolizzaAssicurativa, with a flag marking whether it has been processed. The validator requires
 * the policy, a positive amount and a date later than SqlServerConstants.MinSqlDate.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Common;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Condomini {
	public class ScadenzaPolizzaAssicurativaValidator : AbstractValidator<ScadenzaPolizzaAssicurativa> {
		public ScadenzaPolizzaAssicurativaValidator() {
			this.RuleFor(x => x.Polizza)
			    .NotNull();

			this.RuleFor(x => x.Valore)
			    .GreaterThan(0);

			// The check is strictly greater, so a date equal to SqlServerConstants.MinSqlDate
			// fails, unlike the inclusive date checks in the other validators.
			this.RuleFor(x => x.Data)
			    .GreaterThan(SqlServerConstants.MinSqlDate);
		}
	}

	[Validator(typeof(ScadenzaPolizzaAssicurativaValidator))]
	public class ScadenzaPolizzaAssicurativa : ConvertedEntity<Guid> {
		private PolizzaAssicurativa _polizza;
		private DateTime _data;
		private decimal _valore;
		private bool _elaborata;

		public ScadenzaPolizzaAssicurativa() : base() { }

		public ScadenzaPolizzaAssicurativa(Session session) : base(session) { }

		[Association("PolizzaAssicurativa-ScadenzaPolizzaAssicurativa")]
		public PolizzaAssicurativa Polizza {
			get {
				return this._polizza;
			}
			set {
				SetPropertyValue<PolizzaAssicurativa>("Polizza", ref this._polizza, value);
			}
		}

		public DateTime Data {
			get {
				return this._data;
			}
			set {
				SetPropertyValue<DateTime>("Data", ref this._data, value);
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

		/// <summary>
		/// Elaborata is only stored here; nothing in this class reads or sets it.
		/// </summary>
		public bool Elaborata {
			get {
				return this._elaborata;
			}
			set {
				SetPropertyValue<bool>("Elaborata", ref this._elaborata, value);
			}
		}
	}
}
