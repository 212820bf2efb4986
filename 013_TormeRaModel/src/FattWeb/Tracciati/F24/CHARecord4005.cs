/*
 * Lays out record type 40, subtype 05 as a 120-character FileHelpers line: identifiers, several
 * code and reference fields, debit and credit amounts, then padding. Fields are written and read
 * in declared order, so the widths add up as 2+7+2+2+2+4+8+15+15+1+62.
 */
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord4005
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
        /// Stored as text but zero-filled on the left, so a value of 5 is written as 05.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodiceRegione;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoTributo;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceTributo;

        /// <summary>
        /// Eight columns, zero-padded on the left when the value is shorter.
        /// </summary>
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
        
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        [FieldFixedLength(62)]
        public readonly string Filler59To120 = "";

        public CHARecord4005()
        {
            TipoRecord = "40";
            SubtipoRecord = "05";
        }
    }
}
