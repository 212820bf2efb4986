/*
 * Validates a description-extraction configuration with two rules, both of which apply only while
 * Abilitato is true, so a disabled item always passes. An enabled item needs a non-blank
 * TermineDiRicerca, and with TipoEstrapolazione FINO_A it also needs a LunghezzaEstrapolazione
 * value. Both rules report under the same property name with the same text, so an item that breaks
 * both gets two identical failures.
 */
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Spese.AutomatismiSuddivisione {
    public partial class AutomatismoSuddivisioneSpesaConfigDescrizioneValidator : AbstractValidator<AutomatismoSuddivisioneSpesaConfigDescrizione> {
        public AutomatismoSuddivisioneSpesaConfigDescrizioneValidator() {
            RuleFor(x => x).Custom((item, context) => {
                if (item.Abilitato && string.IsNullOrWhiteSpace(item.TermineDiRicerca)) {
                    context.AddFailure("Indice fine estrapolazione", "Inserire l'indice di fine estrapolazione del testo");
                }
            });
            RuleFor(x => x).Custom((item, context) => {
                // Example: Abilitato true, FINO_A, LunghezzaEstrapolazione null gives a failure;
                // with any other extraction type the length is not checked.
                if (item.Abilitato && item.TipoEstrapolazione == TipoEstrapolazione.FINO_A) {
                    if (!item.LunghezzaEstrapolazione.HasValue) {
                        context.AddFailure("Indice fine estrapolazione", "Inserire l'indice di fine estrapolazione del testo");
                    }
                }
            });
        }
    }
}
