/*
 * Attached to RipartizioneVersamento through its Validator attribute; it declares no rules, so it
 * reports no failures.
 */
using FluentValidation;
using FluentValidation.Validators;

namespace TormeRa.Model.Gestioni.Versamenti
{
    public class RipartizioneVersamentoValidator : AbstractValidator<RipartizioneVersamento>
    {
        public RipartizioneVersamentoValidator()
        {
        }
    }
}
