/*
 * Checks that MailSenderConArchiviazione sends a report container's PDFs by ordinary email and
 * PEC, and records the sending as a Documento with stored files. The constructor swaps
 * process-wide state for fresh per-test values: XPO's default data layer, and SuiteApp's user,
 * installation and temp folder. It then configures document storage for a newly named database and
 * commits an office, a condominium and a category. Dispose puts back the previous data layer, user
 * and installation. Each test builds a recipient with chosen contacts and sends inside
 * Outbox.Durante, which returns the captured messages. It then inspects their JSON and the
 * archived Documento.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using PdfSharp.Pdf;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using TormeRa.DocumentStorage;
using TormeRa.Mail;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Studi;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.InvioEmail;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Tests.Model;

namespace TormeRa.Tests.Reporting
{
    /// <summary>
    /// MailSenderConArchiviazione (RE5): sends through the company API stand-in (:5101) and archives what was
    /// sent as a Documento of the condominium, its files in document storage on azurite (tests/servers.sh).
    /// </summary>
    public class MailArchiviazioneTests : IDisposable
    {
        /// <summary>
        /// Both fields are captured at construction, before the constructor body overwrites the
        /// process-wide values.
        /// </summary>
        readonly IDataLayer _precedente = XpoDefault.DataLayer;
        readonly (Utente, Installazione) _precedenti = (SuiteApp.CurrentUtente, SuiteApp.Installazione);
        readonly ConfigDb _config = new ConfigDb();
        readonly string _cartella = Path.Combine(Path.GetTempPath(), "re5-" + Guid.NewGuid().ToString("N"));
        readonly UnitOfWork _uow;
        readonly Condominio _condominio;
        readonly CategoriaDocumenti _categoria;

        public MailArchiviazioneTests()
        {
            Directory.CreateDirectory(_cartella);
            SuiteApp.AppTempFolder = _cartella;
            XpoDefault.DataLayer = ModelDb.Crea();
            var config = new UnitOfWork(_config.Dl);
            SuiteApp.CurrentUtente = new Utente(config) { Cognome = "Neri", Nome = "Paola" };
            // The random suffix gives each instance its own database name, and document storage is
            // configured from it on the next line.
            SuiteApp.Installazione = new Installazione(config) { NomeDatabase = "studio_re5_" + Guid.NewGuid().ToString("N").Substring(0, 8) };
            DocumentStorageManager.ConfigureDataLayer(SuiteApp.Installazione);
            // The parameterless UnitOfWork uses XpoDefault.DataLayer, so it must be created after
            // the model data layer is installed above.
            _uow = new UnitOfWork();
            // The office starts with both email channels and archiving switched on; the theory
            // turns PEC and archiving off per case.
            var studio = new StudioAmministratori(_uow)
            {
                Denominazione = "Studio Bianchi", AbilitaInvioEmail = true, AbilitaInvioEmailPEC = true, ArchiviaDocumentiComunicazioni = true,
                EmailComunicazioni = "studio@studio.example", SmtpHost = "localhost", SmtpPort = 2525, SmtpUsername = "studio@studio.example", SmtpPassword = "pw",
                EmailComunicazioniPEC = "studio@pec.studio.example", SmtpPecHost = "localhost",
            };
            _condominio = new Condominio(_uow) { Denominazione = "Condominio Aurora", Studio = studio };
            _categoria = new CategoriaDocumenti(_uow) { Titolo = "Comunicazioni", Condominio = _condominio };
            _uow.CommitChanges();
        }

        public void Dispose()
        {
            XpoDefault.DataLayer = _precedente;
            (SuiteApp.CurrentUtente, SuiteApp.Installazione) = _precedenti;
            _config.Dispose();
        }

        /// <summary>
        /// Every contact is flagged for communications and committed, so the sender can find the
        /// addresses.
        /// </summary>
        Soggetto Soggetto(params (TipoContatto Tipo, string Indirizzo)[] contatti)
        {
            var s = new Soggetto(_uow) { Denominazione = "Rossi Mario" };
            foreach (var c in contatti)
                new ContattoSoggetto(_uow) { Soggetto = s, Tipologia = c.Tipo, Riferimento = c.Indirizzo, UtilizzaPerComunicazioni = true };
            _uow.CommitChanges();
            return s;
        }

        /// <summary>
        /// Writes a blank PDF with the given page count into the per-test folder; the file name
        /// differs from the title the container gives it.
        /// </summary>
        string Pdf(string nome, int pagine)
        {
            var file = Path.Combine(_cartella, nome + ".pdf");
            using (var doc = new PdfDocument())
            {
                for (int i = 0; i < pagine; i++) doc.AddPage();
                doc.Save(file);
            }
            return file;
        }

        GenericReportContainer Container(Soggetto destinatario)
        {
            var container = new GenericReportContainer(new SoggettoDestinatarioReport(destinatario));
            // Sort 0 makes this the main document. Its title lacks ".pdf", while the attachment's
            // title on the next line already has it.
            container.AddReport(new PdfReportInstance(Pdf("convocazione", 1), "Convocazione", Guid.NewGuid()) { Sort = 0 });
            container.AddReport(new PdfReportInstance(Pdf("odg", 2), "Ordine del giorno.pdf", Guid.NewGuid()) { Sort = 1 });
            return container;
        }

        /// <summary>
        /// TitoloArchiviazione differs from Oggetto so the test can tell which one the archive
        /// uses.
        /// </summary>
        MailSenderConArchiviazione Sender() => new MailSenderConArchiviazione(_condominio)
        {
            Oggetto = "Convocazione assemblea", TitoloArchiviazione = "Convocazione",
            Messaggio = new SuiteEmailMessage("Convocazione assemblea", "<p>Assemblea il 12/05</p>", new List<string>(), true),
        };

        [Fact]
        public void RE5_EmailEPecConAllegatiArchiviati()
        {
            var rossi = Soggetto((TipoContatto.Email, "rossi@studio.example"), (TipoContatto.EmailPec, "rossi@pec.studio.example"));
            var sender = Sender();
            Assert.True(sender.ConfiguraArchiviazione(true, _categoria));

            var ricevute = Outbox.Durante(() => Assert.True(sender.InviaEmail(Container(rossi), null, _condominio.Studio.Id)));

            // The ordinary message is captured before the PEC one; each capture carries its
            // recipients under Extra and the message under Body.
            Assert.Equal(new[] { "tradizionale", "pec" }, ricevute.Select(r => (string)r["Kind"]));
            Assert.Equal("rossi@studio.example", (string)ricevute[0]["Extra"]["Destinatari"].Single());
            Assert.Equal("rossi@pec.studio.example", (string)ricevute[1]["Extra"]["Destinatari"].Single());
            // the main document first, each attachment named once with ".pdf"
            foreach (var r in ricevute)
                Assert.Equal(new[] { "Convocazione.pdf", "Ordine del giorno.pdf" }, r["Body"]["Message"]["AllAttachments"].Select(a => (string)a["Nome"]));
            Assert.Equal("Convocazione assemblea", (string)ricevute[0]["Body"]["Oggetto"]);

            // A fresh UnitOfWork reads the committed state, and Single shows that both channels
            // produced one Documento between them.
            var doc = new UnitOfWork().Query<Documento>().Single();
            Assert.Equal("Convocazione", doc.Titolo);                          // TitoloArchiviazione, not the subject
            Assert.Equal("Assemblea il 12/05", doc.Descrizione.Trim());
            Assert.Equal(_categoria.Id, doc.Categoria.Id);
            Assert.Equal(rossi.Id, doc.Soggetto.Id);
            // Both channels are recorded in one string, ordinary first.
            Assert.Equal("NORMALE, PEC", doc.InvioModalitaRecapito);
            Assert.Equal("Neri Paola", doc.InvioOperatore);
            Assert.Equal(ModalitaArchiviazione.Email, doc.InvioModalitaArchiviazione);
            // The note carries today's date as dd/MM/yyyy, so the expected text is built at run
            // time.
            Assert.StartsWith("Invio tramite email effettuato da Neri Paola il " + DateTime.Today.ToString("dd/MM/yyyy"), doc.Note);
            // The main PDF is stored byte for byte on the Documento itself; the second PDF becomes
            // its only attachment.
            Assert.Equal(File.ReadAllBytes(Path.Combine(_cartella, "convocazione.pdf")), DocumentStorageManager.GetDocument(doc, "utente").StreamData);
            var allegato = doc.Allegati.Single();
            Assert.Equal("Ordine del giorno.pdf", allegato.NomeFile);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_cartella, "odg.pdf")), DocumentStorageManager.GetDocument(allegato, "utente").StreamData);
        }

        /// <summary>
        /// Channels follow the office's switches and the recipient's addresses; the archive records the channels
        /// that went out, and nothing is archived when nothing was sent or the office does not archive.
        /// </summary>
        [Theory]
        [InlineData(false, true, true, "tradizionale", "NORMALE")]
        [InlineData(true, false, true, "pec", "PEC")]
        [InlineData(true, true, false, "tradizionale pec", null)]
        [InlineData(true, null, true, "", null)]
        public void InviaEmail_CanaliEArchiviazione(bool pecStudio, bool? emailNormale, bool archivia, string canali, string recapito)
        {
            // emailNormale has three states: true gives both addresses, false only the PEC one,
            // null none at all.
            var contatti = new List<(TipoContatto, string)>();
            if (emailNormale == true) contatti.Add((TipoContatto.Email, "rossi@studio.example"));
            if (emailNormale != null) contatti.Add((TipoContatto.EmailPec, "rossi@pec.studio.example"));
            var rossi = Soggetto(contatti.ToArray());
            // The switches are committed before sending, so the sender sees this case's values.
            _condominio.Studio.AbilitaInvioEmailPEC = pecStudio;
            _condominio.Studio.ArchiviaDocumentiComunicazioni = archivia;
            _uow.CommitChanges();
            var sender = Sender();
            Assert.True(sender.ConfiguraArchiviazione(true, _categoria));

            var ricevute = Outbox.Durante(() => Assert.True(sender.InviaEmail(Container(rossi), null, _condominio.Studio.Id)));

            // Kinds are joined with spaces, giving "" when nothing went out. In the first case the
            // office's PEC switch is off, so only the ordinary message is sent although the
            // recipient has a PEC address.
            Assert.Equal(canali, string.Join(" ", ricevute.Select(r => (string)r["Kind"])));
            // SingleOrDefault gives null when nothing was archived. The third case sends on both
            // channels but does not archive; the fourth archives nothing because nothing was sent.
            Assert.Equal(recapito, new UnitOfWork().Query<Documento>().SingleOrDefault()?.InvioModalitaRecapito);
        }
    }
}
