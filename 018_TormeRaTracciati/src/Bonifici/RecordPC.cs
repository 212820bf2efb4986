/*
 * Maps the 120-character fixed-width line of type "PC" to and from FileHelpers, with each field
 * placed in declaration order. The line carries sender and receiver codes, a creation date, a
 * medium name and a free field. The currency code is fixed to "E" both by its initializer and in
 * the constructor. The remaining readonly fields are empty and are written as blanks.
 */
using System;
using FileHelpers;
using TormeRa.Model;
using TormeRa.Common;

namespace TormeRa.Tracciati.Bonifici
{
    [FixedLengthRecord()]
    public class RecordPC
    {
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string TipoRecord;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Mittente;

        /// <summary>
        /// Although this field is a string, it is right-aligned with zeros, so "123" is written as
        /// "00123".
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Ricevente;

        /// <summary>
        /// Written as day, month and two-digit year, which fills its six columns exactly.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, '0')]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataCreazione;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeSupporto;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CampoADisposizione;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler1 = "";

        /// <summary>
        /// Keeps columns 46 to 104 blank.
        /// </summary>
        [FieldFixedLength(59)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler46To104 = "";

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string QualificatoreFlusso = "";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler112 = "";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string FlagPriorita = "";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string CodiceDivisa = "E";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler115 = "";

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string Filler116To120 = "";

        public RecordPC()
        {
            TipoRecord = "PC";
            CodiceDivisa = "E";
        }
    }
}
