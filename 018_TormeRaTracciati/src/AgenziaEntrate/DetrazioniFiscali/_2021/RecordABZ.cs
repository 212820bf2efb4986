/*
 * Defines five fixed-length text record layouts for the FileHelpers library, told apart by the
 * letter in each first field (A, B, C, Y, Z). The types hold no logic: a FileHelpers fixed-length
 * engine writes or reads each instance's fields in declaration order, padding every value to its
 * declared width. Each layout sums to 1898 characters: 1897 of data followed by a one-character
 * terminator. Any field added, removed or resized must be balanced by the filler in the same
 * class, or the record length changes.
 */
using FileHelpers;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2021
{
    /// <summary>
    /// Widths sum to 1897 data characters, e.g. 1+14+5+2+16+16+97+16+1+100 = 268, then 1429 of
    /// filler reaches 1697 and the 200-character service area reaches 1897.
    /// </summary>
    [FixedLengthRecord()]
    public class RecordA
    {
        /// <summary>
        /// Readonly fields hold values fixed for every record of this kind, so callers only fill
        /// the non-readonly fields.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "A";
        [FieldFixedLength(14)] public readonly string FillerDa2a15 = "";
        // *** identificativo della fornitura
        [FieldFixedLength(5)] public readonly string CodiceIdentificativoFornitura = "CND00";
        [FieldFixedLength(2)] public string TipoFornitore = "10";
        // *** dati del soggetto che trasmette
        [FieldFixedLength(16)] public string CodiceFiscaleFornitore = "";
        [FieldFixedLength(16)] public string CodiceFiscaleSoggettoObbligato = "";
        [FieldFixedLength(97)] public readonly string FillerDa55a151 = "";
        [FieldFixedLength(16)] public string CodiceFiscaleIntermediarioTrasmissione = "";
        [FieldFixedLength(1)] public string ImpegnoFornituraTelematica = "";
        [FieldFixedLength(100)] public string IndirizzoEmail = "";

        [FieldFixedLength(1429)] public readonly string FillerDa269a1697 = "";
        // *** spazio a disposizione dell'agenzia delle entrate
        [FieldFixedLength(200)] public readonly string SpazioServizioTelematico = "";

        /// <summary>
        /// The terminator sits at position 1898 in all five classes and is always written as "A".
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public readonly string Terminatore = "A";
    }
    [FixedLengthRecord()]
    public class RecordB
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "B";
        /// <summary>
        /// Right alignment puts the spaces before the protocol value, e.g. a 10-character protocol
        /// gets 7 leading spaces.
        /// </summary>
        [FieldFixedLength(17), FieldAlign(AlignMode.Right, ' ')] public string ProtocolloTelematico = "";
        [FieldFixedLength(6)] public readonly string FillerDa20a25 = "";

        /// <summary>
        /// Defaults to 2020 and must fit in 4 characters.
        /// </summary>
        [FieldFixedLength(4)] public int AnnoRiferimento = 2020;
        [FieldFixedLength(1)] public int TipologiaComunicazione = 0;
        /// <summary>
        /// The date goes through a custom converter given the format "ddMMyyyy" and an empty
        /// string. Left alignment with spaces fills any shorter output up to 8 characters.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' '), FieldConverter(typeof(Converters.DateTimeOptionalConverter), "ddMMyyyy", "")] public DateTime? AmministratorePFDataNascita = null;
        [FieldFixedLength(1)] public string TipologiaSoggetto = "";
        [FieldFixedLength(16)] public string CodiceFiscaleSoggetto = "";

        [FieldFixedLength(24)] public string AmministratorePFCognome = "";
        [FieldFixedLength(20)] public string AmministratorePFNome = "";
        [FieldFixedLength(1)] public string AmministratorePFSesso = "";
        [FieldFixedLength(40)] public string AmministratorePFComuneNascita = "";
        [FieldFixedLength(2)] public string AmministratorePFProvinciaNascita = "";

        [FieldFixedLength(60)] public string AmministratorePGDenominazione = "";
        [FieldFixedLength(40)] public string AmministratorePGComuneDomicilioFiscale = "";
        [FieldFixedLength(2)] public string AmministratorePGProvinciaDomicilioFiscale = "";

        [FieldFixedLength(1)] public string FlagCondominioMinimo = "0";
        /// <summary>
        /// Zero padding on the left gives fixed-width counters, e.g. 5 becomes "005".
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')] public int ProgressivoCondominioMinimo = 0;
        [FieldFixedLength(11)] public string CodiceFiscaleCondominio = "";
        [FieldFixedLength(4)] public string CodiceCatastaleCondominio = "";

        /// <summary>
        /// This filler brings the record to 1897 data characters after the 262 used by the fields
        /// above.
        /// </summary>
        [FieldFixedLength(1635)] public readonly string FillerDa263a1897 = "";

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public readonly string Terminatore = "A";
    }
    [FixedLengthRecord()]
    public class RecordC
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "C";
        /// <summary>
        /// Zero-padded to 3 characters, e.g. 12 becomes "012".
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')] public int ProgressivoIntervento = 1;
        /// <summary>
        /// A string field here, but still zero-padded on the left, e.g. "1" becomes "01".
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')] public string TipologiaIntervento = "";
        [FieldFixedLength(1)] public string Superbonus110 = "";
        [FieldFixedLength(1)] public int FlagIntervento18 = 0;
        [FieldFixedLength(1)] public int ProsecuzioneIntervento = 1;
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')] public int ProgressivoEdificio = 0;
        [FieldFixedLength(1)] public string FlagUnitaImmobiliare = "A";
        // *** abitazioni
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')] public int NumeroUnita = 1;
        [FieldFixedLength(1)] public int DatiCatastaliPresenti = 1;
        [FieldFixedLength(20)] public string NumeroDomandaAccatastamento = "";
        [FieldFixedLength(2)] public string CodiceProvinciaDomandaAccatastamento = "";
        /// <summary>
        /// Zero-padded string, e.g. "123" becomes "00123".
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')] public string CodiceUnita = "";
        [FieldFixedLength(1)] public string TipologiaImmobile = "";
        [FieldFixedLength(4)] public string SezioneUrbana = "";
        [FieldFixedLength(5)] public string Foglio = "";
        [FieldFixedLength(5)] public string NumeroParticella = "";
        [FieldFixedLength(4)] public string EstensioneParticella = "";
        [FieldFixedLength(4)] public string Subalterno = "";
        [FieldFixedLength(16)] public string SoggettoCf = "";
        [FieldFixedLength(1)] public string SoggettoTipologia = "";
        /// <summary>
        /// The amount is kept as text but padded like the int amounts below, e.g. "1500" becomes
        /// "000001500".
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public string ImportoSpesaSoggetto = "";

        /// <summary>
        /// Amounts are whole numbers in 9 zero-padded characters, so values above 999999999 do not
        /// fit the width.
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int ImportoSpeseUnita = 0;
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int ImportoComplessivoBonifico = 0;
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int ImportoComplessivoAltro = 0;
        [FieldFixedLength(1)] public string FlagPagamento = "";
        /// <summary>
        /// Unlike the birth date in RecordB, padding here is with '0' on the right. Shorter
        /// converter output therefore ends in zeros instead of spaces.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, '0'), FieldConverter(typeof(Converters.DateTimeOptionalConverter), "ddMMyyyy", "")] public DateTime? DataDomandaAccatastamento = null;
        [FieldFixedLength(1)] public string CreditoCeduto = "";
        [FieldFixedLength(1)] public int SituazioniParticolari = 0;
        
        /// <summary>
        /// The 131 characters above plus these 1766 make 1897. This filler is not readonly, unlike
        /// the fillers in the other classes.
        /// </summary>
        [FieldFixedLength(1766)] public string FillerDa132a1897 = "";

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public readonly string Terminatore = "A";
    }
     [FixedLengthRecord()]
    public class RecordY
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "Y";
        /// <summary>
        /// No alignment attribute is set, so the count takes the library's default padding, not the
        /// zero fill used by the counters in RecordC.
        /// </summary>
        [FieldFixedLength(9)] public int NumeroRecordC = 0;
        [FieldFixedLength(1887)] public readonly string FillerDa11a1897 = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public readonly string Terminatore = "A";
    }
    [FixedLengthRecord()]
    public class RecordZ
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "Z";
        /// <summary>
        /// Nothing but the type letter and terminator: 1 + 1896 + 1 = 1898 characters.
        /// </summary>
        [FieldFixedLength(1896)] public readonly string FillerDa2a1897 = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public readonly string Terminatore = "A";
    }
}
