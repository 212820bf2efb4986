/*
 * Defines the persistent attachment of a contract, with document and registration dates, and a
 * validator that requires the contract to be set. Both the condominium lookup and the export
 * folder are read from the linked Contratto.
 */
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Data.SqlTypes;

namespace TormeRa.Model.Documenti
{
    public class AllegatoContrattoValidator : AbstractValidator<AllegatoContratto>
    {
        public AllegatoContrattoValidator()
        {
            // The only rule: an attachment without a contract fails validation.
            RuleFor(x => x.Contratto).NotNull();
        }
    }

    [Validator(typeof(AllegatoContrattoValidator))]
    public class AllegatoContratto : DocumentoArchivio
    {
        public AllegatoContratto()
        {
        }

        public AllegatoContratto(Session session) : base(session)
        {
        }
        private Contratto _contratto;

        [Association("Contratto-AllegatoContratto")]
        public Contratto Contratto
        {
            get => _contratto;
            set => SetPropertyValue(nameof(Contratto), ref _contratto, value);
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

        /// <summary>
        /// Dereferences Contratto directly, so the contract must be set; the validator rule
        /// enforces the same condition.
        /// </summary>
        public Condominio GetCondominioContratto()
        {
            return Contratto.Condominio;
        }

        /// <summary>
        /// Reuses the contract's folder, so the attachment is exported alongside it.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            return Contratto.GetCartellaEsportazione();
        }
    }
}
