/*
 * Validates one certificazione's identifying fields against its TipoOperazione.
 */
using FluentValidation;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2022
{
    public class CU_2022_CertificazioneValidator : AbstractValidator<CU_2022_Certificazione>
    {
        public CU_2022_CertificazioneValidator()
        {
            // With TipoOperazione set, both identifiers must be non-empty; without it, both must
            // be null or whitespace, so identifiers can't appear on an ordinary certificazione.
            When(x => x.TipoOperazione.HasValue, () => {
                RuleFor(x => x.IdentificativoInvio).NotEmpty();
            });

            When(x => x.TipoOperazione.HasValue, () => {
                RuleFor(x => x.ProgressivoCertificazione).NotEmpty();
            });

            When(x => x.TipoOperazione.HasValue == false, () => {
                RuleFor(x => x.IdentificativoInvio).Must(x => string.IsNullOrWhiteSpace(x));
            });

            When(x => x.TipoOperazione.HasValue == false, () => {
                RuleFor(x => x.ProgressivoCertificazione).Must(x => string.IsNullOrWhiteSpace(x));
            });

            // Length limits apply in every case; for example, a 7-character
            // ProgressivoCertificazione fails the 0–6 range.
            RuleFor(x => x.IdentificativoInvio).Length(0, 17);
            RuleFor(x => x.ProgressivoCertificazione).Length(0, 6);
        }
    }
}
