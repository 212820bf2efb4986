using FluentValidation;
using System.Linq;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2025
{
    /// <summary>
    /// Validates a whole CU_2025: signer, certifier and each certificate through their own
    /// validators, then the cross-certificate cancellation and replacement rules.
    /// </summary>
    public class CU_2025Validator : AbstractValidator<CU_2025>
    {
        public CU_2025Validator()
        {
            RuleFor(x => x.Sostituto).SetValidator(new CU_2025_SostitutoValidator());
            RuleFor(x => x.Firmatario).SetValidator(new CU_2025_FirmatarioValidator());
            // RuleForEach runs the certificate validator once per item, so each error is reported
            // against that certificate's index.
            RuleForEach(x => x.Certificazioni).SetValidator(new CU_2025_CertificazioneValidator());

            //ANNULLAMENTO/SOSTITUZIONE: i campi《Identificativo invio》, 《Progressivo certificazione》 e 《Tipo operazione》 
            //devono essere valorizzati per tutte le certificazioni
            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => !string.IsNullOrWhiteSpace(c.IdentificativoInvio) && !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione) && c.TipoOperazione != null ))
                .When(x => x.Annullamento || x.Sostituzione)
                .WithMessage("ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione " +
                                 "devono essere valorizzati per tutte le certificazioni");


            //Impossibile indicare «Tipo operazione» = Annullamento se la certificazione non ha il corrispondente flag attivo
            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Annullamento))
                .When(x => !x.Annullamento)
                .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo");

            //Impossibile indicare «Tipo operazione» = Sostituzione se la certificazione non ha il corrispondente flag attivo
            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Sostituzione))
                .When(x => !x.Sostituzione)
                .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo");

            //Rimuovere il flag «ANNULLAMENTO» se non sono presenti certificazion con 《Tipo operazione》 = Annullamento
            RuleFor(x => x.Annullamento)
                .Must(x => !x)
                .When(x => x.Certificazioni.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Annullamento))
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");

            //Rimuovere il flag «SOSTITUZIONE» se non sono presenti certificazion con 《Tipo operazione》 = Sostituzione
            RuleFor(x => x.Sostituzione)
                .Must(x => !x)
                .When(x => x.Certificazioni.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Sostituzione))
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");

        }
    }
}
