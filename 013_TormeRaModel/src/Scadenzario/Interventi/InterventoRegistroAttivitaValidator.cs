/*
 * Declares the FluentValidation validator for InterventoRegistroAttivita; its constructor
 * registers no rules, so every instance passes.
 */
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Attributes;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Scadenzario.Interventi
{
    public class InterventoRegistroAttivitaValidator : AbstractValidator<InterventoRegistroAttivita>
    {
        public InterventoRegistroAttivitaValidator()
        {
        }
    }
}
