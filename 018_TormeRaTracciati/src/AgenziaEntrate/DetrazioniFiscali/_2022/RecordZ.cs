/*
 * Defines the Z record, made of the type letter, 1896 characters of filler and the terminator, the
 * same 1898-character length as the other records.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2022
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordZ
    {
        [FieldFixedLength(1)]
        public readonly string TipoRecord = "Z";

        [FieldFixedLength(1896)]
        public readonly string FillerDa2a1897 = "";

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public readonly string Terminatore = "A";
    }
}
