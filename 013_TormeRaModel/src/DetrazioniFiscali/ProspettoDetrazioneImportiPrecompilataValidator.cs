/*
 * FluentValidation validator named by the attribute on ProspettoDetrazioneImportiPrecompilata; its
 * constructor declares no rules, so every instance passes.
 */
using FluentValidation;
using TormeRa.Common;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class ProspettoDetrazioneImportiPrecompilataValidator : AbstractValidator<ProspettoDetrazioneImportiPrecompilata>
    {
        public ProspettoDetrazioneImportiPrecompilataValidator()
        {

        }
    }
}
