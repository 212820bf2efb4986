/*
 * Declares a FluentValidation validator for Media whose constructor registers no rules, so every
 * Media passes validation.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;
using FluentValidation;
using FluentValidation.Attributes;
using MoreLinq;

namespace TormeRa.Model.Medias
{
    public class MediaValidator : AbstractValidator<Media>
    {
        public MediaValidator()
        {
        }
    }
}
