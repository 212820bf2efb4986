using YAXLib;
using ReactiveUI;
using TormeRa.Core;
using TormeRa.Common;

using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024
{
    /// <summary>
    /// Validatore della classe CU_2024_Certificazione
    /// </summary>
    public class CU_2024_CertificazioneValidator: AbstractValidator<CU_2024_Certificazione>
	{
		public CU_2024_CertificazioneValidator()
		{
		    // Rows marked for cancellation or replacement must identify the original submission;
		    // rows without an operation must leave both identifiers blank.
		    RuleFor(x => x.IdentificativoInvio)
				.NotEmpty()
				.When(x => x.TipoOperazione != null);
			RuleFor(x => x.ProgressivoCertificazione)
				.NotEmpty()
				.When(x => x.TipoOperazione != null);

			RuleFor(x => x.IdentificativoInvio)
				.Must(string.IsNullOrWhiteSpace)
				.When(x => x.TipoOperazione == null);
			RuleFor(x => x.ProgressivoCertificazione)
				.Must(string.IsNullOrWhiteSpace)
				.When(x => x.TipoOperazione == null);

			// These length rules run regardless of TipoOperazione and only bound the maximum, so
			// null and empty identifiers pass them; NotEmpty above requires a value when it is set.
			RuleFor(x => x.IdentificativoInvio).Length(0, 17);
			RuleFor(x => x.ProgressivoCertificazione).Length(0, 6);
		}
	} // Fine della classe CU_2024_CertificazioneValidator
}
