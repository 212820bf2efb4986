/*
 * Record type 40, subtype 12 as a 120-character FileHelpers line: identifiers, a four-character
 * code, debit and credit totals, a sign and a balance, then 59 characters of empty padding.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4012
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
        /// Left-aligned and space-padded to four columns; because of it the following totals sit
        /// four columns further right than in subtype 02, starting at column 16 instead of 12.
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceEnte;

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

        [FieldFixedLength(58)]
        public readonly string Filler63To120 = "";

        /// <summary>
        /// Sets the two readonly identifiers; all other data fields keep their defaults until
        /// assigned.
        /// </summary>
        public CHARecord4012()
        {
            TipoRecord = "40";
            SubtipoRecord = "12";
        }
    }
}
