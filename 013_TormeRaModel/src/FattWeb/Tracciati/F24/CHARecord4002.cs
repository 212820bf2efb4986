/*
 * Describes one fixed-width 120-character line of record type 40, subtype 02 for the FileHelpers
 * engine, which reads and writes its fields in the order declared: two identifiers, debit and
 * credit totals, a one-character sign and a balance, then padding.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4002
    {
        /// <summary>
        /// Set to "40" by the constructor; it is readonly, so no other C# code can reassign it.
        /// </summary>
        [FieldFixedLength(2)]
        public readonly string TipoRecord;

        /// <summary>
        /// Right-aligned and zero-filled to seven digits, so 42 is written as 0000042.
        /// </summary>
        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right,'0')]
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

        [FieldFixedLength(62)]
        public string Filler2;

        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        public CHARecord4002()
        {
            TipoRecord = "40";
            SubtipoRecord = "02";
        }
    }
}
