/*
 * Describes message recipients for templates. DestinatarioComunicazione copies a recipient's
 * postal name, tax codes, correspondence address and web credentials into flat properties, which
 * FillMergeFields lists. CambiaDestinatarioDataSource lets one data source serve several
 * recipients by swapping Soggetto while it remembers the first one. DataSourceSoggetto couples
 * such a data source with the model subject it goes with.
 */
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>The recipient of a communication (subject or supplier) as templates see it.</summary>
    public class DestinatarioComunicazione : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Titolo));
            new MergeFieldDefinition(parent, nameof(Denominazione));
            new MergeFieldDefinition(parent, nameof(CodiceFiscale), "Codice Fiscale");
            new MergeFieldDefinition(parent, nameof(PartitaIva), "Partita Iva");
            Indirizzo.FillMergeFields(new MergeFieldDefinition(parent, nameof(Indirizzo), "Indirizzo", MergeFieldType.Complex));
            new MergeFieldDefinition(parent, nameof(WebUsername), "Utente Web");
            new MergeFieldDefinition(parent, nameof(WebPassword), "Password Web");
        }

        /// <summary>
        /// Sample data leaves WebUsername and WebPassword null.
        /// </summary>
        public DestinatarioComunicazione(int index)
        {
            Titolo = TestData("TITOLO", index);
            Denominazione = TestData("DENOMINAZIONE", index);
            CodiceFiscale = TestData("CODICE FISCALE", index);
            PartitaIva = TestData("PARTITA IVA", index);
            Indirizzo = new Indirizzo(index);
        }

        /// <summary>A null recipient leaves every field null.</summary>
        public DestinatarioComunicazione(IDestinatarioComunicazione item)
        {
            if (item == null) return;
            Titolo = item.Titolo;
            // Denominazione takes the postal form of the name, and the address is the one for
            // correspondence.
            Denominazione = item.DenominazionePostale;
            CodiceFiscale = item.CodiceFiscale;
            PartitaIva = item.PartitaIva;
            Indirizzo = new Indirizzo(item.IndirizzoPerCorrispondenza);
            WebUsername = item.WebUsername;
            WebPassword = item.WebPassword;
        }

        public string Titolo { get; set; }
        public string Denominazione { get; set; }
        public string CodiceFiscale { get; set; }
        public string PartitaIva { get; set; }
        public Indirizzo Indirizzo { get; set; }
        public string WebUsername { get; set; }
        public string WebPassword { get; set; }

        /// <summary>
        /// Shows the recipient by name, and gives null when Denominazione is unset.
        /// </summary>
        public override string ToString() => Denominazione;
    }

    /// <summary>
    /// A data source addressed to one subject: CambiaDestinatario readdresses it to another one (an additional
    /// recipient), keeping the first addressee in DestinatarioOriginale.
    /// </summary>
    public abstract class CambiaDestinatarioDataSource : BaseModelloDataSource
    {
        public DestinatarioComunicazione Soggetto { get; set; }

        public DestinatarioComunicazione DestinatarioOriginale { get; set; }

        public virtual void CambiaDestinatario(Soggetto destinatario)
        {
            // Only the first change records the original: after readdressing from A to B and then
            // to C, DestinatarioOriginale is still A and Soggetto is C. If Soggetto was null at
            // the first call, the original stays null, and the next call records the Soggetto
            // current at that point.
            if (DestinatarioOriginale == null) DestinatarioOriginale = Soggetto;
            Soggetto = new DestinatarioComunicazione(destinatario);
        }
    }

    /// <summary>A data source paired with the subject it is addressed to.</summary>
    public class DataSourceSoggetto<T> where T : CambiaDestinatarioDataSource
    {
        /// <summary>
        /// Both values are fixed at construction, and the pairing has no setter.
        /// </summary>
        public DataSourceSoggetto(Soggetto soggetto, T dataSource)
        {
            Soggetto = soggetto;
            DataSource = dataSource;
        }

        public Soggetto Soggetto { get; }
        public T DataSource { get; }
    }
}
