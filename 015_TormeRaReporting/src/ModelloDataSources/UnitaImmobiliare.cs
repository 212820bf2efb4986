/*
 * Carries a property unit's identification and cadastral data (sheet, parcel, subunit, category,
 * income) to templates. FillMergeFields lists every property, and only the cadastral income gets a
 * number format.
 */
namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>A property unit with its cadastral data as templates see it.</summary>
    public class UnitaImmobiliare : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Codice));
            new MergeFieldDefinition(parent, nameof(Descrizione));
            new MergeFieldDefinition(parent, nameof(Corpo));
            new MergeFieldDefinition(parent, nameof(Piano));
            new MergeFieldDefinition(parent, nameof(Interno));
            new MergeFieldDefinition(parent, nameof(Categoria));
            new MergeFieldDefinition(parent, nameof(Foglio));
            new MergeFieldDefinition(parent, nameof(Mappale));
            new MergeFieldDefinition(parent, nameof(Subalterno));
            // The income shows thousands separators and two decimals, so 1234.5 becomes 1,234.50
            // under an English culture.
            new MergeFieldDefinition(parent, nameof(RenditaCatastale), "Rendita Catastale") { FormatExpression = "#,##0.00" };
        }

        public UnitaImmobiliare(int index)
        {
            Codice = TestData("COD", index);
            Descrizione = TestData("DESCRIZIONE", index);
            Interno = TestData("INT", index);
            // Every sample unit gets the same fixed category, leaves Corpo null and keeps Piano
            // and RenditaCatastale at 0.
            Categoria = "A/2";
            Foglio = TestData("FOGLIO", index);
            Mappale = TestData("MAPPALE", index);
            Subalterno = TestData("SUB", index);
        }

        /// <summary>A null unit leaves every field empty.</summary>
        public UnitaImmobiliare(Model.Condomini.UnitaImmobiliare item)
        {
            if (item == null) return;
            Codice = item.Codice;
            Descrizione = item.Descrizione;
            // Corpo is turned into text, and a null Corpo stays null.
            Corpo = item.Corpo?.ToString();
            Piano = item.Piano;
            Interno = item.Interno;
            Categoria = item.Categoria;
            Foglio = item.Foglio;
            Mappale = item.Mappale;
            Subalterno = item.Subalterno;
            RenditaCatastale = item.RenditaCatastale;
        }

        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public string Corpo { get; set; }
        public decimal Piano { get; set; }
        public string Interno { get; set; }
        public string Categoria { get; set; }
        public string Foglio { get; set; }
        public string Mappale { get; set; }
        public string Subalterno { get; set; }
        public decimal RenditaCatastale { get; set; }
    }
}
