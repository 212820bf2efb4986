/*
 * Stores the numeric SX fields of one declaration as persisted decimals, each starting at zero.
 * Two read-only properties are derived from them on every read: Compilato reports whether any
 * field holds at least one whole unit, and TotaleCampiSX1 combines the SX1 fields. Neither result
 * is stored, so both always reflect the current field values. The validator defines no rules.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2022 
{
	public class Modello770_2022_ProspettoSXValidator : AbstractValidator<Modello770_2022_ProspettoSX>
	{
        public Modello770_2022_ProspettoSXValidator()
		{
		}
	}
	
	[Validator(typeof(Modello770_2022_ProspettoSXValidator))]
	public class Modello770_2022_ProspettoSX : TrackedEntity<Guid>
	{
		public Modello770_2022_ProspettoSX()
		{
		}

		public Modello770_2022_ProspettoSX(Session session) : base(session)
		{
		}
		
		/// <summary>
		/// Starting every field at zero keeps a new instance reported as not filled in by
		/// Compilato.
		/// </summary>
		private decimal _sX1_1 = decimal.Zero;
		[DisplayName("SX1_1")]
		public decimal SX1_1
		{
			get => _sX1_1;
			set => SetPropertyValue(nameof(SX1_1), ref _sX1_1, value);
		}
		private decimal _sX1_2 = decimal.Zero;
		[DisplayName("SX1_2")]
		public decimal SX1_2
		{
			get => _sX1_2;
			set => SetPropertyValue(nameof(SX1_2), ref _sX1_2, value);
		}
		private decimal _sX1_3 = decimal.Zero;
		[DisplayName("SX1_3")]
		public decimal SX1_3
		{
			get => _sX1_3;
			set => SetPropertyValue(nameof(SX1_3), ref _sX1_3, value);
		}
		private decimal _sX1_5 = decimal.Zero;
		[DisplayName("SX1_5")]
		public decimal SX1_5
		{
			get => _sX1_5;
			set => SetPropertyValue(nameof(SX1_5), ref _sX1_5, value);
		}
		private decimal _sX4_1 = decimal.Zero;
		[DisplayName("SX4_1")]
		public decimal SX4_1
		{
			get => _sX4_1;
			set => SetPropertyValue(nameof(SX4_1), ref _sX4_1, value);
		}
		private decimal _sX4_2 = decimal.Zero;
		[DisplayName("SX4_2")]
		public decimal SX4_2
		{
			get => _sX4_2;
			set => SetPropertyValue(nameof(SX4_2), ref _sX4_2, value);
		}
		private decimal _sX4_3 = decimal.Zero;
		[DisplayName("SX4_3")]
		public decimal SX4_3
		{
			get => _sX4_3;
			set => SetPropertyValue(nameof(SX4_3), ref _sX4_3, value);
		}
		private decimal _sX4_4 = decimal.Zero;
		[DisplayName("SX4_4")]
		public decimal SX4_4
		{
			get => _sX4_4;
			set => SetPropertyValue(nameof(SX4_4), ref _sX4_4, value);
		}
		private decimal _sX4_5 = decimal.Zero;
		[DisplayName("SX4_5")]
		public decimal SX4_5
		{
			get => _sX4_5;
			set => SetPropertyValue(nameof(SX4_5), ref _sX4_5, value);
		}
		private decimal _sX4_6 = decimal.Zero;
		[DisplayName("SX4_6")]
		public decimal SX4_6
		{
			get => _sX4_6;
			set => SetPropertyValue(nameof(SX4_6), ref _sX4_6, value);
		}
		private decimal _sX4_7 = decimal.Zero;
		[DisplayName("SX4_7")]
		public decimal SX4_7
		{
			get => _sX4_7;
			set => SetPropertyValue(nameof(SX4_7), ref _sX4_7, value);
		}
		private decimal _sX33_Credito = decimal.Zero;
		[DisplayName("SX33_Credito")]
		public decimal SX33_Credito
		{
			get => _sX33_Credito;
			set => SetPropertyValue(nameof(SX33_Credito), ref _sX33_Credito, value);
		}


		/// <summary>
		/// Truncation drops the fraction before comparing, so 0.75 and -0.5 count as empty while
		/// 1.2 counts as filled in. An empty argument list returns false.
		/// </summary>
		private bool CompilatoAny(params decimal[] values)
		{
			return values.Any(x => Math.Truncate(x) != decimal.Zero);
		}

		/// <summary>
		/// Checks all twelve SX fields of this class, including SX33_Credito.
		/// </summary>
		public bool Compilato => CompilatoAny(this.SX1_1, SX1_2, SX1_3, SX1_5, SX33_Credito, SX4_1, SX4_2, SX4_3, SX4_4, SX4_5, SX4_6, SX4_7);

		/// <summary>
		/// The first three SX1 fields are added and SX1_5 is subtracted. SX4 fields play no part.
		/// For example, 100 + 20 + 0 - 30 gives 90.
		/// </summary>
		public decimal TotaleCampiSX1 => this.SX1_1 + SX1_2 + SX1_3 + (SX1_5 * -1);
	}
}
