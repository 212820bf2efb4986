/*
 * Requires an InterventoCorpo to reference both its Intervento and its Corpo before it validates.
 */
using TormeRa.Common;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation;

namespace TormeRa.Model.Scadenzario.Interventi
{
    public class InterventoCorpoValidator : AbstractValidator<InterventoCorpo>
    {
        public InterventoCorpoValidator()
        {
            RuleFor(x => x.Intervento).NotNull();
            RuleFor(x => x.Corpo).NotNull();
        }
    }
}
