/*
 * Address length limits; Cap and Interno have only upper bounds, so empty values pass.
 */
using FluentValidation;

namespace TormeRa.Model.Anagrafiche
{
    public class IndirizzoValidator : AbstractValidator<Indirizzo>
    {
        #region Constructors

        public IndirizzoValidator()
        {
            RuleFor(x => x.Cap).Length(0, 10);
            RuleFor(x => x.Interno).Length(0, 20);
            // The When guard lets a null or empty province pass, because an empty string would
            // otherwise fail the two-character rule.
            RuleFor(x => x.SiglaProvincia).Length(2, 2).When(y => !string.IsNullOrEmpty(y.SiglaProvincia));
        }

        #endregion Constructors
    }
}
