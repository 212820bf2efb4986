/*
 * Maps a 120-character line of record type 40, subtype 03 for FileHelpers, laid out in declared
 * order: identifiers, a two-digit counter, space-padded codes, a start and end period, debit and
 * credit amounts and trailing padding.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4003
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
        /// Two digits, zero-filled on the left: 3 is written as 03.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoContributo;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceSede;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CausaleContributo;

        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string MatricolaInps;

        /// <summary>
        /// Held as text but right-aligned with zeros, so a shorter value such as 12 is written as
        /// 000012 and the six columns stay filled.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PeriodoRiferimentoInizio;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PeriodoRiferimentoFine;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoADebitoVersato;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoACreditoCompensato;

        /// <summary>
        /// Both fillers start empty, and the engine pads them to their widths of 1 and 39, which
        /// brings the line to 120 characters.
        /// </summary>
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        [FieldFixedLength(39)]
        public readonly string Filler82To120 = "";

        public CHARecord4003()
        {
            TipoRecord = "40";
            SubtipoRecord = "03";
        }
    }
}
