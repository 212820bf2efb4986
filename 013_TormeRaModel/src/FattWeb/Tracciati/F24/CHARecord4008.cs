/*
 * Defines record type 40, subtype 08 for FileHelpers as a fixed 120-character line: identifiers,
 * debit and credit totals, a sign and a balance, followed by three readonly fillers of 1, 4 and 58
 * characters.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4008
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

        /// <summary>
        /// One character with no alignment attribute; the constructor does not set it, so it starts
        /// as null.
        /// </summary>
        [FieldFixedLength(1)]
        public string SegnoSezione;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal SaldoSezione;

        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        [FieldFixedLength(4)]
        public readonly string Filler13To14 = "";

        /// <summary>
        /// The three fillers are empty strings, so the engine pads the last 63 columns.
        /// </summary>
        [FieldFixedLength(58)]
        public readonly string Filler63To120 = "";

        public CHARecord4008()
        {
            TipoRecord = "40";
            SubtipoRecord = "08";
        }
    }
}
