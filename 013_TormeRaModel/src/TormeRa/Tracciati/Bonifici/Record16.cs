/*
 * Maps one fixed-width 120-character bank transfer line to fields through FileHelpers attributes;
 * with ExactLength, a line of any other length is rejected when read.
 */
using FileHelpers;

namespace TormeRa.Tracciati.Bonifici
{
    /// <summary>
    /// Ordering account coordinates, the twin of Record17 (beneficiary) with the same six account
    /// fields as LogRecord16. The widths total 120: 2+7+2+2+1+5+5+12+1+83.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class Record16
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        /// <summary>
        /// Zero-padded on the left, so 42 is written as 0000042.
        /// </summary>
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodicePaese;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, '0')]
        public string CheckDigit;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Cin;

        /// <summary>
        /// Bank codes are padded with leading zeros, so "1234" becomes "01234".
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Abi;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Cab;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContoCorrente;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        /// <summary>
        /// Empty fillers are written as spaces to reach the full width.
        /// </summary>
        [FieldFixedLength(83)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler38To120 = "";

        public Record16()
        {
            // The record type is fixed here, since the field is readonly and every instance
            // carries "16".
            TipoRecord = "16";
        }
    }
}
