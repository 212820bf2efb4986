/*
 * FluentValidation validator tied to the entity by its attribute; its constructor adds no rules.
 */
using FluentValidation;

namespace TormeRa.Model.Gestioni.Subentri
{
    public class SuddivisioneImportiIntestatarioSubentroValidator : AbstractValidator<SuddivisioneImportiIntestatarioSubentro>
    {
        public SuddivisioneImportiIntestatarioSubentroValidator()
        {
        }
    }
}
