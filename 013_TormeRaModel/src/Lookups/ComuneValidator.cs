using FluentValidation;

namespace TormeRa.Model.Lookups
{
    /// <summary>
    /// The validator of Comune.AltraVersione.cs (left out of the build: Comune.cs is the fuller Comune), kept
    /// here because Comune.cs names it. CodiceIstat is required and must be 1 to 6 characters.
    /// Denominazione must be 1 to 200 characters and SiglaProvincia 1 to 2.
    /// </summary>
    public class ComuneValidator : AbstractValidator<Comune>
    {
        public ComuneValidator()
        {
            RuleFor(r => r.CodiceIstat).NotNull().Length(1, 6).WithMessage("Valore non conforme o duplicato");
            RuleFor(r => r.Denominazione).Length(1, 200).WithMessage("Valore non conforme");
            RuleFor(r => r.SiglaProvincia).Length(1, 2).WithMessage("Valore non conforme");
        }
    }
}
