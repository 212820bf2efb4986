/*
 * Rejects a record with no Fornitore or ContoCorrente, an ImportoDistinta of 0 or less, or an
 * empty Causale.
 */
using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  public class CHADistintaBonificoValidator : AbstractValidator<CHADistintaBonifico>
  {
    public CHADistintaBonificoValidator()
    {
      RuleFor(x => x.Fornitore).NotNull();
      RuleFor(x => x.ContoCorrente).NotNull();
      RuleFor(x => x.ImportoDistinta).GreaterThan(0);
      RuleFor(x => x.Causale).NotEmpty();
    }
  }
}
