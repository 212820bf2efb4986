/*
 * Checks one certification: the send identifier and progressive number are required when an
 * operation type is set and must be blank when it is not, and they are capped at 17 and 6
 * characters.
 */
using FluentValidation;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2018
{
    public class CU_2018_CertificazioneValidator : AbstractValidator<CU_2018_Certificazione>
    {
        public CU_2018_CertificazioneValidator()
        {
            RuleFor(x => x.IdentificativoInvio)
                .NotEmpty()
                .When(x => x.TipoOperazione != null);

            RuleFor(x => x.ProgressivoCertificazione)
                .NotEmpty()
                .When(x => x.TipoOperazione != null);

            // Whitespace-only values count as blank here, just as NotEmpty also rejects them.
            RuleFor(x => x.IdentificativoInvio)
                .Must(string.IsNullOrWhiteSpace)
                .When(x => x.TipoOperazione == null);

            RuleFor(x => x.ProgressivoCertificazione)
                .Must(string.IsNullOrWhiteSpace)
                .When(x => x.TipoOperazione == null);

            RuleFor(x => x.IdentificativoInvio).Length(0, 17);
            RuleFor(x => x.ProgressivoCertificazione).Length(0, 6);
        }
    }
}
