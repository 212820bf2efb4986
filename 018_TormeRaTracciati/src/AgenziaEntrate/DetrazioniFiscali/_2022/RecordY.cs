/*
 * Defines the Y record, made of the type letter, a nine-character count of C records, filler and
 * the terminator, for 1898 characters in all.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2022
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordY
    {
        [FieldFixedLength(1)]
        public readonly string TipoRecord = "Y";

        [FieldFixedLength(9)]
        public int NumeroRecordC;       

        [FieldFixedLength(1887)]
        public readonly string FillerDa11a1897 = "";

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Terminatore = "A";
    }
}
