/*
 * Models an archived attachment for a Sinistro, carrying a description, a document type, an
 * amount, and document and registration dates. A FluentValidation rule requires the Sinistro to be
 * set. Both the condominium and the export folder are taken from that Sinistro rather than stored
 * here, so the attachment inherits its filing location.
 */
using System;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Sinistri;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Documenti
{
    public class AllegatoSinistroValidator : AbstractValidator<AllegatoSinistro>
    {
        public AllegatoSinistroValidator()
        {
            RuleFor(x => x.Sinistro).NotNull();
        }
    }

    [Validator(typeof(AllegatoSinistroValidator))]
    public class AllegatoSinistro : DocumentoArchivio
    {
        public AllegatoSinistro() : base() { }
        public AllegatoSinistro(Session session) : base(session) { }

        private string _descrizione;
        /// <summary>
        /// Size(200) caps the stored column at 200 characters.
        /// </summary>
        [Size(200)]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        private DateTime _dataDocumento;
        public DateTime DataDocumento
        {
            get { return _dataDocumento; }
            set { SetPropertyValue(nameof(DataDocumento), ref _dataDocumento, value); }
        }

        private DateTime _dataRegistrazione;
        public DateTime DataRegistrazione
        {
            get { return _dataRegistrazione; }
            set { SetPropertyValue(nameof(DataRegistrazione), ref _dataRegistrazione, value); }
        }

        private TipoDocumentoSinistro _tipoDocumentoSinistro;
        public TipoDocumentoSinistro TipoDocumentoSinistro
        {
            get { return _tipoDocumentoSinistro; }
            set { SetPropertyValue(nameof(TipoDocumentoSinistro), ref _tipoDocumentoSinistro, value); }
        }

        private Sinistro _sinistro;
        /// <summary>
        /// The association name links this reference to the Sinistro's attachment collection, so
        /// XPO updates both ends together.
        /// </summary>
        [Association("Sinistro-AllegatoSinistro")]
        public Sinistro Sinistro
        {
            get { return _sinistro; }
            set { SetPropertyValue(nameof(Sinistro), ref _sinistro, value); }
        }

        private decimal _importo;
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }

        public Condominio GetCondominio()
        {
            return Sinistro.Condominio;
        }

        /// <summary>
        /// Delegates to the Sinistro, so every attachment of one Sinistro is exported into the
        /// folder that the Sinistro itself reports.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            return Sinistro.GetCartellaEsportazione();
        }
    }
}
