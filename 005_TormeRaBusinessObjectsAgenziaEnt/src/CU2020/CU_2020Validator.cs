/*
 * Validates a CU_2020 by delegating Sostituto, Firmatario and each certification to their own
 * validators. It then checks that the header flags Annullamento and Sostituzione agree with the
 * TipoOperazione of the certifications, in both directions: a certification type needs its flag,
 * and a set flag needs at least one certification of that type.
 */
using System.Linq;
using TormeRa.Common.Enums;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2020
{
    public class CU_2020Validator : AbstractValidator<CU_2020>
    {
        public CU_2020Validator()
        {
            RuleFor(x => x.Sostituto).SetValidator(new CU_2020_SostitutoValidator());
            RuleFor(x => x.Firmatario).SetValidator(new CU_2020_FirmatarioValidator());
            RuleForEach(x => x.Certificazioni).SetValidator(new CU_2020_CertificazioneValidator());
            // When either flag is set, every certification must carry its identifiers and a type.
            // All returns true on an empty list, so an empty list passes this rule.
            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c =>
                    !string.IsNullOrWhiteSpace(c.IdentificativoInvio) &&
                    !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione) &&
                    c.TipoOperazione != null))
                .When(x => x.Annullamento || x.Sostituzione)
                .WithMessage(
                    "ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione devono essere valorizzati per tutte le certificazioni");

            // For example, if Annullamento is false and one certification has TipoOperazione
            // Annullamento, this rule fails.
            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Annullamento))
                .When(x => !x.Annullamento)
                .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo");

            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Sostituzione))
                .When(x => !x.Sostituzione)
                .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo");

            // All is true on an empty list, so a set flag with no certifications always fails. For
            // example, if Annullamento is true and the only certifications are of type
            // Sostituzione, this rule fails.
            RuleFor(x => x.Annullamento)
                .Must(x => !x)
                .When(x => x.Certificazioni.All(c => c.TipoOperazione != TipoOperazione.Annullamento))
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");

            RuleFor(x => x.Sostituzione)
                .Must(x => !x)
                .When(x => x.Certificazioni.All(c => c.TipoOperazione != TipoOperazione.Sostituzione))
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");
        }
    }
}
