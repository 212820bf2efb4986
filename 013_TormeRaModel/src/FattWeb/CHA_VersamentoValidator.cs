using TormeRa.Model.Pagamenti;

using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  /// <summary>
  /// Declared for Pagamento, and it has no rules.
  /// </summary>
  public class CHA_VersamentoValidator : AbstractValidator<Pagamento>
  {
    public CHA_VersamentoValidator()
    {

    }
  }
}
