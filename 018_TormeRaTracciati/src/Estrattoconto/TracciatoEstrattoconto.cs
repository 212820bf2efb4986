/*
 * Parses fixed-width bank statement files made of 120-character lines with FileHelpers'
 * MultiRecordEngine, then regroups the flat record list into a hierarchy. CustomSelector picks
 * each line's record class from its first three characters and, for information lines, from a
 * three-character flag at offset 13. A BeforeReadRecord handler forces every line to 120
 * characters and uses the instance field skipRecord to keep only lines from a header (RH or EC)
 * through the next EF. The records are then nested: header container, reports opened by a 61 and
 * closed by a 64, movements (62) and their information lines (63).
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TormeRa.Common.Extensions;
using TormeRa.Core.Logging;
using TormeRa.CoreUI.Logging;
using TormeRa.Tracciati.Converters;
using FileHelpers;

namespace TormeRa.Tracciati.Estrattoconto
{
    /// <summary>
    /// Information line of type 63 with flag ZZ3; its widths add up to 1+2+7+3+3+50+54 = 120, the
    /// exact length the reader enforces.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class InformazioniMovimentoZ3 : IInformazioneMovimento
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "63";

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoMovimento;

        /// <summary>
        /// Sits at zero-based characters 13 to 15, after 1+2+7+3 = 13 characters; this is the same
        /// slice CustomSelector reads to route a 63 line here.
        /// </summary>
        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string FlagStruttura = "ZZ3";

        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string Beneficiario;

        [FieldFixedLength(54), FieldAlign(AlignMode.Left, ' ')]
        public string MotivazionePagamento;

        public string DescrizioneInformazioneMovimento
        {
            get
            {
                // Joins the two text fields with one space and passes the result through SafeTrim;
                // GetDescrizione concatenates these strings for a movement.
                return string.Format("{0} {1}", Beneficiario, MotivazionePagamento).SafeTrim();
            }
        }
    }

    /// <summary>
    /// Movement line of type 62 whose widths sum to 120; each one opens a MovimentoRendicontazione
    /// that collects the 63 lines read after it.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class Movimento
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "62";

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public int ProgressivoMovimento;

        /// <summary>
        /// Read as day, month and two-digit year, in that order.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataValuta;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataContabile;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Segno; //D = Dare: importo uscite, C = Avere: importo; entrate

        /// <summary>
        /// Goes through CommaDecimalConverter, so dots are dropped and the comma is the decimal
        /// mark; the direction of the amount is carried by Segno, not by the number.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(CommaDecimalConverter))]
        public decimal Importo;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string CausaleCBI;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string CausaleInterna;

        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroAssegno;

        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')]
        public string RiferimentoBanca;

        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRiferimentoCliente;

        [FieldFixedLength(34), FieldAlign(AlignMode.Left, ' ')]
        public string RiferimentoCliente;
    }

    /// <summary>
    /// Closing line of a header block, with fields totalling 120 characters. Reading it ends the
    /// current container in LeggiFile and turns skipping back on for the lines after it.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class RecordEF
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "EF";

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Mittente = "";

        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')]
        public string Ricevente = "";

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataCreazione;

        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSupporto = "";

        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
        public string Filler40to45 = "";

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroRendicontazioni;

        [FieldFixedLength(30), FieldAlign(AlignMode.Left, ' ')]
        public string Filler53to82 = "";

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroRecord;

        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string Filler90to114 = "";

        [FieldFixedLength(6), FieldAlign(AlignMode.Left, ' ')]
        public string CampoNonDisponibile = "";
    }

    /// <summary>
    /// Shared 120-character layout of the RH and EC header lines; LeggiFile tests for this base
    /// type to start a new ContenitoreRendicontazioni.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BaseTestata
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "";

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Mittente = "";

        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')]
        public string Ricevente = "";

        /// <summary>
        /// An empty date field is read as the FieldNullValue date given here instead of failing the
        /// ddMMyy conversion.
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        [FieldNullValue(typeof(DateTime), "1999-01-01")]
        public DateTime DataCreazione;

        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSupporto = "";

        [FieldFixedLength(76), FieldAlign(AlignMode.Left, ' ')]
        public string Filler40to115 = "";

        [FieldFixedLength(5), FieldAlign(AlignMode.Left, ' ')]
        public string CampoNonDisponibile = "";

    }

    /// <summary>
    /// Header class chosen for lines starting with " RH"; the constructor only sets the TipoRecord
    /// default, which a value read from the line replaces.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class RecordRH : BaseTestata
    {
        public RecordRH() : base()
        {
            TipoRecord = "RH";
        }
    }

    /// <summary>
    /// Header class chosen by CustomSelector for lines starting with " EC".
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class RecordEC : BaseTestata
    {
        public RecordEC() : base()
        {
            TipoRecord = "EH";
        }
    }

    /// <summary>
    /// One header block of a file: its header record plus every report read before the next EF or
    /// header.
    /// </summary>
    public class ContenitoreRendicontazioni
    {
        public string NomeFile { get; set; }

        public BaseTestata Testa { get; set; }

        public ContenitoreRendicontazioni()
        {
            Rendicontazioni = new List<Rendicontazione>();
        }

        /// <summary>
        /// Concatenates sender, receiver, creation date as ddMMyyyy and medium name; Testa must be
        /// set before this is read.
        /// </summary>
        public string IdentificativoRendicontazione { get { return $"{Testa.Mittente}{Testa.Ricevente}{Testa.DataCreazione:ddMMyyyy}{Testa.NomeSupporto}"; } }

        public List<Rendicontazione> Rendicontazioni { get; set; }
    }

    /// <summary>
    /// One account report, running from a 61 line to its 64 line; SaldoFinale stays null if another
    /// 61, a header or an EF comes first.
    /// </summary>
    public class Rendicontazione
    {
        public string NomeFile { get; set; }

        public Rendicontazione()
        {
            Movimenti = new List<MovimentoRendicontazione>();
        }

        public SaldoIniziale SaldoIniziale { get; set; }

        public SaldoFinale SaldoFinale { get; set; }

        public List<MovimentoRendicontazione> Movimenti { get; set; }

        public string Iban
        {
            get
            {
                if (SaldoIniziale == null)
                    return null;
                // Rebuilds the IBAN in the order country, check digits, CIN, ABI, CAB, account; at
                // full field width that is 2+2+1+5+5+12 = 27 characters.
                return $"{SaldoIniziale.CodicePaese}{SaldoIniziale.CheckDigit}{SaldoIniziale.Cin}{SaldoIniziale.Abi}{SaldoIniziale.Cab}{SaldoIniziale.ContoCorrente}";
            }
        }
    }

    /// <summary>
    /// A 62 movement together with the 63 information lines that followed it in the file, kept in
    /// reading order.
    /// </summary>
    public class MovimentoRendicontazione
    {
        public MovimentoRendicontazione()
        {
            Informazioni = new List<IInformazioneMovimento>();
        }

        public Movimento Movimento { get; set; }

        public List<IInformazioneMovimento> Informazioni { get; set; }

        public string GetDescrizione()
        {
            // Aggregate with no seed throws on an empty sequence, so the Any check returns the
            // fixed text instead; entries "A" and "B" give "A B".
            return Informazioni.Any() ? Informazioni.Select(x => x.DescrizioneInformazioneMovimento).Aggregate((cur, next) => cur + " " + next) : "NESSUNA INFORMAZIONE";
        }

        public string GetOrdinante()
        {
            // Returns the DescrizioneOrdinante of the first InformazioniMovimentoY, or null when
            // there is none, because casting a null FirstOrDefault stays null and ?. stops there.
            return ((InformazioniMovimentoY)Informazioni.FirstOrDefault(x => x is InformazioniMovimentoY))?.DescrizioneOrdinante;
        }
    }

    /// <summary>
    /// Type 61 line that opens a report; its widths sum to 120, and its bank coordinate fields feed
    /// Rendicontazione.Iban.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class SaldoIniziale
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord = "61";

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(13), FieldAlign(AlignMode.Left, ' ')]
        public string Filler11to23 = "";

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string AbiOriginarioBanca = "";

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Causale = "";

        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')]
        public string DescrizioneContoCorrente;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoConto;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Cin;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Abi;

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Cab;

        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string ContoCorrente;

        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string CodiceDivisa;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataContabile;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Segno; //D = Dare: sbilancio negativo, C = Avere: sbilancio positivo

        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(CommaDecimalConverter))]
        public decimal SaldoInizialeQuadratura; //Importo del saldo iniziale del conto corrente o la quadratura della rendicontazione

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string CodicePaese;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, '0')]
        public string CheckDigit;

        [FieldFixedLength(17), FieldAlign(AlignMode.Left, ' ')]
        public string Filler104to120 = "";
    }

    /// <summary>
    /// Type 64 line that closes a report: 1+2+7+3+6+1+15+1+15+54+15 = 120 characters, with a
    /// separate sign field for each of the two amounts.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class SaldoFinale
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1;

        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoRecord;

        [FieldFixedLength(7), FieldAlign(AlignMode.Right, '0')]
        public int NumeroProgressivo;

        [FieldFixedLength(3), FieldAlign(AlignMode.Left, ' ')]
        public string CodiceDivisa;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(ConverterKind.Date, "ddMMyy")]
        public DateTime DataContabile;

        /// <summary>
        /// Segno dra interpretare sul ContoCorrente del cliente 
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string SegnoContabile;

        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(CommaDecimalConverter))]
        public decimal SaldoContabile;

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string SegnoLiquido;

        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(CommaDecimalConverter))]
        public decimal? SaldoLiquido = 0;

        [FieldFixedLength(54), FieldAlign(AlignMode.Left, ' ')]
        public string Filler52to105;

        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Filler106to120;

        /// <summary>
        /// Sets the defaults, including TipoRecord 64; values read from a line replace them.
        /// </summary>
        public SaldoFinale()
        {
            Filler1 = "";
            TipoRecord = "64";
            Filler52to105 = "";
            Filler106to120 = "";
        }
    }

    public class TracciatoEstrattoconto
    {
        /// <summary>
        /// Reads each file in turn and appends its containers in input order; a file that throws is
        /// reported through LogUI and contributes nothing, while the remaining files are still
        /// read.
        /// </summary>
        public List<ContenitoreRendicontazioni> LeggiFile(string[] nomiFiles)
        {
            var result = new List<ContenitoreRendicontazioni>();
            foreach (var nomeFile in nomiFiles)
            {
                try
                {
                    result.AddRange(LeggiFile(nomeFile));
                }
                catch (Exception ex)
                {
                    LogUI.ReportException(ex, "Errore Lettura Tracciato e/c");
                }
            }

            return result;
        }

        public List<ContenitoreRendicontazioni> LeggiFile(string nomeFile)
        {
            // Resets the filter so lines before this file's first header are skipped, whatever
            // state an earlier call left behind.
            skipRecord = true;

            // Lists every class CustomSelector can return; FakeRecord lets an unrecognised line
            // still parse as one 120-character field.
            var engine = new MultiRecordEngine(
                typeof(RecordEC),
                typeof(RecordRH),
                typeof(SaldoIniziale),
                typeof(Movimento),
                typeof(InformazioniMovimento),
                typeof(InformazioniMovimentoK),
                typeof(InformazioniMovimentoY),
                typeof(InformazioniMovimentoZ1),
                typeof(InformazioniMovimentoZ2),
                typeof(InformazioniMovimentoZ3),
                typeof(SaldoFinale),
                typeof(RecordEF),
                typeof(FakeRecord))
            {
                RecordSelector = new RecordTypeSelector(CustomSelector)
            };

            // Lines that fail to convert are stored in ErrorManager instead of stopping the read;
            // they are logged after ReadFile and are absent from the result.
            engine.ErrorManager.ErrorMode = ErrorMode.SaveAndContinue;
            engine.BeforeReadRecord += (e, args) =>
            {
                // ExactLength records reject any other length, so each line is first cut or
                // space-padded to 120: a 118-character line gains two spaces, and a 125-character
                // one goes through SafeLeft(120).
                if (args.RecordLine.Length != 120)
                {
                    Log.InfoFormat($"Line number = {e.LineNumber} Lunghezza errata = {args.RecordLine.Length}, provo a sistemare");
                    if (args.RecordLine.Length > 120)
                    {
                        args.RecordLine = args.RecordLine.SafeLeft(120);
                    }
                    else
                    {
                        args.RecordLine = args.RecordLine.PadRight(120, ' ');
                    }
                }

                // The flag is cleared before SkipThisRecord is assigned, so the header line itself
                // is read.
                if (args.RecordLine.Substring(0, 3) == " RH" || args.RecordLine.Substring(0, 3) == " EC")
                {
                    skipRecord = false;
                }

                args.SkipThisRecord = skipRecord;
                // Set after the assignment, so the EF line is still read and closes the container,
                // while every line after it is skipped until the next RH or EC.
                if (args.RecordLine.Substring(0, 3) == " EF")
                {
                    skipRecord = true;
                }
            };

            var leggiFile = engine.ReadFile(nomeFile);

            // Each saved error is logged with its line number, exception and raw line text.
            if (engine.ErrorManager.HasErrors)
            {
                foreach (var error in engine.ErrorManager.Errors)
                {
                    Log.InfoFormat(string.Format("Error on line {0}\n{1}\n{2}", error.LineNumber, error.ExceptionInfo, error.RecordString));
                }
            }

            List<ContenitoreRendicontazioni> contenitori = new List<ContenitoreRendicontazioni>();
            ContenitoreRendicontazioni contenitore = null;
            Rendicontazione currentRend = null;
            MovimentoRendicontazione currentMovimento = null;

            // Walks the records in file order with three cursors (contenitore, currentRend,
            // currentMovimento); each level is filled only while its parent cursor is set.
            foreach (object r in leggiFile)
            {
                // RH and EC both derive from BaseTestata; a new header starts a container and
                // drops any open report or movement.
                if (r is BaseTestata)
                {
                    contenitore = new ContenitoreRendicontazioni();
                    contenitore.Testa = (BaseTestata)r;
                    contenitori.Add(contenitore);

                    currentRend = null;
                    currentMovimento = null;
                }
                // EF clears all three cursors, so any record before the next header is dropped.
                if (r is RecordEF)
                {
                    contenitore = null;
                    currentRend = null;
                    currentMovimento = null;
                }
                if (contenitore != null)
                {
                    // A 61 starts a new report even if the previous one never got its 64, and tags
                    // it with the file name.
                    if (r is SaldoIniziale)
                    {
                        currentRend = new Rendicontazione();
                        currentRend.SaldoIniziale = (SaldoIniziale)r;
                        currentRend.NomeFile = nomeFile;
                        contenitore.Rendicontazioni.Add(currentRend);
                    }
                    if (currentRend != null)
                    {
                        // A 64 is attached and then closes the report, so 62 and 63 lines after it
                        // are ignored until another 61.
                        if (r is SaldoFinale)
                        {
                            currentRend.SaldoFinale = (SaldoFinale)r;
                            currentRend = null;
                            currentMovimento = null;
                        }

                        if (r is Movimento)
                        {
                            currentMovimento = new MovimentoRendicontazione();
                            currentMovimento.Movimento = (Movimento)r;
                            currentRend.Movimenti.Add(currentMovimento);
                        }

                        // Information lines attach to the latest movement; those that come before
                        // any 62 are dropped.
                        if (r is IInformazioneMovimento && currentMovimento != null)
                        {
                            currentMovimento.Informazioni.Add(r as IInformazioneMovimento);
                        }
                    }
                }
            }
            return contenitori;
        }

        private static readonly TormeRa.Core.Logging.ILog Log = TormeRa.Core.Logging.LogProvider.GetCurrentClassLogger();
        /// <summary>
        /// Shared by LeggiFile and its BeforeReadRecord handler; true means the current line is
        /// skipped.
        /// </summary>
        private bool skipRecord = true;

        /// <summary>
        /// Picks the class from the first three characters, which include the leading blank filler;
        /// for example, " 62" maps to Movimento.
        /// </summary>
        private static Type CustomSelector(MultiRecordEngine engine, string record)
        {
            switch (record.Substring(0, 3))
            {
                case " RH":
                    return typeof(RecordRH);
                case " EC":
                    return typeof(RecordEC);
                case " 61":
                    return typeof(SaldoIniziale);
                case " 62":
                    return typeof(Movimento);
                case " 63":
                    // All 63 lines share one prefix, so the flag at characters 13-15 picks the
                    // subtype: for " 63" + "0000012" + "001" + "ZZ3" that slice is "ZZ3". Unknown
                    // flags fall back to InformazioniMovimento.
                    switch (record.Substring(13, 3))
                    {
                        case "KKK":
                            return typeof(InformazioniMovimentoK);
                        case "YYY":
                            return typeof(InformazioniMovimentoY);
                        case "ZZ1":
                            return typeof(InformazioniMovimentoZ1);
                        case "ZZ2":
                            return typeof(InformazioniMovimentoZ2);
                        case "ZZ3":
                            return typeof(InformazioniMovimentoZ3);
                        default:
                            return typeof(InformazioniMovimento);
                    }
                case " 64":
                    return typeof(SaldoFinale);
                case " EF":
                    return typeof(RecordEF);
                // Any other prefix maps to FakeRecord rather than failing the line.
                default:
                    return typeof(FakeRecord);
            }
        }
    }

    /// <summary>
    /// Catch-all layout of one 120-character field for lines CustomSelector does not recognise; the
    /// grouping in LeggiFile matches none of its type tests, so these records are ignored.
    /// </summary>
    [FixedLengthRecord(FixedMode.ExactLength)]
    public sealed class FakeRecord
    {
        [FieldFixedLength(120), FieldAlign(AlignMode.Left, ' ')]
        public string Filler1 = "";
    }
}
