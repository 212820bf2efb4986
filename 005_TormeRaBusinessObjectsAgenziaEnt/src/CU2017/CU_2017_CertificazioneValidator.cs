/*
 * Checks one certification: IdentificativoInvio and ProgressivoCertificazione must be filled when
 * TipoOperazione is set and blank when it is not, and they are capped at 17 and 6 characters.
 */
using FluentValidation;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017 {
    public class CU_2017_CertificazioneValidator : AbstractValidator<CU_2017_Certificazione> {
        public CU_2017_CertificazioneValidator() {
            this.RuleFor(x => x.IdentificativoInvio)
                .NotEmpty()
                .When(x => x.TipoOperazione.HasValue);

            this.RuleFor(x => x.ProgressivoCertificazione)
                .NotEmpty()
                .When(x => x.TipoOperazione.HasValue);

            this.RuleFor(x => x.IdentificativoInvio)
                .Must(string.IsNullOrWhiteSpace)
                .When(x => !x.TipoOperazione.HasValue);

            this.RuleFor(x => x.ProgressivoCertificazione)
                .Must(string.IsNullOrWhiteSpace)
                .When(x => !x.TipoOperazione.HasValue);

            // Length counts characters, so an 18-character identifier fails, while an empty value
            // meets the lower bound of 0.
            this.RuleFor(x => x.IdentificativoInvio)
                .Length(0, 17);

            this.RuleFor(x => x.ProgressivoCertificazione)
                .Length(0, 6);
        }
    }
}
