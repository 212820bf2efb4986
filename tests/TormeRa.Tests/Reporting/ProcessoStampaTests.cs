/*
 * Works the print-process window through its ribbon commands as a user would, after
 * GenericReportManager.ShowReport opens it for a bundle of building recipients. Pdf makes
 * single-page PDFs from a label, and Bundle stores an office, a condominium and subjects,
 * attaching a shared notice and a personal statement to each. Campo and Clic reach the window's
 * private ribbon items by reflection. The first test exports, merges, emails, saves and restores a
 * run, which needs user, authorisation, installation and document-storage state on SuiteApp. The
 * second checks channel selections, the missing-address refusal and reordering. Every test closes
 * all forms and clears that static state in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraReports.UI;
using TormeRa.Authorization;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using TormeRa.Controls;
using TormeRa.DocumentStorage;
using TormeRa.Forms;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Reporting;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ProcessoStampa;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Tests.ImportExport;
using TormeRa.Tests.PdfGenerators;
using TormeRa.Utils;
using static TormeRa.Tests.UI.Finestre;

namespace TormeRa.Tests.Reporting
{
    /// <summary>
    /// RE1: the print process window (GenericReportManager.ShowReport → ProcessoStampaDialog) worked
    /// through its ribbon commands under Xvfb, with the mail sent to the company API stand-in and the
    /// saved run kept in azurite (tests/servers.sh).
    /// </summary>
    public class ProcessoStampaTests
    {
        /// <summary>A one-page PDF showing the text, made by the reports stand-in.</summary>
        static string Pdf(string testo)
        {
            // One detail band with one label gives a single page containing the text, which the
            // page counts below rely on.
            var report = new XtraReport();
            var band = new DetailBand();
            band.Controls.Add(new XRLabel { Text = testo, WidthF = 400 });
            report.Bands.Add(band);
            var file = FileUtils.GetTempFile(".pdf");
            report.ExportToPdf(file);
            return file;
        }

        /// <summary>
        /// Reads a non-public instance field by name. A wrong name makes GetField return null, and
        /// the call then throws.
        /// </summary>
        static T Campo<T>(object form, string nome) =>
            (T)form.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Presses a ribbon item the way a click would, running its command handler.
        /// </summary>
        static void Clic(Form form, string voce) => Campo<BarItem>(form, voce).PerformClick();

        /// <summary>
        /// A bundle for the building's recipients (by email when they have an address, else by
        /// post): a notice shared by all, then a personal statement (two pages for the first).
        /// </summary>
        static GenericReportBundle Bundle(Ambiente amb, params (string Nome, string Email)[] destinatari)
        {
            var uow = new UnitOfWork();
            var studio = amb.Studio(uow);
            studio.AbilitaInvioEmail = true;
            studio.EmailComunicazioni = "studio@studio.example";
            studio.SmtpHost = "localhost";
            studio.SmtpPort = 2525;
            studio.SmtpUsername = "studio@studio.example";
            studio.SmtpPassword = "pw";
            var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora", Studio = studio };
            var soggetti = destinatari.Select(x =>
            {
                // A subject with an address communicates by email and gets a contact marked for
                // communications; the others use post. The channel selections later rely on this
                // split.
                var s = new Soggetto(uow) { Denominazione = x.Nome, Studio = studio, ModalitaComunicazioni = x.Email != null ? ModalitaComunicazioni.Email : ModalitaComunicazioni.Posta };
                if (x.Email != null)
                    s.Contatti.Add(new ContattoSoggetto(uow) { Tipologia = TipoContatto.Email, Riferimento = x.Email, UtilizzaPerComunicazioni = true });
                return s;
            }).ToList();
            // Committed before the bundle is built, so the subjects and the condominium are stored
            // records.
            uow.CommitChanges();

            var bundle = new GenericReportBundle(condominio, "Rate 2024");
            // A single instance is attached to every recipient, so the notice is shared rather
            // than copied for each person.
            var avviso = new SharedPdfReportInstance(Pdf("Convocazione assemblea"), "Convocazione", Guid.NewGuid(), false);
            foreach (var s in soggetti)
            {
                var dest = bundle.GetDestinatarioReport(s);
                bundle.AddReport(dest, avviso);
                var estratto = FileUtils.GetTempFile(".pdf");
                // The first subject's statement is two one-page PDFs merged into one, so Rossi
                // ends up with 3 pages and Bianchi with 2.
                TormeRa.PdfGenerators.PdfTools.MergePdfs(estratto, s == soggetti[0]
                    ? new List<string> { Pdf("Estratto " + s.Denominazione), Pdf("Estratto pag. 2") }
                    : new List<string> { Pdf("Estratto " + s.Denominazione) }, false);
                bundle.AddReport(dest, estratto, "Estratto conto");
            }
            return bundle;
        }

        [Fact]
        public void RE1_EsportaUnisciInviaMemorizzaERipristina()
        {
            using (var amb = new Ambiente())
            using (var config = new ConfigDb())
            {
                var bundle = Bundle(amb, ("Rossi Mario", "rossi@studio.example"), ("Bianchi Anna", "bianchi@studio.example"));
                // A saved run is found again below by this user's id.
                SuiteApp.CurrentUtente = new Utente(new UnitOfWork(config.Dl)) { Username = "operatore", Nome = "Anna", Cognome = "Operatrice" };
                SuiteApp.Auth = new AuthManager(null, Guid.Empty, false);
                SuiteApp.Auth.SetUser(SuiteApp.CurrentUtente.Id, true, false);
                SuiteApp.ConfigDataLayer = config.Dl;
                // A random database name keeps this run's stored documents apart from those of
                // other runs.
                SuiteApp.Installazione = new Installazione(new UnitOfWork(config.Dl)) { NomeDatabase = "studio_re1_" + Guid.NewGuid().ToString("N").Substring(0, 8) };
                // Document storage is configured for that installation before the window opens,
                // ahead of saving the run.
                DocumentStorageManager.ConfigureDataLayer(SuiteApp.Installazione);

                GenericReportManager.ShowReport(bundle, null);
                var dialog = Application.OpenForms.OfType<ProcessoStampaDialog>().Single();
                try
                {
                    // Lets the window finish loading before its title is read.
                    Application.DoEvents();
                    // The count in brackets is the number of recipients, here 2.
                    Assert.Contains("Condominio Aurora \\ Rate 2024 (2)", dialog.Text);

                    // One PDF per recipient under Export\Stampe\<title>, numbered, no blank pages.
                    Clic(dialog, "bbSelTutti");
                    // The follow-up question is answered No. The exported files are then read from
                    // the folder named after the bundle title.
                    Esegui(() => Clic(dialog, "bbEsportaMultiplo"), Rispondi(DialogResult.No));
                    var cartella = Path.Combine(FileUtils.DirectoryExport, "Stampe", "Rate 2024");
                    var esportati = Directory.GetFiles(cartella).Select(Path.GetFileName).OrderBy(x => x).ToList();
                    // Bianchi gets 001 even though it was added second.
                    Assert.Equal(new[] { "001-Condominio Aurora-Bianchi Anna.pdf", "002-Condominio Aurora-Rossi Mario.pdf" }, esportati);
                    var rossi = PdfText.Pages(Path.Combine(cartella, esportati[1]));
                    // One notice page plus the two-page statement.
                    Assert.Equal(3, rossi.Count);
                    Assert.Contains("Convocazione assemblea", rossi[0]);
                    Assert.Contains("Estratto Rossi Mario", rossi[1]);

                    // Unisci: every selected recipient's documents merged in the viewer.
                    Clic(dialog, "bbPrintMerge");
                    var unito = PdfText.Pages(Campo<CommonPdfViewer>(dialog, "viewer").FileName);
                    // Three pages for Rossi plus two for Bianchi.
                    Assert.Equal(5, unito.Count);

                    // Email: channel choice, then the message; one send per recipient with both PDFs.
                    var ricevute = Outbox.Durante(() => Esegui(() => Clic(dialog, "bbInviaEmail"), f => Premi(f, "Conferma"), f => Premi(f, "Invia")));
                    // Only traditional mail is checked, and Bianchi's comes first.
                    var mail = ricevute.Where(r => (string)r["Kind"] == "tradizionale").ToList();
                    Assert.Equal(new[] { "bianchi@studio.example", "rossi@studio.example" }, mail.Select(r => (string)r["Body"]["Indirizzi"][0]));
                    Assert.All(mail, r => Assert.Equal(new[] { "Convocazione.pdf", "Estratto conto.pdf" },
                        r["Body"]["Message"]["AllAttachments"].Select(a => (string)a["Nome"]).OrderBy(x => x)));

                    // Save the run, then restore it in a new window with the same documents.
                    Esegui(() => Clic(dialog, "bbMemorizzaProcesso"), Ok);
                    Guid id;
                    using (var u = new UnitOfWork())
                        id = u.Query<TormeRa.Model.Utilita.ProcessoStampa>().Single(p => p.IdUtente == SuiteApp.CurrentUtente.Id).Id;
                    dialog.Close();
                    ProcessoStampaUtils.Recupera(id);
                    dialog = Application.OpenForms.OfType<ProcessoStampaDialog>().Single();
                    // The restored window must list both main recipients and merge to the same 5
                    // pages as before.
                    var ripristinato = dialog.GetDestinatariPrincipaliPresenti().Select(d => d.Denominazione).OrderBy(x => x);
                    Assert.Equal(new[] { "Bianchi Anna", "Rossi Mario" }, ripristinato);
                    Clic(dialog, "bbSelTutti");
                    Clic(dialog, "bbPrintMerge");
                    Assert.Equal(5, PdfText.Pages(Campo<CommonPdfViewer>(dialog, "viewer").FileName).Count);
                }
                finally
                {
                    // Copied to a list first, because closing a form changes Application.OpenForms
                    // during the loop.
                    foreach (var f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                    // Static state is cleared so later tests do not inherit this user,
                    // installation or data layer.
                    SuiteApp.CurrentUtente = null;
                    SuiteApp.Auth = null;
                    SuiteApp.Installazione = null;
                    SuiteApp.ConfigDataLayer = null;
                }
            }
        }

        /// <summary>
        /// Quick selections by channel; sending refused when a selected recipient has no address;
        /// the new document order applied to the selected recipients' merged print.
        /// </summary>
        [Fact]
        public void SelezioniRapide_InvioSenzaIndirizzoERiordino()
        {
            using (var amb = new Ambiente())
            {
                SuiteApp.Auth = new AuthManager(null, Guid.Empty, false);
                // Authorisation is set up before the window opens, here for a random user id.
                SuiteApp.Auth.SetUser(Guid.NewGuid(), true, false);
                // Bianchi has no email address, so this subject communicates by post.
                var bundle = Bundle(amb, ("Rossi Mario", "rossi@studio.example"), ("Bianchi Anna", null));
                GenericReportManager.ShowReport(bundle, null);
                var dialog = Application.OpenForms.OfType<ProcessoStampaDialog>().Single();
                var viewer = Campo<CommonPdfViewer>(dialog, "viewer");
                try
                {
                    // The post selection holds only Bianchi: the notice plus a one-page statement
                    // give 2 pages.
                    Clic(dialog, "bbSelPosta");
                    Clic(dialog, "bbPrintMerge");
                    Assert.Contains("Estratto Bianchi Anna", string.Concat(PdfText.Pages(viewer.FileName)));
                    Assert.Equal(2, PdfText.Pages(viewer.FileName).Count);

                    Clic(dialog, "bbSelTutti");
                    var visti = Esegui(() => Clic(dialog, "bbInviaEmail"), Ok);
                    // The message names the one selected subject that has no email contact.
                    Assert.Equal("MessageBoxForm: Attenzione, 1 soggetti non hanno nessun indirizzo email nei contatti:\n\tBianchi Anna\n", visti.Single());

                    // Estratto conto moved up: it comes before the shared notice for everyone selected.
                    Clic(dialog, "bbSelConEmail");
                    Esegui(() => Clic(dialog, "bbRiordinaStampe"), f =>
                    {
                        // The dialog lists the shared notice first, then the statement. The next
                        // line moves row 1, Estratto conto, up by one place before confirming.
                        Assert.Equal(new[] { "Convocazione", "Estratto conto" }, Colonna(f, "Titolo"));
                        ((OrdinaDocumentiDialog)f).Sposta(1, -1);
                        Premi(f, "Conferma");
                    });
                    Clic(dialog, "bbPrintMerge");
                    var pagine = PdfText.Pages(viewer.FileName);
                    // Rossi's two statement pages now come first, and the notice is last, on page
                    // index 2.
                    Assert.Equal(3, pagine.Count);
                    Assert.Contains("Estratto Rossi Mario", pagine[0]);
                    Assert.Contains("Convocazione assemblea", pagine[2]);
                }
                finally
                {
                    // Closes every form still open, including any dialog a failed step left
                    // behind.
                    foreach (var f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                    SuiteApp.Auth = null;
                }
            }
        }
    }
}
