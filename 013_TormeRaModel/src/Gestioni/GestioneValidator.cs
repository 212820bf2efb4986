/*
 * FluentValidation rules for a Gestione: a condominio, a description, a type, and start and end
 * values, with the end strictly after the start.
 */
using FluentValidation;

namespace TormeRa.Model.Gestioni
{
    public class GestioneValidator : AbstractValidator<Gestione>
    {
        public GestioneValidator()
        {
            RuleFor(x => x.Condominio).NotNull();
            RuleFor(x => x.Descrizione).NotEmpty();
            RuleFor(x => x.Tipo).NotNull();
            RuleFor(x => x.Inizio).NotNull().NotEmpty();
            RuleFor(x => x.Fine).NotNull().NotEmpty()
                .GreaterThan(x => x.Inizio);
        }
    }
}
