using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  /// <summary>
  /// Declared for CHAMovimento rather than CHA_GruppoMovimento, and it has no rules.
  /// </summary>
  public class CHA_GruppoMovimentoValidator : AbstractValidator<CHAMovimento>
  {
    public CHA_GruppoMovimentoValidator()
    {

    }
  }
}
