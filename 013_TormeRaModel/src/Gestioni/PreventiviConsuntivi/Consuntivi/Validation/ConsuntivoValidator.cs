/*
 * Registers a FluentValidation validator for Consuntivo that declares no rules.
 */
using TormeRa.Model.Common;
using FluentValidation;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi.Validation
{
    public class ConsuntivoValidator : AbstractValidator<Consuntivo>
    {
    }
}
