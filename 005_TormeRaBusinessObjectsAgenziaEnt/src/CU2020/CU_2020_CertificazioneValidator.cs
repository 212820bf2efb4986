using FluentValidation;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2020
{
    public class CU_2020_CertificazioneValidator : AbstractValidator<CU_2020_Certificazione>
    {
        public CU_2020_CertificazioneValidator()
        {
            // IdentificativoInvio and ProgressivoCertificazione must be filled when an operation
            // type is set and blank when it is not.
            RuleFor(x => x.IdentificativoInvio).NotEmpty().When(x => x.TipoOperazione != null);
            RuleFor(x => x.ProgressivoCertificazione).NotEmpty().When(x => x.TipoOperazione != null);

            RuleFor(x => x.IdentificativoInvio).Must(string.IsNullOrWhiteSpace).When(x => x.TipoOperazione == null);
            RuleFor(x => x.ProgressivoCertificazione).Must(string.IsNullOrWhiteSpace).When(x => x.TipoOperazione == null);

            // Length(0, 17) and Length(0, 6) are checked whatever the type, and FluentValidation
            // skips Length on null, so a null value passes.
            RuleFor(x => x.IdentificativoInvio).Length(0, 17);
            RuleFor(x => x.ProgressivoCertificazione).Length(0, 6);
        }
    }
}
