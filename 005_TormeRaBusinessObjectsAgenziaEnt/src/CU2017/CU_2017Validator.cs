/*
 * Validates a CU_2017 by handing the Sostituto, the Firmatario and each certification to their own
 * validators, then checks that the Annullamento and Sostituzione header flags agree with the
 * TipoOperazione values of the certifications.
 */
using System.Linq;
using FluentValidation;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017 {
    public class CU_2017Validator : AbstractValidator<CU_2017> {
        public CU_2017Validator() {
            RuleFor(x => x.Sostituto).SetValidator(new CU_2017_SostitutoValidator());
            RuleFor(x => x.Firmatario).SetValidator(new CU_2017_FirmatarioValidator());
            RuleForEach(x => x.Certificazioni).SetValidator(new CU_2017_CertificazioneValidator());
            // With either flag set, each certification needs an IdentificativoInvio, a
            // ProgressivoCertificazione and a TipoOperazione; a single missing value fails the
            // whole list with one message.
            this.RuleFor(x => x.Certificazioni)
                .Must(x => x.All(
                     c => !string.IsNullOrWhiteSpace(c.IdentificativoInvio) &&
                          !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione) &&
                          c.TipoOperazione.HasValue))
                .When(x => x.Annullamento || x.Sostituzione)
                .WithMessage("ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione devono essere valorizzati per tutte le certificazioni");

            // This rule and the next forbid any certification from carrying an Annullamento or
            // Sostituzione operation while the matching header flag is off.
            this.RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Annullamento))
                .When(x => !x.Annullamento)
                .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo");

            this.RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Sostituzione))
                .When(x => !x.Sostituzione)
                .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo");

            // The converse: a set flag requires at least one certification of that type. All is
            // true on an empty list, so Annullamento with no certifications fails here. Together
            // with the rules above, a flag must be set exactly when such a certification exists.
            this.RuleFor(x => x.Annullamento)
                .Must(x => x == false)
                .When(x => x.Certificazioni.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Annullamento))
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");
            this.RuleFor(x => x.Sostituzione)
                .Must(x => x == false)
                .When(x => x.Certificazioni.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Sostituzione))
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");
        }
    }
}
