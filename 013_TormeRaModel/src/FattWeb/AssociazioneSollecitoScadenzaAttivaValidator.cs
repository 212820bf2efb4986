/*
 * Validator linked to AssociazioneSollecitoScadenzaAttiva, whose constructor adds no rules at all.
 */
using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  public class AssociazioneSollecitoScadenzaAttivaValidator : AbstractValidator<AssociazioneSollecitoScadenzaAttiva>
  {
    public AssociazioneSollecitoScadenzaAttivaValidator()
    {

    }
  }
}
