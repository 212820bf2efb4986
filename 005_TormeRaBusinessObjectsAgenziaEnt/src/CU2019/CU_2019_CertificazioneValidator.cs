namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2019
{
    using System;
    using FluentValidation;

    public class CU_2019_CertificazioneValidator : AbstractValidator<CU_2019_Certificazione>
    {
        public CU_2019_CertificazioneValidator()
        {
            // IdentificativoInvio and ProgressivoCertificazione are required exactly when
            // TipoOperazione is set, and must stay blank otherwise.
            RuleFor(x => x.IdentificativoInvio)
                .NotEmpty()
                .When(x => x.TipoOperazione != null);
            RuleFor(x => x.ProgressivoCertificazione)
                .NotEmpty()
                .When(x => x.TipoOperazione != null);

            RuleFor(x => x.IdentificativoInvio)
                .Must(String.IsNullOrWhiteSpace)
                .When(x => x.TipoOperazione == null);
            RuleFor(x => x.ProgressivoCertificazione)
                .Must(String.IsNullOrWhiteSpace)
                .When(x => x.TipoOperazione == null);

            // This length check runs with no condition. It only bounds the maximum length;
            // a non-empty value when TipoOperazione is set is enforced by NotEmpty above.
            RuleFor(x => x.IdentificativoInvio)
                .Length(0, 17);
            RuleFor(x => x.ProgressivoCertificazione)
                .Length(0, 6);
        }
    }
}
