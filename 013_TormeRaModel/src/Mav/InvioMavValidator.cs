/*
 * FluentValidation rules for InvioMav, attached through the Validator attribute on the entity.
 * They require a condominium and a creation date, and they check the length of the bank codes and
 * the support name to fit the entity's column sizes.
 */
using FluentValidation;

namespace TormeRa.Model.Mav
{
    public class InvioMavValidator : AbstractValidator<InvioMav>
    {
        public InvioMavValidator()
        {
            RuleFor(x => x.Condominio)
                .NotNull().WithMessage(x => "Condominio è obbligatorio");
            // DateTime is a value type, so NotNull would always pass. An unset date stays at
            // DateTime.MinValue, which NotEmpty rejects.
            RuleFor(x => x.DataCreazione)
                .NotEmpty().WithMessage(x => "DataCreazione è obbligatorio");
            // FluentValidation's Length rule lets null pass, but an empty string fails because it
            // is not 5 characters long.
            RuleFor(x => x.SiaMittente)
                .Length(5, 5).WithMessage(x => "La lunghezza SiaMittente è {1} caratteri");
            RuleFor(x => x.AbiRicevente)
                .Length(5, 5).WithMessage(x => "La lunghezza di AbiRicevente è {1} caratteri");
            // The When condition skips the check for null and empty values, so this code is
            // optional, unlike SiaMittente and AbiRicevente.
            RuleFor(x => x.CabRicevente)
                .Length(5, 5).When(x => !string.IsNullOrEmpty(x.CabRicevente))
                .WithMessage(x => "La lunghezza di CabRicevente è {1} caratteri");
            RuleFor(x => x.NumeroContoRicevente)
                .Length(12, 12).When(x => !string.IsNullOrEmpty(x.NumeroContoRicevente))
                .WithMessage(x => "La lunghezza di NumeroConto è {1} caratteri");
            // 1 to 20 characters matches the Size(20) column. An empty string fails, and null
            // passes as with any Length rule.
            RuleFor(x => x.NomeSupporto)
                .Length(1, 20).WithMessage(x => "La lunghezza di NomeSupporto è da {1} a {2} caratteri");
        }
    }
}
