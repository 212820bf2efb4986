/*
 * Rejects a DistintaBonificoSoggetto with no Soggetto or ContoCorrente, with an ImportoDistinta of
 * zero or less, or with an empty Causale.
 */
using FluentValidation;

namespace TormeRa.Model.Pagamenti.Bonifici
{
    public class DistintaBonificoSoggettoValidator : AbstractValidator<DistintaBonificoSoggetto>
    {
        public DistintaBonificoSoggettoValidator()
        {
            RuleFor(x => x.Soggetto).NotNull();
            RuleFor(x => x.ContoCorrente).NotNull();
            RuleFor(x => x.ImportoDistinta).GreaterThan(0);
            RuleFor(x => x.Causale).NotEmpty();
        }
    }
}
