/*
 * Validates a user: the username is required and between 2 and 20 characters, the email format is
 * checked only when present, and each studio authorization uses the registered validator.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.ConfigModel
{
    public class UtenteValidator : AbstractValidator<Utente>
    {
        public UtenteValidator()
        {
            RuleFor(x => x.Username)
                .NotNull()
                .Length(2, 20);

            // Empty or null email passes, since the format check is skipped.
            RuleFor(x => x.Email)
                .EmailAddress().When(y => !string.IsNullOrEmpty(y.Email));

            RuleForEach(x => x.AutorizzazioniStudio)
                .SetValidator(ValidatorFactory.Current.GetValidator<AutorizzazioneUtenteStudio>());

            // A password hash is required only for local authentication.
            RuleFor(x => x.PasswordHash)
                .NotEmpty()
                .When(x => x.AutenticazioneLocale);
        }
    }
}
