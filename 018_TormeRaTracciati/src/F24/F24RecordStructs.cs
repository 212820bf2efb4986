/*
 * Describes fixed-width text records as classes that FileHelpers maps to and from single lines,
 * one class per record kind. The order of the fields in each class is the order of the slices in
 * the line, and the attributes give each slice's width, padding and conversion. In every class the
 * widths, fillers included, add up to 120 characters. Each constructor writes the record-type code
 * into the leading field, and for the four-digit kinds also a two-character subtype, so a new
 * instance only needs its data fields set before writing. Every decimal field goes through
 * TwoDecimalConverter, and every DateTime field through a date converter with a fixed pattern.
 */
using System;
using FileHelpers;
using TormeRa.Tracciati.Converters;


namespace TormeRa.Tracciati.F24 {

    #region Records

    #region Record "EF"

    /// <summary>
    /// The constructor stamps this record "EF". Its slices run 2+5+5+6+7+15+15+7+1+1+20+6+24+6, for
    /// 120 characters, so moving or resizing one field shifts every slice after it.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class RecordEF {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        /// <summary>
        /// Left-aligned and padded with spaces, so a three-character value is written followed by
        /// two blanks.
        /// </summary>
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(5)]
        public string Mittente;
        /// <summary>
        /// Right-aligned with '0' padding, so "123" is written as "00123". Because the field is a
        /// string, the digits are padded exactly as given and not parsed as a number.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(5)]
        public string Ricevente;
        /// <summary>
        /// The two-digit-year pattern makes the date exactly six characters: day, month, then year.
        /// </summary>
        [FieldConverter(ConverterKind.Date, "ddMMyy"), FieldFixedLength(6)]
        public DateTime DataCreazione;
        /// <summary>
        /// Written zero-padded to seven digits, so a count of 42 becomes "0000042". A count above
        /// 9999999 no longer fits the seven-character slice.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int NumeroDisposizioni;
        /// <summary>
        /// The text comes from TwoDecimalConverter, and the '0' padding fills out any output
        /// shorter than 15 characters on the left.
        /// </summary>
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal TotaleImportiPositivi;
        /// <summary>
        /// This field is readonly and set to zero by the constructor, so an instance built here
        /// carries zero into this slice through the converter.
        /// </summary>
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public readonly decimal TotaleImportiNegativi;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int NumeroRecord;
        [FieldFixedLength(1)]
        public string CodiceDivisa;
        /// <summary>
        /// Empty one-character filler, padded with a space on write. It separates CodiceDivisa from
        /// NomeSupporto.
        /// </summary>
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(20)]
        public string NomeSupporto = "";
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(6)]
        public string RiferimentiMittente = "";
        /// <summary>
        /// The fields before this one take 90 characters, so this 24-character filler covers
        /// zero-based offsets 90 through 113.
        /// </summary>
        [FieldFixedLength(24)]
        public readonly string Filler90To113 = "";
        /// <summary>
        /// The final six characters of the line. The value is left empty, so it is written as
        /// padding.
        /// </summary>
        [FieldFixedLength(6)]
        public readonly string CampoNonDisponibile = "";

        /// <summary>
        /// TipoRecord and TotaleImportiNegativi are readonly, so this constructor, or an
        /// initializer, is the only place they can be given their values.
        /// </summary>
        public RecordEF() {
            TipoRecord = "EF";
            TotaleImportiNegativi = 0;
        }
    }

    #endregion Record "EF"

    #region Record "10"

    /// <summary>
    /// The constructor stamps this record "10". Its slices are 2+7+16+24+20+7+1+1+25+2+8+7 = 120
    /// characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record10 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        /// <summary>
        /// Zero-padded to seven digits, so 3 becomes "0000003". Every class here except RecordEF
        /// has this same field, with the same width, straight after TipoRecord.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(16)]
        public string CodiceFiscale;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(24)]
        public string CognomeRagioneSociale;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(20)]
        public string NomeRagioneSociale;
        /// <summary>
        /// Zero-padded integer of seven digits. Values wider than that overflow the slice.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProtocolloDelega;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        [FieldFixedLength(1)]
        public string Sesso = "";
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(25)]
        public string ComuneNascita = "";
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public string ProvinciaNascita = "";
        /// <summary>
        /// This is a plain eight-character string with no date converter. Whatever text is assigned
        /// is written unchanged, with spaces on the right if it is shorter.
        /// </summary>
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(8)]
        public string DataNascita = "";
        /// <summary>
        /// The closing seven-character filler that brings the line to 120.
        /// </summary>
        [FieldFixedLength(7)]
        public readonly string Filler114To120 = "";

        /// <summary>
        /// Writes "10" into the readonly TipoRecord, which cannot be set afterwards.
        /// </summary>
        public Record10() {
            TipoRecord = "10";
        }
    }

    #endregion Record "10"

    #region Record "20"

    /// <summary>
    /// The constructor stamps this record "20". Its slices are 2+7+25+2+35+8+1+16+2+1+21 = 120
    /// characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record20 {
        /// <summary>
        /// The constructor assigns "20" here. Unlike most record classes in this file, the field is
        /// not readonly.
        /// </summary>
        [FieldFixedLength(2)]
        public string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(25)]
        public string Comune;
        [FieldFixedLength(2)]
        public string Provincia;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(35)]
        public string Indirizzo;
        /// <summary>
        /// The eight-character pattern puts the four-digit year first, then month and day, unlike
        /// the six-character pattern in RecordEF.
        /// </summary>
        [FieldConverter(ConverterKind.Date, "yyyyMMdd"), FieldFixedLength(8)]
        public DateTime DataPagamento;
        [FieldFixedLength(1)]
        public string FlagAnnoImposta;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(16)]
        public string SecondoCodiceFiscale;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public string CodiceIdentificativo;
        /// <summary>
        /// This one-character filler and the 21-character filler after it are both empty, so they
        /// are written as 22 characters of padding.
        /// </summary>
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        [FieldFixedLength(21)]
        public readonly string Filler100To120 = "";

        public Record20() {
            TipoRecord = "20";
        }
    }

    #endregion Record "20"

    #region Record "4001"

    /// <summary>
    /// The constructor stamps this record "40" with subtype "01". Its slices are
    /// 2+7+2+2+4+8+15+15+3+11+1+50 = 120 characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record4001 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        /// <summary>
        /// Together with TipoRecord and ProgressivoDelega, this subtype forms the first 11
        /// characters. With ProgressivoDelega 5, the line starts "40000000501".
        /// </summary>
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public string SubtipoRecord;
        /// <summary>
        /// A two-digit zero-padded counter, so 7 becomes "07". Only values up to 99 fit.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(2)]
        public int ProgressivoTributo;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(4)]
        public string CodiceTributo;
        /// <summary>
        /// A string padded on the left with zeros, so "123" becomes "00000123".
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(8)]
        public string RiferimentiTributo;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoADebitoVersato;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoACreditoCompensato;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(3)]
        public string CodiceUfficio;
        /// <summary>
        /// An eleven-character code padded on the left with zeros. Its digits are kept as text and
        /// never parsed.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(11)]
        public string CodiceAtto;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        [FieldFixedLength(50)]
        public readonly string Filler71To120 = "";

        /// <summary>
        /// Sets both the readonly TipoRecord and the subtype. Here SubtipoRecord is writable, so
        /// callers can still change it after construction.
        /// </summary>
        public Record4001() {
            TipoRecord = "40";
            SubtipoRecord = "01";
        }
    }

    #endregion Record "4001"

    #region Record "5002"

    /// <summary>
    /// The constructor stamps this record "50" with subtype "02". Its slices are
    /// 2+7+2+16+5+5+1+45+1+4+20+12 = 120 characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record5002 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public readonly string SubtipoRecord;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(16)]
        public string CodiceMittente;
        /// <summary>
        /// Five characters padded on the left with zeros. The field after it follows the same rule.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(5)]
        public string AbiMittenteFisico;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(5)]
        public string CabMittenteFisico;
        [FieldFixedLength(1)]
        public string DestinatarioStampa;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(45)]
        public string DenominazioneDestinatarioStampa;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        /// <summary>
        /// This four-character filler and the final twelve-character one are empty, so they are
        /// written as padding.
        /// </summary>
        [FieldFixedLength(4)]
        public readonly string Filler29To32 = "";
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(20)]
        public string CodiceClienteBancario = "";
        [FieldFixedLength(12)]
        public readonly string Filler109To120 = "";

        /// <summary>
        /// Writes the readonly type "50" and subtype "02".
        /// </summary>
        public Record5002() {
            TipoRecord = "50";
            SubtipoRecord = "02";
        }
    }

    #endregion Record "5002"

    #region Record "4007"

    /// <summary>
    /// The constructor stamps this record "40" with subtype "07". Its slices are
    /// 2+7+2+4+2+4+8+15+15+3+15+1+1+1+1+1+38 = 120 characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record4007 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public readonly string SubtipoRecord;
        /// <summary>
        /// A four-character string padded on the left with zeros, so "12" becomes "0012".
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(4)]
        public string CodiceEnte;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(2)]
        public int ProgressivoTributo;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(4)]
        public string CodiceTributo;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(8)]
        public string RiferimentiTributo;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoADebitoVersato;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoACreditoCompensato;
        /// <summary>
        /// A three-digit zero-padded count. Values above 999 do not fit the slice.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(3)]
        public int NumeroFabbricati;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal DetrazioneIci;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        /// <summary>
        /// This and the next three flags default to "0" and fill their single character exactly.
        /// The '0' pad character only matters when a flag is set to "", which is then written as
        /// "0".
        /// </summary>
        [FieldAlign(AlignMode.Left, '0'), FieldFixedLength(1)]
        public string Ravvedimento = "0";
        [FieldAlign(AlignMode.Left, '0'), FieldFixedLength(1)]
        public string ImmobiliVariati = "0";
        [FieldAlign(AlignMode.Left, '0'), FieldFixedLength(1)]
        public string Acconto = "0";
        [FieldAlign(AlignMode.Left, '0'), FieldFixedLength(1)]
        public string Saldo = "0";

        /// <summary>
        /// A 38-character filler that completes the line after the four flags.
        /// </summary>
        [FieldFixedLength(38)]
        public readonly string Filler83To120 = "";

        /// <summary>
        /// Writes the readonly type "40" and subtype "07".
        /// </summary>
        public Record4007() {
            TipoRecord = "40";
            SubtipoRecord = "07";
        }
    }

    #endregion Record "4007"

    #region Record "4009"

    /// <summary>
    /// The constructor stamps this record "40" with subtype "09". Its slices are
    /// 2+7+2+2+5+8+2+1+6+15+15+1+4+50 = 120 characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record4009 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public readonly string SubtipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(2)]
        public int ProgressivoContributo;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(5)]
        public string CodiceSede;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(8)]
        public string NumeroPosizioneAssicurativa;
        /// <summary>
        /// A two-character string padded on the left with zeros, so "5" becomes "05".
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(2)]
        public string CodiceControllo;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(1)]
        public string Causale;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(6)]
        public string NumeroRiferimento;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoADebitoVersato;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoACreditoCompensato;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        /// <summary>
        /// Two empty fillers, 4 and 50 characters wide, that sit after the amounts and fill out the
        /// line.
        /// </summary>
        [FieldFixedLength(4)]
        public readonly string Filler31To34 = "";
        [FieldFixedLength(50)]
        public readonly string Filler71To120 = "";

        /// <summary>
        /// Writes the readonly type "40" and subtype "09".
        /// </summary>
        public Record4009() {
            TipoRecord = "40";
            SubtipoRecord = "09";
        }
    }

    #endregion Record "4009"

    #region Record "5003"

    /// <summary>
    /// The constructor stamps this record "50" with subtype "03". Its slices are
    /// 2+7+2+5+25+2+34+1+42 = 120 characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record5003 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public readonly string SubtipoRecord;
        /// <summary>
        /// Left-aligned with '0' as the pad character, so a shorter value gets zeros on its right:
        /// "123" is written as "12300".
        /// </summary>
        [FieldAlign(AlignMode.Left, '0'), FieldFixedLength(5)]
        public string Cap;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(25)]
        public string Comune;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public string Provincia;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(34)]
        public string Indirizzo;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        /// <summary>
        /// Readonly and empty, so all 42 characters are written as spaces.
        /// </summary>
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(42)]
        public readonly string Filler79To120 = "";

        /// <summary>
        /// Writes the readonly type "50" and subtype "03".
        /// </summary>
        public Record5003() {
            TipoRecord = "50";
            SubtipoRecord = "03";
        }
    }

    #endregion Record "5003"

    #region Record "4003"

    /// <summary>
    /// The constructor stamps this record "40" with subtype "03". Its slices are
    /// 2+7+2+2+4+4+17+6+6+15+15+1+39 = 120 characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record4003 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public readonly string SubtipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(2)]
        public int ProgressivoContributo;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(4)]
        public string CodiceSede;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(4)]
        public string CausaleContributo;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(17)]
        public string MatricolaInps;
        /// <summary>
        /// A six-character string padded on the left with zeros. The end field below uses the same
        /// rule.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(6)]
        public string PeriodoRiferimentoInizio;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(6)]
        public string PeriodoRiferimentoFine;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoADebitoVersato;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoACreditoCompensato;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        [FieldFixedLength(39)]
        public readonly string Filler82To120 = "";

        /// <summary>
        /// Writes the readonly type "40" and subtype "03".
        /// </summary>
        public Record4003() {
            TipoRecord = "40";
            SubtipoRecord = "03";
        }
    }

    #endregion Record "4003"

    #region Record "5001"

    /// <summary>
    /// The constructor stamps this record "50" with subtype "01". Its slices are
    /// 2+7+2+5+5+12+1+15+1+16+1+8+15+1+2+2+1+2+2+20 = 120 characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record5001 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public readonly string SubtipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(5)]
        public string BancaPassiva;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(5)]
        public string SportelloBancaPassiva;
        /// <summary>
        /// A twelve-character string padded on the left with zeros, so shorter values gain leading
        /// zeros.
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(12)]
        public string ContoAddebito;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(1)]
        public string Cin;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal SaldoFinaleDelega;
        [FieldFixedLength(1)]
        public string FlagFirmatario;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(16)]
        public string CodiceFiscale;
        [FieldFixedLength(1)]
        public string TitolarePagamento;
        [FieldConverter(ConverterKind.Date, "yyyyMMdd"), FieldFixedLength(8)]
        public DateTime DataPagamento;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal TotaleImportiACreditoCompensati;
        /// <summary>
        /// Readonly and given "3" by the constructor, so every instance built here writes "3" in
        /// this slot.
        /// </summary>
        [FieldFixedLength(1)]
        public readonly string TipoCodiceIndividuale;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public string CodicePaese;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(2)]
        public string CheckDigit;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        /// <summary>
        /// The last three fillers, 2, 2 and 20 characters wide, are empty and are written as
        /// padding.
        /// </summary>
        [FieldFixedLength(2)]
        public readonly string Filler52To53 = "";
        [FieldFixedLength(2)]
        public readonly string Filler94To95 = "";
        [FieldFixedLength(20)]
        public readonly string Filler101To120 = "";

        /// <summary>
        /// Writes the readonly type, subtype and TipoCodiceIndividuale. None of them can be changed
        /// after construction.
        /// </summary>
        public Record5001() {
            TipoRecord = "50";
            SubtipoRecord = "01";
            TipoCodiceIndividuale = "3";
        }
    }

    #endregion Record "5001"

    #region Record "4005"

    /// <summary>
    /// The constructor stamps this record "40" with subtype "05". Its slices are
    /// 2+7+2+2+2+4+8+15+15+1+62 = 120 characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record4005 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public readonly string SubtipoRecord;
        /// <summary>
        /// A two-character string padded on the left with zeros, so "3" becomes "03".
        /// </summary>
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(2)]
        public string CodiceRegione;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(2)]
        public int ProgressivoTributo;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(4)]
        public string CodiceTributo;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(8)]
        public string RiferimentiTributo;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoADebitoVersato;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal ImportoACreditoCompensato;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        [FieldFixedLength(62)]
        public readonly string Filler59To120 = "";

        /// <summary>
        /// Writes the readonly type "40" and subtype "05".
        /// </summary>
        public Record4005() {
            TipoRecord = "40";
            SubtipoRecord = "05";
        }
    }

    #endregion Record "4005"

    #region Record "4012"

    /// <summary>
    /// The constructor stamps this record "40" with subtype "12". Its slices are
    /// 2+7+2+4+15+15+1+15+1+58 = 120 characters.
    /// </summary>
    [FixedLengthRecordAttribute]
    public sealed class Record4012 {
        [FieldFixedLength(2)]
        public readonly string TipoRecord;
        [FieldAlign(AlignMode.Right, '0'), FieldFixedLength(7)]
        public int ProgressivoDelega;
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(2)]
        public readonly string SubtipoRecord;
        /// <summary>
        /// Unlike the zero-padded CodiceEnte in Record4007, this one is left-aligned and padded
        /// with spaces.
        /// </summary>
        [FieldAlign(AlignMode.Left, ' '), FieldFixedLength(4)]
        public string CodiceEnte;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal TotaleImportoADebitoVersato;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal TotaleImportoACreditoCompensato;
        /// <summary>
        /// This single character sits directly before SaldoSezione. It is free text with no padding
        /// rule of its own.
        /// </summary>
        [FieldFixedLength(1)]
        public string SegnoSezione;
        [FieldConverter(typeof(TwoDecimalConverter)), FieldAlign(AlignMode.Right, '0'), FieldFixedLength(15)]
        public decimal SaldoSezione;
        [FieldFixedLength(1)]
        public readonly string Filler1 = "";
        [FieldFixedLength(58)]
        public readonly string Filler63To120 = "";

        /// <summary>
        /// Writes the readonly type "40" and subtype "12".
        /// </summary>
        public Record4012() {
            TipoRecord = "40";
            SubtipoRecord = "12";
        }
    }

    #endregion Record "4012"

    #endregion Records

}
