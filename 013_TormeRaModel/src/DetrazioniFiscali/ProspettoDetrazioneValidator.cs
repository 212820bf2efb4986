/*
 * FluentValidation validator for ProspettoDetrazione; its constructor adds no rules, so every
 * instance validates.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;


namespace TormeRa.Model.DetrazioniFiscali
{
    public class ProspettoDetrazioneValidator : AbstractValidator<ProspettoDetrazione>
    {
        public ProspettoDetrazioneValidator() { }
    }
}
