/*
 * Linked to AssociazioneIncassoScadenzaAttiva, and its constructor defines no rules.
 */
using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  public class AssociazioneIncassoScadenzaAttivaValidator : AbstractValidator<AssociazioneIncassoScadenzaAttiva>
  {
    public AssociazioneIncassoScadenzaAttivaValidator()
    {

    }
  }
}
