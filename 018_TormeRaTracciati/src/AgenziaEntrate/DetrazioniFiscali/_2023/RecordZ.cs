/*
 * Lays out a Z record of 1898 characters: the type letter, 1896 blank filler columns and the
 * terminator, all of them readonly, so callers set nothing.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2023 {
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordZ {
        [FieldFixedLength(1)]
        public readonly string TipoRecord = "Z";
        [FieldFixedLength(1896)]
        public readonly string FillerDa2a1897 = "";
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]     // “A” = ASCII, “E” = EBCDIC
        public readonly string Terminatore = "A";
    }
}
