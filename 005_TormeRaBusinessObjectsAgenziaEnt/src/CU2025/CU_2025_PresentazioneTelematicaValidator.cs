/*
 * Limits the intermediary tax code to at most 16 characters; a null or empty value passes.
 */
using FluentValidation;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2025
{
    public class CU_2025_PresentazioneTelematicaValidator : AbstractValidator<CU_2025_PresentazioneTelematica>
    {
        public CU_2025_PresentazioneTelematicaValidator()
        {
            RuleFor(x => x.CodiceFiscaleIntermediario).Length(0, 16);
        }
    }
}
