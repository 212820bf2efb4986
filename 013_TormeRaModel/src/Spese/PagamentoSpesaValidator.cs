/*
 * Validates a PagamentoSpesa: its Pagamento and that payment's Fondo must be set, the Importo
 * values of its Ripartizioni must add up exactly to its own Importo, and each Ripartizione is
 * checked by the validator that ValidatorFactory.Current supplies.
 */
using TormeRa.Common.Validation;
using FluentValidation;
using FluentValidation.Results;
using System.Linq;

namespace TormeRa.Model.Spese
{
    public class PagamentoSpesaValidator : AbstractValidator<PagamentoSpesa>
    {
        public PagamentoSpesaValidator()
        {
            RuleFor(x => x.Pagamento).NotNull();
            // The When guard stops this rule from reading Fondo on a null Pagamento, which the
            // rule above already reports.
            RuleFor(x => x.Pagamento.Fondo).NotNull().When(x => x.Pagamento != null);
            RuleFor(x => x).Custom((item, context) =>
            {
                var error = TotaleRipartizione(item);
                if (error != null)
                {
                    context.AddFailure(error.PropertyName, error.ErrorMessage);
                }
            });

            RuleForEach(x => x.Ripartizioni).SetValidator(ValidatorFactory.Current.GetValidator<RipartizionePagamentoSpesa>());
        }

        private ValidationFailure TotaleRipartizione(PagamentoSpesa item)
        {
            // An empty Ripartizioni sums to 0, so only an Importo of 0 passes; Importo 100 with
            // splits 60 and 40 passes, with 60 and 30 it fails.
            var totaleRipartizioni = item.Ripartizioni.Sum(x => x.Importo);
            if (item.Importo != totaleRipartizioni)
            {
                return new ValidationFailure("Ripartizioni pagamento", $"Totale ripartizioni pagamento {totaleRipartizioni:c2} con pagamento di {item.Importo:c2}");
            }
            return null;
        }
    }
}
