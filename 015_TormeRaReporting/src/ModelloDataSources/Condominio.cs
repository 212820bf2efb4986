/*
 * Projects a model condominium onto plain properties for template merging. FillMergeFields lists
 * the same properties as merge fields and nests the address, administrator and office as complex
 * nodes, each filled by its own FillMergeFields. The index constructor makes consistent sample
 * data by passing one index down to every nested object.
 */
namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>The condominium as templates see it.</summary>
    public class Condominio : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            // Codice and Descrizione are declared with the name alone, and only Codice Fiscale
            // gets an explicit label with a space.
            new MergeFieldDefinition(parent, nameof(Codice));
            new MergeFieldDefinition(parent, nameof(Descrizione));
            new MergeFieldDefinition(parent, nameof(CodiceFiscale), "Codice Fiscale");
            Indirizzo.FillMergeFields(new MergeFieldDefinition(parent, nameof(Indirizzo), "Indirizzo", MergeFieldType.Complex));
            Amministratore.FillMergeFields(new MergeFieldDefinition(parent, nameof(Amministratore), "Amministratore", MergeFieldType.Complex));
            StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, nameof(Studio), "Studio", MergeFieldType.Complex));
        }

        public Condominio(int index)
        {
            // Codice takes the index itself, so sample condominium 3 has Codice 3.
            Codice = index;
            Descrizione = TestData("CONDOMINIO", index);
            CodiceFiscale = TestData("CODICE FISCALE", index);
            Indirizzo = new Indirizzo(index);
            Amministratore = new Amministratore(index);
            Studio = new StudioAmministratori(index);
        }

        public Condominio(Model.Condomini.Condominio item)
        {
            // A null model leaves Codice at 0 and every other property null, the nested objects
            // included.
            if (item == null) return;
            Codice = item.Codice;
            Descrizione = item.Descrizione;
            CodiceFiscale = item.CodiceFiscale;
            // The nested sources are always created here, and Indirizzo and StudioAmministratori
            // turn a null model reference into an object with null fields.
            Indirizzo = new Indirizzo(item.Indirizzo);
            Amministratore = new Amministratore(item.Amministratore);
            Studio = new StudioAmministratori(item.Studio);
        }

        public int Codice { get; set; }
        public string Descrizione { get; set; }
        public string CodiceFiscale { get; set; }
        public Indirizzo Indirizzo { get; set; }
        public Amministratore Amministratore { get; set; }
        public StudioAmministratori Studio { get; set; }
    }
}
