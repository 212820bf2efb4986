/*
 * Defines the fixed-length detail record, type 40 subtype 11, for one row of the other-entities
 * section of an F24 delegation, laid out for the FileHelpers engine. Fields go into the line in
 * declaration order with the widths given. Numeric and code fields are right-aligned with '0'
 * padding and text fields left-aligned with spaces. Two filler fields complete the line.
 */
using FileHelpers;
using TormeRa.Tracciati.Converters;

namespace TormeRa.Tracciati.F24
{
    /// <summary>
    /// The widths add up to 120 characters: 2+7+2+2+4+5+4+9+6+6+15+15+1+42.
    /// </summary>
    [FixedLengthRecordAttribute(FixedMode.ExactLength)]
    public sealed class Record4011
    {
        [FieldFixedLengthAttribute(2)]
        public readonly string TipoRecord;

        [FieldFixedLengthAttribute(7)]
        [FieldAlignAttribute(AlignMode.Right, '0')]
        public int ProgressivoDelega;

        [FieldFixedLengthAttribute(2)]
        [FieldAlignAttribute(AlignMode.Left, ' ')]
        public readonly string SubtipoRecord;

        /// <summary>
        /// Two digits hold counters from 1 to 99. Delega numbers rows from 1 within each section.
        /// </summary>
        [FieldFixedLengthAttribute(2)]
        [FieldAlignAttribute(AlignMode.Right, '0')]
        public int ProgressivoTributo;

        [FieldFixedLengthAttribute(4)]
        [FieldAlignAttribute(AlignMode.Left, ' ')]
        public string CodiceEnte;

        [FieldFixedLengthAttribute(5)]
        [FieldAlignAttribute(AlignMode.Left, ' ')]
        public string CodiceSede;

        [FieldFixedLengthAttribute(4)]
        [FieldAlignAttribute(AlignMode.Left, ' ')]
        public string Causale;

        /// <summary>
        /// Kept as a string but zero-padded on the left like a number.
        /// </summary>
        [FieldFixedLengthAttribute(9)]
        [FieldAlignAttribute(AlignMode.Right, '0')]
        public string CodicePosizione;

        [FieldFixedLengthAttribute(6)]
        [FieldAlignAttribute(AlignMode.Right, '0')]
        public string PeriodoRiferimentoInizio;

        [FieldFixedLengthAttribute(6)]
        [FieldAlignAttribute(AlignMode.Right, '0')]
        public string PeriodoRiferimentoFine;

        [FieldFixedLengthAttribute(15)]
        [FieldAlignAttribute(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalConverter))]
        public decimal ImportoADebitoVersato;

        [FieldFixedLengthAttribute(15)]
        [FieldAlignAttribute(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalConverter))]
        public decimal ImportoACreditoCompensato;

        /// <summary>
        /// The fillers carry no data. They occupy position 78 and positions 79 to 120.
        /// </summary>
        [FieldFixedLengthAttribute(1)]
        public readonly string Filler1 = "";

        [FieldFixedLengthAttribute(42)]
        public readonly string Filler79To120 = "";

        /// <summary>
        /// Type and subtype are readonly and set only here, so every instance carries "40" and
        /// "11".
        /// </summary>
        public Record4011()
        {
            this.TipoRecord = "40";
            this.SubtipoRecord = "11";
        }
    }
}
