/*
 * Opens the subject and owner browse dialogs on data committed through a UnitOfWork on the default
 * data layer, picks a grid row and checks what each dialog hands back. Dati builds the fixture
 * shared by every test: one building with one management period, a real and a virtual owner of two
 * of its units, and a subject of another office. Dati returns the first owner's id, so a test can
 * reload that owner in its own session, exclude it or attach instalments to it. Apri shows a
 * dialog with one callback for each window that opens in turn, and returns the dialog result
 * together with the captions of the windows seen.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using TormeRa.Forms.Browse;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Rate.Dilazione;
using TormeRa.Model.Studi;
using TormeRa.Tests.ImportExport;
using static TormeRa.Tests.UI.Finestre;

namespace TormeRa.Tests.UI
{
    /// <summary>
    /// UI2: the browse dialogs list the office's subjects and a management period's owners from the
    /// default data layer (as the screens open them), and hand back the row picked in the grid.
    /// </summary>
    public class BrowseDialogsTests
    {
        /// <summary>Rossi (real) and Bianchi (virtual) owners of a building of the office; Verdi of another office.</summary>
        static Guid Dati(Ambiente amb, UnitOfWork uow, out Condominio condominio, out Gestione gestione)
        {
            // The environment's office, loaded into this unit of work so the new objects can
            // reference it.
            var studio = amb.Studio(uow);
            condominio = new Condominio(uow) { Denominazione = "Condominio Aurora", Studio = studio };
            // The new-subject test later expects this street to be copied into the address of the
            // subject it creates.
            condominio.Indirizzo.Via = "Via Roma";
            gestione = new Gestione(uow) { Condominio = condominio, Descrizione = "Ordinaria 2024", Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
            var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario", Studio = studio, Tipo = TipoSoggetto.Reale };
            var bianchi = new Soggetto(uow) { Denominazione = "Bianchi Anna", Studio = studio, Tipo = TipoSoggetto.Virtuale };
            // This subject belongs to another office, so no list of this office may ever show it.
            new Soggetto(uow) { Denominazione = "Verdi Luca", Studio = new StudioAmministratori(uow) { Denominazione = "Altro studio" } };
            var u1 = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A1" };
            var rossiA1 = new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = u1, Soggetto = rossi, Codice = 1, CodiceUnitaInGestione = "A1" };
            // The second owner holds unit A2 under code 2; the first holds A1 under code 1, so
            // each owner is easy to tell apart by unit code.
            new IntestatarioUnitaImmobiliare(uow) { Gestione = gestione, UnitaImmobiliare = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = "A2" }, Soggetto = bianchi, Codice = 2, CodiceUnitaInGestione = "A2" };
            // The dialogs query the default data layer, so the rows must be committed before a
            // dialog can list them.
            uow.CommitChanges();
            // The id is returned instead of the object, because tests reload the owner by key in
            // the session they use.
            return rossiA1.Id;
        }

        [Fact]
        public void UI2_SceltaSoggettoEIntestatario()
        {
            using (var amb = new Ambiente())
            using (var uow = new UnitOfWork())
            {
                var idRossiA1 = Dati(amb, uow, out _, out var gestione);

                var browse = new BrowseSoggettoDialog(amb.Studio(uow));
                var (esito, _) = Apri(browse, f =>
                {
                    // Only the office's two subjects are listed, sorted by name; the other
                    // office's subject is left out.
                    Assert.Equal(new[] { "Bianchi Anna", "Rossi Mario" }, Colonna(f, "Denominazione"));
                    Clicca(f, "Rossi Mario");
                    Premi(f, "Seleziona");
                });
                Assert.Equal(DialogResult.OK, esito);
                // SelectedItem is the subject of the clicked row, read once the dialog has closed
                // with OK.
                Assert.Equal("Rossi Mario", browse.SelectedItem.Denominazione);

                // Rossi's unit is excluded (already taken over): only Bianchi is offered.
                var esclusi = new[] { uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(idRossiA1) };
                // No unit is given here, and the owner in the exclusion list is left out of the
                // grid.
                var intestatario = new BrowseIntestatarioDialog(gestione, null, new DateTime(2024, 6, 30), esclusi);
                (esito, _) = Apri(intestatario, f =>
                {
                    // The title is built from the building name and the period description.
                    Assert.Equal("Selezione Intestatario - Condominio Aurora - Ordinaria 2024", f.Text);
                    Assert.Equal(new[] { "Bianchi Anna" }, Colonna(f, "Denominazione"));
                    Clicca(f, "Bianchi Anna");
                    Premi(f, "Seleziona");
                });
                Assert.Equal(DialogResult.OK, esito);
                // The selection is the owner record itself, so its unit code in the period shows
                // which row was taken.
                Assert.Equal("A2", intestatario.SelectedItem.CodiceUnitaInGestione);
            }
        }

        /// <summary>
        /// With a building of reference only its owners are listed (real ones only when asked), and
        /// Nuovo offers its address to the new subject, which is saved and added to the list.
        /// </summary>
        [Fact]
        public void BrowseSoggetto_FiltriENuovoSoggetto()
        {
            using (var amb = new Ambiente())
            using (var uow = new UnitOfWork())
            {
                Dati(amb, uow, out var condominio, out _);
                // With the building given and only real subjects asked, the virtual owner drops
                // out and one name remains.
                var soloReali = new BrowseSoggettoDialog(amb.Studio(uow), condominio, new BrowseSoggettoOptions { OnlyRealSubjects = true });
                Assert.Equal(DialogResult.Cancel, Apri(soloReali, f => { Assert.Equal(new[] { "Rossi Mario" }, Colonna(f, "Denominazione")); Premi(f, "Annulla"); }).Esito);

                var browse = new BrowseSoggettoDialog(amb.Studio(uow), condominio);
                // The windows in order: the browse dialog, where Nuovo is pressed; a question
                // answered Yes to prefill the address; the subject editor, where a name is typed
                // and confirmed; then the browse dialog again, now listing the new subject.
                var (esito, visti) = Apri(browse,
                    f => Premi(f, "Nuovo"),
                    Rispondi(DialogResult.Yes),
                    f => { Digita(Controllo<TextEdit>(f, "txtDenominazione"), "Neri Carla"); Premi(f, "Conferma"); },
                    f => { Assert.Equal(new[] { "Bianchi Anna", "Neri Carla", "Rossi Mario" }, Colonna(f, "Denominazione").OrderBy(x => x)); Premi(f, "Annulla"); });
                Assert.Equal(DialogResult.Cancel, esito);
                // The second caption is the question about prefilling the address from the
                // building.
                Assert.StartsWith("MessageBoxForm: Precompilare l'indirizzo", visti[1]);

                // A fresh unit of work shows the subject was committed with the office and street,
                // not just added in memory.
                using (var verifica = new UnitOfWork())
                {
                    var neri = verifica.Query<Soggetto>().Single(s => s.Denominazione == "Neri Carla");
                    Assert.Equal(amb.IdStudio, neri.Studio.Id);
                    Assert.Equal("Via Roma", neri.Indirizzo.Via);
                }
            }
        }

        /// <summary>An owner whose instalments are under a confirmed deferment cannot be picked for a takeover.</summary>
        [Fact]
        public void BrowseIntestatario_DilazioneConfermataRifiutata()
        {
            using (var amb = new Ambiente())
            using (var uow = new UnitOfWork())
            {
                var idRossiA1 = Dati(amb, uow, out _, out var gestione);
                var rossi = uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(idRossiA1);
                // One instalment tied to a confirmed deferment is enough to make its owner
                // ineligible for a takeover.
                new Rata(uow) { Intestatario = rossi, Descrizione = "Rata 1", Importo = 100m, DataScadenza = new DateTime(2024, 3, 31), DilazioneAssociata = new DilazioneRateCondomino(uow) { Stato = StatoDilazione.Confermata } };
                uow.CommitChanges();

                // The unit passed is the first owner's unit, with no date and no exclusions.
                var dlg = new BrowseIntestatarioDialog(gestione, rossi.UnitaImmobiliare, null, null);
                // The pick is refused with a warning, closed with Ok; the dialog stays open and is
                // then closed with Annulla.
                var (esito, visti) = Apri(dlg, f => { Clicca(f, "Rossi Mario"); Premi(f, "Seleziona"); }, Ok, f => Premi(f, "Annulla"));
                Assert.Equal(DialogResult.Cancel, esito);
                Assert.Equal("MessageBoxForm: Intestatario con dilazione rate collegata, rimuovere la dilazione prima di effettuare un subentro", visti[1]);
                // The refused row never becomes the selection, so nothing is handed back.
                Assert.Null(dlg.SelectedItem);
            }
        }
    }
}
