using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2023 {
    /// <summary>
    /// Closing record carrying the number of C records. All 1898 characters are laid out in
    /// declaration order.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordY {
        /// <summary>
        /// Declared first, so the count fills positions 1–9 and the record type letter sits at
        /// position 10.
        /// </summary>
        [FieldFixedLength(9)]
        public int NumeroRecordC;
        [FieldFixedLength(1)]
        public readonly string TipoRecord = "Y";
        [FieldFixedLength(1887)]
        public readonly string FillerDa11a1897 = "";
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]     // “A” = ASCII, “E” = EBCDIC
        public readonly string Terminatore = "A";
    }
}
