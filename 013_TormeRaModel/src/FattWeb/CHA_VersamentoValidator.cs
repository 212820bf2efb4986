using TormeRa.Model.Pagamenti;

using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  /// <summary>
  /// Declared for CHA_Versamento, and it has no rules.
  /// </summary>
  public class CHA_VersamentoValidator : AbstractValidator<CHA_Versamento>
  {
    public CHA_VersamentoValidator()
    {

    }
  }
}
