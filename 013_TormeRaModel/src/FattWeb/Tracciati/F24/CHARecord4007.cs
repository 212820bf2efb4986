/*
 * Models record type 40, subtype 07 as a 120-character FileHelpers line, read and written in
 * declared order. After the identifiers come code and reference fields, debit and credit amounts,
 * a three-digit count, a further 15-digit amount, four one-character flags and 38 characters of
 * padding. The flags default to "0", so a new instance writes zeros in those columns unless they
 * are set.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4007
    {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoDelega;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string SubtipoRecord;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodiceEnte;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoTributo;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceTributo;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string RiferimentiTributo;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoADebitoVersato;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ImportoACreditoCompensato;

        /// <summary>
        /// Three digits with leading zeros: 7 is written as 007.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroFabbricati;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal DetrazioneIci;

        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        /// <summary>
        /// Left-aligned and padded with '0', so even an empty string is written as 0 rather than a
        /// blank.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, '0')]
        public string Ravvedimento = "0";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, '0')]
        public string ImmobiliVariati = "0";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, '0')]
        public string Acconto = "0";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, '0')]
        public string Saldo = "0";

        /// <summary>
        /// With Filler1 at column 78 and the flags at 79 to 82, this filler covers columns 83 to
        /// 120.
        /// </summary>
        [FieldFixedLength(38)]
        public readonly string Filler83To120 = "";

        public CHARecord4007()
        {
            TipoRecord = "40";
            SubtipoRecord = "07";
        }
    }
}
