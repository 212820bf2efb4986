/*
 * Plain settable data holder, no validation: three integer fields, a string Tipo and a decimal
 * Importo.
 */
namespace TormeRa.ImportExport.Import.WinPas
{
    class WinPasRata
    {
        public int NrRata { get; set; }
        public int IdUnitaImmobiliare { get; set; }
        public int IdDatiUnitaImmobiliare { get; set; }
        public string Tipo { get; set; }
        public decimal Importo { get; set; }
    }
}
