/*
 * Declares a FluentValidation validator for StudioConfig that has no rules, so every instance it
 * checks passes.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System.Drawing.Design;
namespace TormeRa.ConfigModel
{
    public class StudioConfigValidator : AbstractValidator<StudioConfig>
    {
        public StudioConfigValidator()
        {
        }
    }
}
