using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  /// <summary>
  /// Declared for CHA_GruppoMovimento, and it has no rules.
  /// </summary>
  public class CHA_GruppoMovimentoValidator : AbstractValidator<CHA_GruppoMovimento>
  {
    public CHA_GruppoMovimentoValidator()
    {

    }
  }
}
