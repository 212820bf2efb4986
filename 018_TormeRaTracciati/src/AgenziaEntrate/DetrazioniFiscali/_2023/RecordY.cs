/*
 * Lays out a Y record of 1898 characters: after the type letter it holds a count of C records in
 * nine columns, then blank filler and the terminator.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2023 {
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordY {
        [FieldFixedLength(1)]
        public readonly string TipoRecord = "Y";
        [FieldFixedLength(9)]
        public int NumeroRecordC;
        [FieldFixedLength(1887)]
        public readonly string FillerDa11a1897 = "";
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]     // “A” = ASCII, “E” = EBCDIC
        public readonly string Terminatore = "A";
    }
}
