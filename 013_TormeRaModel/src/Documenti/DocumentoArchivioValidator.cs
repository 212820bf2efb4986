/*
 * Generic FluentValidation base for any DocumentoArchivio subtype, requiring NomeFile and
 * Estensione to be neither null, empty nor whitespace; subtype validators derive from it.
 */
using TormeRa.Common.Validation;
using FluentValidation;
using System.Linq.Expressions;

namespace TormeRa.Model.Documenti
{
    /// <summary>
    /// Classe di validazione della classe documento
    /// </summary>
    public class DocumentoArchivioValidator<T> : AbstractValidator<T> where T : DocumentoArchivio
    {
        public DocumentoArchivioValidator()
        {
            this.RuleFor(x => x.NomeFile)
                .NotEmpty();
            this.RuleFor(x => x.Estensione)
                .NotEmpty();
        }
    }
}
