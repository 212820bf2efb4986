/*
 * Validator bound to AvvisoRata; with no rules defined, validation always succeeds.
 */
using FluentValidation;

namespace TormeRa.Model.Gestioni.Avvisi
{
    public class AvvisoRataValidator : AbstractValidator<AvvisoRata>
    {
        public AvvisoRataValidator()
        {
        }
    }
}
