namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2022
{
    using System;
    using TormeRa.Tracciati.Converters;
    using FileHelpers;

    /// <summary>
    /// The fields total 1898 characters, the same length as record A. A width change must be
    /// balanced by a filler change.
    /// </summary>
    [FixedLengthRecord]
    public class RecordB
    {
        /// <summary>
        /// DA 001A 001
        /// Valore fisso = B
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "B";
        /// <summary>
        /// DA 002 A 002
        /// </summary>
        [FieldFixedLength(1)] public int TipologiaComunicazione;
        /// <summary>
        /// DA 003 A 019
        /// </summary>
        [FieldFixedLength(17)][FieldAlign(AlignMode.Right, ' ')] public string ProtocolloTelematico = "";
        /// <summary>
        /// DA 020 A 025
        /// </summary>
        [FieldFixedLength(6)] public readonly string FillerDa20a25 = "";
        /// <summary>
        /// DA 026 A 029
        /// </summary>
        [FieldFixedLength(4)] public int AnnoRiferimento = 2021;
        /// <summary>
        /// DA 030 A 030
        /// </summary>
        [FieldFixedLength(1)] public string TipologiaSoggetto = "";
        /// <summary>
        /// DA 031 A 046
        /// </summary>
        [FieldFixedLength(16)] public string CodiceFiscaleSoggetto = "";
        /// <summary>
        /// DA 047 A 070
        /// </summary>
        [FieldFixedLength(24)] public string AmministratorePFCognome = "";
        /// <summary>
        /// DA 071 A 090
        /// </summary>
        [FieldFixedLength(20)] public string AmministratorePFNome = "";
        /// <summary>
        /// DA 091 A 091
        /// </summary>
        [FieldFixedLength(1)] public string AmministratorePFSesso = "";
        /// <summary>
        /// DA 092 A 099
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Left, ' ')][FieldConverter(typeof(DateTimeOptionalConverter), "ddMMyyyy", "")] public DateTime? AmministratorePFDataNascita;
        /// <summary>
        /// DA 100 A 139
        /// </summary>
        [FieldFixedLength(40)] public string AmministratorePFComuneNascita = "";
        /// <summary>
        /// DA 140 A 141
        /// </summary>
        [FieldFixedLength(2)] public string AmministratorePFProvinciaNascita = "";
        /// <summary>
        /// DA 142 A 201
        /// </summary>
        [FieldFixedLength(60)] public string AmministratorePGDenominazione = "";
        /// <summary>
        /// DA 202 A 241
        /// </summary>
        [FieldFixedLength(40)] public string AmministratorePGComuneDomicilioFiscale = "";
        /// <summary>
        /// DA 242 A 243
        /// </summary>
        [FieldFixedLength(2)] public string AmministratorePGProvinciaDomicilioFiscale = "";
        /// <summary>
        /// DA 244 A 244
        /// </summary>
        [FieldFixedLength(1)] public string FlagCondominioMinimo = "0";
        /// <summary>
        /// DA 245 A 255
        /// </summary>
        [FieldFixedLength(11)] public string CodiceFiscaleCondominio = "";
        /// <summary>
        /// DA 256 A 259
        /// </summary>
        [FieldFixedLength(4)] public string CodiceCatastaleCondominio = "";
        /// <summary>
        /// DA 260 A 262
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int ProgressivoCondominioMinimo;
        /// <summary>
        /// DA 263 A 1897
        /// </summary>
        [FieldFixedLength(1635)] public readonly string FillerDa263a1897 = "";
        /// <summary>
        /// DA 1898 A 1898
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public readonly string Terminatore = "A";
    }
}
