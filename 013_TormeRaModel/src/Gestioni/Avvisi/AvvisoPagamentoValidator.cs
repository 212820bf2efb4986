/*
 * Validator bound to AvvisoPagamento; it defines no rules, so every instance passes.
 */
using FluentValidation;

namespace TormeRa.Model.Gestioni.Avvisi
{
    public class AvvisoPagamentoValidator : AbstractValidator<AvvisoPagamento>
    {
        public AvvisoPagamentoValidator()
        {
        }
    }
}
