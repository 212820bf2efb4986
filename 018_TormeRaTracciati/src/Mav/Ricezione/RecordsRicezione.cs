/*
 * Describes, one FileHelpers class per record type, the 120-column lines of the received CBI MAV
 * flow: field order is column order, and each width is fixed by FieldFixedLength. Every class uses
 * ExactLength, so its widths must add up to exactly 120, and a line of any other length fails to
 * parse. The IM header and the EF trailer repeat the sender SIA, the receiving ABI, the creation
 * date and the medium name in the same columns 4–45. Every record between them carries
 * NumeroProgressivo in columns 4–10, written zero-padded to seven digits.
 */
using System;
using FileHelpers;
using TormeRa.Tracciati.Converters;

namespace TormeRa.Tracciati.Mav.Ricezione
{
    // Records of the CBI MAV payments flow received from the bank (120 characters each: a blank,
    // the record type, then the fields), logged field by field by LogMavServices into the
    // LogRecord* entities, whose names give the positions.

    /// <summary>
    /// Header of the flow.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class RecordIM
    {
        /// <summary>
        /// Column 1 is a single blank; when a record built in code is written, the empty
        /// initializer is padded to one space.
        /// </summary>
        [FieldFixedLength(1)] public string Filler1 = "";
        /// <summary>
        /// Columns 2–3; the initializer gives the type code to instances created in code.
        /// </summary>
        [FieldFixedLength(2)] public readonly string TipoRecord = "IM";
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string SiaMittente;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string AbiRicevente;
        /// <summary>
        /// Columns 14–19 as ddMMyy, so the date is read with a two-digit year; the trailer uses the
        /// same columns and format.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' '), FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataCreazione;
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public string NomeSupporto;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string CampoADisposizione;
        /// <summary>
        /// The filler's name gives its columns: the 45 columns before it plus these 59 end at 104,
        /// which leaves 105–120 for the last five fields.
        /// </summary>
        [FieldFixedLength(59), FieldAlign(AlignMode.Left, ' ')] public string Filler46To104;
        /// <summary>
        /// Columns 105–111.
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Left, ' ')] public string QualificatoreFlusso;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string Filler112To113;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string Divisa;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string Filler115;
        /// <summary>
        /// Columns 116–120, which close the line at exactly 120.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string CampoNonDisponibile;
    }

    /// <summary>
    /// Trailer of the flow with the number of dispositions and records and the totals.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class RecordEF
    {
        [FieldFixedLength(1)] public string Filler1 = "";
        [FieldFixedLength(2)] public readonly string TipoRecord = "EF";
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string SiaMittente;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string AbiRicevente;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' '), FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataCreazione;
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public string NomeSupporto;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string CampoADisposizione;
        /// <summary>
        /// Columns 46–52, right-aligned with '0', so 42 dispositions are written as 0000042.
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')] public int NumeroDisposizioni;
        /// <summary>
        /// Columns 53–67 here and 68–82 for the positive total; both go through TwoDecimalConverter
        /// rather than a plain decimal parse.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotImportiNegativi;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotImportiPositivi;
        /// <summary>
        /// Columns 83–89, counted separately from NumeroDisposizioni.
        /// </summary>
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')] public int NumeroRecord;
        /// <summary>
        /// Fills columns 90–113 so that Divisa falls in column 114, the same column as in the
        /// header.
        /// </summary>
        [FieldFixedLength(24), FieldAlign(AlignMode.Left, ' ')] public string Filler90To113;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string Divisa;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string CampoNonDisponibile;
    }

    /// <summary>
    /// Movement on the credited account.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class Record10
    {
        [FieldFixedLength(1)] public string Filler1 = "";
        [FieldFixedLength(2)] public readonly string TipoRecord = "10";
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')] public int NumeroProgressivo;
        /// <summary>
        /// Columns 11–16, kept as raw text, unlike the converted creation date of the header and
        /// trailer.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string DataCreazione;
        /// <summary>
        /// Columns 17–22, read through DateTimeOptionalConverter with format ddMMyy into a nullable
        /// date.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' '), FieldConverter(typeof(DateTimeOptionalConverter), "ddMMyy", "")] public DateTime? DataValutaDestinatario;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string Filler23to28;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string Causale;
        /// <summary>
        /// Columns 34–46, thirteen characters against the fifteen of the trailer totals; Segno in
        /// column 47 carries the sign separately from the amount.
        /// </summary>
        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal Importo;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string Segno;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string Divisa;
        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')] public string Filler49;
        /// <summary>
        /// Columns 58–69.
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')] public string Riferimento;
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')] public string Filler70to79;
        /// <summary>
        /// Columns 80–91; the filler after it runs to column 120.
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')] public string NumeroContoMovimentato;
        [FieldFixedLength(29), FieldAlign(AlignMode.Left, ' ')] public string Filler92to120;
    }

    /// <summary>
    /// A paid MAV: due date, amount, banks, creditor and debtor codes. It opens a group of records.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class Record14
    {
        [FieldFixedLength(1)] public string Filler1 = "";
        [FieldFixedLength(2)] public readonly string TipoRecord = "14";
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')] public int NumeroProgressivo;
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')] public string Filler11to22;
        /// <summary>
        /// Columns 23–28 as ddMMyy into a non-nullable DateTime, unlike the optional value date of
        /// record 10.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' '), FieldConverter(ConverterKind.Date, "ddMMyy")] public DateTime DataScadenza;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string Causale;
        /// <summary>
        /// Same columns 34–46 and same converter as the amount of record 10, with Segno again in
        /// column 47.
        /// </summary>
        [FieldFixedLength(13), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal Importo;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string Segno;
        /// <summary>
        /// The bank's ABI and CAB take columns 48–57; the assuming bank's pair follows in 70–79,
        /// after a filler.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string AbiBanca;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string CabBanca;
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')] public string Filler58To69;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string AbiAssuntrice;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string CabAssuntrice;
        /// <summary>
        /// Columns 80–91.
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')] public string NumeroConto;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string SiaCreditrice;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string TipoCodiceClienteDebitore;
        /// <summary>
        /// Columns 98–113; TipoCodiceClienteDebitore in column 97 qualifies this code.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceClienteDebitore;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string Filler114To119;
        /// <summary>
        /// Column 120: here the currency code is the last column, while the header and trailer hold
        /// it in column 114.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string Divisa;
    }

    /// <summary>
    /// Creditor description, four lines.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class Record20
    {
        [FieldFixedLength(1)] public string Filler1 = "";
        [FieldFixedLength(2)] public readonly string TipoRecord = "20";
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')] public int NumeroProgressivo;
        /// <summary>
        /// Four 24-column lines fill columns 11–106 (10 + 4 × 24 = 106).
        /// </summary>
        [FieldFixedLength(24), FieldAlign(AlignMode.Left, ' ')] public string DescrizioneCreditoreRiga1;
        [FieldFixedLength(24), FieldAlign(AlignMode.Left, ' ')] public string DescrizioneCreditoreRiga2;
        [FieldFixedLength(24), FieldAlign(AlignMode.Left, ' ')] public string DescrizioneCreditoreRiga3;
        [FieldFixedLength(24), FieldAlign(AlignMode.Left, ' ')] public string DescrizioneCreditoreRiga4;
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')] public string Filler107To120;
    }

    /// <summary>
    /// Debtor description and tax code.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class Record30
    {
        [FieldFixedLength(1)] public string Filler1 = "";
        [FieldFixedLength(2)] public readonly string TipoRecord = "30";
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')] public int NumeroProgressivo;
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')] public string DescrizioneDebitore1;
        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')] public string DescrizioneDebitore2;
        /// <summary>
        /// Columns 71–86, after two 30-column description lines.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscale;
        [FieldFixedLength(34), FieldAlign(AlignMode.Left, ' ')] public string Filler87To120;
    }

    /// <summary>
    /// Disposition data: number, the 17-digit MAV code, value and payment dates (raw text), summary reference. The amount travels on record 14; Importo is not in this record's columns and stays null unless set.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class Record51
    {
        [FieldFixedLength(1)] public string Filler1 = "";
        [FieldFixedLength(2)] public readonly string TipoRecord = "51";
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')] public int NumeroProgressivo;
        /// <summary>
        /// Columns 11–20, read as text so leading zeros are kept.
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')] public string NumeroDisposizione;
        [FieldFixedLength(54), FieldAlign(AlignMode.Left, ' ')] public string Filler21To74;
        /// <summary>
        /// Columns 75–91. A long holds up to 19 digits, so every 17-digit code fits, and right
        /// alignment with '0' writes 123 as fourteen zeros followed by 123.
        /// </summary>
        [FieldFixedLength(17), FieldAlign(AlignMode.Right, '0')] public long? CodiceIdentificativoUnivoco;
        /// <summary>
        /// This field (columns 92–97) and the effective payment date (columns 110–115) are kept as
        /// six raw characters with no date conversion.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string DataValutaString;
        /// <summary>
        /// Columns 98–109.
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')] public string RiferimentoRecordRiepilogativo;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string DataEffettivaPagamentoString;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string Filler116To120;

        /// <summary>
        /// FieldHidden keeps this field out of the fixed layout, so it takes no columns and leaves
        /// the 120-character total intact.
        /// </summary>
        [FieldHidden] public decimal? Importo;
    }

    /// <summary>
    /// Debit references, two lines.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class Record59
    {
        [FieldFixedLength(1)] public string Filler1 = "";
        [FieldFixedLength(2)] public readonly string TipoRecord = "59";
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')] public int NumeroProgressivo;
        /// <summary>
        /// Two 55-column lines fill columns 11–120 with no filler.
        /// </summary>
        [FieldFixedLength(55), FieldAlign(AlignMode.Left, ' ')] public string RiferimentiAlDebito1;
        [FieldFixedLength(55), FieldAlign(AlignMode.Left, ' ')] public string RiferimentiAlDebito2;
    }

    /// <summary>
    /// Closing record of a disposition.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class Record70
    {
        [FieldFixedLength(1)] public string Filler1 = "";
        [FieldFixedLength(2)] public readonly string TipoRecord = "70";
        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')] public int NumeroProgressivo;
        /// <summary>
        /// After the progressive number, the rest of the line (columns 11–120) is filler.
        /// </summary>
        [FieldFixedLength(110), FieldAlign(AlignMode.Left, ' ')] public string Filler11To120;
    }
}
