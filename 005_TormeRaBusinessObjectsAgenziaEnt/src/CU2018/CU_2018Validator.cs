using FluentValidation;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2018
{
    /// <summary>
    /// Checks the whole certification. Each TipoOperazione on a certification must match the
    /// Annullamento and Sostituzione flags on the parent, in both directions. A flag with no
    /// matching certification is rejected, and so is a certification operation without its flag.
    /// </summary>
    public class CU_2018Validator : AbstractValidator<CU_2018>
    {
        public CU_2018Validator()
        {
            // The child validators run on the current Sostituto and Firmatario instances, so any
            // value that replaces them is checked the same way.
            RuleFor(x => x.Sostituto).SetValidator(new CU_2018_SostitutoValidator());
            RuleFor(x => x.Firmatario).SetValidator(new CU_2018_FirmatarioValidator());
            // Each certification is first checked on its own. The rules below then check the whole
            // list against the parent flags. With an empty list, both flags must be false.
            RuleForEach(x => x.Certificazioni)
                .SetValidator(new CU_2018_CertificazioneValidator());

            // se Annullamento o Sostituzione allora tutte le certificazioni devono aver valorizzato
            // identificativo invio, progressivo certificazione e tipo operazione
            RuleFor(x => x.Certificazioni)
                .Must(x => x.TrueForAll(c => !string.IsNullOrWhiteSpace(c.IdentificativoInvio) &&
                                             !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione) &&
                                             c.TipoOperazione != null))
                .When(x => x.Annullamento || x.Sostituzione)
                .WithMessage(
                    "ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione devono essere valorizzati per tutte le certificazioni");

            // impossibile indicare TipoOperazione = Annullamento se non ho il flag Annullamento attivo
            RuleFor(x => x.Certificazioni)
                .Must(x => x.TrueForAll(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Annullamento))
                .When(x => !x.Annullamento)
                .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo");

            // impossibile indicare TipoOperazione = Sostituzione se non ho il flag Sostituzione attivo
            RuleFor(x => x.Certificazioni)
                .Must(x => x.TrueForAll(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Sostituzione))
                .When(x => !x.Sostituzione)
                .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo");

            // devo rimuovere il flag annullazione se non è presente alcuna certificazione con operazione = annullamento
            RuleFor(x => x.Annullamento)
                .Must(x => x == false)
                .When(x => x.Certificazioni.TrueForAll(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Annullamento))
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");

            // devo rimuovere il flag sostituzione se non è presente alcuna certificazione con operazione sostituzione
            RuleFor(x => x.Sostituzione)
                .Must(x => x == false)
                .When(x => x.Certificazioni.TrueForAll(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Sostituzione))
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");
        }
    }
}
