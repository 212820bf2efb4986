/*
 * Defines record type 40, subtype 04 as a 120-character FileHelpers fixed-length line with the
 * same field widths and order as subtype 02: identifiers, 15-digit debit and credit totals, a
 * sign, a 15-digit balance and 63 characters of padding.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4004
    {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoDelega;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string SubtipoRecord;

        /// <summary>
        /// Converted by TwoDecimalConverter, then padded with leading zeros to 15 characters.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal TotaleImportoADebitoVersato;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal TotaleImportoACreditoCompensato;

        [FieldFixedLength(1)]
        public string SegnoSezione;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal SaldoSezione;

        [FieldFixedLength(62)]
        public string Filler2;

        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        /// <summary>
        /// Only the two identifiers are preset here; amounts start at zero and strings without an
        /// initializer start at null.
        /// </summary>
        public CHARecord4004()
        {
            TipoRecord = "40";
            SubtipoRecord = "04";
        }
    }
}
