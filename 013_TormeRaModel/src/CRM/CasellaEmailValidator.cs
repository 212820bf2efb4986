/*
 * FluentValidation validator for CasellaEmail; its constructor adds no rules, so every instance
 * validates.
 */
using FluentValidation;

namespace TormeRa.Model.CRM
{
    public class CasellaEmailValidator : AbstractValidator<CasellaEmail>
    {
        public CasellaEmailValidator()
        {
        }
    }
}
