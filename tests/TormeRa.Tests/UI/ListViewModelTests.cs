/*
 * Exercises the list-and-detail view models on Soggetto through two subclasses. One filters by
 * office through GetQuery; the other uses the base query. Each test seeds two subjects on XPO's
 * default data layer, loads the list, and opens a record with EditItem before saving, deleting or
 * closing. Confirmations are answered through Esegui and Rispondi. Nome reads the database through
 * a fresh session, so it checks what was committed rather than what a view model holds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using TormeRa.Contracts;
using TormeRa.Model.Anagrafiche;
using TormeRa.Tests.ImportExport;
using static TormeRa.Tests.UI.Finestre;

namespace TormeRa.Tests.UI
{
    /// <summary>
    /// UI3: the list-and-detail contract of the list screens: the list in its own session, the record
    /// edited in another, saved through its validator (refusals listed in ValidationErrorDialog) and
    /// deleted after confirmation.
    /// </summary>
    public class ListViewModelTests
    {
        /// <summary>The office's subjects, as a subjects list screen would declare them.</summary>
        class ElencoSoggetti : ListViewModel2<Soggetto, Guid>
        {
            /// <summary>
            /// Office Id that GetQuery filters on, so only subjects of this office are listed.
            /// </summary>
            readonly Guid _studio;
            public ElencoSoggetti(Guid studio) { _studio = studio; }
            /// <summary>
            /// All permission overrides return true, so CanSave and CanDelete below depend only on
            /// whether a record is open.
            /// </summary>
            public override bool UserCanDelete(Soggetto item) => true;
            public override bool UserCanSave(Soggetto item) => true;
            public override bool UserCanNew() => true;
            public override bool UserCanView(Soggetto item) => true;
            /// <summary>
            /// The query runs in the list's session, not in the edit session.
            /// </summary>
            protected override IQueryable<Soggetto> GetQuery() => new XPQuery<Soggetto>(ListUoW).Where(s => s.Studio.Id == _studio);
        }

        /// <summary>
        /// Declares no query, so the list comes from the base class's own.
        /// </summary>
        class ElencoSoggettiV1 : ListViewModel<Soggetto, Guid>
        {
            public override bool UserCanDelete(Soggetto item) => true;
            public override bool UserCanSave(Soggetto item) => true;
            public override bool UserCanNew() => true;
            public override bool UserCanView(Soggetto item) => true;
        }

        static void Soggetti(Ambiente amb)
        {
            // A parameterless UnitOfWork uses XPO's default data layer, the same one Nome and the
            // view models read.
            using (var uow = new UnitOfWork())
            {
                new Soggetto(uow) { Denominazione = "Rossi Mario", Studio = amb.Studio(uow) };
                new Soggetto(uow) { Denominazione = "Bianchi Anna", Studio = amb.Studio(uow) };
                uow.CommitChanges();
            }
        }

        /// <summary>
        /// A new session per call sees only committed data, and GetObjectByKey yields null once the
        /// subject is deleted, which the delete checks use.
        /// </summary>
        static string Nome(Guid id) { using (var uow = new UnitOfWork()) return uow.GetObjectByKey<Soggetto>(id)?.Denominazione; }

        [Fact]
        public void UI3_ElencoModificaSalvataggioEliminazione()
        {
            using (var amb = new Ambiente())
            {
                Soggetti(amb);
                var vm = new ElencoSoggetti(amb.IdStudio);
                int elenchi = 0, modifiche = 0;
                vm.ElencoLoaded += (s, e) => elenchi++;
                vm.ActivateEditModeEvent += (s, e) => modifiche++;
                // Loading fires ElencoLoaded once; the handler's counter proves it.
                vm.Loadelenco();
                Assert.Equal(new[] { "Bianchi Anna", "Rossi Mario" }, vm.Elenco.Select(x => x.Denominazione).OrderBy(x => x));
                Assert.Equal(1, elenchi);

                var rossi = vm.Elenco.Single(x => x.Denominazione == "Rossi Mario");
                vm.EditItem(rossi);
                Assert.Equal(1, modifiche);
                // The record being edited is a different instance from the list's, loaded in the
                // edit session.
                Assert.NotSame(rossi, vm.CurrentItem);
                Assert.True(vm.CanSave && vm.CanDelete);

                // Saved in the edit session, then shown in the list's copy.
                vm.CurrentItem.Denominazione = "Rossi Mario Luigi";
                // The list's copy stays unchanged until the save.
                Assert.Equal("Rossi Mario", rossi.Denominazione);
                vm.SaveCurrentItem();
                Assert.Equal("Rossi Mario Luigi", Nome(rossi.Id));
                // After the save, the list's copy carries the new name too, so the list is
                // refreshed from the saved record.
                Assert.Equal("Rossi Mario Luigi", rossi.Denominazione);

                // Deleting asks first: No keeps the subject, Yes removes it from list and database.
                var visti = Esegui(() => vm.DeleteCurrentItem(), Rispondi(DialogResult.No));
                // The confirmation text ends with the record's string form, so it reads
                // CurrentItem while it is still open.
                Assert.Equal("MessageBoxForm: Eliminare l'oggetto: " + vm.CurrentItem, visti.Single());
                Assert.NotNull(Nome(rossi.Id));
                Esegui(() => vm.DeleteCurrentItem(), Rispondi(DialogResult.Yes));
                Assert.Null(Nome(rossi.Id));
                Assert.Equal(new[] { "Bianchi Anna" }, vm.Elenco.Select(x => x.Denominazione));
                // A completed delete closes the detail, so CanSave and CanDelete both go false.
                Assert.Null(vm.CurrentItem);
                Assert.False(vm.CanSave || vm.CanDelete);
            }
        }

        /// <summary>An invalid record is not saved: its errors are listed and it stays open for correction.</summary>
        [Fact]
        public void Salvataggio_NonValidoMostraGliErrori()
        {
            using (var amb = new Ambiente())
            {
                Soggetti(amb);
                var vm = new ElencoSoggetti(amb.IdStudio);
                bool fallito = false;
                vm.ValidationFailedEvent += (s, e) => fallito = true;
                vm.Loadelenco();
                var bianchi = vm.Elenco.Single(x => x.Denominazione == "Bianchi Anna");
                vm.EditItem(bianchi);
                // An empty name makes the validator refuse the save.
                vm.CurrentItem.Denominazione = "";
                List<string> errori = null;
                // The errors window lists one line per refusal in its only ListBox; the handler
                // copies them before closing it with "Chiudi".
                Esegui(() => vm.SaveCurrentItem(), f => { errori = Tutti<ListBox>(f).Single().Items.Cast<string>().ToList(); Premi(f, "Chiudi"); });
                Assert.True(fallito);
                // Each error line starts with the property name and a colon.
                Assert.Contains(errori, e => e.StartsWith("Denominazione:"));
                Assert.Equal("Bianchi Anna", Nome(bianchi.Id));
                Assert.NotNull(vm.CurrentItem);

                // Leaving the unsaved edit asks first; No keeps it open.
                var visti = Esegui(() => Assert.False(vm.CanClose()), Rispondi(DialogResult.No));
                Assert.Equal("MessageBoxForm: Le modifiche non salvate andranno perse, continuare?", visti.Single());
                Assert.NotNull(vm.CurrentItem);
            }
        }

        /// <summary>The first contract reports whether the confirmed delete happened.</summary>
        [Fact]
        public void ListViewModel_EliminazioneRestituisceEsito()
        {
            using (var amb = new Ambiente())
            {
                Soggetti(amb);
                var vm = new ElencoSoggettiV1();
                vm.Loadelenco();
                vm.EditItem(vm.Elenco.Single(x => x.Denominazione == "Rossi Mario"));
                bool esito = true;
                // The first contract returns false when No is answered, and true once Yes deletes
                // the record.
                Esegui(() => esito = vm.DeleteCurrentItem(), Rispondi(DialogResult.No));
                Assert.False(esito);
                Esegui(() => esito = vm.DeleteCurrentItem(), Rispondi(DialogResult.Yes));
                Assert.True(esito);
                Assert.Equal(new[] { "Bianchi Anna" }, vm.Elenco.Select(x => x.Denominazione));
            }
        }

        /// <summary>Leaving an unchanged record closes it, so asking again, or changing the selection, finds nothing open.</summary>
        [Fact]
        public void CanClose_ChiudeIlDettaglioSenzaModifiche()
        {
            using (var amb = new Ambiente())
            {
                Soggetti(amb);
                var vm = new ElencoSoggetti(amb.IdStudio);
                vm.Loadelenco();
                vm.EditItem(vm.Elenco.Single(x => x.Denominazione == "Rossi Mario"));
                // With no changes, CanClose returns true without asking and closes the record, so
                // CurrentItem is null after it.
                Assert.True(vm.CanClose());
                Assert.Null(vm.CurrentItem);
                Assert.False(vm.CanSave);
                Assert.True(vm.CanClose());
                // Changing the selection with no record open must go through without error, for
                // both contracts.
                vm.SetListSelectedItem(vm.Elenco.First());

                var v1 = new ElencoSoggettiV1();
                v1.Loadelenco();
                v1.EditItem(v1.Elenco.Single(x => x.Denominazione == "Rossi Mario"));
                Assert.True(v1.CanClose());
                Assert.Null(v1.CurrentItem);
                Assert.True(v1.CanClose());
                v1.SetListSelectedItem(v1.Elenco.First());
            }
        }
    }
}
