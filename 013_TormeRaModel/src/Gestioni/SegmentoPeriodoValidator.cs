/*
 * Keeps each SegmentoPeriodo inside its gestione: its start may not precede the gestione's start,
 * and its end may not exceed the gestione's end.
 */
using TormeRa.Common.Validation;
using FluentValidation;

namespace TormeRa.Model.Gestioni
{
    public class SegmentoPeriodoValidator : AbstractValidator<SegmentoPeriodo>
    {
        public SegmentoPeriodoValidator()
        {
            RuleFor(x => x.Inizio)                
                .GreaterThanOrEqualTo(x => x.Periodo.Gestione.Inizio);
            
            RuleFor(x => x.Fine)               
                .LessThanOrEqualTo(x => x.Periodo.Gestione.Fine);
        }
    }
}
