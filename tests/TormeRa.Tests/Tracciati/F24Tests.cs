/*
 * Builds a condominium F24 payment model on a model database and writes it in two forms. One is
 * the Entratel file, produced by TracciatoF24Entratel.CreaF24 and GeneraFile. The other is a set
 * of CBI delegation records from Delega, each serialized separately with FileHelpers. The Modello
 * helper creates the studio, condominium, bank account and administrator around the model, and
 * turns each (tax code, debit, credit) tuple into an erario line. The tests check grouping by tax
 * code into V records of six groups, the totals, and which V fields receive other-entity amounts.
 */
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using FileHelpers;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Pagamenti.F24;
using TormeRa.Model.Studi;
using TormeRa.Tests.Model;
using TormeRa.Tracciati.AgenziaEntrate.F24;
using TormeRa.Tracciati.F24;

namespace TormeRa.Tests.Tracciati
{
    /// <summary>
    /// Condominium F24 (TR4): a ModelloF24 saved on a SQLite model database, written as the Entratel file
    /// (TracciatoF24Entratel: A, M, V… , Z of 1898 characters) and as CBI delegation records (Delega, 120 characters).
    /// </summary>
    public class F24Tests
    {
        /// <summary>
        /// Each test instance gets its own UnitOfWork. Nothing is committed, so every object stays
        /// in this session.
        /// </summary>
        readonly UnitOfWork _uow = new UnitOfWork(ModelDb.Crea());
        const string Iban = "IT60X0542811101000000123456";

        ModelloF24 Modello(params (string tributo, decimal debito, decimal credito)[] righe)
        {
            // HomeBankingAbi "05428" equals characters 5 to 9 of the IBAN below, and the CBI
            // payment record is expected to start with it.
            var studio = new StudioAmministratori(_uow) { DenominazioneFiscale = "Studio Bianchi Srl", PartitaIva = "01234567890", HomeBankingAbi = "05428", Indirizzo = new Indirizzo(_uow) { Via = "Via Po", Civico = "3", Cap = "10100", Comune = "Torino", SiglaProvincia = "TO" } };
            var condominio = new Condominio(_uow)
            {
                Denominazione = "Aurora", Dicitura = "Condominio", CodiceFiscale = "97012345678", Studio = studio, TitolarePagamentoF24 = TitolarePagamentoF24.Contribuente, IndirizzoFiscaleUsaIndirizzoNormale = true,
                Indirizzo = new Indirizzo(_uow) { Via = "Corso Francia", Civico = "10", Cap = "10138", Comune = "Torino", SiglaProvincia = "TO" },
            };
            var conto = new ContoCorrenteCondominio(_uow) { Condominio = condominio, Predefinito = true };
            // DecodificaCodiceIban fills the account fields from the IBAN string, and the CBI
            // payment record reuses parts of it.
            conto.DecodificaCodiceIban(Iban);
            var modello = new ModelloF24(_uow)
            {
                Condominio = condominio, ContoCorrente = conto, DataVersamento = new DateTime(2025, 6, 16), PeriodoImpostaCoincide = true,
                Amministratore = new Amministratore(_uow) { CodiceFiscale = "BNCNNA70C45L219X", Cognome = "Bianchi", Nome = "Anna" },
            };
            foreach (var r in righe)
                modello.RigheErario.Add(new RigaErario(_uow) { CodiceTributo = r.tributo, Rateazione = "0005", AnnoRiferimento = 2025, ImportoDebito = r.debito, ImportoCredito = r.credito });
            return modello;
        }

        /// <summary>
        /// Converts an amount to cents, zero-padded to 15 digits, so 380 becomes "000000000038000";
        /// the cast drops any fraction of a cent.
        /// </summary>
        static string Cent(decimal v) => ((long)(v * 100)).ToString("000000000000000");

