/*
 * Defines the persistent attachment of an intervention, with its own visibility setting and
 * in-memory content. It reads the condominium from the intervention and builds the export folder
 * from the condominium name and the intervention code.
 */
using TormeRa.Model.Condomini;
using TormeRa.Model.Scadenzario.Interventi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System.Data.SqlTypes;

namespace TormeRa.Model.Documenti
{
    public class AllegatoInterventoValidator : AbstractValidator<AllegatoIntervento>
    {
        public AllegatoInterventoValidator()
        {
        }
    }

    [Validator(typeof(AllegatoInterventoValidator))]
    public class AllegatoIntervento : DocumentoArchivio, IDocumentoCondominio
    {
        public AllegatoIntervento()
        {
        }

        public AllegatoIntervento(Session session) : base(session)
        {
        }
        private Intervento _intervento;
        private VisibilitaOggettoIntervento _visibilita;

        [Association("Intervento-AllegatoIntervento"), DisplayName("Intervento")]
        public Intervento Intervento
        {
            get => _intervento;
            set => SetPropertyValue(nameof(Intervento), ref _intervento, value);
        }
        public VisibilitaOggettoIntervento Visibilita
        {
            get => _visibilita;
            set => SetPropertyValue(nameof(Visibilita), ref _visibilita, value);
        }

        /// <summary>
        /// Expects Intervento to be set, since it is read without a null check.
        /// </summary>
        public Condominio GetCondominio()
        {
            return Intervento.Condominio;
        }

        /// <summary>
        /// Returns an empty string when the intervention has no condominium. Otherwise, for
        /// example, Denominazione "Via Roma" and CodiceIntervento "A7" give Interventi\Via Roma\A7.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            var condominio = Intervento.Condominio;
            if (condominio == null)
            {
                return string.Empty;
            }
            return $@"Interventi\{condominio.Denominazione}\{Intervento.CodiceIntervento}";
        }

        /// <summary>
        /// Not persisted; carries the file bytes only while the object is in memory.
        /// </summary>
        [NonPersistent]
        public byte[] Contenuto { get; set; }
    }
}
