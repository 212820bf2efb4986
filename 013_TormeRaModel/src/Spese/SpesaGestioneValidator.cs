/*
 * Validates one gestione's share of an expense. A gestione is required, and ripartizioni must
 * exist when there is anything to split. Each ripartizione must pass its own validator, and
 * together they must add up to the share.
 */
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using FluentValidation.Validators;
using TormeRa.Common.Validation;

namespace TormeRa.Model.Spese
{
    /// <summary>
    /// Validator delle spese
    /// </summary>
    public class SpesaGestioneValidator : FluentValidation.AbstractValidator<SpesaGestione>
    {
        public SpesaGestioneValidator()
        {

            RuleFor(x => x.Gestione).NotNull();


            // Rows are required only when Importo or Ritenute is nonzero or a zero registration is
            // forced; an all-zero share may have none.
            RuleFor(x => x.Ripartizioni).Must((x) =>
            {
                return x.Count > 0;
            }).When((x) =>
            {
                return x.Importo != 0 || x.Ritenute != 0 || x.ForzaRegistrazioneZero;
            }).WithMessage("Indicare almeno una ripartizione di spesa per la gestione");


            // The ripartizione validator is fetched from the factory once, when this validator is
            // built.
            RuleForEach(x => x.Ripartizioni).SetValidator(ValidatorFactory.Current.GetValidator<RipartizioneSpesaGestione>());


            RuleFor(x => x).Custom((item, context) =>
            {
                ValidationFailure valFailure = TotaleRipartizione(item);
                if (valFailure != null)
                    context.AddFailure(valFailure.PropertyName, valFailure.ErrorMessage);
            });

        }

        /// <summary>
        /// Ripartizioni cover both parts: Importo 80 and Ritenute 20 need rows summing to 100.
        /// Returns null when they match.
        /// </summary>
        private FluentValidation.Results.ValidationFailure TotaleRipartizione(SpesaGestione item)
        {
            decimal totale = item.Ripartizioni.Sum(x => x.Importo);

            decimal totaleSpesa = item.Importo + item.Ritenute;

            if(totaleSpesa != totale)
            {
                // The message reads Gestione.Descrizione, left empty when Gestione is null; the
                // NotNull rule reports that case.
                return new FluentValidation.Results.ValidationFailure("Ripartizioni spesa gestione", $"Totale ripartizioni spesa gestione \"{item.Gestione?.Descrizione}\" {totale:c2} con importo di {totaleSpesa:c2}");
            }

            return null;
        }
    }
}
