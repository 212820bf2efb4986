/*
 * Validates a UnitaImmobiliare: it requires a condominio and a code, and it requires a
 * deactivation date once the unit is marked as deactivated. A principal-unit code is accepted only
 * when the unit's classification marks it as a pertinence.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using MoreLinq;
using System.ComponentModel.DataAnnotations;

namespace TormeRa.Model.Condomini
{
    public class UnitaImmobiliareValidator : AbstractValidator<UnitaImmobiliare>
    {
        public UnitaImmobiliareValidator()
        {
            RuleFor(x => x.Condominio).NotNull();

            RuleFor(x => x.Codice).NotEmpty();

            // When applies to NotNull and WithMessage sets NotNull's message, so the date is
            // required only while Disattivata is true.
            RuleFor(x => x.DataDisattivazione).NotNull().When(x => x.Disattivata).
                WithMessage("Indicare data disattivazione");

            // When there is no classification, or the classification is not a pertinence, the code
            // must be blank; for a pertinence no check is made.
            RuleFor(x => x.CodiceUnitaPrincipale).Empty().When(x => x.Classificazione == null || !x.Classificazione.Pertinenza).
                WithMessage("Indicare codice unità principale solo per le pertinenze");
        }
    }
}
