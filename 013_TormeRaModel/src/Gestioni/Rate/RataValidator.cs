/*
 * Validator for Rata built on FluentValidation's AbstractValidator.
 */
using FluentValidation;

namespace TormeRa.Model.Gestioni.Rate
{
    public class RataValidator : AbstractValidator<Rata>
    {
        public RataValidator()
        {
        }
    }
}
