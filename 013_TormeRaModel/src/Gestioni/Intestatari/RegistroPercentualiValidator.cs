using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Condomini;
using TormeRa.Model.Anagrafiche;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Intestatari
{
    /// <summary>
    /// Only the validator is defined here; it checks the percentage record of a holder for one
    /// reference date.
    /// </summary>
    public class RegistroPercentualiValidator : AbstractValidator<RegistroPercentuali>
    {
        public RegistroPercentualiValidator()
        {
            RuleFor(x => x.Intestatario).NotNull();
            RuleFor(x => x.DataRiferimento).NotNull();
            // This rule dereferences Intestatario.Gestione, so it runs only when the holder and
            // its management period are set; a missing holder is reported by the NotNull rule.
            RuleFor(x => x.DataRiferimento).LessThan(x => x.Intestatario.Gestione.Fine)
                .When(x => x.Intestatario != null && x.Intestatario.Gestione != null);
            // Signed bounds let a record carry a negative adjustment of up to 100 points, while
            // Ruolo below may not go negative.
            RuleFor(x => x.Conduzione).InclusiveBetween(-100, 100);
            RuleFor(x => x.Proprieta).InclusiveBetween(-100, 100);
            RuleFor(x => x.Usufrutto).InclusiveBetween(-100, 100);
            RuleFor(x => x.NudaProprieta).InclusiveBetween(-100, 100);
            RuleFor(x => x.Ruolo).InclusiveBetween(0, 100);
            
        }
    }
}
