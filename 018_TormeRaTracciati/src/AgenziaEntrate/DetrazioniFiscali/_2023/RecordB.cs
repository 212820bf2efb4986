/*
 * Defines for FileHelpers the fixed-width layout of a B record. Columns follow declaration order
 * and take their widths from the attributes, so the widths add up to 1898 characters, and
 * ExactLength makes FileHelpers reject a line of any other length on reading. Defaults supply the
 * constant parts, such as the type letter and the year 2022, while callers fill in the subject,
 * administrator and condominium data before writing.
 */
using FileHelpers;

using TormeRa.Tracciati.Converters;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2023 {
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordB {
        [FieldFixedLength(1)]
        public readonly string TipoRecord = "B";
        /// <summary>
        /// Right alignment with spaces pushes the protocol to the end of its 17 columns, so a
        /// 10-character value gets 7 leading spaces.
        /// </summary>
        [FieldFixedLength(17)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string ProtocolloTelematico = "";
        [FieldFixedLength(6)]
        public readonly string FillerDa20a25 = "";
        [FieldFixedLength(4)]
        public int AnnoRiferimento = 2022;
        [FieldFixedLength(1)]
        public int TipologiaComunicazione;
        [FieldFixedLength(1)]
        public string TipologiaSoggetto = "";
        [FieldFixedLength(16)]
        public string CodiceFiscaleSoggetto = "";
        [FieldFixedLength(24)]
        public string AmministratorePFCognome = "";
        [FieldFixedLength(20)]
        public string AmministratorePFNome = "";
        [FieldFixedLength(1)]
        public string AmministratorePFSesso = "";
        /// <summary>
        /// The ddMMyyyy pattern gives two, two and four digits, which fills exactly these eight
        /// columns.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        [FieldConverter(typeof(DateTimeOptionalConverter), "ddMMyyyy", "")]
        public DateTime? AmministratorePFDataNascita;
        [FieldFixedLength(40)]
        public string AmministratorePFComuneNascita = "";
        [FieldFixedLength(2)]
        public string AmministratorePFProvinciaNascita = "";
        [FieldFixedLength(60)]
        public string AmministratorePGDenominazione = "";
        [FieldFixedLength(40)]
        public string AmministratorePGComuneDomicilioFiscale = "";
        [FieldFixedLength(2)]
        public string AmministratorePGProvinciaDomicilioFiscale = "";
        [FieldFixedLength(1)]
        public string FlagCondominioMinimo = "0";
        /// <summary>
        /// Zero-padded on the left, so 7 is written as 007, and values must fit in three digits.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoCondominioMinimo;
        [FieldFixedLength(11)]
        public string CodiceFiscaleCondominio = "";
        [FieldFixedLength(4)]
        public string CodiceCatastaleCondominio = "";
        /// <summary>
        /// Blank padding that runs from column 263 to 1897, which leaves column 1898 for the
        /// terminator alone.
        /// </summary>
        [FieldFixedLength(1635)]
        public readonly string FillerDa263a1897 = "";
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]     // “A” = ASCII, “E” = EBCDIC
        public readonly string Terminatore = "A";   
    }
}
