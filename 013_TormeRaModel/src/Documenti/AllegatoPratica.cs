/*
 * Defines the persistent attachment of a case file, with a description, document and registration
 * dates, and a document type. Its validator requires the case to be set. The condominium and
 * export folder are both taken from the linked Pratica, so the attachment follows the case's
 * folder layout.
 */
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Pratiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Data.SqlTypes;

namespace TormeRa.Model.Documenti
{
    public class AllegatoPraticaValidator : AbstractValidator<AllegatoPratica>
    {
        public AllegatoPraticaValidator()
        {
            // Refuses an attachment that has no case.
            RuleFor(x => x.Pratica).NotNull();
        }
    }

    [Validator(typeof(AllegatoPraticaValidator))]
    public class AllegatoPratica : DocumentoArchivio
    {
        public AllegatoPratica()
        {
        }

        public AllegatoPratica(Session session) : base(session)
        {
        }
        private String _descrizione;

        /// <summary>
        /// Size(200) sets the length of the stored column to 200 characters.
        /// </summary>
        [Size(200)]
        public String Descrizione
        {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }
        private DateTime _dataDocumento;

        public DateTime DataDocumento
        {
            get => _dataDocumento;
            set => SetPropertyValue(nameof(DataDocumento), ref _dataDocumento, value);
        }
        private DateTime _dataRegistrazione;

        public DateTime DataRegistrazione
        {
            get => _dataRegistrazione;
            set => SetPropertyValue(nameof(DataRegistrazione), ref _dataRegistrazione, value);
        }
        private TipoDocumentoPratica _tipoDocumentoPratica;

        public TipoDocumentoPratica TipoDocumentoPratica
        {
            get => _tipoDocumentoPratica;
            set => SetPropertyValue(nameof(TipoDocumentoPratica), ref _tipoDocumentoPratica, value);
        }
        private Pratica _pratica;

        [Association("Pratica-AllegatoPratica")]
        public Pratica Pratica
        {
            get => _pratica;
            set => SetPropertyValue(nameof(Pratica), ref _pratica, value);
        }
        /// <summary>
        /// Dereferences Pratica directly; the validator rule guarantees it is set on valid objects.
        /// </summary>
        public Condominio GetCondominio()
        {
            return Pratica.Condominio;
        }

        /// <summary>
        /// Reuses the case's folder, so attachments are exported together with the case.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            return Pratica.GetCartellaEsportazione();
        }
    }
}
