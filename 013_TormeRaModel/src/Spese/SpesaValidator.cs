/*
 * Rules shared by all expense types: a condominium is required, and every linked payment and
 * gestione share is checked by its own validator. Gestione shares must add up to the expense, and
 * a zero-amount expense needs at least one ripartizione. Failures from the custom checks are added
 * to the context under their own property names.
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
    public class SpesaValidator<T> : FluentValidation.AbstractValidator<T> where T : Spesa
    {
        public SpesaValidator()
        {

            RuleFor(x => x.Condominio).NotNull();

            // Child validators come from ValidatorFactory.Current once, at construction.
            RuleForEach(x => x.Pagamenti).SetValidator(ValidatorFactory.Current.GetValidator<PagamentoSpesa>());
            RuleForEach(x => x.SpeseGestione).SetValidator(ValidatorFactory.Current.GetValidator<SpesaGestione>());

            RuleFor(x => x).Custom((item, context) =>
            {
                ValidationFailure valFailure = TotaleRipartizione(item);
                if (valFailure != null)
                    context.AddFailure(valFailure.PropertyName, valFailure.ErrorMessage);
            });

            RuleFor(x => x).Custom((item, context) =>
            {
                ValidationFailure valFailure = SpesaAZeroConRipartizioni(item);
                if (valFailure != null)
                    context.AddFailure(valFailure.PropertyName, valFailure.ErrorMessage);
            });

        }

        /// <summary>
        /// Spesa.Importo includes withholdings, while gestione Importo holds only the net part.
        /// Example: Importo 1000 with ImportoRitenute 200 needs gestione Importo summing to 800 and
        /// Ritenute summing to 200. Only the first mismatch is reported.
        /// </summary>
        private FluentValidation.Results.ValidationFailure TotaleRipartizione(Spesa item)
        {

            decimal totaleRitenute = item.ImportoRitenute;
            decimal totaleImportoSenzaRitenute = item.Importo - item.ImportoRitenute;

            decimal totaleRipartizioniImporto = item.SpeseGestione.Sum(x => x.Importo);

            if(totaleImportoSenzaRitenute != totaleRipartizioniImporto)
            {
                return new FluentValidation.Results.ValidationFailure("Ripartizioni spesa", $"Totale ripartizioni NORMALI spesa su gestioni {totaleRipartizioniImporto:c2} con importo di {totaleImportoSenzaRitenute:c2}");
            }


            decimal totaleRipartizioniRitenute = item.SpeseGestione.Sum(x => x.Ritenute);

            if (totaleRitenute != totaleRipartizioniRitenute)
            {
                return new FluentValidation.Results.ValidationFailure("Ripartizioni spesa", $"Totale ripartizioni RITENUTE spesa su gestioni {totaleRipartizioniRitenute:c2} con importo di {totaleRitenute:c2}");
            }

            return null;
        }

        /// <summary>
        /// Applies only when Importo is zero, and passes if any gestione has at least one
        /// ripartizione.
        /// </summary>
        private FluentValidation.Results.ValidationFailure SpesaAZeroConRipartizioni(Spesa item)
        {
            if(item.Importo == decimal.Zero)
            {
                if (!item.SpeseGestione.Any(x => x.Ripartizioni.Any()))
                    return new FluentValidation.Results.ValidationFailure("Importo Spesa", "La spesa non ha importo e non ha ripartizioni su nessuna delle gestioni");
            }
            return null;
        }
    }
}
