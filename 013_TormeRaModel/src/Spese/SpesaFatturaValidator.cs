/*
 * Adds two rules to the shared expense rules: an invoice is required, and when any gestione split
 * is flagged Detrazione, that invoice needs a detraction type.
 */
using System.Linq;
using FluentValidation;

namespace TormeRa.Model.Spese
{
    /// <summary>
    /// Validator delle spese
    /// </summary>
    public class SpesaFatturaValidator : SpesaValidator<SpesaFattura>
    {
        public SpesaFatturaValidator() : base()
        {
            RuleFor(x => x.Fattura).NotNull();

            RuleFor(x => x.Fattura.TipologiaDetrazione).NotNull().When(x => x.Fattura != null && x.SpeseGestione.Any(s => s.Detrazione)).WithMessage("Indicare il tipo di pratica detrazione");
        }
    }
}
