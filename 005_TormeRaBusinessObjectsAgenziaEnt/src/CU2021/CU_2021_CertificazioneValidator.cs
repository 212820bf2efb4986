using YAXLib;
using ReactiveUI;
using FluentValidation;
using TormeRa.Core;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2021
{
    public class CU_2021_CertificazioneValidator : AbstractValidator<CU_2021_Certificazione>
    {
        public CU_2021_CertificazioneValidator()
        {
            // A certificate with an operation type must reference the send and the certificate it
            // cancels or replaces.
            When(x => x.TipoOperazione != null, () =>
            {
                RuleFor(x => x.IdentificativoInvio).NotEmpty();
                RuleFor(x => x.ProgressivoCertificazione).NotEmpty();
            });

            // Without an operation type both references must be blank.
            When(x => x.TipoOperazione == null, () =>
            {
                RuleFor(x => x.IdentificativoInvio).Must(string.IsNullOrWhiteSpace);
                RuleFor(x => x.ProgressivoCertificazione).Must(string.IsNullOrWhiteSpace);
            });

            // Length(0, 17) accepts null and the empty string in FluentValidation, so a blank identifier passes
            // here; the 17 and 6 limits apply only to values present.
            RuleFor(x => x.IdentificativoInvio).Length(0, 17);
            RuleFor(x => x.ProgressivoCertificazione).Length(0, 6);
        }
    }
}
