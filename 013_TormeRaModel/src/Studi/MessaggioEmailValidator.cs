/*
 * Declares the FluentValidation validator for MessaggioEmail. Rules go in its constructor through
 * RuleFor and apply to every instance this validator checks.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.CRM;
using TormeRa.Model.Studi;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using Newtonsoft.Json;

namespace TormeRa.Model.Studi
{
    public class MessaggioEmailValidator : AbstractValidator<MessaggioEmail>
    {
        public MessaggioEmailValidator()
        {

        }

    }
}
