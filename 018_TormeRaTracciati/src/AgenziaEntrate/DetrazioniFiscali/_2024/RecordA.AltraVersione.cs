/*
 * Defines the A-type fixed-length record for the _2024 namespace. It has thirteen fields in column
 * order totalling 1898 characters, opens with the type letter and closes with the terminator, and
 * ExactLength requires that width on read.
 */
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordA
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "A";

        [FieldFixedLength(14)] public readonly string FillerDa2a15 = "";

        /// <summary>
        /// Readonly, so every instance writes the same five-character supply identifier.
        /// </summary>
        [FieldFixedLength(5)] public readonly string CodiceIdentificativoFornitura = "SAC24";

        /// <summary>
        /// Defaults to "10"; callers may overwrite it with another two-character code.
        /// </summary>
        [FieldFixedLength(2)] public string TipoFornitore = "10";

        [FieldFixedLength(16)] public string CodiceFiscaleFornitore = "";

        [FieldFixedLength(16)] public string CodiceFiscaleSoggettoObbligato = "";

        [FieldFixedLength(97)] public readonly string FillerDa55a151 = "";

        [FieldFixedLength(16)] public string CodiceFiscaleIntermediarioTrasmissione = "";

        [FieldFixedLength(1)] public string ImpegnoFornituraTelematica = "";

        [FieldFixedLength(100)] public string IndirizzoEmail = "";

        [FieldFixedLength(1429)] public readonly string FillerDa269a1697 = "";

        [FieldFixedLength(200)] public readonly string SpazioServizioTelematico = "";

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, ' ')] public readonly string Terminatore = "A";
    }
}
