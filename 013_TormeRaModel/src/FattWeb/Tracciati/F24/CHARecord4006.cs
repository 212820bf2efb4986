/*
 * Record type 40, subtype 06 as a 120-character FileHelpers fixed-length line: identifiers, debit
 * and credit totals, a sign and a balance as in subtype 02, but with the trailing 63 characters of
 * padding split into widths 60, 1 and 2.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4006
    {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;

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

        /// <summary>
        /// These sixty characters plus Filler1 and Filler13To14 (1 and 2) keep the line at 120;
        /// changing any width shifts every later column.
        /// </summary>
        [FieldFixedLength(60)]
        public string Filler2;

        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        [FieldFixedLength(2)]
        public readonly string Filler13To14 = "";

        public CHARecord4006()
        {
            TipoRecord = "40";
            SubtipoRecord = "06";
        }
    }
}
