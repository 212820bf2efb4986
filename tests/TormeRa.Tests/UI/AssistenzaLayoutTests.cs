/*
 * Drives the support-request form, the notices dialog and the per-user grid layout store through
 * the real windows the program opens. Each window is handled by one callback passed to Esegui, in
 * the order the windows appear, and Esegui returns their captions as "Type: Title" strings. The
 * requests sent while the form runs are captured by Outbox.Durante and read back as ticket bodies.
 * The support tests set the service address, key and current user before opening the form, because
 * the form reads all three. The layout test points the config data layer at a throwaway ConfigDb
 * and clears it, along with the current user, before leaving.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using TormeRa.Assistenza.FreshdeskIntegration;
using TormeRa.Common.Segnalazioni;
using TormeRa.Components;
using TormeRa.ConfigModel;
using TormeRa.Utils;
using static TormeRa.Tests.UI.Finestre;

namespace TormeRa.Tests.UI
{
    /// <summary>
    /// UI5: the support request sent to the Freshdesk stand-in (tests/servers.sh: 127.0.0.1:5105, key
    /// fd-key), the notices dialog, the users' stored grid layouts and the enum image lists.
    /// </summary>
    public class AssistenzaLayoutTests
    {
        [Fact]
        public void UI5_RichiestaAssistenzaSegnalazioniELayout()
        {
            // The file name is unique for each run, so repeated or parallel runs never share a
            // file, and the first attachment's name must equal this file name.
            var allegato = Path.Combine(Path.GetTempPath(), "errore-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(allegato, "stack trace");
            FreshdeskIntegrationUtils.Configure("http://127.0.0.1:5105/", "fd-key");
            // The user lives in a session with no data layer and is never saved; its e-mail is
            // what the ticket's email field must carry.
            SuiteApp.CurrentUtente = new Utente(new Session((IDataLayer)null)) { Username = "mrossi", Email = "mario.rossi@studio.example" };
            var owner = new Form();
            // Every request made while the lambda runs is collected; only one is expected, and its
            // "Body" entry is the ticket that was sent.
            var richieste = Outbox.Durante(() =>
            {
                var visti = Esegui(() => FreshdeskIntegrationUtils.InviaRichiesta(owner),
                    f =>
                    {
                        // The fields are told apart by editor type: the single image combo is the
                        // priority, the single memo is the message, the only editor whose exact
                        // type is TextEdit is the subject, and the ButtonEdit is the attachment.
                        // Matching by exact type keeps the ButtonEdit from being taken for the
                        // subject.
                        var editori = Tutti<BaseEdit>(f).ToList();
                        Scegli(editori.OfType<ImageComboBoxEdit>().Single(), "Alta");
                        Digita(editori.OfType<MemoEdit>().Single(), "La stampa del consuntivo si interrompe.");
                        Digita(editori.Single(e => e.GetType() == typeof(TextEdit)), "Errore stampa");
                        // The path goes straight into EditValue instead of through the editor's
                        // button, so no file dialog opens.
                        editori.Single(e => e.GetType() == typeof(ButtonEdit)).EditValue = allegato;
                        Premi(f, "Invia");
                    },
                    Ok);
                // The last caption is the confirmation box shown after a successful send; the
                // entries before it belong to the request form.
                Assert.Equal("MessageBoxForm: Richiesta inviata correttamente", visti.Last());
            });
            var ticket = richieste.Single()["Body"];
            Assert.Equal("mario.rossi@studio.example", (string)ticket["email"]);
            Assert.Equal("Errore stampa", (string)ticket["subject"]);
            // The "Alta" choice in the combo must reach the ticket as priority "3".
            Assert.Equal("3", (string)ticket["priority"]);
            Assert.Equal("-", (string)ticket["custom_fields"]["studio_202547"]);
            Assert.Equal(Path.GetFileName(allegato), (string)ticket["attachments"][0]["name"]);

            // The notices of a check, shown for confirmation: Annulla answers no.
            var segnalazioni = new List<Segnalazione> { new Segnalazione(LivelloSegnalazione.Errore, "Rate", "Rata 3 senza scadenza"), new Segnalazione("Anagrafica", "Codice fiscale mancante") };
            // It starts true, so the assertion below shows that the dialog itself turned it false.
            bool confermato = true;
            var mostrati = Esegui(() => confermato = SegnalazioniUtils.ShowSegnalazioni(segnalazioni, true),
                f => { Assert.Equal(new[] { "Rata 3 senza scadenza", "Codice fiscale mancante" }, Colonna(f, "Messaggio")); Premi(f, "Annulla"); });
            Assert.False(confermato);
            Assert.Equal("SegnalazioniDialog: Elenco Segnalazioni", mostrati.Single());
            // With no notices the call answers true, and no callback is given because no window is
            // expected.
            Assert.True(SegnalazioniUtils.ShowSegnalazioni(new List<Segnalazione>()));

            // A grid layout saved by one user comes back for him only.
            using (var db = new ConfigDb())
            {
                // The layouts are stored in the config database against the current user, so both
                // are set before saving and reset at the end, so that later tests start without
                // them.
                SuiteApp.ConfigDataLayer = db.Dl;
                SuiteApp.CurrentUtente = Utente(db, "mrossi");
                var layout = new GridLayoutManager();
                layout.SaveLayoutInfo("ElencoCondomini", "gridCondomini", "<layout><column name=\"colCodice\" width=\"80\"/></layout>");
                Assert.Equal("<layout><column name=\"colCodice\" width=\"80\"/></layout>", layout.GetLayoutInfo("ElencoCondomini", "gridCondomini"));
                SuiteApp.CurrentUtente = Utente(db, "abianchi");
                // A user with nothing saved may get null or an empty string; both count as no
                // layout here.
                Assert.Equal("", layout.GetLayoutInfo("ElencoCondomini", "gridCondomini") ?? "");
                SuiteApp.CurrentUtente = null;
                SuiteApp.ConfigDataLayer = null;
            }

            // Image lists indexed by enum value: one image per value.
            Assert.Equal(Enum.GetValues(typeof(LivelloSegnalazione)).Length, ImageLists16.LivelloSegnalazione.Images.Count);
            Assert.Equal(Enum.GetValues(typeof(TormeRa.Model.Assemblee.StatoAssemblea)).Length, ImageLists16.StatoAssemblea.Images.Count);
        }

        /// <summary>
        /// Creates a user in the config database and commits it, so that it exists there as the
        /// owner of saved layouts; surname and name just repeat the username.
        /// </summary>
        static Utente Utente(ConfigDb db, string username)
        {
            var uow = new UnitOfWork(db.Dl);
            var u = new Utente(uow) { Username = username, Cognome = username, Nome = username };
            uow.CommitChanges();
            return u;
        }

        /// <summary>Subject and message are required, and the service must be configured, before anything is sent.</summary>
        [Fact]
        public void Assistenza_RichiestaIncompletaONonConfigurata()
        {
            SuiteApp.CurrentUtente = new Utente(new Session((IDataLayer)null)) { Username = "mrossi", Email = "mario.rossi@studio.example" };
            FreshdeskIntegrationUtils.Configure("http://127.0.0.1:5105/", "fd-key");
            var richieste = Outbox.Durante(() =>
            {
                // The callbacks answer in turn: the request form, sent without a subject; the
                // warning box, closed with Ok; then the form again, closed with Annulla.
                var visti = Esegui(() => FreshdeskIntegrationUtils.InviaRichiesta(new Form()),
                    f =>
                    {
                        // The message row takes the free height and the message box fills it.
                        Assert.True(Tutti<TextBoxBase>(Tutti<MemoEdit>(f).Single()).Single().Height > f.ClientSize.Height / 2);
                        Digita(Tutti<MemoEdit>(f).Single(), "Messaggio senza oggetto"); Premi(f, "Invia");
                    },
                    Ok,
                    f => Premi(f, "Annulla"));
                // The second caption is the warning raised by the missing subject, and the outbox
                // stays empty after it.
                Assert.Equal("MessageBoxForm: Indicare oggetto e messaggio della richiesta", visti[1]);
            });
            Assert.Empty(richieste);

            // An empty key turns the service off, so InviaRichiesta shows only the message box and
            // never opens the request form.
            FreshdeskIntegrationUtils.Configure("http://127.0.0.1:5105/", "");
            Assert.False(FreshdeskIntegrationUtils.ServiceEnabled);
            var nonConfigurato = Esegui(() => FreshdeskIntegrationUtils.InviaRichiesta(new Form()), Ok);
            Assert.Equal("MessageBoxForm: Servizio assistenza non configurato", nonConfigurato.Single());
        }

        /// <summary>Esc on the notices shown for confirmation answers no, as Annulla does.</summary>
        [Fact]
        public void Segnalazioni_EscInConfermaAnnulla()
        {
            var segnalazioni = new List<Segnalazione> { new Segnalazione("Anagrafica", "Codice fiscale mancante") };
            bool confermato = true;
            // ProcessDialogKey is protected, so it is invoked through reflection with Escape, the
            // way the form receives a dialog key from the keyboard.
            Esegui(() => confermato = SegnalazioniUtils.ShowSegnalazioni(segnalazioni, true),
                f => typeof(Form).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f, new object[] { Keys.Escape }));
            Assert.False(confermato);
        }
    }
}
