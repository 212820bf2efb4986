/*
 * Rejects an ArticoloServizio whose Descrizione is empty or longer than 100 characters, or whose
 * Tariffa is not above zero; Tipo and ModFatturazione must be non-null.
 */
using FluentValidation;

namespace TormeRa.Model.FattWeb
{
    public class ArticoloServizioValidator : AbstractValidator<ArticoloServizio>
    {
        public ArticoloServizioValidator()
        {
            RuleFor(x => x.Descrizione).NotEmpty().Length(1, 100);
            RuleFor(x => x.Tipo).NotNull();
            RuleFor(x => x.Tariffa).NotNull().GreaterThan(0);
            RuleFor(x => x.ModFatturazione).NotNull();
        }
    }
}
