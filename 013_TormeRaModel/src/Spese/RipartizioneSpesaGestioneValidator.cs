/*
 * Validates a RipartizioneSpesaGestione: a Conto is required and must have a Mastro, and an
 * Intestatario is required when that Mastro's CriterioRiparto is AdPersonam.
 */
using TormeRa.Common.Validation;
using TormeRa.Model.Gestioni;
using FluentValidation;

namespace TormeRa.Model.Spese
{
    public class RipartizioneSpesaGestioneValidator : AbstractValidator<RipartizioneSpesaGestione>
    {
        public RipartizioneSpesaGestioneValidator()
        {
            RuleFor(x => x.Conto).NotNull();
            // The When guard avoids reading Mastro on a null Conto, which the NotNull rule above
            // already reports.
            RuleFor(x => x.Conto).Must(x => x.Mastro != null).When(x => x.Conto != null).WithMessage("Si sta utilizzando un conto senza mastro associato!!! ERRORE");

            RuleFor(x => x.Intestatario).NotNull().When(x => x.Conto != null && x.Conto.Mastro != null && x.Conto.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam);
        }
    }
}
