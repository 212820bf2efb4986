/*
 * Requires a surname and a name of three to fifty characters, so two-letter values fail and null
 * passes; the studio validator reuses these rules unchanged.
 */
using FluentValidation;

namespace TormeRa.Model.Anagrafiche
{
    public class ReferenteValidator<T> : AbstractValidator<T> where T : Referente
    {
        public ReferenteValidator()
        {
            RuleFor(x => x.Cognome).Length(3, 50);
            RuleFor(x => x.Nome).Length(3, 50);
        }
    }

    public class ReferenteStudioValidator : ReferenteValidator<ReferenteStudio>
    {
    }
}
