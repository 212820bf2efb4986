/*
 * FluentValidation rules for Fornitore. Denomination, tax code and the address fields are always
 * required. The personal details of the owner are required only for ImpresaIndividuale, the VAT
 * number only for Societa, and Nazione is limited to at most two characters.
 */
using FluentValidation;

namespace TormeRa.Model.Anagrafiche
{
    public class FornitoreValidator : AbstractValidator<Fornitore>
    {
    public FornitoreValidator()
        {
            RuleFor(x => x.Denominazione).NotEmpty();
            // The When condition is placed before WithMessage and covers the NotEmpty check of
            // this rule, so for other supplier types the field may stay empty.
            RuleFor(x => x.Cognome).NotEmpty().When(x => x.Tipo == TipologiaFornitore.ImpresaIndividuale).WithMessage("Cognome obbligatorio per DITTA INDIVIDUALE");
            RuleFor(x => x.Nome).NotEmpty().When(x => x.Tipo == TipologiaFornitore.ImpresaIndividuale).WithMessage("Nome obbligatorio per DITTA INDIVIDUALE");
            RuleFor(x => x.DataNascita).NotEmpty().When(x => x.Tipo == TipologiaFornitore.ImpresaIndividuale).WithMessage("Data di nascita obbligatorio per DITTA INDIVIDUALE");
            RuleFor(x => x.LuogoNascita).NotEmpty().When(x => x.Tipo == TipologiaFornitore.ImpresaIndividuale).WithMessage("Luogo di nascita obbligatorio per DITTA INDIVIDUALE");
            RuleFor(x => x.Sesso).NotEmpty().When(x => x.Tipo == TipologiaFornitore.ImpresaIndividuale).WithMessage("Sesso di nascita obbligatorio per DITTA INDIVIDUALE");
            RuleFor(x => x.SiglaPorivniciaNascita).NotEmpty().When(x => x.Tipo == TipologiaFornitore.ImpresaIndividuale).WithMessage("Provincia di nascita obbligatorio per DITTA INDIVIDUALE");
            // Only Societa must have a VAT number; an ImpresaIndividuale is checked on its
            // personal details instead.
            RuleFor(x => x.PartitaIva).NotEmpty().When(x => x.Tipo == TipologiaFornitore.Societa).WithMessage("Partita IVA obbligatoria per le SOCIETA'");
            RuleFor(x => x.CodiceFiscale).NotEmpty().WithMessage("Codice Fiscale obbligatorio per tutti i tipi di fornitore");
            // These rules read through Indirizzo, so every supplier is expected to have an address
            // object.
            RuleFor(x => x.Indirizzo.Cap).NotEmpty().WithMessage("Cap obbligatorio");
            RuleFor(x => x.Indirizzo.Via).NotEmpty().WithMessage("Via obbligatoria");
            RuleFor(x => x.Indirizzo.Comune).NotEmpty().WithMessage("Comune obbligatorio");
            RuleFor(x => x.Indirizzo.SiglaProvincia).NotEmpty().WithMessage("Sigla provincia obbligatoria");
            // Length(0,2) also accepts an empty value, so the nation may be left out but never
            // exceed two characters.
            RuleFor(x => x.Nazione).Length(0,2);
        }
    }
}
