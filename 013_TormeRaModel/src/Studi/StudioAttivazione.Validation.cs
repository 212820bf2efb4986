/*
 * Requires every StudioAttivazione to reference a StudioAmministratori; no other rule is checked.
 */
using TormeRa.Common.Validation;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Studi
{
    public class StudioAttivazioneValidator : FluentValidation.AbstractValidator<StudioAttivazione>
    {
        public StudioAttivazioneValidator()
        {
            RuleFor(x => x.Studio).NotNull();
        }
    }
}
