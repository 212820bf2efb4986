/*
 * Each test builds a condominium with overdue instalments in a fresh model database, runs the
 * reminder batch once, and checks what it stored, sent, archived and logged. The constructor
 * replaces process-wide state: the XPO default data layer and SuiteApp's current user,
 * installation and temp folder. It also prepares the template folder, document storage and a
 * log4net repository private to the test. Dispose restores the data layer, user and installation.
 * CreaCondominio must run before EseguiBatch, which captures the outgoing email requests through
 * Outbox.Durante and returns them as JSON objects. The assertions then read the database through
 * new units of work on the default data layer.
 */
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using log4net;
using log4net.Appender;
using log4net.Config;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using TormeRa.DocumentStorage;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Rate.Utils;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Studi;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ProcessoStampa.Services;
using TormeRa.Tests.Model;
using TormeRa.Tests.PdfGenerators;

namespace TormeRa.Tests.Reporting
{
    /// <summary>
    /// The unattended reminder batch (RE6): SollecitiService over a condominium with overdue instalments on a
    /// model database, templates from a temp startup folder, PDFs to document storage (azurite), emails to the
    /// company API stand-in (:5101).
    /// </summary>
    public class SollecitiServiceTests : IDisposable
    {
        /// <summary>
        /// Computed once for the test process, so the setup's due dates and the asserted schedule
        /// dates are offsets from the same day.
        /// </summary>
        static readonly DateTime Oggi = DateTime.Today;
        /// <summary>
        /// Field initializers run before the constructor body, so these keep the values in force
        /// before the test replaced them, for Dispose to put back.
        /// </summary>
        readonly IDataLayer _precedente = XpoDefault.DataLayer;
        readonly (Utente, Installazione) _precedenti = (SuiteApp.CurrentUtente, SuiteApp.Installazione);
        /// <summary>
        /// Config database whose data layer backs _uowConfig; it is disposed in Dispose.
        /// </summary>
        readonly ConfigDb _config = new ConfigDb();
        /// <summary>
        /// A unique folder per test instance, so templates and the extracted PDF are never shared
        /// between tests.
        /// </summary>
        readonly string _cartella = Path.Combine(Path.GetTempPath(), "re6-" + Guid.NewGuid().ToString("N"));
        readonly UnitOfWork _uowConfig;
        readonly Installazione _installazione;
        /// <summary>
        /// Keeps log events in memory; the Log property joins their rendered messages for the
        /// "Generati" and "Inviati" checks.
        /// </summary>
        readonly MemoryAppender _log = new MemoryAppender();
        /// <summary>
        /// log4net repositories are looked up by name, so a unique name keeps this test's logger
        /// and appender apart from any other test's.
        /// </summary>
        readonly string _repository = "re6-" + Guid.NewGuid();

