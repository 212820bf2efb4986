/*
 * Describes record type 40, subtype 11 as a 120-character FileHelpers line whose fields are read
 * and written in declared order: identifiers, a two-digit counter, three left-aligned space-padded
 * codes, a nine-character zero-filled field, start and end periods, debit and credit amounts, and
 * 43 characters of empty padding.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4011
    {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoDelega;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string SubtipoRecord;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoTributo;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceEnte;

        /// <summary>
        /// Left-aligned and space-padded, so a three-character value fills the first three of the
        /// five columns and is followed by two blanks.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceSede;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Causale;

        /// <summary>
        /// Text zero-filled on the left to nine characters, so 12345 is written as 000012345.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodicePosizione;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PeriodoRiferimentoInizio;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PeriodoRiferimentoFine;

        /// <summary>
        /// The 47 characters before it put this amount in columns 48 to 62 and the credit amount in
        /// 63 to 77.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoADebitoVersato;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoACreditoCompensato;

        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        [FieldFixedLength(42)]
        public readonly string Filler79To120 = "";

        public CHARecord4011()
        {
            TipoRecord = "40";
            SubtipoRecord = "11";
        }
    }
}
