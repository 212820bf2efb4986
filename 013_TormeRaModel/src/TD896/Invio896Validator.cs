/*
 * Declares the FluentValidation rules for Invio896: a required condominio and creation date, plus
 * fixed lengths for the bank codes and the media name.
 */
using TormeRa.Common;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using TormeRa.Model.Gestioni;
using TormeRa.Common.Attributes;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.BusinessObjects;

namespace TormeRa.Model.TD896
{
    public class Invio896Validator : AbstractValidator<Invio896>
    {
        public Invio896Validator()
        {
            RuleFor(x => x.Condominio).NotNull();
            RuleFor(x => x.DataCreazione).NotNull();
            RuleFor(x => x.SiaMittente).Length(5);
            RuleFor(x => x.AbiRicevente).Length(5);
            // CAB and account number are checked only when filled in, so null or empty passes,
            // while a value like "123" fails the exact length of 5 or 12.
            When(x => !string.IsNullOrEmpty(x.CabRicevente), () => RuleFor(x => x.CabRicevente).Length(5));

            When(x => !string.IsNullOrEmpty(x.NumeroContoRicevente), () => RuleFor(x => x.NumeroContoRicevente).Length(12));
            RuleFor(x => x.NomeSupporto).Length(1, 20);
        }
    }
}