        public SollecitiServiceTests()
        {
            // The folder must exist before the template configuration writes into it.
            Directory.CreateDirectory(_cartella);
            SuiteApp.AppTempFolder = _cartella;
            // Every parameterless UnitOfWork below, in the helpers and in the assertions, works on
            // this new database.
            XpoDefault.DataLayer = ModelDb.Crea();
            ModelliUtils.Configure(_cartella);
            // Writes the predefined template for DefinizioneModello.Rate.Solleciti.INQUILINO into
            // the folder, so the batch has a template to merge the letter from.
            ModelliPredefiniti.Crea(_cartella, DefinizioneModello.Rate.Solleciti.INQUILINO);
            _uowConfig = new UnitOfWork(_config.Dl);
            // Created in the config unit of work and not committed here; the batch receives the
            // same unit of work.
            SuiteApp.CurrentUtente = new Utente(_uowConfig) { Cognome = "Batch", Nome = "Solleciti" };
            // A random database name per test for the installation whose document storage is
            // configured next.
            _installazione = new Installazione(_uowConfig) { NomeDatabase = "studio_re6_" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            DocumentStorageManager.ConfigureDataLayer(_installazione);
            // Attaches _log as the only appender of the new repository; EseguiBatch takes its
            // logger from that repository by name.
            BasicConfigurator.Configure(LogManager.CreateRepository(_repository), _log);
        }

        public void Dispose()
        {
            XpoDefault.DataLayer = _precedente;
            (SuiteApp.CurrentUtente, SuiteApp.Installazione) = _precedenti;
            _config.Dispose();
        }

        /// <summary>
        /// Rossi owes two instalments (300 due 60 days ago, 200 due 30 days ago, 120 paid); reminders are active
        /// for the office and the condominium, next run on the given day.
        /// </summary>
        void CreaCondominio(int prossimaEsecuzione = 0, bool contattoPerSolleciti = true)
        {
            // Uses XpoDefault.DataLayer, which is the model database set in the constructor.
            using (var uow = new UnitOfWork())
            {
                // Email sending and archiving of communications are both switched on here; the
                // test later finds both the sent mail and the archived Documento.
                var studio = new StudioAmministratori(uow)
                {
                    Denominazione = "Studio Bianchi", ShowDownPayment = false, AttivaSollecitoUtenteSenzaContattoValido = true,
                    AbilitaInvioEmail = true, ArchiviaDocumentiComunicazioni = true, StampaTestoIniziale = "Gentile condomino,",
                    EmailComunicazioni = "studio@studio.example", SmtpHost = "localhost", SmtpPort = 2525, SmtpUsername = "studio@studio.example", SmtpPassword = "pw",
                };
                // An office-level configuration is active as well as the condominium's own.
                new ConfigurazioneSollecito(uow) { Studio = studio, Attiva = true };
                var condominio = new Condominio(uow) { Denominazione = "Aurora", Studio = studio };    // described as "Condominio Aurora"
                new ConfigurazioneSollecito(uow)
                {
                    // Periodo 30 is what moves DataProssimaEsecuzione to today plus 30 after a
                    // run. A prossimaEsecuzione of 1 puts the next run tomorrow, so the batch
                    // skips it.
                    Condominio = condominio, Attiva = true, Periodo = 30, GiorniScadenza = 0, ModalitaInclusioneSollecito = ModalitaInclusioneSollecito.SEMPRE,
                    DataProssimaEsecuzione = Oggi.AddDays(prossimaEsecuzione),
                };
                // The management spans today and has automatic reminders enabled, so its overdue
                // instalments are eligible.
                var gestione = new Gestione(uow) { Condominio = condominio, Descrizione = "Ordinaria 2025", Inizio = Oggi.AddYears(-1), Fine = Oggi.AddDays(30), InviaSollecitiAutomatici = true };
                var unita = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A1", Descrizione = "Appartamento 1" };
                var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario" };
                // With contattoPerSolleciti false, the only email is not marked for reminders, and
                // the theory expects the reminder to be generated but not sent.
                new ContattoSoggetto(uow) { Soggetto = rossi, Tipologia = TipoContatto.Email, Riferimento = "rossi@studio.example", UtilizzaPerComunicazioni = true, SollecitoAutomatico = contattoPerSolleciti };
                var intestatario = new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = unita, Soggetto = rossi, Codice = 1, CodiceUnitaInGestione = "A1" };
                // Worked numbers: instalments 300 and 200 are due, and the 120 payment is split
                // against this first one, leaving 300 + 200 - 120 = 380 owed.
                var r1 = new Rata(uow) { Intestatario = intestatario, DataScadenza = Oggi.AddDays(-60), Descrizione = "Rata 1", Importo = 300m };
                new Rata(uow) { Intestatario = intestatario, DataScadenza = Oggi.AddDays(-30), Descrizione = "Rata 2", Importo = 200m };
                var versamento = new Versamento(uow) { Condominio = condominio, Soggetto = rossi, Data = Oggi.AddDays(-10), DataContabile = Oggi.AddDays(-10), ImportoComplessivo = 120m };
                new RipartizioneVersamento(uow) { Versamento = versamento, Intestatario = intestatario, Rata = r1, TipoVersamento = TipoVersamento.Rata, Importo = 120m };
                // A single commit makes all the objects visible to the unit of work the batch
                // opens.
                uow.CommitChanges();
            }
        }

        /// <summary>
        /// Passes the logger of the test's own repository, so the batch's messages land in _log.
        /// </summary>
        System.Collections.Generic.List<Newtonsoft.Json.Linq.JObject> EseguiBatch()
        {
            using (var uow = new UnitOfWork())
                return Outbox.Durante(() => new SollecitiService().EseguiGenerazioneSolleciti(_uowConfig, _installazione, uow, LogManager.GetLogger(_repository, "SollecitiService")));
        }

        string Log => string.Join("\n", _log.GetEvents().Select(e => e.RenderedMessage));

