/*
 * Gives templates the office's name, tax code, VAT number and address. FillMergeFields nests the
 * address as a complex node filled by Indirizzo's own FillMergeFields, and the index constructor
 * passes the same index to the sample address.
 */
namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>The administrators' office as templates see it.</summary>
    public class StudioAmministratori : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Denominazione));
            new MergeFieldDefinition(parent, nameof(CodiceFiscale), "Codice Fiscale");
            new MergeFieldDefinition(parent, nameof(PartitaIva), "Partita Iva");
            Indirizzo.FillMergeFields(new MergeFieldDefinition(parent, nameof(Indirizzo), "Indirizzo", MergeFieldType.Complex));
        }

        public StudioAmministratori(int index)
        {
            Denominazione = TestData("STUDIO", index);
            CodiceFiscale = TestData("CODICE FISCALE", index);
            PartitaIva = TestData("PARTITA IVA", index);
            Indirizzo = new Indirizzo(index);
        }

        public StudioAmministratori(Model.Studi.StudioAmministratori item)
        {
            // A null model office returns before the address is made, so Indirizzo stays null
            // instead of becoming an address with null parts.
            if (item == null) return;
            Denominazione = item.Denominazione;
            CodiceFiscale = item.CodiceFiscale;
            PartitaIva = item.PartitaIva;
            Indirizzo = new Indirizzo(item.Indirizzo);
        }

        public string Denominazione { get; set; }
        public string CodiceFiscale { get; set; }
        public string PartitaIva { get; set; }
        public Indirizzo Indirizzo { get; set; }
    }
}
