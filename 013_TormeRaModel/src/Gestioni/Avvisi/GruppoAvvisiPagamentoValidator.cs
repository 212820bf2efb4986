/*
 * Validator bound to GruppoAvvisiPagamento; it has no rules, so any instance is valid.
 */
using FluentValidation;

namespace TormeRa.Model.Gestioni.Avvisi
{
    public class GruppoAvvisiPagamentoValidator : AbstractValidator<GruppoAvvisiPagamento>
    {
        public GruppoAvvisiPagamentoValidator()
        {

        }
    }
}
