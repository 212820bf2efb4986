/*
 * One balance-sheet row: a description with asset and liability amounts, summed by
 * StatoPatrimonialeSezione.
 */
namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class StatoPatrimonialeSezioneRiga
    {
        public string Descrizione { get; set; }
        public decimal Attivita { get; set; }
        public decimal Passivita { get; set; }
    }
}
