/*
 * Maps record type 50, subtype 01 as a fixed 120-character FileHelpers line, read and written in
 * declared field order. It holds the identifiers, zero-filled bank and account fields, a
 * one-character field, a 15-digit amount, flags, a 16-character code, an eight-digit date, a
 * second 15-digit amount, country and check fields, and four empty fillers. The constructor sets
 * TipoCodiceIndividuale to "3" along with the type and subtype.
 */
using System;
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Model.FattWeb.Tracciati.F24
{
    [FixedLengthRecord]
    public sealed class CHARecord5001
    {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoDelega;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string SubtipoRecord;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string BancaPassiva;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SportelloBancaPassiva;

        /// <summary>
        /// Twelve characters, zero-filled on the left when shorter.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContoAddebito;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Cin;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal SaldoFinaleDelega;

        [FieldFixedLength(1)]
        public string FlagFirmatario;

        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodiceFiscale;

        [FieldFixedLength(1)]
        public string TitolarePagamento;

        /// <summary>
        /// Written and parsed with the yyyyMMdd pattern, which gives year, month and day as exactly
        /// eight digits with no separators.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataPagamento;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal TotaleImportiACreditoCompensati;

        /// <summary>
        /// Readonly and set to "3" by the constructor.
        /// </summary>
        [FieldFixedLength(1)]
        public readonly string TipoCodiceIndividuale;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodicePaese;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CheckDigit;

        /// <summary>
        /// The fillers add 1+2+2+20 = 25 characters to the 95 of data, for 120 in all.
        /// </summary>
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";

        [FieldFixedLength(2)]
        public readonly string Filler52To53 = "";

        [FieldFixedLength(2)]
        public readonly string Filler94To95 = "";

        [FieldFixedLength(20)]
        public readonly string Filler101To120 = "";

        public CHARecord5001()
        {
            TipoRecord = "50";
            SubtipoRecord = "01";
            TipoCodiceIndividuale = "3";
        }
    }
}
