/*
 * Represents one row of a declaration's ST collection as a persisted XPO object. The Modello
 * reference links the row to its owning Modello770_2022 through a named association. The row
 * stores a year and month, several decimal amounts, a ravvedimento flag, a note, a tribute code
 * and an optional payment date. None of these are range-checked here, and the validator adds no
 * rules. ScadenzeConteggiate is a separate, in-memory list that is not part of the persisted row.
 */
using TormeRa.Common;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;

namespace TormeRa.Model.AgenziaEntrate.M770.A2022 
{
	public class Modello770_2022_RighaSTValidator : AbstractValidator<Modello770_2022_RighaST>
	{
        public Modello770_2022_RighaSTValidator()
		{
		}
	}
	
	[Validator(typeof(Modello770_2022_RighaSTValidator))]
	public class Modello770_2022_RighaST : TrackedEntity<Guid>
	{
		public Modello770_2022_RighaST()
		{
		}

		public Modello770_2022_RighaST(Session session) : base(session)
		{
		}


		private Modello770_2022 _modello;
		/// <summary>
		/// XPO matches this reference to the collection side that has the same association name.
		/// Assigning a model adds the row to that model's collection, and setting null removes it.
		/// </summary>
		[Association("Modello770_2022-Modello770_2022_RighaST")]
		[DisplayName("Modello")]
		public Modello770_2022 Modello
		{
			get => _modello;
			set => SetPropertyValue(nameof(Modello), ref _modello, value);
		}
		/// <summary>
		/// An int with no range check, so any value, including zero or negative, is stored.
		/// </summary>
		private int _anno;
		[System.ComponentModel.DisplayName("Anno")]
		public int Anno
		{
			get => _anno;
			set => SetPropertyValue(nameof(Anno), ref _anno, value);
		}
		private int _mese;
		[System.ComponentModel.DisplayName("Mese")]
		public int Mese
		{
			get => _mese;
			set => SetPropertyValue(nameof(Mese), ref _mese, value);
		}
		/// <summary>
		/// The decimal amounts default to zero when unset.
		/// </summary>
		private decimal _ritenuteOperate;
		[System.ComponentModel.DisplayName("RitenuteOperate")]
		public decimal RitenuteOperate
		{
			get => _ritenuteOperate;
			set => SetPropertyValue(nameof(RitenuteOperate), ref _ritenuteOperate, value);
		}
		private decimal _creditiScomputo;
		[System.ComponentModel.DisplayName("CreditiScomputo")]
		public decimal CreditiScomputo
		{
			get => _creditiScomputo;
			set => SetPropertyValue(nameof(CreditiScomputo), ref _creditiScomputo, value);
		}
		private decimal _importoVersato;
		[System.ComponentModel.DisplayName("ImportoVersato")]
		public decimal ImportoVersato
		{
			get => _importoVersato;
			set => SetPropertyValue(nameof(ImportoVersato), ref _importoVersato, value);
		}
		private decimal _interessi;
		[System.ComponentModel.DisplayName("Interessi")]
		public decimal Interessi
		{
			get => _interessi;
			set => SetPropertyValue(nameof(Interessi), ref _interessi, value);
		}
		private bool _ravvedimento;
		[System.ComponentModel.DisplayName("Ravvedimento")]
		public bool Ravvedimento
		{
			get => _ravvedimento;
			set => SetPropertyValue(nameof(Ravvedimento), ref _ravvedimento, value);
		}
		private string _note;
		[System.ComponentModel.DisplayName("Note")]
		public string Note
		{
			get => _note;
			set => SetPropertyValue(nameof(Note), ref _note, value);
		}
		private string _codiceTributo;
		[System.ComponentModel.DisplayName("CodiceTributo")]
		public string CodiceTributo
		{
			get => _codiceTributo;
			set => SetPropertyValue(nameof(CodiceTributo), ref _codiceTributo, value);
		}
		/// <summary>
		/// Nullable, so a row can exist without a payment date.
		/// </summary>
		private DateTime? _dataVersamento;
		[System.ComponentModel.DisplayName("DataVersamento")]
		public DateTime? DataVersamento
		{
			get => _dataVersamento;
			set => SetPropertyValue(nameof(DataVersamento), ref _dataVersamento, value);
		}

		/// <summary>
		/// The list instance never changes, and callers fill and clear it in place. Because the
		/// property has only a getter, XPO does not persist it, so its contents last only as long
		/// as this object instance in memory.
		/// </summary>
		private readonly List<ScadenzaFattura> _scadenzeConteggaite  = new List<ScadenzaFattura>();
		public List<ScadenzaFattura> ScadenzeConteggiate => _scadenzeConteggaite;
	}
}
