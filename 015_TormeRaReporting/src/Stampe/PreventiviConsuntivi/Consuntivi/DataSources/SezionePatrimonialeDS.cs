/*
 * Data classes that feed the asset section of the report: each section carries its totals and a
 * list of detail rows. The constructor creates an empty Righe, so a section with no rows gives an
 * empty list instead of null.
 */
using System.Collections.Generic;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public class SezionePatrimonialeDS
    {
        public SezionePatrimonialeDS()
        {
            Righe = new List<RigaPatrimonialeDS>();
        }

        public int Ordinamento { get; set; }
        public string Descrizione { get; set; }
        public decimal SaldoIniziale { get; set; }
        public decimal Entrate { get; set; }
        public decimal Uscite { get; set; }
        public decimal SaldoFinale { get; set; }
        public bool IsRiserva { get; set; }
        public bool IsMovimentato { get; set; }
        public List<RigaPatrimonialeDS> Righe { get; set; }
    }

    /// <summary>
    /// One detail line of a section, with Avere and Dare amounts and flags that drive highlighting,
    /// indenting and totals.
    /// </summary>
    public class RigaPatrimonialeDS
    {
        public int Ordinamento { get; set; }
        public string Descrizione { get; set; }
        public decimal Avere { get; set; }
        public decimal Dare { get; set; }
        public bool Evidenzia { get; set; }
        public bool Indenta { get; set; }
        public bool Totale { get; set; }
        public bool GestioneCorrente { get; set; }
        public string Descrizione2 { get; set; }

        public bool GestioneStraordinaria { get; set; }

        public bool IsSaldo { get; set; }
    }
}
