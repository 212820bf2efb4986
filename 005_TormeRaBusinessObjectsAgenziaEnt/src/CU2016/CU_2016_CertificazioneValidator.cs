/*
 * Checks one certification: the send identifier and the sequence number must be filled exactly
 * when TipoOperazione is set, and they are capped at 17 and 6 characters.
 */
using FluentValidation;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2016
{

    public class CU_2016_CertificazioneValidator : AbstractValidator<CU_2016_Certificazione>
    {
        public CU_2016_CertificazioneValidator()
        {
            RuleFor(x => x.IdentificativoInvio).NotEmpty().When(x => x.TipoOperazione.HasValue);
            RuleFor(x => x.ProgressivoCertificazione).NotEmpty().When(x => x.TipoOperazione.HasValue);


            // With no TipoOperazione, both fields must be null, empty or whitespace only.
            RuleFor(x => x.IdentificativoInvio).Must(string.IsNullOrWhiteSpace).When(x => !x.TipoOperazione.HasValue);
            RuleFor(x => x.ProgressivoCertificazione).Must(string.IsNullOrWhiteSpace).When(x => !x.TipoOperazione.HasValue);

            RuleFor(x => x.IdentificativoInvio).Length(0, 17);
            RuleFor(x => x.ProgressivoCertificazione).Length(0, 6);
        }
    }
}
