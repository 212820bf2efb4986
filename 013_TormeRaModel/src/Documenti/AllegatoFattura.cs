/*
 * Defines the persistent attachment of an invoice, with a nullable publication flag. Its
 * condominium and export folder both come from the linked Fattura. Its validator has no rules.
 */
using TormeRa.Model.Condomini;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System.ComponentModel;
using System.Data.SqlTypes;

namespace TormeRa.Model.Documenti
{
    public class AllegatoFatturaValidator : AbstractValidator<AllegatoFattura>
    {
        public AllegatoFatturaValidator()
        {
        }
    }

    [Validator(typeof(AllegatoFatturaValidator))]
    public class AllegatoFattura : DocumentoArchivio, IDocumentoCondominio
    {
        public AllegatoFattura()
        {
        }

        public AllegatoFattura(Session session) : base(session)
        {
        }
        private Fattura _fattura;

        [Association("Fattura-AllegatoFattura"), DevExpress.Xpo.DisplayName("Fattura")]
        public Fattura Fattura
        {
            get => _fattura;
            set => SetPropertyValue(nameof(Fattura), ref _fattura, value);
        }
        /// <summary>
        /// Nullable, so there are three states: true, false, or null when never set.
        /// </summary>
        private bool? _pubblicato;

        [System.ComponentModel.DisplayName("Pubblicato")]
        public bool? Pubblicato
        {
            get => _pubblicato;
            set => SetPropertyValue(nameof(Pubblicato), ref _pubblicato, value);
        }

        /// <summary>
        /// Expects Fattura to be set, since it is dereferenced without a check.
        /// </summary>
        public Condominio GetCondominio()
        {
            return Fattura.Condominio;
        }

        /// <summary>
        /// Uses the invoice's own folder, so attachments land beside the invoice file.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            return Fattura.GetCartellaEsportazione();
        }
    }
}
