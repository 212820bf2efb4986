namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2022
{
    using FileHelpers;
    /// <summary>
    /// The fields total 1898 characters. Changing one width without adjusting a filler shifts every
    /// later position.
    /// </summary>
    [FixedLengthRecord]
    public class RecordA
    {
        /// <summary>
        /// DA 001A 001
        /// Valore fisso = A
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "A";
        /// <summary>
        /// DA 002 A 015
        /// </summary>
        [FieldFixedLength(14)] public readonly string FillerDa2a15 = "";
        /// <summary>
        /// DA 016 A 020 
        /// Valore fisso = SAC00
        /// </summary>
        [FieldFixedLength(5)] public readonly string CodiceIdentificativoFornitura = "SAC00";
        /// <summary>
        /// DA 021 A 022 
        /// Valore fisso = "10" Amministratore Condominiale
        /// </summary>
        [FieldFixedLength(2)] public string TipoFornitore = "10";
        /// <summary>
        /// DA 023 A 038
        /// Obbligatorio
        /// </summary>
        [FieldFixedLength(16)] public string CodiceFiscaleFornitore = "";//obbligatorio
        /// <summary>
        /// DA 039 A 054
        /// Non presente
        /// </summary>
        [FieldFixedLength(16)] public string CodiceFiscaleSoggettoObbligato = "";
        /// <summary>
        /// DA 055 A 151
        /// </summary>
        [FieldFixedLength(97)] public readonly string FillerDa55a151 = "";
        /// <summary>
        /// DA 152 A 167
        /// Non presente
        /// </summary>
        [FieldFixedLength(16)] public string CodiceFiscaleIntermediarioTrasmissione = "";
        /// <summary>
        /// DA 168 A 168
        /// Non presente
        /// </summary>
        [FieldFixedLength(1)] public string ImpegnoFornituraTelematica = "";
        /// <summary>
        /// DA 169 A 268
        /// Non presente
        /// </summary>
        [FieldFixedLength(100)] public string IndirizzoEmail = "";
        /// <summary>
        /// DA 269 A 1697
        /// </summary>
        [FieldFixedLength(1429)] public readonly string FillerDa269a1697 = "";
        /// <summary>
        /// DA 1698 A 1897
        /// </summary>
        [FieldFixedLength(200)] public readonly string SpazioServizioTelematico = "";
        /// <summary>
        /// DA 1898 A 1898
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left)] public readonly string Terminatore = "A";
    }
}
