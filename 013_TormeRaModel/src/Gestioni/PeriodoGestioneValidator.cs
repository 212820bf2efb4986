/*
 * Validates a PeriodoGestione: a 3 to 50 character description, a gestione, and each segment,
 * checked with the SegmentoPeriodo validator taken from the shared factory.
 */
using FluentValidation;

namespace TormeRa.Model.Gestioni
{
    public class PeriodoGestioneValidator : AbstractValidator<PeriodoGestione>
    {
        public PeriodoGestioneValidator()
        {
            RuleFor(x => x.Descrizione).Length(3, 50);
            RuleFor(x => x.Gestione).NotNull();
            
            RuleForEach(x => x.Segmenti)
                .SetValidator(TormeRa.Common.Validation.ValidatorFactory.Current.GetValidator<SegmentoPeriodo>());
        }
    }
}
