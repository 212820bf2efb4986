/*
 * Caps CodiceFiscaleIntermediario at 16 characters, while null or empty values and the other three
 * properties pass unchecked.
 */
using FluentValidation;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017

{
    public class CU_2017_PresentazioneTelematicaValidator : AbstractValidator<CU_2017_PresentazioneTelematica>
    {
        public CU_2017_PresentazioneTelematicaValidator()
        {
            RuleFor(x => x.CodiceFiscaleIntermediario).Length(0, 16);
        }
    }
}
