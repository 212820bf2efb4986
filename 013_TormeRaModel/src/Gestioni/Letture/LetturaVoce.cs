/*
 * Adds unsaved formula-parse state to the reading item and sets the FluentValidation rules tied to
 * it by the Validator attribute. The Formula setter in the other partial class clears this state
 * each time the formula text changes.
 */
namespace TormeRa.Model.Gestioni.Letture
{
	using System.Collections.ObjectModel;
	using TormeRa.Common.Attributes;
	using TormeRa.Common.Extensions;
	using TormeRa.Common.Interfaces;
	using TormeRa.Common.ValueConverters;
	using TormeRa.Common;
	using TormeRa.Model.Gestioni.CriteriRiparto;
	using DevExpress.Xpo;
	using FluentValidation;
	using FluentValidation.Attributes;

	[Validator(typeof(LetturaVoceValidator))]
	public partial class LetturaVoce : ILookupItem
	{
		[NonPersistent]
		public bool ParseError { get; set; }

		[NonPersistent]
		public ReadOnlyCollection<string> Tokens { get; set; }
	}

	public class LetturaVoceValidator : AbstractValidator<LetturaVoce>
	{
		public LetturaVoceValidator()
		{
			// A newly created item keeps the default Ordinamento of 0, so it fails validation
			// until it is given a position of 1 or more.
			RuleFor(x => x.Ordinamento).GreaterThanOrEqualTo(1);
			RuleFor(x => x.Descrizione).NotEmpty();
			RuleFor(x => x.Codice).NotEmpty();
			RuleFor(x => x.Codice).NotEqual("NF");
			RuleFor(x => x.Codice).NotEqual("PIANO");
		}

	}
}
