/*
 * Length rules shared by all bank account types, with one empty subclass per type; the studio,
 * supplier and subject accounts name theirs in their Validator attribute.
 */
using FluentValidation;

namespace TormeRa.Model.Anagrafiche
{
    public class ContoCorrenteValidator<T> : AbstractValidator<T> where T : ContoCorrente
    {
        public ContoCorrenteValidator()
        {
            // Most fields need an exact length: Abi and Cab need five characters and NumeroConto
            // needs twelve, so an eleven-character account number fails. FluentValidation's Length
            // skips null, so a missing field passes.
            RuleFor(x => x.Istituto).Length(3, 250);
            RuleFor(x => x.Paese).Length(2, 2);
            RuleFor(x => x.CinNumerico).Length(2, 2);
            RuleFor(x => x.Cin).Length(1, 1);
            RuleFor(x => x.Abi).Length(5, 5);
            RuleFor(x => x.Cab).Length(5, 5);
            RuleFor(x => x.NumeroConto).Length(12, 12);
        }
    }

    public class ContoCorrenteStudioValidator : ContoCorrenteValidator<ContoCorrenteStudio>
    {
    }

    public class ContoCorrenteCondominioValidator : ContoCorrenteValidator<ContoCorrenteCondominio>
    {
    }

    public class ContoCorrenteFornitoreValidator : ContoCorrenteValidator<ContoCorrenteFornitore>
    {
    }

    public class ContoCorrenteSoggettoValidator : ContoCorrenteValidator<ContoCorrenteSoggetto>
    {
    }
}
