/*
 * Defines the persistent attachment of a reminder, with a validator requiring the reminder. It
 * builds the export folder from the reminder's number and type, and keeps the file content in
 * memory only.
 */
using TormeRa.Model.Gestioni.Solleciti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System.Data.SqlTypes;

namespace TormeRa.Model.Documenti
{
    public class AllegatoSollecitoValidator : AbstractValidator<AllegatoSollecito>
    {
        public AllegatoSollecitoValidator()
        {
            // Refuses an attachment that has no reminder.
            RuleFor(x => x.Sollecito).NotNull();
        }
    }

    [Validator(typeof(AllegatoSollecitoValidator))]
    public class AllegatoSollecito : DocumentoArchivio
    {
        public AllegatoSollecito()
        {
        }

        public AllegatoSollecito(Session session) : base(session)
        {
        }
        private Sollecito _sollecito;

        [Association("Sollecito-AllegatoSollecito"), DisplayName("Sollecito")]
        public Sollecito Sollecito
        {
            get => _sollecito;
            set => SetPropertyValue(nameof(Sollecito), ref _sollecito, value);
        }

        public override string GetCartellaEsportazione()
        {
            // Reads the backing field, so the reminder must be set. For NumeroSollecito 12 the
            // path is Solleciti\12\ followed by the text of TipoSollecito.
            return $@"Solleciti\{_sollecito.NumeroSollecito}\{_sollecito.TipoSollecito}";
        }

        /// <summary>
        /// Not persisted; holds the file bytes only in memory.
        /// </summary>
        [NonPersistent]
        public byte[] Contenuto { get; set; }
    }
}
