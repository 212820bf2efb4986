/*
 * Record type 40, subtype 10 as a 120-character FileHelpers fixed-length line: identifiers,
 * 15-digit debit and credit totals, a one-character sign, a 15-digit balance and 63 characters of
 * empty padding, in that declared order.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4010
    {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;

        /// <summary>
        /// Seven digits, left-padded with zeros, so 1 is written as 0000001.
        /// </summary>
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoDelega;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string SubtipoRecord;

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

        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        [FieldFixedLength(62)]
        public readonly string Filler59To120 = "";

        /// <summary>
        /// Each new instance carries "40" in columns 1-2 and "10" in columns 10-11.
        /// </summary>
        public CHARecord4010()
        {
            TipoRecord = "40";
            SubtipoRecord = "10";
        }
    }
}
