/*
 * Flattens an address into string properties for templates, and FillMergeFields exposes each part
 * plus the one-line full address as merge fields. Completo is the field that carries the address
 * as a whole. ToString returns Completo, so an Indirizzo shown as text reads as that single line.
 */
namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>An address as templates see it.</summary>
    public class Indirizzo : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Via));
            new MergeFieldDefinition(parent, nameof(Civico));
            new MergeFieldDefinition(parent, nameof(Cap));
            new MergeFieldDefinition(parent, nameof(Localita));
            new MergeFieldDefinition(parent, nameof(Comune));
            new MergeFieldDefinition(parent, nameof(Provincia));
            new MergeFieldDefinition(parent, nameof(Nazione));
            new MergeFieldDefinition(parent, nameof(Completo), "Indirizzo completo");
        }

        public Indirizzo(int index)
        {
            Via = TestData("VIA", index);
            Civico = TestData("CIVICO", index);
            Cap = TestData("CAP", index);
            Comune = TestData("COMUNE", index);
            // Sample addresses leave Localita and Nazione null and use a fixed province.
            Provincia = "XX";
            // Built from the sample parts in the pattern Via Civico - Cap Comune (Provincia).
            Completo = $"{Via} {Civico} - {Cap} {Comune} ({Provincia})";
        }

        /// <summary>A null address leaves every field null.</summary>
        public Indirizzo(Model.Anagrafiche.Indirizzo item)
        {
            if (item == null) return;
            Via = item.Via;
            Civico = item.Civico;
            Cap = item.Cap;
            Localita = item.Localita;
            Comune = item.Comune;
            // Provincia takes the province abbreviation, and Completo takes the model's
            // single-line form instead of being composed here from the parts.
            Provincia = item.SiglaProvincia;
            Nazione = item.Nazione;
            Completo = item.CompletoSingolaLinea;
        }

        public string Via { get; set; }
        public string Civico { get; set; }
        public string Cap { get; set; }
        public string Localita { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }
        public string Nazione { get; set; }
        public string Completo { get; set; }

        public override string ToString() => Completo;
    }
}
