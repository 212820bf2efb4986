/*
 * Holds one ledger account row in a personal cost split, built either from an index with sample
 * values or from a Conto and the amount charged to it. FillMergeFields declares its three fields,
 * with Importo formatted in euros.
 */
using TormeRa.Model.Gestioni.PianoDeiConti;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public class RipartizionePersonaleConto : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Codice");
            new MergeFieldDefinition(parent, "Descrizione");
            var msImporto = new MergeFieldDefinition(parent, "Importo");
            msImporto.FormatExpression = "€ #,##0.00";
        }

        public RipartizionePersonaleConto(int index)
        {
            Codice = TestData("CODICE", index);
            Descrizione = TestData("DESCRIZIONE", index);
            Importo = 100 * index;
        }

        public RipartizionePersonaleConto(Conto conto, decimal importo)
        {
            // Pairs the ledger code padded to two digits with the account code padded to three, so
            // ledger 3 and account 12 give "03/012".
            Codice = $"{conto.Mastro.Codice:00}/{conto.Codice:000}";
            Descrizione = conto.Descrizione;
            Importo = importo;
        }

        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public decimal Importo { get; set; }
    }
}
