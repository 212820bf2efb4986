using System;
using FileHelpers;

namespace TormeRa.Tracciati.F24
{
    /// <summary>
    /// Header record "F4" of a CBI F24 flow, laid out like the transfer header (PC):
    /// 2+5+5+6+20+6+76 = 120 characters. The delegations read the receiving bank (Ricevente).
    /// </summary>
    [FixedLengthRecord]
    public sealed class RecordF4
    {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(5)]
        public string Mittente;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(5)]
        public string Ricevente;
        [FieldConverter(ConverterKind.Date, "ddMMyy"), FieldFixedLength(6)]
        public DateTime DataCreazione;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(20)]
        public string NomeSupporto = "";
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(6)]
        public string CampoADisposizione = "";
        [FieldFixedLength(76)]
        public readonly string Filler45To120 = "";

        public RecordF4()
        {
            TipoRecord = "F4";
        }
    }
}
