/*
 * Validates a profile claim: it must belong to a profile and carry a non-empty ClaimId.
 * InizializzaAutorizzazione meets both conditions by setting both fields.
 */
using TormeRa.Common.Interfaces;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;

namespace TormeRa.ConfigModel
{
    public class ProfiloAutorizzazioniClaimValidator : FluentValidation.AbstractValidator<ProfiloAutorizzazioniClaim>
    {

        public ProfiloAutorizzazioniClaimValidator()
        {

            RuleFor(x => x.Profilo).NotNull();
            RuleFor(x => x.ClaimId).NotEmpty();
           
        }


    }
}
