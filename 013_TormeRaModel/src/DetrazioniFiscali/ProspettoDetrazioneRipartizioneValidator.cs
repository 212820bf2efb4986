/*
 * FluentValidation validator for ProspettoDetrazioneRipartizione; its constructor adds no rules,
 * so every instance passes.
 */
using FluentValidation;
using TormeRa.Common;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class ProspettoDetrazioneRipartizioneValidator : AbstractValidator<ProspettoDetrazioneRipartizione>
    {
        public ProspettoDetrazioneRipartizioneValidator()
        {
        }
    }
}
