/*
 * Maps record type 40, subtype 09 to a 120-character FileHelpers line in declared field order:
 * identifiers, a two-digit counter, three code fields zero-filled on the left, a one-character
 * space-padded field, a six-character reference, debit and credit amounts, then three empty
 * fillers of 1, 4 and 50 characters.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4009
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
        public int ProgressivoContributo;

        /// <summary>
        /// The widths are set per subtype: here this field is five characters, zero-filled on the
        /// left, so 123 is written as 00123.
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodiceSede;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroPosizioneAssicurativa;

        /// <summary>
        /// Two characters, zero-filled: 7 is written as 07.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodiceControllo;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Causale;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroRiferimento;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoADebitoVersato;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoACreditoCompensato;

        /// <summary>
        /// Filler1, Filler31To34 and Filler71To120 add 55 characters to the 65 of data, for 120 in
        /// all.
        /// </summary>
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        [FieldFixedLength(4)]
        public readonly string Filler31To34 = "";

        [FieldFixedLength(50)]
        public readonly string Filler71To120 = "";

        public CHARecord4009()
        {
            TipoRecord = "40";
            SubtipoRecord = "09";
        }
    }
}
