/*
 * Carries a fund's type, description and balance for summary notes, declaring three merge fields
 * and offering a sample constructor and one that takes plain values.
 */
namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class NotaSinteticaFondo : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Tipologia");
            new MergeFieldDefinition(parent, "Descrizione");
            new MergeFieldDefinition(parent, "Saldo") { FormatExpression = "€ #,##0.00" };
        }

        public NotaSinteticaFondo(int i)
        {
            this.Tipologia = TestData("TIPOLOGIA", i);
            this.Descrizione = TestData("DESCRIZIONE", i);
            // The sample balance grows with the index, e.g. index 3 gives 3000, so rows in a
            // preview differ.
            this.Saldo = i*1000;
        }

        public NotaSinteticaFondo(string tipologia, string descrizione, decimal saldo)
        {
            this.Tipologia = tipologia;
            this.Descrizione = descrizione;
            this.Saldo = saldo;

        }

        public string Tipologia { get; set; }
        public string Descrizione { get; set; }
        public decimal Saldo { get; set; }
    }
}