        [Fact]
        public void RE6_SollecitoGeneratoArchiviatoEInviato()
        {
            CreaCondominio();

            var ricevute = EseguiBatch();

            var uow = new UnitOfWork();
            var sollecito = uow.Query<Sollecito>().Single();
            // The reminder amount is the whole unpaid balance of both instalments: 500 - 120 =
            // 380.
            Assert.Equal(300m + 200m - 120m, sollecito.ImportoSollecito);
            Assert.Equal(StatoSollecito.Inviato, sollecito.Stato);
            Assert.Contains("Generati 1 solleciti", Log);
            Assert.Contains("Inviati 1 solleciti", Log);

            // the letter merged from the built-in template, kept as PDF in document storage
            var allegato = sollecito.Allegati.Single();
            // The stored PDF bytes are written to the temp folder so PdfText can extract its text.
            var pdf = Path.Combine(_cartella, "sollecito.pdf");
            File.WriteAllBytes(pdf, DocumentStorageManager.GetDocument(allegato, "SYSTEM").StreamData);
            var testo = PdfText.All(pdf);
            Assert.Contains("Denominazione: Rossi Mario", testo);
            // The expected amount uses the same "#,##.00" pattern as the letter, so the check
            // follows the current culture's separators.
            Assert.Contains("Tot. Residuo: " + 380m.ToString("#,##.00"), testo);

            // Exactly one email request was captured during the batch.
            var mail = Assert.Single(ricevute);
            Assert.Equal("tradizionale", (string)mail["Kind"]);
            Assert.Equal("rossi@studio.example", (string)mail["Extra"]["Destinatari"].Single());
            Assert.Equal("Condominio Aurora - Solleciti", (string)mail["Body"]["Oggetto"]);
            // The attachment name combines "Sollecito", the debtor's name and the stored file name
            // of the reminder's attachment.
            Assert.Equal("Sollecito - Rossi Mario - " + allegato.NomeFileConEstensione, (string)mail["Body"]["Message"]["AllAttachments"].Single()["Nome"]);

            // archived under 11. COMUNICAZIONI \ Solleciti, with the channel used
            var archiviato = uow.Query<Documento>().Single();
            Assert.Equal("Solleciti", archiviato.Categoria.Titolo);
            Assert.Equal("11. COMUNICAZIONI", archiviato.Categoria.CategoriaSuperiore.Titolo);
            Assert.Equal("NORMALE", archiviato.InvioModalitaRecapito);
            Assert.Equal("Rossi Mario", archiviato.Soggetto.Denominazione);

            // next run Periodo days from today, the run logged
            var configurazione = uow.Query<ConfigurazioneSollecito>().Single(c => c.Condominio != null);
            // After a run, the last-run date is today and the next run is Periodo days later.
            Assert.Equal(Oggi, configurazione.DataUltimaEsecuzione);
            Assert.Equal(Oggi.AddDays(30), configurazione.DataProssimaEsecuzione);
            // The activity log entry refers to the configuration through a string that contains
            // its Id.
            Assert.Contains(configurazione.Id.ToString(), uow.Query<ConfigurazioneSollecitoRegistroAttivita>().Single().ConfigurazioneSollecito);
        }

        /// <summary>Run without a logger (as the scheduler may), the batch still sends the reminders.</summary>
        [Fact]
        public void EseguiGenerazioneSolleciti_SenzaLogInviaISolleciti()
        {
            CreaCondominio();

            System.Collections.Generic.List<Newtonsoft.Json.Linq.JObject> ricevute;
            // Calls the overload without a logger argument, so nothing is captured in _log here.
            using (var uow = new UnitOfWork())
                ricevute = Outbox.Durante(() => new SollecitiService().EseguiGenerazioneSolleciti(_uowConfig, _installazione, uow));

            Assert.Equal("rossi@studio.example", (string)Assert.Single(ricevute)["Extra"]["Destinatari"].Single());
            Assert.Equal(StatoSollecito.Inviato, new UnitOfWork().Query<Sollecito>().Single().Stato);
        }

        /// <summary>A run not yet due does nothing; a recipient without a contact for reminders gets the reminder generated but not sent.</summary>
        [Theory]
        [InlineData(1, true, 0, 0)]
        [InlineData(0, false, 1, 0)]
        public void EseguiGenerazioneSolleciti_ScadenzaEContatti(int prossimaEsecuzione, bool contattoPerSolleciti, int generati, int inviati)
        {
            // Row (1, true): the next run is tomorrow, so nothing is generated and the date stays
            // at today plus 1. Row (0, false): one reminder is generated, no mail is sent and
            // nothing is archived, yet the date still moves to today plus 30.
            CreaCondominio(prossimaEsecuzione, contattoPerSolleciti);

            var ricevute = EseguiBatch();

            var uow = new UnitOfWork();
            Assert.Equal(inviati, ricevute.Count);
            Assert.Equal(generati, uow.Query<Sollecito>().Count());
            // The archived document count follows the sent count, not the generated count.
            Assert.Equal(inviati, uow.Query<Documento>().Count());
            var configurazione = uow.Query<ConfigurazioneSollecito>().Single(c => c.Condominio != null);
            // The schedule moves forward only when the batch actually ran, which these rows tie to
            // generating a reminder.
            Assert.Equal(Oggi.AddDays(generati == 0 ? prossimaEsecuzione : 30), configurazione.DataProssimaEsecuzione);
            if (generati > 0)
                Assert.Equal(StatoSollecitoRigariepilogoRateVersamenti.NessunaMailAbilitataAiSolleciti, uow.Query<Sollecito>().Single().RagioneMancatoInvioAutomatico);
        }
    }
}
