/*
 * Validates SpesaF24 with the inherited SpesaValidator rules plus a required ModelloF24, reported
 * with an Italian message.
 */
using TormeRa.Common.Validation;
using TormeRa.Core;
using TormeRa.Model.Pagamenti.F24;
using DevExpress.Xpo;
using FluentValidation;

namespace TormeRa.Model.Spese
{
    public class SpesaF24Validator : SpesaValidator<SpesaF24>
    {
        public SpesaF24Validator()
        {
            RuleFor(x => x.ModelloF24).NotNull().WithMessage("Indicare un F24");
        }
    }
}
