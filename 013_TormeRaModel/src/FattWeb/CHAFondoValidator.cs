using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  /// <summary>
  /// Declared for CHAFondo, and it has no rules.
  /// </summary>
  public class CHAFondoValidator : AbstractValidator<CHAFondo>
  {
    public CHAFondoValidator()
    {

    }
  }
}
