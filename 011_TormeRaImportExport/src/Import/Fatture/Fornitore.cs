/*
 * Plain data holder for a supplier's name, address, tax code and VAT number; the CSV grouping in
 * ReadCsv fills only PartitaIva.
 */
namespace TormeRa.ImportExport.Import.Fatture
{
    public class Fornitore
    {
        public string Denominazione { get; set; }
        public string Indirizzo { get; set; }
        public string Cap { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }
        public string Nazione { get; set; }
        public string CodiceFiscale { get; set; }
        public string PartitaIva { get; set; }
    }
}
