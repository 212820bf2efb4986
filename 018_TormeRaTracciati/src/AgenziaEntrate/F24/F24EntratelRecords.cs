/*
 * FileHelpers maps each class to one fixed-width line, turning its public fields, in declaration
 * order, into consecutive columns whose width and padding come only from the attributes.
 * FixedMode.ExactLength requires each line to match the declared total. RecordV spells every form
 * line out as a numbered group of fields, so unused lines simply keep their default values. Each
 * section of RecordV ends with the same tail of debit total, credit total, sign and balance.
 * Nothing in these classes computes totals, balances or counts, so whoever fills an instance must
 * keep them consistent with the lines. Filler names give 1-based positions.
 */
using System;
using FileHelpers;
using TormeRa.Tracciati.Converters;

namespace TormeRa.Tracciati.AgenziaEntrate.F24
{
    // F24 telematic payment file (TracciatoF24Entratel, and the office-side CHATracciatoF24Entratel):
    // header A, payer M, one or more payment records V, trailer Z. Every record is 1898 characters
    // with the terminator "A"; amounts are in cents, zero-padded (TwoDecimalConverter).

    /// <summary>Header: supplier data (a legal person: name, town, province, address, postcode).</summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordA
    {
        /// <summary>
        /// The readonly columns (type, filler, supply code, supplier type, terminator) are
        /// identical on every header.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "A";
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler2to15 = "";
        /// <summary>
        /// Three characters plus two spaces make the literal exactly 5 characters, at positions
        /// 16–20.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public readonly string CodiceFornitura = "F24  ";
        /// <summary>
        /// Two characters at 21–22 that already fill the width.
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')] public readonly string TipoFornitore = "10";
        /// <summary>
        /// Supplier tax code at 23–38, left-aligned and padded with spaces to 16 characters.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscale = "";
        /// <summary>
        /// Legal-person name, 60 characters at 39–98. The town (99–138), province, address and
        /// postcode that follow run up to position 180.
        /// </summary>
        [FieldFixedLength(60), FieldAlign(AlignMode.Left, ' ')] public string DenominazioneNonFisica = "";
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')] public string ComuneNonFisica = "";
        /// <summary>
        /// Two characters at 139–140.
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string ProvinciaNonFisica = "";
        [FieldFixedLength(35), FieldAlign(AlignMode.Left, ' ')] public string IndirizzoNonFisica = "";
        /// <summary>
        /// Postcode at 176–180. As a string it is written exactly as given, so leading zeros
        /// survive.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string CapNonFisica = "";
        /// <summary>
        /// 1717 blanks for positions 181–1897.
        /// </summary>
        [FieldFixedLength(1717), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler181to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }

    /// <summary>Payer: tax code, tax-period flag, the person making the payment, IBAN, debit total and date.</summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordM
    {
        /// <summary>
        /// Constant type column of the payer record.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "M";
        /// <summary>
        /// Payer tax code at positions 2–17.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscale = "";
        /// <summary>
        /// One-character numeric columns at 18 and 19. As ints, an unset value is written as "0",
        /// never as a blank.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int EsercizioCavallo;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagVersante;
        /// <summary>
        /// Tax code at 20–35, followed by a two-digit type at 36–37 where 2 is written as 02.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscaleVersante = "";
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')] public int TipoVersante;
        /// <summary>
        /// Surname at 38–61, first name at 62–81 and one sex character at 82.
        /// </summary>
        [FieldFixedLength(24), FieldAlign(AlignMode.Left, ' ')] public string CognomeVersante = "";
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public string NomeVersante = "";
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string SessoVersante = "";
        /// <summary>
        /// A plain 8-character string at 83–90, unlike DataVersamento: the caller supplies it
        /// already formatted.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')] public string DataNascitaVersante = "";
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')] public string ComuneNascitaVersante = "";
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string ProvinciaNascitaVersante = "";
        /// <summary>
        /// Non-natural-person name, 55 characters at 118–172.
        /// </summary>
        [FieldFixedLength(55), FieldAlign(AlignMode.Left, ' ')] public string DenominazioneNonFisica = "";
        /// <summary>
        /// IBAN at 173–199, left-aligned and space-padded to 27 characters.
        /// </summary>
        [FieldFixedLength(27), FieldAlign(AlignMode.Left, ' ')] public string Iban = "";
        /// <summary>
        /// Text right-aligned with spaces and no converter, so "12345" is written as ten spaces
        /// followed by 12345, and the caller decides how the amount is formatted.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, ' ')] public string SaldoDebito = "";
        /// <summary>
        /// Date at 215–222 in ddMMyyyy, exactly 8 characters.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' '), FieldConverter(typeof(DateTimeOptionalConverter), "ddMMyyyy", "")] public DateTime? DataVersamento;
        /// <summary>
        /// 1675 blanks for positions 223–1897.
        /// </summary>
        [FieldFixedLength(1675), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler223to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }

    /// <summary>
    /// Payment: the form's sections in order: Erario (6 lines), INPS (4), Regioni (4), IMU and
    /// local taxes (4), INAIL (3), other entities (2), each followed by its debit/credit totals,
    /// sign and balance; then the final balance and the payment date.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordV
    {
        /// <summary>
        /// Head of the payment record: type at 1, tax code at 2–17, progressive at 18–25, then
        /// blank areas up to position 89.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoRecord = "V";
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public string CodiceFiscale = "";
        /// <summary>
        /// Eight zero-padded digits: the value 3 is written as 00000003.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')] public int Progressivo;
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente26to28 = "";
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler29to53 = "";
        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')] public readonly string Utente54to73 = "";
        /// <summary>
        /// Readonly and empty, so in V records this column is always 16 spaces.
        /// </summary>
        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')] public readonly string IdentificativoProduttoreSoftware = "";
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributo1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateRegioneProv1;
        /// <summary>
        /// Reference year as a zero-padded int: an unset 0 is written as 0000, and a four-digit
        /// value is written unchanged.
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')] public int AnnoRif1;
        /// <summary>
        /// With amounts in cents, 123.45 becomes 000000000012345 across the 15 characters.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebito1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCredito1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributo2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateRegioneProv2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')] public int AnnoRif2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebito2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCredito2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributo3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateRegioneProv3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')] public int AnnoRif3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebito3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCredito3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributo4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateRegioneProv4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')] public int AnnoRif4;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebito4;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCredito4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributo5;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateRegioneProv5;
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')] public int AnnoRif5;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebito5;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCredito5;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributo6;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateRegioneProv6;
        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')] public int AnnoRif6;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebito6;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCredito6;
        /// <summary>
        /// Tail of the tax-office section at 342–387: debit total, credit total, one sign character
        /// and the balance. All four are set by the caller and none is derived from the lines
        /// above.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleDebitoErario;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleCreditoErario;
        /// <summary>
        /// The sign has its own one-character column, separate from the 15-character SaldoErario
        /// that follows it.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string SegnoSaldoErario;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal SaldoErario;
        /// <summary>
        /// First of four INPS lines, each 67 characters (4 + 4 + 17 + 6 + 6 + 15 + 15), filling
        /// positions 388–655.
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceSedeInps1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CausaleContributoInps1;
        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')] public string MatricolaInps1;
        /// <summary>
        /// Periods are 6-character strings, written exactly as given.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoDaInps1;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoAInps1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoInps1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoInps1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceSedeInps2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CausaleContributoInps2;
        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')] public string MatricolaInps2;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoDaInps2;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoAInps2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoInps2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoInps2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceSedeInps3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CausaleContributoInps3;
        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')] public string MatricolaInps3;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoDaInps3;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoAInps3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoInps3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoInps3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceSedeInps4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CausaleContributoInps4;
        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')] public string MatricolaInps4;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoDaInps4;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoAInps4;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoInps4;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoInps4;
        /// <summary>
        /// INPS tail at 656–701, with the same shape as the tax-office tail.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleDebitoInps;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleCreditoInps;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string SegnoSaldoInps;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal SaldoInps;
        /// <summary>
        /// First of four regional lines, each 44 characters (2 + 4 + 4 + 4 + 15 + 15), filling
        /// positions 702–877.
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CodiceRegione1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributoRegione1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateazioneRegione1;
        /// <summary>
        /// The year is a string here, so when left empty it is written as four spaces, whereas the
        /// int AnnoRif of the tax-office lines writes 0000.
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string AnnoRifRegione1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoRegione1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoRegione1;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CodiceRegione2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributoRegione2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateazioneRegione2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string AnnoRifRegione2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoRegione2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoRegione2;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CodiceRegione3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributoRegione3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateazioneRegione3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string AnnoRifRegione3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoRegione3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoRegione3;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CodiceRegione4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributoRegione4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateazioneRegione4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string AnnoRifRegione4;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoRegione4;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoRegione4;
        /// <summary>
        /// Regional tail at 878–923.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleDebitoRegioni;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleCreditoRegioni;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string SegnoSaldoRegioni;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal SaldoRegioni;
        /// <summary>
        /// First of four IMU and local-tax lines, each 68 characters, filling positions 924–1195.
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceEnteImu1;
        /// <summary>
        /// Four one-digit flags at consecutive positions. Each is an int, so an unset flag is
        /// written as 0, not as a blank.
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagRavvImu1;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagImmobiliImu1;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagAccontoImu1;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagSaldoImu1;
        /// <summary>
        /// Three zero-padded digits: the value 2 is written as 002.
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')] public int NumeroImmobiliImu1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributoImu1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateazioneImu1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string AnnoRifImu1;
        /// <summary>
        /// The third amount of each of these lines comes before debit and credit and is formatted
        /// the same way, in 15 characters.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal DetrazioneAbitazioneImu1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoImu1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoImu1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceEnteImu2;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagRavvImu2;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagImmobiliImu2;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagAccontoImu2;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagSaldoImu2;
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')] public int NumeroImmobiliImu2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributoImu2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateazioneImu2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string AnnoRifImu2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal DetrazioneAbitazioneImu2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoImu2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoImu2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceEnteImu3;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagRavvImu3;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagImmobiliImu3;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagAccontoImu3;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagSaldoImu3;
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')] public int NumeroImmobiliImu3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributoImu3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateazioneImu3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string AnnoRifImu3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal DetrazioneAbitazioneImu3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoImu3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoImu3;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceEnteImu4;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagRavvImu4;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagImmobiliImu4;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagAccontoImu4;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public int FlagSaldoImu4;
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')] public int NumeroImmobiliImu4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceTributoImu4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string RateazioneImu4;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string AnnoRifImu4;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal DetrazioneAbitazioneImu4;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoImu4;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoImu4;
        /// <summary>
        /// IMU tail at 1196–1241.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleDebitoImu;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleCreditoImu;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string SegnoSaldoImu;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal SaldoImu;
        /// <summary>
        /// First of three INAIL lines, each 53 characters (5 + 8 + 2 + 6 + 2 + 15 + 15), filling
        /// positions 1242–1400.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string CodiceSedeInail1;
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')] public string CodiceDittaInail1;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CodiceControlloDittaInail1;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string NumeroRifInail1;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CausaleInail1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoInail1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoInail1;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string CodiceSedeInail2;
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')] public string CodiceDittaInail2;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CodiceControlloDittaInail2;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string NumeroRifInail2;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CausaleInail2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoInail2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoInail2;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string CodiceSedeInail3;
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' ')] public string CodiceDittaInail3;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CodiceControlloDittaInail3;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string NumeroRifInail3;
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')] public string CausaleInail3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoInail3;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoInail3;
        /// <summary>
        /// INAIL tail at 1401–1446.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleDebitoInail;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleCreditoInail;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string SegnoSaldoInail;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal SaldoInail;
        /// <summary>
        /// One 4-character entity code at 1447–1450 serves both lines below, so the two lines of
        /// this section always share it.
        /// </summary>
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CodiceEnteAltri;
        /// <summary>
        /// First of two lines, each 60 characters (5 + 4 + 9 + 6 + 6 + 15 + 15), filling positions
        /// 1451–1570.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string CodiceSedeAltri1;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CausaleContributoAltri1;
        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')] public string CodicePosizioneAltri1;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoRifDaAltri1;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoRifAAltri1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoAltri1;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoAltri1;
        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')] public string CodiceSedeAltri2;
        [FieldFixedLength(4), FieldAlign(AlignMode.Left, ' ')] public string CausaleContributoAltri2;
        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')] public string CodicePosizioneAltri2;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoRifDaAltri2;
        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')] public string PeriodoRifAAltri2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoDebitoAltri2;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal ImportoCreditoAltri2;
        /// <summary>
        /// Tail of this last section at 1571–1616.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleDebitoAltri;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal TotaleCreditoAltri;
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')] public string SegnoSaldoAltri;
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal SaldoAltri;
        /// <summary>
        /// Final balance at 1617–1631. Like the section tails, the caller sets it; it is not
        /// computed here.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(TwoDecimalConverter))] public decimal SaldoFinaleF24;
        /// <summary>
        /// Payment date at 1632–1639, in ddMMyyyy.
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Left, ' '), FieldConverter(typeof(DateTimeOptionalConverter), "ddMMyyyy", "")] public DateTime? DataVersamento;
        /// <summary>
        /// 258 blanks, since 1897 − 1640 + 1 = 258.
        /// </summary>
        [FieldFixedLength(258), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler1640to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }

    /// <summary>Trailer with the number of V records.</summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordZ
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "Z";
        [FieldFixedLength(14), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler2to15 = "";
        /// <summary>
        /// Count of V lines at positions 16–24, 9 zero-padded digits: 12 is written as 000000012.
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Right, '0')] public int NumeroRecordV;
        /// <summary>
        /// 1873 blanks for positions 25–1897.
        /// </summary>
        [FieldFixedLength(1873), FieldAlign(AlignMode.Left, ' ')] public readonly string Filler25to1897 = "";
        [FieldFixedLength(1)] public readonly string Terminatore = "A";
    }
}
