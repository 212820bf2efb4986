/*
 * Validates TabellaMillesimale: a description length check, a required Gestione, and three nested
 * validators applied to the whole table.
 */
using FluentValidation;

namespace TormeRa.Model.Gestioni.CriteriRiparto
{
    public class TabellaMillesimaleValidator : AbstractValidator<TabellaMillesimale>
    {
        public TabellaMillesimaleValidator()
        {
            RuleFor(x => x.Descrizione).Length(3, 200);
            RuleFor(x => x.Gestione).NotNull();

            // Each nested validator receives the whole object; WithName sets the label used in its
            // messages.
            RuleFor(x => x).SetValidator(new TotaleConduzioneValidator()).WithName("Totale Conduzione");
            RuleFor(x => x).SetValidator(new TotaleProprietaValidator()).WithName("Totale Proprietà");
            RuleFor(x => x).SetValidator(new TotaleUsufruttoValidator()).WithName("Totale Usufrutto");
        }
    }
}
