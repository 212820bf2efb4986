/*
 * Declares no rules, so every TechnicalConfigurations passes validation.
 */
using FluentValidation;

namespace TormeRa.ConfigModel
{


  public class TechnicalConfigurationsValidator : AbstractValidator<TechnicalConfigurations>
  {

    public TechnicalConfigurationsValidator()
    {
    }
  }
}
