/*
 * FileHelpers layouts for a 1898-character fixed-width file. Each public field, in declaration
 * order, is one column with width and padding from its attributes, and FixedMode.ExactLength
 * requires every line to match that total exactly. RecordA heads the file with the supplier's tax
 * code and a free user area. RecordB carries the positional data of one communication, RecordC
 * carries non-positional key/value content and yields further records through NewRecord, and
 * RecordZ holds the counts of B and C lines. Columns are addressed only by their order, so adding
 * a field means shrinking the filler before Terminatore by the same width.
 */
using System;
using FileHelpers;
using TormeRa.Tracciati.Converters;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali.CIR_2023
{
    /// <summary>
    /// Header record, as in CIR_2021/2022: 1+14+5+2+16+483+4+4+100+1068+200+1 = 1898 characters.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordA
    {
        [FieldFixedLength(1)] public string TipoRecord = "A";
        [FieldFixedLength(14)] public readonly string Filler2to15 = "";
        /// <summary>
        /// The literal fills its 5 characters exactly, so no padding applies.
        /// </summary>
        [FieldFixedLength(5)] public readonly string CodiceFornitura = "CIR20";
        /// <summary>
        /// "10" already fills both digits; zero padding would only matter for a shorter value.
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')] public readonly string TipoFornitore = "10";
        /// <summary>
        /// Supplier tax code at positions 23–38 (after 1 + 14 + 5 + 2 = 22 characters),
        /// left-aligned and padded with spaces.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleFornitore = "";
        /// <summary>
        /// Blank positions 39–521.
        /// </summary>
        [FieldFixedLength(483), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler39to521 = "";
        /// <summary>
        /// Empty and left-aligned with '0' padding, so each of these two columns (522–525 and
        /// 526–529) is written as 0000, not as spaces.
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, '0')] public readonly string Filler522to525 = "";
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, '0')] public readonly string Filler526to529 = "";
        /// <summary>
        /// The only writable free area in the header: 100 characters at positions 530–629.
        /// </summary>
        [FieldFixedLength(100), FieldAlign(AlignMode.Left, ' ')] public string Utente530to629 = "";
        [FieldFixedLength(1068), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler630to1697 = "";
        /// <summary>
        /// 200 blank characters at 1698–1897, just before the terminator.
        /// </summary>
        [FieldFixedLength(200), FieldAlign(AlignMode.Left, ' ')] public readonly string Riservato = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public readonly string Terminatore = "A";
    }

    /// <summary>
    /// The subject record: the positional data of the communication (beneficiary, condominium,
    /// administrator, intervention, annulment/first-transmission protocol, attestations,
    /// intermediary), in declaration order; widths total 1898 with the terminator "A".
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordB
    {
        /// <summary>
        /// Constant columns of the subject record: type, blank user and filler areas, and the
        /// terminator never vary.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "B";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleDichiarante = "";
        /// <summary>
        /// Eight digits, zero-padded on the left: the default 1 is written as 00000001.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')] public int ProgressivoModulo = 1;
        /// <summary>
        /// The numbers in these names are 1-based positions: type at 1, tax code at 2–17,
        /// progressive at 18–25, then blanks at 26–28, 29–53 and 54–73, with the software
        /// identifier at 74–89.
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente26to28 = "";
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler29to53 = "";
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente54to73 = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string IdentificativoProduttoreSoftware = "";
        /// <summary>
        /// One zero-padded digit; the default 0 is written as "0", never as a blank.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')] public int TipoSoggetto;
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleSoggettoBeneficiario = "";
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')] public string TelefonoSoggettoBeneficiario = "";
        [FieldFixedLength(100), FieldAlign(AlignMode.Left, ' ')] public string EmailSoggettoBeneficiario = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string FirmaSoggettoBeneficiarioCB = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CFRappresentanteSoggettoBeneficiario = "";
        /// <summary>
        /// Two zero-padded digits: 1 is written as 01.
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')] public int CodiceCaricaRappresentanteSoggettoBeneficiario;
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')] public int CondominioMinimo;
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CFCondominio = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CFAmministratoreCondominoIncaricato = "";
        [FieldFixedLength(100), FieldAlign(AlignMode.Left, ' ')] public string EmailAmministratoreCondominoIncaricato = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string FirmaAmministratoreCondominoIncaricatoCB = "";
        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')] public string IdentificatoAnnullamentoSostituzioneComunicazione = "";
        /// <summary>
        /// Six zero-padded digits: 12 is written as 000012.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')] public int ProgressivoAnnullamentoSostituzioneComunicazione;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string FlagAnnullamento_CB = "";
        /// <summary>
        /// A string padded on the left with zeros: "5" becomes "05".
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')] public string TipologiaIntervento = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string SuperbonusIntervento_CB = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string SuperbonusIntervento_RestrizioniEdilizie_CB = "";
        /// <summary>
        /// The one-character column at position 400. The fields after it end at 602, which is why
        /// the filler starts at 603.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string EdiliziaLibera = "";
        /// <summary>
        /// A whole number zero-padded to 11 digits at positions 401–411: 25000 is written as
        /// 00000025000.
        /// </summary>
        [FieldFixedLength(11), FieldAlign(AlignMode.Right, '0')] public int ImportoComplessivoSpesaSostenuta;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string AnnoSostenimentoSpesa_DA = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int? InterventoPeriodo2020;
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')] public int InterventoStatoAvanzamentoLavori;
        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')] public string PrimaTrasmissioneIdentificativo = "";
        /// <summary>
        /// A string padded with spaces on the right, so "12" is written as "12" followed by four
        /// spaces, unlike the zero-padded int ProgressivoAnnullamentoSostituzioneComunicazione.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PrimaTrasmissioneProgressivo = "";
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string PrimoAnnoSostenimentoSpesa_DA = "";
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string UnitaImmobiliariCondominio = "";
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')] public string CodiceRicevuta_ENEA = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string PolizzaAssicurativa_ENEA_CB = "";
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')] public string CodiceIdentificativo_RischioSismico = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleProfessionista_RischioSismico = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string PolizzaAssicurativa_RischioSismico_CB = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CFResponsabileCAF = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CFCAF = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CFProfessionistaConformita = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string FirmaConformitaCB = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string Intermediario_CodiceFiscale = "";
        /// <summary>
        /// The ddMMyyyy pattern given to DateTimeOptionalConverter yields exactly 8 characters,
        /// matching the width.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' '), FieldConverter(typeof(DateTimeOptionalConverter), "ddMMyyyy", "")] public DateTime? Intermediario_DataImpegno;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string Intermediario_CbFirma = "";
        /// <summary>
        /// Positions 603–1897: 1897 − 603 + 1 = 1295 blanks, then the terminator at 1898.
        /// </summary>
        [FieldFixedLength(1295), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler603to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }

    /// <summary>
    /// Per-property record: positional head, then up to 1800 characters of non-positional fields
    /// (key of 8 + value of 16): 1+16+8+3+25+20+16+1800+8+1 = 1898.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordC : IRecordContenuto
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "C";
        /// <summary>
        /// Same head layout as RecordB: tax code at 2–17 and module progressive at 18–25.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CFIncaricato = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')] public int ProgressivoModulo = 1;
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente26to28 = "";
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler29to53 = "";
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente54to73 = "";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string IdentificativoProduttoreSoftware = "";
        /// <summary>
        /// At 24 characters per key/value pair this column holds at most 75 pairs, at positions
        /// 90–1889.
        /// </summary>
        [FieldFixedLength(1800), FieldAlign(AlignMode.Left, ' ')] public string CampiNonPosizionali = "";
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler1890to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";

        /// <summary>
        /// Explicit implementation that forwards to the public field, so interface callers and
        /// FileHelpers, which maps fields, read and write the same value.
        /// </summary>
        string IRecordContenuto.CampiNonPosizionali { get => CampiNonPosizionali; set => CampiNonPosizionali = value; }

        /// <summary>The continuation record: same declarant and module number, empty content.</summary>
        public IRecordContenuto NewRecord() => new RecordC { CFIncaricato = CFIncaricato, ProgressivoModulo = ProgressivoModulo };
    }

    /// <summary>Trailer with the record counts: 1+14+9+9+1864+1 = 1898.</summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordZ
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "Z";
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler2to15 = "";
        /// <summary>
        /// Counts are zero-padded to 9 digits at positions 16–24 and 25–33: 3 C records are written
        /// as 000000003.
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumeroRecordB;
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumeroRecordC;
        /// <summary>
        /// Blanks for positions 34–1897.
        /// </summary>
        [FieldFixedLength(1864), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler34to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }
}
