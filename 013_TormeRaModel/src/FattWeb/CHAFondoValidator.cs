using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  /// <summary>
  /// Declared for CHAMovimento rather than CHAFondo, and it has no rules.
  /// </summary>
  public class CHAFondoValidator : AbstractValidator<CHAMovimento>
  {
    public CHAFondoValidator()
    {

    }
  }
}
