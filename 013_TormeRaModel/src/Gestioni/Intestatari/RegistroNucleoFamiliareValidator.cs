using FluentValidation;

namespace TormeRa.Model.Gestioni.Intestatari
{
    /// <summary>
    /// The registro nucleo familiare validator.
    /// </summary>
    public class RegistroNucleoFamiliareValidator : AbstractValidator<RegistroNucleoFamiliare>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistroNucleoFamiliareValidator"/> class.
        /// </summary>
        public RegistroNucleoFamiliareValidator()
        {
            // Both bounds are inclusive, so a row dated exactly on the start or end of the
            // management period is accepted. Intestatario and its Gestione must be set or
            // evaluating the rule throws.
            RuleFor(x => x.DataRiferimento).GreaterThanOrEqualTo(x => x.Intestatario.Gestione.Inizio);
            RuleFor(x => x.DataRiferimento).LessThanOrEqualTo(x => x.Intestatario.Gestione.Fine);
        }
    }
}
