/*
 * Extends the archive validator for Documento, keeping the NomeFile and Estensione rules and
 * adding ProfiliAssociati checks: one validator for the whole collection and one, from
 * ValidatorFactory.Current, for each entry.
 */
using TormeRa.Common.Validation;
using TormeRa.Model.Web.Abilitazioni;
using FluentValidation;

namespace TormeRa.Model.Documenti
{
    /// <summary>
    /// Classe di validazione della classe Documento
    /// </summary>
    public class DocumentoValidator : DocumentoArchivioValidator<Documento>
    {
        public DocumentoValidator()
        {
            this.RuleFor(x => x.ProfiliAssociati)
                .SetValidator(new ProfiliAssociatiValidator());
            this.RuleForEach(x => x.ProfiliAssociati)
                .SetValidator(ValidatorFactory.Current.GetValidator<ProfiloAbilitazioneDocumento>());
        }
    }
}
