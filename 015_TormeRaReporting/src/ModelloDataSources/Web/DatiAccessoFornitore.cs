/*
 * Builds the data for letters that hand out web login details: one class for a supplier with its
 * studio, one for a subject of a condominium. Each model constructor copies the username and then
 * decides what to print as the password. When a hash is stored but no plain password, the literal
 * <personalizzata> is shown; otherwise the plain password is copied as it is. The index
 * constructors fill the same fields from TestData. Each FillMergeFields lists the fields under
 * parent, nesting the recipient group and the studio or condominium group.
 */
using TormeRa.Common.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Studi;

namespace TormeRa.Reporting.ModelloDataSources.Web
{
    // ReSharper disable InconsistentNaming
    public class DatiAccessoFornitore : BaseModelloDataSource, IModelloDataSource
    {
        public DatiAccessoFornitore(int index)
        {
            Soggetto = new DestinatarioComunicazione(index);
            Studio = new StudioAmministratori(index);
            Installazione = TestData("INSTALLAZIONE", index);
            WebUsername = TestData("WEBUSERNAME", index);
            WebPassword = TestData("WEBPASSWORD", index);
        }

        /// <summary>
        /// The parameter is qualified with Model.Studi so that it names the model type, while the
        /// Studio property holds the data-source object built from it.
        /// </summary>
        public DatiAccessoFornitore(Model.Studi.StudioAmministratori studio, string codiceInstallazione, Fornitore fornitore)
        {
            // The cast makes overload resolution pick the DestinatarioComunicazione constructor
            // that takes IDestinatarioComunicazione.
            Soggetto = new DestinatarioComunicazione((IDestinatarioComunicazione) fornitore);
            Studio = new StudioAmministratori(studio);
            Installazione = codiceInstallazione;
            WebUsername = fornitore.WebUsername;
            // A password can only be printed while it is still held in plain form; with only a
            // hash set, the fixed text is printed instead. If both are blank, the plain value is
            // copied as it is, whether null or empty.
            if (!string.IsNullOrWhiteSpace(fornitore.WebPasswordHash) && string.IsNullOrWhiteSpace(fornitore.WebPassword))
            {
                WebPassword = "<personalizzata>";
                // Returns early so that the copy below does not overwrite the fixed text.
                return;
            }
            WebPassword = fornitore.WebPassword;
        }


        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto",  MergeFieldType.Complex));
            
            StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, "Studio", "Studio",  MergeFieldType.Complex));
            
            new MergeFieldDefinition(parent, "Installazione");
            new MergeFieldDefinition(parent, "WebUsername");
            new MergeFieldDefinition(parent, "WebPassword");
        }

        public DestinatarioComunicazione Soggetto { get; set; }
        public StudioAmministratori Studio { get; set; }
        public string Installazione { get; set; }
        public string WebUsername { get; set; }
        public string WebPassword { get; set; }
    }

    public class DatiAccesso : CambiaDestinatarioDataSource, IModelloDataSource
    {
        public DatiAccesso(int index)
        {
            Soggetto = new DestinatarioComunicazione(index);
            Condominio = new Condominio(index);
            WebUsername = TestData("WEBUSERNAME", index);
            WebPassword = TestData("WEBPASSWORD", index);
            WebEmail = TestData("WEBEMAIL", index);
            WebUrlAccesso = TestData("WEBURLACCESSO", index);
        }

        public DatiAccesso(Model.Condomini.Condominio condominio, Soggetto soggetto)
        {
            Soggetto = new DestinatarioComunicazione((IDestinatarioComunicazione) soggetto);
            Condominio = new Condominio(condominio);
            WebUsername = soggetto.WebUsername;
            WebEmail = soggetto.WebEmail;
            // Same rule as for suppliers, written with else instead of an early return.
            if (!string.IsNullOrWhiteSpace(soggetto.WebPasswordHash) && string.IsNullOrWhiteSpace(soggetto.WebPassword))
            {
                WebPassword = "<personalizzata>";
            }
            else
            {
                WebPassword = soggetto.WebPassword;
            }
            // The login address comes from the condominium's studio, so condominio.Studio must be
            // set.
            WebUrlAccesso = condominio.Studio.WebUrlAccesso;
        }

        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto",  MergeFieldType.Complex));
            
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale",  MergeFieldType.Complex));
            
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio",  "Condominio",  MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "WebUsername");
            new MergeFieldDefinition(parent, "WebPassword");
            new MergeFieldDefinition(parent, "WebEmail");
            new MergeFieldDefinition(parent, "WebUrlAccesso");
        }
        public Condominio Condominio { get; set; }
        public string WebUsername { get; set; }
        public string WebPassword { get; set; }
        public string WebEmail { get; set; }
        public string WebUrlAccesso { get; set; }
    }
}
