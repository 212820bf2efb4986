/*
 * One income-statement row: a description with its expense and revenue amounts, summed by
 * ContoEconomico.
 */
namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class ContoEconomicoRiga
    {
        public string Descrizione { get; set; }
        public decimal Spese { get; set; }
        public decimal Ricavi { get; set; }
    }
}
