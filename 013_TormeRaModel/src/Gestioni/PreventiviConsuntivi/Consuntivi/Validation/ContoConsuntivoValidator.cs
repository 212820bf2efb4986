/*
 * Registers a FluentValidation validator for ContoConsuntivo that declares no rules.
 */
using TormeRa.Model.Common;
using FluentValidation;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi.Validation
{
    public class ContoConsuntivoValidator : AbstractValidator<ContoConsuntivo>
    {
    }
}
