/*
 * Holds an archived privacy attachment linked to an administrators' studio, and files it for
 * export in a folder named after that studio.
 */
using TormeRa.Model.Studi;
using DevExpress.Xpo;

namespace TormeRa.Model.Documenti
{
    public class AllegatoPrivacyStudio : DocumentoArchivio
    {
        private StudioAmministratori _studio;

        public AllegatoPrivacyStudio()
        {
        }

        public AllegatoPrivacyStudio(Session session) : base(session)
        {
        }

        public bool DocumentoFirmato { get; set; }

        [Association("StudioAmministratori-AllegatoPrivacyStudio")]
        [DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get => _studio;
            set => SetPropertyValue(nameof(Studio), ref _studio, value);
        }

        /// <summary>
        /// With a studio named X the folder is Privacy\X; without a studio it returns an empty
        /// string rather than failing.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            var st = Studio;
            if (st == null)
                return string.Empty;

            return $@"Privacy\{st.Denominazione}";
        }

        [NonPersistent]
        public byte[] Contenuto { get; set; }
    }
}
