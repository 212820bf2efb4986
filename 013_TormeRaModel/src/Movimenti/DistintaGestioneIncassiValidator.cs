/*
 * FluentValidation rules for DistintaGestioneIncassi, attached through its Validator attribute:
 * DescrizioneMovimento must not be empty, FondoDestinazione must be set, and the summed Importo
 * must exceed zero.
 */
#region

using FluentValidation;
using FluentValidation.Validators;

#endregion

namespace TormeRa.Model.Movimenti;

public class DistintaGestioneIncassiValidator : AbstractValidator<DistintaGestioneIncassi>
{
    public DistintaGestioneIncassiValidator()
    {
        RuleFor(x => x.DescrizioneMovimento).NotEmpty();
        RuleFor(x => x.FondoDestinazione).NotNull();
        RuleFor(x => x.Importo).GreaterThan(0).WithMessage("Impossibile salvare distinta con importo uguale o inferiore a zero");
    }

}
