/*
 * Requires every RipartizionePagamentoSpesa to have a Gestione; no other property of the share is
 * checked.
 */
using FluentValidation;

namespace TormeRa.Model.Spese
{
    public class RipartizionePagamentoSpesaValidator : AbstractValidator<RipartizionePagamentoSpesa>
    {
        public RipartizionePagamentoSpesaValidator()
        {
            RuleFor(x => x.Gestione).NotNull();
        }
    }
}
