/*
 * FluentValidation rules for a Pagamento: DataPagamento, Fondo and Condominio are required, and
 * one whole-object rule checks the payments of scadenze. That rule calls
 * ConvalidaPagamentiScadenze, which returns the first failure it finds or null. So each validation
 * run adds at most one failure from this check, always under the property name "Scadenze Pagate".
 */
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Condomini;
using FluentValidation;
using FluentValidation.Results;
using System.Linq;

namespace TormeRa.Model.Pagamenti
{
    public class PagamentoValidator : AbstractValidator<Pagamento>
    {
        public PagamentoValidator()
        {
            RuleFor(x => x.DataPagamento).NotNull().NotEmpty();
            RuleFor(x => x.Fondo).NotNull();
            RuleFor(x => x.Condominio).NotNull();

            // The rule targets the whole object because the check compares Tipo, Importo,
            // ImportoGiratoAFondo and the lines together.
            RuleFor(x => x).Custom((item, context) =>
            {
                ValidationFailure errore = ConvalidaPagamentiScadenze(item);
                if (errore != null)
                {
                    context.AddFailure(errore.PropertyName, errore.ErrorMessage);
                }
            });
        }

        private static ValidationFailure ConvalidaPagamentiScadenze(Pagamento item)
        {
            // With no scadenza lines every later check is skipped, including the amount check, so
            // any Importo and ImportoGiratoAFondo pass.
            if (item.PagamentiScadenzeFattura.Count == 0)
            {
                return null;
            }

            // The type checks run before the amount check, so a line whose amounts do not fit Tipo
            // is reported instead of an amount shortfall; Tipo values other than Normale and
            // Ritenute skip both checks.
            if (item.Tipo == TipoPagamento.Normale)
            {
                if (item.PagamentiScadenzeFattura.Any(x => x.ImportoRitenute != decimal.Zero))
                {
                    return new ValidationFailure(
                        "Scadenze Pagate",
                        $@"Non si possono pagare ritenute con un tipo di pagamento normale, verificare gli importi pagati delle scadenze");
                }
            }

            if (item.Tipo == TipoPagamento.Ritenute)
            {
                if (item.PagamentiScadenzeFattura.Any(x => x.Importo != decimal.Zero))
                {
                    return new ValidationFailure(
                        "Scadenze Pagate",
                        $@"Non si possono pagare importi normali con un tipo di pagamento ritenute, verificare gli importi pagati delle scadenze");
                }
            }

            if (item.Importo < item.PagamentiScadenzeFattura.Sum(x => x.Importo + x.ImportoRitenute) + item.ImportoGiratoAFondo)
            {
                return new ValidationFailure(
                        "Scadenze Pagate",
                        "L'importo del pagamento è inferiore alla somma del totale\ndegli importi pagati per le scadenze e degli importi girati a fondo.");
            }

            return null;
        }
    }
}
