/*
 * Holds one report row as settable properties, pairing a description, amount, highlight flag and
 * indent flag for each of two sides, with no logic of its own.
 */
namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public class RigaPatrimonialeDSTable
    {
        public int? Ordinamento { get; set; }
        public string DescrizioneDare { get; set; }
        public string DescrizioneAvere { get; set; }
        public decimal? Avere { get; set; }
        public decimal? Dare { get; set; }
        public bool? EvidenziaDare { get; set; }
        public bool? EvidenziaAvere { get; set; }
        public bool? IndentaDare { get; set; }
        public bool? IndentaAvere { get; set; }
        public bool? Totale { get; set; }
        /// <summary>
        /// Unlike the nullable flags, which start as null, this flag is false when never set.
        /// </summary>
        public bool GestioneCorrente { get; set; }
        public string Gestione { get; set; }
        public string FondoRisorsa { get; set; }
    }
}
