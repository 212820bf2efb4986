/*
 * Defines for FileHelpers the fixed-width layout of a C record, 1898 characters long with
 * ExactLength. Columns follow declaration order and take their widths from the attributes. The
 * record carries an intervention with its progressive number, one unit's cadastral or registration
 * data, a subject with a spending amount, and overall amounts. Numbers and codes marked with '0'
 * alignment get leading zeros, while the other fields are left-aligned and padded with spaces, so
 * an int such as FlagIntervento18 appears as a single digit.
 */
using FileHelpers;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2023 {
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordC {
        [FieldFixedLength(1)]
        public readonly string TipoRecord = "C";

        /// <summary>
        /// Zero-padded to three digits, so the default of 1 is written as 001.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoIntervento = 1;

        [FieldFixedLength(1)]
        public int FlagIntervento18;

        /// <summary>
        /// Although this is a string, it is right-aligned with '0', so a code such as "5" is
        /// written as "05".
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipologiaIntervento = "";

        [FieldFixedLength(1)]
        public string Superbonus110 = "";
        
        [FieldFixedLength(1)]
        public int ProsecuzioneIntervento = 1;

        [FieldFixedLength(1)]
        public string FlagUnitaImmobiliare = "A";

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroUnita = 1;

        [FieldFixedLength(1)]
        public int DatiCatastaliPresenti = 1;

        [FieldFixedLength(20)]
        public string NumeroDomandaAccatastamento = "";

        [FieldFixedLength(2)]
        public string CodiceProvinciaDomandaAccatastamento = "";

        /// <summary>
        /// Zero-padded on the left to five columns, so "123" becomes "00123".
        /// </summary>
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodiceUnita = "";

        [FieldFixedLength(1)]
        public string TipologiaImmobile = "";

        [FieldFixedLength(4)]
        public string SezioneUrbana = "";

        [FieldFixedLength(5)]
        public string Foglio = "";

        [FieldFixedLength(5)]
        public string NumeroParticella = "";

        [FieldFixedLength(4)]
        public string EstensioneParticella = "";

        [FieldFixedLength(4)]
        public string Subalterno = "";
        [FieldFixedLength(16)]
        public string SoggettoCf = "";
        [FieldFixedLength(1)]
        public string SoggettoTipologia = "";
        /// <summary>
        /// This string gets leading zeros up to nine columns, so "1500" is written as "000001500".
        /// </summary>
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ImportoSpesaSoggetto = "";
        [FieldFixedLength(1)]
        public string FlagPagamento = "";
        [FieldFixedLength(1)]
        public string CreditoCeduto = "";
        
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoEdificio;

        /// <summary>
        /// Written as nine zero-padded digits, so 1500 becomes 000001500, and amounts above
        /// 999999999 cannot fit.
        /// </summary>
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ImportoComplessivoBonifico;

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ImportoComplessivoAltro;

        /// <summary>
        /// Left alignment with '0' adds trailing zeros to any converter output shorter than eight
        /// characters, while a full ddMMyyyy value needs no padding.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, '0')]
        [FieldConverter(typeof(TormeRa.Tracciati.Converters.DateTimeOptionalConverter), "ddMMyyyy", "")]
        public DateTime? DataDomandaAccatastamento;

        [FieldFixedLength(1)]
        public int SituazioniParticolari;

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ImportoSpeseUnita;

        /// <summary>
        /// Covers columns 132 to 1897, so the terminator lands in column 1898 as it does in the
        /// other record types.
        /// </summary>
        [FieldFixedLength(1766)]
        public string FillerDa132a1897 = "";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]     // “A” = ASCII, “E” = EBCDIC
        public readonly string Terminatore = "A";
    }
}
