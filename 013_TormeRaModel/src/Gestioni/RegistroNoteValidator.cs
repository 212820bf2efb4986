/*
 * Validates a RegistroNote by requiring only that its Data is not null.
 */
using FluentValidation;

namespace TormeRa.Model.Gestioni
{
    public class RegistroNoteValidator : AbstractValidator<RegistroNote>
    {
        public RegistroNoteValidator()
        {
            RuleFor(x => x.Data).NotNull();
        }
    }
}
