/*
 * Defines the FluentValidation rules for CodiceContestoIntesa: a required Condominio and a
 * required code of 4 to 50 characters.
 */
using TormeRa.Common;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Validators;

namespace TormeRa.Model.Condomini
{
	public class CodiceContestoIntesaValidator : AbstractValidator<CodiceContestoIntesa>
	{
		public CodiceContestoIntesaValidator()
		{
			RuleFor(x => x.Condominio).NotNull();
			RuleFor(x => x.CodiceContesto).NotNull().WithMessage("Il Codice del Contesto non deve essere nullo");
			// Length rules pass on null, so a null code fails only NotNull; "ABC" fails only
			// MinimumLength, and each broken rule adds its own message.
			RuleFor(x => x.CodiceContesto).MaximumLength(50).WithMessage("Il Codice del Contesto non deve superare i 50 caratteri");
			RuleFor(x => x.CodiceContesto).MinimumLength(4).WithMessage("Il Codice del Contesto deve avere almeno 4 caratteri");
		}
	}
}
