/*
 * Checks an IntestatarioUnitaImmobiliare with FluentValidation. It requires a code, a subject and
 * a unit, and requires the alternative description only when that option is active. Rows of the
 * family and percentage registers are passed to the validators returned by ValidatorFactory, and
 * at least one percentage row is required. The share lists are checked to total exactly 100.
 */
using System.Linq;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation;

namespace TormeRa.Model.Gestioni.Intestatari
{
    /// <summary>
    /// The intestatario unita immobiliare validator.
    /// </summary>
    public class IntestatarioUnitaImmobiliareValidator : AbstractValidator<IntestatarioUnitaImmobiliare>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntestatarioUnitaImmobiliareValidator"/> class.
        /// </summary>
        public IntestatarioUnitaImmobiliareValidator()
        {
            //// Codice
            RuleFor(x => x.Codice).NotEmpty();

            //// Anagrafica
            RuleFor(x => x.Soggetto).NotNull();

            //// UnitaImmobiliare
            RuleFor(x => x.UnitaImmobiliare).NotNull();

            //// DescrizioneAlternativaRiparto
            RuleFor(x => x.DescrizioneAlternativaRiparto).NotEmpty().When(x => x.DescrizioneAlternativaRipartoAttiva);

            // nucleo familiare - concordanza data registrazione + dettagli
            RuleForEach(x => x.RegistriNucleoFamiliare).SetValidator(ValidatorFactory.Current.GetValidator<RegistroNucleoFamiliare>());

            //// percentuali
            RuleFor(x => x.RegistriPercentuali).Must(x => x.Count > 0).WithMessage("Inserire almeno una riga nel registro percentuali di spesa e ruolo");
            // Each row goes to its own validator; an empty list yields no row errors here and is
            // caught only by the Count rule above.
            RuleForEach(x => x.RegistriPercentuali).SetValidator(ValidatorFactory.Current.GetValidator<RegistroPercentuali>());

            //// quote soggetti
            RuleFor(x => x.QuoteSoggettiReali)
                .Must(x => x.Sum(q => q.Quota) == 100).WithMessage("Quote soggetti reali non corrette, il totale deve fare 100%")
                .When(x => x.QuoteSoggettiReali.Count > 0);

            // Totals are per AnnoRiferimento and compared exactly: one year with 60 and 40 passes,
            // a year with 33.33 three times (99.99) fails.
            RuleFor(x => x.QuoteDetrazioneSoggetti)
                .Must(x => x.GroupBy(xAR => xAR.AnnoRiferimento).All(q => q.Sum(qQ => qQ.Quota) == 100)).WithMessage("Quote soggetti detrazione non corrette, il totale deve fare 100% per ogni anno di riferimento.")
                .When(x => x.QuoteDetrazioneSoggetti.Count > 0);

            // Rejects zero or negative quotas; together with the per-year total of 100, this also
            // keeps each quota at 100 or below.
            RuleFor(x => x.QuoteDetrazioneSoggetti)
                .Must(x => x.All(xQuota => xQuota.Quota > 0)).WithMessage("Quote soggetti detrazione non corrette, le singole quote devono contenere un valore compreso tra 0.01 e 100")
                .When(x => x.QuoteDetrazioneSoggetti.Count > 0);

            // The key is year plus Soggetto.Id, so one subject listed twice in one year fails even
            // when the total is 100.
            RuleFor(x => x.QuoteDetrazioneSoggetti)
                .Must(x => x.GroupBy(xGroup => new { xGroup.AnnoRiferimento, xGroup.Soggetto.Id }).All(xGroup => xGroup.Count() == 1)).WithMessage("Quote soggetti detrazione non corrette, sono presenti più soggetti uguali per stesso anno di riferimento.")
                .When(x => x.QuoteDetrazioneSoggetti.Count > 0);
        }
    }
}
