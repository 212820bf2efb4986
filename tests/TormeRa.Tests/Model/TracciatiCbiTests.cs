/*
 * Builds office entities (office, office account, supplier) in one unit of work on a fresh model
 * database, hands them to the CBI transfer writer, the F24 Entratel writer and the CBI F24
 * delegation, and checks the output by slicing each fixed-width line at known offsets. The helper
 * methods create the entities. Righe reads a written file back. Centesimi builds the expected
 * zero-padded amount fields. Riga renders a single record object, because the delegation records
 * are checked without writing a file.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using FileHelpers;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.FattWeb;
using TormeRa.Model.FattWeb.Tracciati.F24;
using TormeRa.Model.Pagamenti.Bonifici;
using TormeRa.Model.Studi;
using TormeRa.Tracciati.Bonifici;
using RecordF4 = TormeRa.Tracciati.F24.RecordF4;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Office bank files (MO10): the CBI transfer file (CHATracciatoBonifico), the office F24 Entratel file
    /// (CHATracciatoF24Entratel) and the CBI F24 delegation records (CHADelega), built from office entities saved on a
    /// SQLite model database; the files are read back and checked record by record.
    /// </summary>
    public class TracciatiCbiTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own database and
        /// unit of work. Nothing here is committed: the writers work on the objects as they sit in
        /// the unit of work.
        /// </summary>
        readonly UnitOfWork _uow = new UnitOfWork(ModelDb.Crea());
        /// <summary>
        /// The assertions take ABI (characters 5-9), CAB (10-14) and account number (15-26) out of
        /// these Italian IBANs, so the records are checked against the same IBAN the accounts are
        /// set from.
        /// </summary>
        const string IbanStudio = "IT60X0542811101000000123456";
        const string IbanFornitore = "IT02L1234512345123456789012";

        /// <summary>
        /// The fiscal address is the one the delegation's domicile record prints ("Corso Francia
        /// 10" at 341). Denominazione, not the fiscal name with "Srl", is the one the F24 Entratel
        /// header prints in upper case.
        /// </summary>
        StudioAmministratori Studio()
        {
            var studio = new StudioAmministratori(_uow)
            {
                Denominazione = "Studio Bianchi", DenominazioneFiscale = "Studio Bianchi Srl", CodiceFiscale = "01234567890",
                CodiceSia = "A1B2C", HomeBankingAbi = "05428", HomeBankingCab = "11101",
                Indirizzo = new Indirizzo(_uow) { Via = "Via Po", Civico = "3", Cap = "10100", Comune = "Torino", SiglaProvincia = "TO" },
                IndirizzoFiscale = new Indirizzo(_uow) { Via = "Corso Francia", Civico = "10", Cap = "10138", Comune = "Torino", SiglaProvincia = "TO" },
            };
            return studio;
        }

        ContoCorrenteStudio Conto(StudioAmministratori studio)
        {
            // The account has a SIA code of its own, and that code, not the office's A1B2C, is the
            // one expected in the PC header.
            var conto = new ContoCorrenteStudio(_uow) { StudioAmministratori = studio, Istituto = "Banca Popolare", CodiceSia = "Z9Y8X" };
            // ABI, CAB and account number are set from the IBAN, so the record fields the tests
            // read back all derive from IbanStudio.
            conto.DecodificaCodiceIban(IbanStudio);
            return conto;
        }

        /// <summary>
        /// Blank lines are dropped, so a trailing newline is not counted as a record by the length
        /// and count checks.
        /// </summary>
        static string[] Righe(string file) => File.ReadAllLines(file).Where(r => r.Length > 0).ToArray();
        /// <summary>
        /// Multiplies by 100 and truncates to a long before padding. For example, 99.90 at width 13
        /// gives 9990, which becomes "0000000009990".
        /// </summary>
        static string Centesimi(decimal importo, int larghezza) => ((long)(importo * 100)).ToString(new string('0', larghezza));
        /// <summary>
        /// Runs FileHelpers' fixed-length engine for the record's own type and strips the line
        /// terminator, so the length checks see only the record width.
        /// </summary>
        static string Riga(object record) => new FixedFileEngine(record.GetType()).WriteString(new[] { record }).TrimEnd('\r', '\n');

        /// <summary>
        /// Every tuple becomes one line (distinta) of the same transfer, all paying the same
        /// supplier account with outcome "as agreed" unless a test changes it afterwards.
        /// </summary>
        CHABonifico Bonifico(params (decimal importo, string causale)[] distinte)
        {
            var studio = Studio();
            var fornitore = new Fornitore(_uow)
            {
                Denominazione = "Idraulica Verdi", Tipo = TipologiaFornitore.Societa, PartitaIva = "09876543210",
                IndirizzoFiscale = new Indirizzo(_uow) { Via = "Via Roma", Civico = "1", Cap = "10121", Comune = "Torino", SiglaProvincia = "TO" },
            };
            var contoFornitore = new ContoCorrenteFornitore(_uow) { Fornitore = fornitore, Istituto = "Banca Uno" };
            contoFornitore.DecodificaCodiceIban(IbanFornitore);
            // The 10 March date is the one record 10 shows as "100325" (ddMMyy).
            var bonifico = new CHABonifico(_uow) { Studio = studio, ContoCorrente = Conto(studio), DataVersamento = new DateTime(2025, 3, 10), DataValuta = new DateTime(2025, 3, 11) };
            foreach (var d in distinte)
                bonifico.Distinte.Add(new CHADistintaBonifico(_uow) { Fornitore = fornitore, ContoCorrente = contoFornitore, ImportoDistinta = d.importo, Causale = d.causale, TipoEsito = TipoEsito.ComeDaAccordi });
            return bonifico;
        }

        [Fact]
        public void MO10_FileBonificoCbiRilettoRecordPerRecord()
        {
            // At 161 characters the reason does not fit one record 60. The test expects it split
            // over two, the second carrying the 71 characters from position 90 onward.
            var causaleLunga = new string('X', 150) + " FATTURA 12";
            var bonifico = Bonifico((1234.56m, "Fattura 7 del 2025"), (99.90m, causaleLunga));
            var tracciato = new CHATracciatoBonifico();
            tracciato.CreaBonifico(new[] { bonifico }.ToList());
            var file = Path.GetTempFileName();
            tracciato.GeneraFile(file);

            var righe = Righe(file);
            // PC, 8 records for the short reason (10 16 17 20 30 40 50 70), 7 + 2 Record60 for the long one, EF.
            Assert.Equal(1 + 8 + 9 + 1, righe.Length);
            Assert.All(righe, r => Assert.Equal(120, r.Length));
            Assert.Equal("PC", righe[0].Substring(0, 2));
            Assert.Equal("Z9Y8X", righe[0].Substring(2, 5));               // SIA of the ordering account
            Assert.Equal(IbanStudio.Substring(5, 5), righe[0].Substring(7, 5)); // receiving bank = ABI
            // Skip(1).Take(17) covers everything between PC and EF: the record types of the first
            // line, then those of the second.
            Assert.Equal(new[] { "10", "16", "17", "20", "30", "40", "50", "70", "10", "16", "17", "20", "30", "40", "60", "60", "70" },
                righe.Skip(1).Take(17).Select(r => r.Substring(0, 2)));

            // Index 9 is the first record of the second line (0 is PC, 1-8 the first line), and
            // "0000002" is its progressive number.
            var r10 = righe[9];
            Assert.Equal("0000002", r10.Substring(2, 7));
            Assert.Equal("100325", r10.Substring(9, 6));
            // The second line's amount, 99.90, is written in cents in the 13 characters starting
            // at 21.
            Assert.Equal(Centesimi(99.90m, 13), r10.Substring(21, 13));
            Assert.Equal(IbanFornitore.Substring(5, 5), r10.Substring(56, 5));
            Assert.Equal(IbanFornitore.Substring(15, 12), r10.Substring(66, 12));
            // Index 16 is the second record 60 of the second line. Its text starts at column 9.
            Assert.Equal(causaleLunga.Substring(90), righe[16].Substring(9, causaleLunga.Length - 90));

            var ef = righe.Last();
            Assert.Equal("EF", ef.Substring(0, 2));
            // The footer carries the number of lines (2) and, next, the total 1334.46 in cents
            // over 15 digits.
            Assert.Equal("0000002", ef.Substring(44, 7));
            Assert.Equal(Centesimi(1234.56m + 99.90m, 15), ef.Substring(66, 15));
            Assert.Equal(righe.Length.ToString("0000000"), ef.Substring(81, 7));
        }

        /// <summary>TR5: the CBI transfer records written by 013's writer, each field where its record layout puts it.</summary>
        [Fact]
        public void TR5_RecordBonificoCbi()
        {
            var bonifico = Bonifico((250m, "Saldo fattura 3"));
            // An outcome other than ComeDaAccordi, so that record 70 carries a request flag and
            // key.
            bonifico.Distinte.Single().TipoEsito = TipoEsito.RichiestaStorno;
            var tracciato = new CHATracciatoBonifico();
            // The single-transfer entry point, unlike CreaBonifico, which takes a list.
            tracciato.CreaBonificoNormale(bonifico);
            var file = Path.GetTempFileName();
            tracciato.GeneraFile(file);

            // ToDictionary throws on a repeated key, so this also checks that each record type
            // appears exactly once.
            var r = Righe(file).ToDictionary(x => x.Substring(0, 2));
            Assert.Equal(new[] { "PC", "10", "16", "17", "20", "30", "40", "50", "70", "EF" }, r.Keys);
            Assert.All(r.Values, x => Assert.Equal(120, x.Length));
            // 27 characters is a full Italian IBAN, written unbroken in records 16 and 17.
            Assert.Equal(IbanStudio, r["16"].Substring(9, 27));                       // ordering account, IBAN parts in order
            Assert.Equal(IbanFornitore, r["17"].Substring(9, 27));                    // beneficiary account
            Assert.Equal(IbanStudio.Substring(15, 12), r["10"].Substring(44, 12));
            Assert.Equal(("Studio Bianchi", "01234567890"), (r["20"].Substring(9, 30).Trim(), r["20"].Substring(99, 16).Trim()));
            Assert.Equal(("Idraulica Verdi", "09876543210"), (r["30"].Substring(9, 90).Trim(), r["30"].Substring(99, 16).Trim()));
            // The supplier's fiscal address is printed as "street, number", then the postcode,
            // then city and province, then the bank's name.
            Assert.Equal(("Via Roma, 1", "10121", "Torino TO", "Banca Uno"), (r["40"].Substring(9, 30).Trim(), r["40"].Substring(39, 5), r["40"].Substring(44, 25).Trim(), r["40"].Substring(69, 50).Trim()));
            Assert.Equal("Saldo fattura 3", r["50"].Substring(9, 90).Trim());
            // An outcome other than "as agreed" asks for it (flag 2 = reversal) under a unique 30-character key.
            Assert.Equal("2", r["70"].Substring(69, 1));
            Assert.Equal(30, r["70"].Substring(70, 30).Trim().Length);
            // The record count includes PC and EF: 1 + 8 + 1 = 10.
            Assert.Equal("0000010", r["EF"].Substring(81, 7));
        }

        [Fact]
        public void BonificoSenzaDistinteRifiutato() =>
            Assert.Equal("Nessun bonifico rilevato", Assert.Throws<Exception>(() => new CHATracciatoBonifico().CreaBonifico(new System.Collections.Generic.List<CHABonifico>())).Message);

        /// <summary>An office statement type is shown by its description alone, once.</summary>
        [Theory]
        [InlineData("Conto studio", "Conto studio")]
        [InlineData(null, "")]
        public void EstrattoConto_DescrizioneUnaVolta(string descrizione, string attesa)
        {
            var estratto = new EstrattoConto(_uow) { Descrizione = descrizione };
            // A null description gives an empty string from both the property and GetDescrizione,
            // with no separator added.
            Assert.Equal((attesa, attesa), (estratto.ScriviDescrizione, estratto.GetDescrizione(" - ")));
        }

        [Fact]
        public void MO10_FileF24EntratelDelloStudio()
        {
            var studio = Studio();
            var modello = new CHAModelloF24(_uow)
            {
                Studio = studio, ContoCorrente = Conto(studio), DataVersamento = new DateTime(2025, 6, 16), ImportoTotale = 1500.5m, PeriodoImpostaCoincide = true,
                Amministratore = new Amministratore(_uow) { Cognome = "Bianchi", Nome = "Anna", Sesso = Sesso.Femmina, DataNascita = new DateTime(1970, 3, 5), ComuneNascita = "Torino", ProvinciaNascita = "TO" },
            };
            // Two tax rows. The second has both debit and credit, which shows how the credit field
            // follows the debit field.
            modello.RigheErario.Add(new CHARigaErarioF24(_uow) { ScadenzaCodiceTributo = "1040", Rateazione = "0005", ScadenzaAnnoRiferimento = 2025, ScadenzaImportoDebito = 1000.5m });
            modello.RigheErario.Add(new CHARigaErarioF24(_uow) { ScadenzaCodiceTributo = "1019", Rateazione = "0005", ScadenzaAnnoRiferimento = 2025, ScadenzaImportoDebito = 600m, ScadenzaImportoCredito = 100m });

            var tracciato = new CHATracciatoF24Entratel();
            tracciato.CreaF24(modello);
            var file = Path.GetTempFileName();
            tracciato.GeneraFile(file);

            var righe = Righe(file);
            // One record each of types A, M, V and Z, in this order, all padded to 1898
            // characters.
            Assert.Equal(new[] { "A", "M", "V", "Z" }, righe.Select(r => r.Substring(0, 1)));
            Assert.All(righe, r => Assert.Equal(1898, r.Length));
            Assert.Equal("01234567890", righe[0].Substring(22, 16).TrimEnd());
            Assert.Equal("STUDIO BIANCHI", righe[0].Substring(38, 60).TrimEnd());
            var m = righe[1];
            Assert.Equal("BIANCHI", m.Substring(37, 24).TrimEnd());
            // The sex letter followed by the birth date as ddMMyyyy.
            Assert.Equal("F05031970", m.Substring(81, 9));
            Assert.Equal(IbanStudio, m.Substring(172, 27));
            // The total is written with a comma decimal and padded, hence the Trim.
            Assert.Equal("1500,50", m.Substring(199, 15).Trim());
            Assert.Equal("16062025", m.Substring(214, 8));
            var v = righe[2];
            Assert.Equal("00000001", v.Substring(17, 8));
            Assert.Equal("104000052025" + Centesimi(1000.5m, 15), v.Substring(89, 27));
            // Each tax row takes 42 characters: code+instalment+year (12), debit (15) and credit
            // (15). The first row's credit field lies at 116-130, so the second row starts at 131.
            Assert.Equal("101900052025" + Centesimi(600m, 15) + Centesimi(100m, 15), v.Substring(131, 42));
        }

        [Fact]
        public void MO10_DelegaF24CbiRaggruppaLeRigheErario()
        {
            var studio = Studio();
            var modello = new CHAModelloF24(_uow) { Studio = studio, ContoCorrente = Conto(studio), DataVersamento = new DateTime(2025, 7, 16), ImportoTotale = 250m, PeriodoImpostaCoincide = false };
            modello.RigheErario.Add(new CHARigaErarioF24(_uow) { ScadenzaCodiceTributo = "1040", Rateazione = "0006", ScadenzaAnnoRiferimento = 2025, ScadenzaImportoDebito = 200m });
            modello.RigheErario.Add(new CHARigaErarioF24(_uow) { ScadenzaCodiceTributo = "1040", Rateazione = "0006", ScadenzaAnnoRiferimento = 2025, ScadenzaImportoDebito = 100m });
            modello.RigheErario.Add(new CHARigaErarioF24(_uow) { ScadenzaCodiceTributo = "6781", Rateazione = "0006", ScadenzaAnnoRiferimento = 2025, ScadenzaImportoCredito = 50m });
            // A header record with sender SIA, receiver and creation date, passed in from outside
            // rather than taken from the model.
            var testata = new RecordF4 { Mittente = "A1B2C", Ricevente = "3069", DataCreazione = new DateTime(2025, 7, 1) };

            // The 4 is the progressive that every record must carry at 2-8 (checked at 339).
            var delega = new CHADelega(modello, 4, testata);

            // Collects the records in the order this test expects them: the fixed ones, the
            // grouped tax rows, then the totals and payment records.
            var righe = new object[] { delega.DatiContribuente, delega.DomicilioFiscale }.Concat(delega.RigheErario).Concat(new object[] { delega.SaldoErario, delega.Pagamento, delega.AttestazionePagamento, delega.InformazioniAggiuntive })
                .Select(Riga).ToList();
            Assert.Equal(delega.GetNumeroRecord(), righe.Count);        // 5 fixed + 2 grouped rows + 1 total
            Assert.All(righe, r => Assert.Equal(120, r.Length));
            Assert.All(righe, r => Assert.Equal("0000004", r.Substring(2, 7)));
            Assert.Equal("01234567890", righe[0].Substring(9, 16).TrimEnd());
            Assert.Equal("Corso Francia 10", righe[1].Substring(36, 35).TrimEnd());
            Assert.Equal("1", righe[1].Substring(79, 1));
            // The two 1040 rows share code, instalment and year, so they merge into one row of 200
            // + 100 = 300. The row opens with the two-digit counter 01 (the next row has 02).
            Assert.Equal("0110400006" + "2025" + Centesimi(300m, 15), righe[2].Substring(11, 29));
            // A credit-only row writes a zero debit before the 50 credit.
            Assert.Equal("0267810006" + "2025" + Centesimi(0m, 15) + Centesimi(50m, 15), righe[3].Substring(11, 44));
            // Total debit 300, total credit 50, then after the "P" the balance 300 − 50 = 250.
            Assert.Equal(Centesimi(300m, 15) + Centesimi(50m, 15) + "P" + Centesimi(250m, 15), righe[4].Substring(11, 46));
            // The header's receiver 3069 padded to five digits, then the CAB and account number of
            // the office IBAN.
            Assert.Equal("03069" + IbanStudio.Substring(10, 5) + IbanStudio.Substring(15, 12), righe[5].Substring(11, 22));
        }
    }
}
