/*
 * Declared validator for AttivitaInterventi; its empty constructor adds no rules.
 */
using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  public class AttivitaInterventiValidator : AbstractValidator<AttivitaInterventi>
  {
    public AttivitaInterventiValidator()
    {

    }
  }
}
