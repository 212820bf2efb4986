/*
 * Defines the A-type FileHelpers fixed-length record for the _2023 namespace. Fields are written
 * in declaration order and their widths add up to 1898 characters, which ExactLength requires of
 * every line read back.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2023
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordA
    {
        /// <summary>
        /// Readonly fields carry fixed values such as the type letter and fillers. The non-readonly
        /// public fields are the ones callers may change.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "A";

        [FieldFixedLength(14)] public readonly string FillerDa2a15 = "";

        [FieldFixedLength(5)] public readonly string CodiceIdentificativoFornitura = "SAC22";

        [FieldFixedLength(2)] public string TipoFornitore = "10";

        [FieldFixedLength(16)] public string CodiceFiscaleFornitore = "";

        [FieldFixedLength(16)] public string CodiceFiscaleSoggettoObbligato = "";

        [FieldFixedLength(97)] public readonly string FillerDa55a151 = "";

        [FieldFixedLength(16)] public string CodiceFiscaleIntermediarioTrasmissione = "";

        [FieldFixedLength(1)] public string ImpegnoFornituraTelematica = "";

        [FieldFixedLength(100)] public string IndirizzoEmail = "";

        [FieldFixedLength(1429)] public readonly string FillerDa269a1697 = "";

        [FieldFixedLength(200)] public readonly string SpazioServizioTelematico = "";

        /// <summary>
        /// With a one-character value in a one-character field, the alignment setting leaves the
        /// output unchanged.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public readonly string
            Terminatore = "A";
    }
}