        [Fact]
        public void TR4_F24EntratelEDelegaCbi()
        {
            // Two debit lines share one tax code and one line is a credit, which gives total
            // debits of 500, a credit of 120 and a balance of 380.
            var modello = Modello(("1040", 300m, 0m), ("1040", 200m, 0m), ("6781", 0m, 120m));

            var tracciato = new TracciatoF24Entratel();
            tracciato.CreaF24(modello);
            var file = Path.GetTempFileName();
            tracciato.GeneraFile(file);

            var righe = File.ReadAllLines(file).Where(r => r.Length > 0).ToArray();
            Assert.Equal("AMVZ", string.Concat(righe.Select(r => r[0])));
            Assert.All(righe, r => Assert.Equal(1898, r.Length));
            Assert.Equal("CONDOMINIO AURORA", righe[0].Substring(38, 60).TrimEnd());
            // The M record shows the net balance in Italian number format, "380,00", in the 15
            // characters from offset 199.
            Assert.Equal((500m - 120m).ToString("N2", new System.Globalization.CultureInfo("it-IT")), righe[1].Substring(199, 15).Trim());
            // Groups sorted by tax code: 1040 (300 + 200 debit), then 6781 (120 credit).
            Assert.Equal("104000052025" + Cent(500m) + Cent(0m) + "678100052025" + Cent(0m) + Cent(120m), righe[2].Substring(89, 84));
            // Each of the six group slots is 42 characters: 4 for the tax code, 4 for the
            // installment, 4 for the year and 15 each for debit and credit. After the slots come
            // the debit total, the credit total, the letter P and the balance.
            Assert.Equal(Cent(500m) + Cent(120m) + "P" + Cent(380m), righe[2].Substring(89 + 6 * 42, 46));

            // The sequence number 3 given here is repeated by every CBI record at offset 2.
            var delega = new Delega(modello, 3, new RecordF4 { Ricevente = "5428" });
            // The records are listed in file order, and each is serialized with a FixedFileEngine
            // for its own type; the trailing line break is trimmed so the length checked is the
            // bare 120.
            var cbi = new object[] { delega.DatiContribuente, delega.DomicilioFiscale }.Concat(delega.RigheErario).Concat(new object[] { delega.SaldoErario, delega.Pagamento, delega.AttestazionePagamento, delega.InformazioniAggiuntive })
                .Select(r => new FixedFileEngine(r.GetType()).WriteString(new[] { r }).TrimEnd('\r', '\n')).ToList();
            // GetNumeroRecord must agree with the number of records built here.
            Assert.Equal(delega.GetNumeroRecord(), cbi.Count);
            Assert.All(cbi, r => Assert.Equal(120, r.Length));
            Assert.All(cbi, r => Assert.Equal("0000003", r.Substring(2, 7)));
            Assert.Equal("97012345678", cbi[0].Substring(9, 16).Trim());
            Assert.Equal("Corso Francia 10", cbi[1].Substring(36, 35).Trim());
            // The first erario record holds a two-character "01", then the tax code, the
            // installment, the year and the grouped 500 debit in cents.
            Assert.Equal("01" + "1040" + "00052025" + Cent(500m), cbi[2].Substring(11, 29));
            Assert.Equal("05428" + Iban.Substring(10, 5) + Iban.Substring(15, 12), cbi[5].Substring(11, 22));
            Assert.Equal(Cent(380m), cbi[5].Substring(34, 15));
            Assert.Equal("2", cbi[5].Substring(66, 1));   // payer: the taxpayer
        }

        /// <summary>More than six tax groups spill into further V records of six; Z counts them.</summary>
        [Fact]
        public void F24EntratelOltreSeiTributiPiuRecordV()
        {
            // Eight tax codes, 1001 to 1008, with debits 10 to 80: six fill the first V record and
            // the remaining two spill into a second one.
            var modello = Modello(Enumerable.Range(1, 8).Select(i => ((1000 + i).ToString(), 10m * i, 0m)).ToArray());
            var tracciato = new TracciatoF24Entratel();
            tracciato.CreaF24(modello);
            var file = Path.GetTempFileName();
            tracciato.GeneraFile(file);

            var righe = File.ReadAllLines(file).Where(r => r.Length > 0).ToArray();
            Assert.Equal("AMVVZ", string.Concat(righe.Select(r => r[0])));
            // The second V record starts with the seventh group, tax code 1007.
            Assert.Equal("1007", righe[3].Substring(89, 4));
            // Its debit total is 70 + 80 = 150, not the model's overall 360.
            Assert.Equal(Cent(70m + 80m), righe[3].Substring(89 + 6 * 42, 15));   // second record totals its own slice
            Assert.Equal(2, tracciato.RecordZ.NumeroRecordV);
        }

        /// <summary>An other-entity line fills the other-entity amounts of record V, not the INAIL ones.</summary>
        [Fact]
        public void F24EntratelAltriEntiNeiCampiAltriEnti()
        {
            var modello = Modello(("1040", 300m, 0m));
            // A single other-entity line with a debit of 80 and a credit of 5.
            modello.RigheAltriEnti.Add(new RigaAltriEnti(_uow) { CodiceEnte = "0003", CodiceSede = "TO", CausaleTributo = "CXX", CodicePosizione = "123456789", MeseInizio = "01", AnnoInizio = "2025", MeseFine = "05", AnnoFine = "2025", ImportoDebito = 80m, ImportoCredito = 5m });
            var tracciato = new TracciatoF24Entratel();

            tracciato.CreaF24(modello);

            // The amounts land in the first other-entity slot of record V, and the INAIL slot
            // stays at zero.
            Assert.Equal((80m, 5m), (tracciato.RecordV.ImportoDebitoAltri1, tracciato.RecordV.ImportoCreditoAltri1));
            Assert.Equal((0m, 0m), (tracciato.RecordV.ImportoDebitoInail1, tracciato.RecordV.ImportoCreditoInail1));
        }
    }
}
