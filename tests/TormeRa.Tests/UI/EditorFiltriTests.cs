/*
 * Builds list screens on the base filter forms and a supplier editor on the generic entity editor,
 * then drives them against data committed to the test data layer. Archivio commits two offices
 * with buildings and management periods and keeps only their ids, so each test reloads what it
 * needs. Sessione logs in a super admin and sets the global filters that a screen reads when it
 * opens; disposing it clears the user, the filters and the authorization manager, so no state
 * leaks into the next test. Ribbon finds the filter editors hosted in the screen's tool strips,
 * and Voci reads an editor's drop-down items from the ComboBox inside it. The editor tests bind a
 * record through CurrentItem and read the errors from the editor's error provider.
 */
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using OfficeOpenXml;
using TormeRa.Authorization;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using TormeRa.Editors;
using TormeRa.Forms;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Studi;
using TormeRa.Tests.ImportExport;
using static TormeRa.Tests.UI.Finestre;

namespace TormeRa.Tests.UI
{
    /// <summary>
    /// UI3: the ribbon filters of the list screens (office, building, management period from the
    /// global filters, cascading on the user's choice), the entity editors (validator errors beside
    /// the editors, write claim) and the contact and reminder grids.
    /// </summary>
    public class EditorFiltriTests
    {
        // The list screens of the program derive from the base filter forms.
        class ElencoCondomini : BaseFiltroCondominioForm { }
        class ElencoGestioni : BaseFiltroGestioneForm { }
        /// <summary>
        /// The transfers screen adds a sent-state filter and a start-date filter to the office,
        /// building and period filters.
        /// </summary>
        class ElencoBonifici : BaseFiltroBonificiForm { }

        /// <summary>A supplier editor as the supplier screens build it: fields bound to the record, its contacts grid.</summary>
        class FornitoreEditor : G_FornitoreEditor
        {
            /// <summary>
            /// The three fields get consecutive tab indexes in the same order as the constructor
            /// stacks them on screen.
            /// </summary>
            public readonly TextEdit Denominazione = new TextEdit { Name = "txtDenominazione", TabIndex = 0 };
            public readonly TextEdit PartitaIva = new TextEdit { Name = "txtPartitaIva", TabIndex = 1 };
            public readonly TextEdit CodiceFiscale = new TextEdit { Name = "txtCodiceFiscale", TabIndex = 2 };
            /// <summary>
            /// The contacts grid is docked at the bottom, below the stacked fields, so it leaves
            /// them uncovered.
            /// </summary>
            public readonly GridContattiEditor Contatti = new GridContattiEditor { Dock = DockStyle.Bottom, Height = 150 };
            /// <summary>
            /// A new array is built on each call, but it always holds the same three field
            /// instances.
            /// </summary>
            TextEdit[] Campi => new[] { Denominazione, PartitaIva, CodiceFiscale };

            public FornitoreEditor()
            {
                int y = 0;
                // Each field is placed 25 pixels below the one before it, so the tops are 0, 25
                // and 50.
                foreach (var c in Campi) { c.Top = y; y += 25; Controls.Add(c); }
                Controls.Add(Contatti);
            }

            /// <summary>
            /// Returns the message the base editor's error provider shows beside the control, or an
            /// empty string when that field has no error.
            /// </summary>
            public string Errore(Control c) => _errorProvider.GetError(c);

            /// <summary>
            /// Undoes BindToItem: it drops every field binding and the grid's source, so a field is
            /// never bound to two records at once.
            /// </summary>
            protected override void ClearBindings()
            {
                foreach (var c in Campi) c.DataBindings.Clear();
                Contatti.ClearDataSource();
            }

            /// <summary>
            /// Formatting is on and updates go out on each property change, so a typed value
            /// reaches the record at once; that is why the record already holds the typed VAT
            /// number right after typing.
            /// </summary>
            protected override void BindToItem(Fornitore item)
            {
                Denominazione.DataBindings.Add("EditValue", item, nameof(Fornitore.Denominazione), true, DataSourceUpdateMode.OnPropertyChanged);
                PartitaIva.DataBindings.Add("EditValue", item, nameof(Fornitore.PartitaIva), true, DataSourceUpdateMode.OnPropertyChanged);
                CodiceFiscale.DataBindings.Add("EditValue", item, nameof(Fornitore.CodiceFiscale), true, DataSourceUpdateMode.OnPropertyChanged);
                Contatti.SetDataSource(item.Contatti);
            }

            protected override void EnableControl(bool isEnabled)
            {
                // Without a record the fields are disabled; with a record but without the write
                // claim on suppliers they stay enabled but read-only.
                var scrittura = isEnabled && CheckAutorizzazione(SuiteClaim.Fornitori, ClaimLevel.Scrittura);
                foreach (var c in Campi) { c.Enabled = isEnabled; c.ReadOnly = !scrittura; }
            }
        }

        /// <summary>Rossi's office (Aurora with two periods, Borgo with one, Cedro deactivated) and Bianchi's (Delfino).</summary>
        sealed class Archivio
        {
            /// <summary>
            /// Only ids are kept, because the unit of work that created the objects is disposed
            /// when the constructor ends.
            /// </summary>
            public Guid Rossi, Bianchi, Aurora, Borgo, Cedro, Delfino, Aurora2023, Aurora2024, Borgo2024, Delfino2024;

            public Archivio(Ambiente amb)
            {
                using (var uow = new UnitOfWork())
                {
                    var rossi = amb.Studio(uow);
                    var bianchi = new StudioAmministratori(uow) { Denominazione = "Studio Bianchi" };
                    // Local helpers: a building of an office, optionally deactivated, and a
                    // management period running one calendar year.
                    Condominio C(StudioAmministratori s, string nome, bool disattivato = false) => new Condominio(uow) { Studio = s, Denominazione = nome, Disattivato = disattivato };
                    Gestione G(Condominio c, string nome, int anno) => new Gestione(uow) { Condominio = c, Descrizione = nome, DescrizioneBreve = nome, Inizio = new DateTime(anno, 1, 1), Fine = new DateTime(anno, 12, 31) };
                    // Cedro is the deactivated building; Delfino belongs to the second office.
                    var aurora = C(rossi, "Aurora"); var borgo = C(rossi, "Borgo"); var cedro = C(rossi, "Cedro", true); var delfino = C(bianchi, "Delfino");
                    var a23 = G(aurora, "Aurora 2023", 2023); var a24 = G(aurora, "Aurora 2024", 2024); var b24 = G(borgo, "Borgo 2024", 2024); var d24 = G(delfino, "Delfino 2024", 2024);
                    // The rows are committed so the screens, which load them in their own
                    // sessions, can find them.
                    uow.CommitChanges();
                    (Rossi, Bianchi, Aurora, Borgo, Cedro, Delfino) = (rossi.Id, bianchi.Id, aurora.Id, borgo.Id, cedro.Id, delfino.Id);
                    (Aurora2023, Aurora2024, Borgo2024, Delfino2024) = (a23.Id, a24.Id, b24.Id, d24.Id);
                }
            }
        }

        /// <summary>A super admin logged in (he sees every office), with the given global filters; all undone on Dispose.</summary>
        sealed class Sessione : IDisposable
        {
            public Sessione(Guid studio, Guid condominio, Guid gestione)
            {
                // A super admin sees every office, so the office filter lists both offices.
                SuiteApp.CurrentUtente = new Utente(new Session((IDataLayer)null)) { Username = "admin", SuperAdmin = true };
                // Tests pass Guid.Empty for a building or a period when none is saved.
                SuiteApp.FiltriGlobali = new AppFiltriGlobali { IdStudio = studio, IdCondominio = condominio, IdGestione = gestione };
            }

            public void Dispose()
            {
                SuiteApp.CurrentUtente = null;
                SuiteApp.FiltriGlobali = null;
                // The authorization manager set by the editor tests is cleared here as well.
                SuiteApp.Auth = null;
            }
        }

        /// <summary>The editors the ribbon shows, in order.</summary>
        static List<T> Ribbon<T>(Form f) where T : Control =>
            Tutti<ToolStrip>(f).SelectMany(t => t.Items.OfType<ToolStripControlHost>()).Select(h => h.Control)
                .SelectMany(c => new[] { c }.Concat(Tutti<Control>(c))).OfType<T>().ToList();

        /// <summary>
        /// The editor's items as text, in the order the drop-down shows them.
        /// </summary>
        static List<string> Voci(BaseEdit editor) => Tutti<ComboBox>(editor).Single().Items.Cast<object>().Select(o => o.ToString()).ToList();

        /// <summary>Presses the editor's delete button (the ribbon may hold it in its overflow).</summary>
        static void Cancella(BaseEdit editor) =>
            editor.PerformClick(((RepositoryItemButtonEdit)editor.Properties).Buttons.Cast<EditorButton>().Single(b => b.Kind == ButtonPredefines.Delete));

        /// <summary>
        /// The form is shown without being modal, and messages are pumped once so that its load
        /// handling runs and its filters are set before the test reads them.
        /// </summary>
        static T Apri<T>() where T : Form, new()
        {
            var f = new T();
            f.Show();
            Application.DoEvents();
            return f;
        }

        /// <summary>
        /// The saved office, building and period are selected when the screen opens, active
        /// buildings first; picking another building empties the period and lists that building's
        /// periods, newest first; clearing the office empties everything below it.
        /// </summary>
        [Fact]
        public void FiltroGestione_DaiFiltriGlobaliEPerScelta()
        {
            using (var amb = new Ambiente())
            {
                var a = new Archivio(amb);
                using (new Sessione(a.Rossi, a.Aurora, a.Aurora2023))
                using (var f = Apri<ElencoGestioni>())
                {
                    // The three saved global filters are selected as soon as the screen opens.
                    Assert.Equal((a.Rossi, a.Aurora, a.Aurora2023), (f.FiltroStudio.Id, f.FiltroCondominio.Id, f.FiltroGestione.Id));
                    var studio = Ribbon<LookUpEdit>(f)[0];
                    var condominio = Ribbon<LookUpEdit>(f)[1];
                    var gestione = Ribbon<ImageComboBoxEdit>(f).Single();
                    Assert.Equal(new[] { "Studio Bianchi", "Studio Rossi" }, Voci(studio).OrderBy(x => x));
                    // The other office's building is missing; the deactivated building comes after
                    // the active ones.
                    Assert.Equal(new[] { "Aurora", "Borgo", "Cedro" }, Voci(condominio));
                    // The building's periods are listed newest first, while the saved, older
                    // period stays selected.
                    Assert.Equal(new[] { "Aurora 2024", "Aurora 2023" }, Voci(gestione));
                    Assert.Equal("Aurora 2023", gestione.Text);

                    // Picking another building drops the period, because it belongs to the
                    // previous building, and reloads the period list.
                    Scegli(condominio, "Borgo");
                    Assert.Equal(a.Borgo, f.FiltroCondominio.Id);
                    Assert.Null(f.FiltroGestione);
                    Assert.Equal(new[] { "Borgo 2024" }, Voci(gestione));
                    Scegli(gestione, "Borgo 2024");
                    Assert.Equal(a.Borgo2024, f.FiltroGestione.Id);

                    // Clearing the office empties the building and the period and their lists.
                    Cancella(studio);
                    Assert.Null(f.FiltroStudio);
                    Assert.Null(f.FiltroCondominio);
                    Assert.Null(f.FiltroGestione);
                    Assert.Empty(Voci(condominio));
                    Assert.Empty(Voci(gestione));
                }
            }
        }

        /// <summary>
        /// A change of the global filters reloads an open screen; a saved building of another
        /// office and a saved period of another building are not kept.
        /// </summary>
        [Fact]
        public void FiltroGestione_FiltriGlobaliAggiornatiScartanoSceltaIncoerente()
        {
            using (var amb = new Ambiente())
            {
                var a = new Archivio(amb);
                using (new Sessione(a.Rossi, a.Aurora, a.Aurora2024))
                using (var f = Apri<ElencoGestioni>())
                {
                    // Setting the global filters reloads the open screen in place, with no need to
                    // reopen it.
                    SuiteApp.FiltriGlobali = new AppFiltriGlobali { IdStudio = a.Bianchi, IdCondominio = a.Delfino, IdGestione = a.Delfino2024 };
                    Assert.Equal((a.Bianchi, a.Delfino, a.Delfino2024), (f.FiltroStudio.Id, f.FiltroCondominio.Id, f.FiltroGestione.Id));
                    Assert.Equal(new[] { "Delfino" }, Voci(Ribbon<LookUpEdit>(f)[1]));

                    // The saved building belongs to the other office, so the building and its
                    // period are both dropped and only the office is kept.
                    SuiteApp.FiltriGlobali = new AppFiltriGlobali { IdStudio = a.Bianchi, IdCondominio = a.Aurora, IdGestione = a.Aurora2024 };
                    Assert.Equal(a.Bianchi, f.FiltroStudio.Id);
                    Assert.Null(f.FiltroCondominio);
                    Assert.Null(f.FiltroGestione);

                    // The building is valid but the saved period belongs to a different building,
                    // so only the period is dropped.
                    SuiteApp.FiltriGlobali = new AppFiltriGlobali { IdStudio = a.Rossi, IdCondominio = a.Borgo, IdGestione = a.Aurora2024 };
                    Assert.Equal(a.Borgo, f.FiltroCondominio.Id);
                    Assert.Null(f.FiltroGestione);
                }
            }
        }

        /// <summary>
        /// The user setting NascondiCondominiDisattivati leaves deactivated buildings out of the
        /// list (and drops a saved one); otherwise they are listed after the active ones.
        /// </summary>
        [Theory]
        [InlineData(false, new[] { "Aurora", "Borgo", "Cedro" }, true)]
        [InlineData(true, new[] { "Aurora", "Borgo" }, false)]
        public void FiltroCondominio_CondominiDisattivati(bool nascondi, string[] elenco, bool cedroScelto)
        {
            // The settings class lives in the program assembly, so it is reached through
            // reflection via its static Default property.
            var settings = (ApplicationSettingsBase)typeof(BaseListForm).Assembly.GetType("TormeRa.Properties.Settings").GetProperty("Default").GetValue(null);
            using (var amb = new Ambiente())
            {
                var a = new Archivio(amb);
                // The setting is changed before the screen opens and put back to false in finally,
                // so the other tests see the default.
                settings["NascondiCondominiDisattivati"] = nascondi;
                try
                {
                    // The saved building is the deactivated one, and no period is saved.
                    using (new Sessione(a.Rossi, a.Cedro, Guid.Empty))
                    using (var f = Apri<ElencoCondomini>())
                    {
                        Assert.Equal(elenco, Voci(Ribbon<LookUpEdit>(f)[1]));
                        // When deactivated buildings are hidden, the saved one is not kept either,
                        // and the building filter is null.
                        Assert.Equal(cedroScelto ? a.Cedro : (Guid?)null, f.FiltroCondominio?.Id);
                    }
                }
                finally { settings["NascondiCondominiDisattivati"] = false; }
            }
        }

        /// <summary>
        /// The transfers screen starts on the transfers not sent in the last six months; the state
        /// picked in the ribbon maps to sent (true), not sent (false) or all (null).
        /// </summary>
        [Fact]
        public void FiltroBonifici_StatoEDataIniziali()
        {
            using (var amb = new Ambiente())
            {
                var a = new Archivio(amb);
                using (new Sessione(a.Rossi, a.Aurora, a.Aurora2024))
                using (var f = Apri<ElencoBonifici>())
                {
                    Assert.Equal((a.Rossi, a.Aurora, a.Aurora2024), (f.FiltroStudio.Id, f.FiltroCondominio.Id, f.FiltroGestione.Id));
                    // False means only the transfers that have not been sent.
                    Assert.False(f.FiltroStato);
                    // The start date is six months before today.
                    Assert.Equal(DateTime.Today.AddMonths(-6), f.FiltroDataDa);
                    // The state combo is the one offering "TUTTI", which sets it apart from the
                    // period combo, also an ImageComboBoxEdit.
                    var stato = Ribbon<ImageComboBoxEdit>(f).Single(e => Voci(e).Contains("TUTTI"));
                    Assert.Equal("NON INVIATI", stato.Text);

                    Scegli(stato, "TUTTI");
                    Assert.Null(f.FiltroStato);
                    Scegli(stato, "INVIATI");
                    Assert.True(f.FiltroStato);

                    // Clearing the only date editor in the ribbon removes the start date.
                    Cancella(Ribbon<DateEdit>(f).Single());
                    Assert.Null(f.FiltroDataDa);
                }
            }
        }

        /// <summary>
        /// The supplier editor shows the validator's errors beside the fields bound to them and
        /// focuses the first; the typed values reach the record, which then validates; its
        /// contacts grid shows the transfer column of supplier contacts and not the print ones.
        /// Without a record the fields are disabled.
        /// </summary>
        [Fact]
        public void EditorFornitore_ErroriDelValidatoreEContatti()
        {
            using (var amb = new Ambiente())
            using (var uow = new UnitOfWork())
            using (var form = new Form { Width = 800, Height = 400 })
            using (new Sessione(amb.IdStudio, Guid.Empty, Guid.Empty))
            {
                // An authorization manager with no config data layer, set up so that the claim
                // check made by EnableControl has a manager to ask.
                SuiteApp.Auth = new AuthManager(null, Guid.Empty, false);
                SuiteApp.Auth.SetUser(Guid.NewGuid(), true, false);
                var fornitore = new Fornitore(uow) { Denominazione = "Idraulica Rossi", Tipo = TipologiaFornitore.Societa };
                (fornitore.Indirizzo.Via, fornitore.Indirizzo.Cap, fornitore.Indirizzo.Comune, fornitore.Indirizzo.SiglaProvincia) = ("Via Roma 1", "20100", "Milano", "MI");
                fornitore.Contatti.Add(new ContattoFornitore(uow) { Tipologia = TipoContatto.Email, Riferimento = "info@idraulica.example" });
                var editor = new FornitoreEditor { Dock = DockStyle.Fill };
                form.Controls.Add(editor);
                form.Show();
                int legature = 0;
                // BindCompleted is counted on every change of CurrentItem, including the change to
                // null further down.
                editor.BindCompleted += (s, e) => legature++;

                editor.CurrentItem = fornitore;
                Assert.Equal(1, legature);
                // A field without an error gives an empty string, not null.
                Assert.Equal("", editor.Errore(editor.Denominazione));
                Assert.Equal("Partita IVA obbligatoria per le SOCIETA'", editor.Errore(editor.PartitaIva));
                Assert.Equal("Codice Fiscale obbligatorio per tutti i tipi di fornitore", editor.Errore(editor.CodiceFiscale));
                // The first field in error is the VAT number, which sits above the tax code, and
                // it receives the focus.
                Assert.True(editor.FocusFirstError());
                Assert.True(editor.PartitaIva.ContainsFocus);
                Assert.False(editor.GetValidationResult().IsValid);

                // The contacts editor's first DataGridView is the grid whose headers and cells are
                // checked.
                var contatti = Tutti<DataGridView>(editor.Contatti).First();
                var intestazioni = contatti.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToList();
                Assert.Contains("B.", intestazioni);
                Assert.DoesNotContain("S", intestazioni);
                Assert.Contains(contatti.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()), c => Equals(c.FormattedValue, "info@idraulica.example"));

                // The typed values travel through the property-change bindings into the record.
                Digita(editor.PartitaIva, "01234567890");
                Digita(editor.CodiceFiscale, "01234567890");
                // With both fields filled in, the company supplier now passes validation.
                Assert.True(editor.GetValidationResult().IsValid);
                Assert.Equal("01234567890", fornitore.PartitaIva);

                // Clearing the record raises BindCompleted as well, bringing the count to 2.
                editor.CurrentItem = null;
                Assert.Equal(2, legature);
                Assert.False(editor.Denominazione.Enabled);
                // With no record there is no result at all, rather than an invalid one.
                Assert.Null(editor.GetValidationResult());
            }
        }

        /// <summary>The editor's fields are editable only with the write claim on suppliers.</summary>
        [Theory]
        [InlineData(ClaimLevel.Lettura, true)]
        [InlineData(ClaimLevel.Scrittura, false)]
        public void EditorFornitore_SolaLetturaSenzaClaimDiScrittura(ClaimLevel livello, bool solaLettura)
        {
            using (var amb = new Ambiente())
            using (var cfg = new ConfigDb())
            using (var uow = new UnitOfWork())
            using (new Sessione(amb.IdStudio, Guid.Empty, Guid.Empty))
            {
                // The id of a newly registered installation, used both for the user's
                // authorization and for the manager.
                var installazione = cfg.PrimaInstallazione("A1");
                Guid idUtente;
                using (var cuow = new UnitOfWork(cfg.Dl))
                {
                    var utente = new Utente(cuow) { Username = "operatore" };
                    var profilo = new ProfiloAutorizzazioni(cuow) { Descrizione = "Operatore" };
                    // The profile grants only the supplier claim, at the level under test.
                    profilo.Claims.Add(new ProfiloAutorizzazioniClaim(cuow) { ClaimId = SuiteClaim.Fornitori.Id, Livello = livello });
                    new AutorizzazioneUtenteInstallazione(cuow) { Utente = utente, Installazione = cuow.GetObjectByKey<Installazione>(installazione), ProfiloAutorizzazioniInstallazione = profilo };
                    cuow.CommitChanges();
                    idUtente = utente.Id;
                }
                // The manager reads the user's profile for this installation from the config
                // database.
                SuiteApp.Auth = new AuthManager(cfg.Dl, installazione, false);
                SuiteApp.Auth.SetUser(idUtente, false, false);

                using (var editor = new FornitoreEditor())
                {
                    editor.CurrentItem = new Fornitore(uow) { Denominazione = "Idraulica Rossi" };
                    Assert.True(editor.Denominazione.Enabled);
                    // The fields are enabled in both cases, because there is a record; only
                    // ReadOnly depends on the claim level.
                    Assert.Equal(solaLettura, editor.Denominazione.ReadOnly);
                }
            }
        }

        /// <summary>The automatic reminder of a subject's contact can be edited only on e-mail and PEC contacts.</summary>
        [Theory]
        [InlineData(TipoContatto.Email, true)]
        [InlineData(TipoContatto.EmailPec, true)]
        [InlineData(TipoContatto.Cellulare, false)]
        public void ContattiSoggetto_SollecitoAutomaticoSoloEmailEPec(TipoContatto tipo, bool modificabile)
        {
            using (var amb = new Ambiente())
            using (var uow = new UnitOfWork())
            using (var form = new Form { Width = 1100, Height = 300 })
            {
                var soggetto = new Soggetto(uow) { Denominazione = "Rossi Mario", Studio = amb.Studio(uow) };
                var contatto = new ContattoSoggetto(uow) { Tipologia = tipo, Riferimento = "mario.rossi" };
                soggetto.Contatti.Add(contatto);
                var griglia = new GridContattiSoggettoEditor { Dock = DockStyle.Fill };
                form.Controls.Add(griglia);
                form.Show();
                griglia.SetDataSource(soggetto.Contatti);

                var tabella = Tutti<DataGridView>(griglia).First();
                // The "S" column of the generic contacts grid does not appear for subjects.
                Assert.DoesNotContain("S", tabella.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                var colonna = tabella.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Sollecito");
                // The grid needs the focus and a current cell before BeginEdit, which returns
                // false when the cell is read-only.
                tabella.Focus();
                tabella.CurrentCell = tabella.Rows[0].Cells[colonna.Index];
                var aperto = tabella.BeginEdit(false);
                Assert.Equal(modificabile, aperto);
                if (aperto)
                {
                    // Ticked as a click on the check box does.
                    ((DataGridViewCheckBoxCell)tabella.CurrentCell).EditingCellFormattedValue = true;
                    // Marking the cell dirty lets EndEdit push the ticked value to the bound
                    // contact.
                    tabella.NotifyCurrentCellDirty(true);
                    tabella.EndEdit();
                }
                // For a mobile contact the edit never opens, so the flag stays at its default of
                // false.
                Assert.Equal(modificabile, contatto.SollecitoAutomatico);
            }
        }

        /// <summary>
        /// The reminders list shows the plain text of each message (the full body when there is
        /// one), shows the rows added to the same list when loaded again, and exports what it
        /// shows to the Excel file the user names.
        /// </summary>
        [Fact]
        public void ListaAvvisi_ElencoEdEsportazione()
        {
            using (var amb = new Ambiente())
            using (var form = new Form { Width = 1200, Height = 400 })
            {
                var lista = new ListaAvvisi { Dock = DockStyle.Fill };
                form.Controls.Add(lista);
                form.Show();
                var avvisi = new List<StoricoReminder>
                {
                    new StoricoReminder { identificativoIntestatario = "Rossi Mario", Corpo = "breve", CorpoFull = "<p>Rata <b>scaduta</b></p>", DataoraInvio = new DateTime(2024, 3, 1) },
                };
                // The same list instance is loaded again after a row is added, and the grid must
                // show the new row.
                lista.CaricaNuovo(avvisi);
                // The full body is preferred over the short one, and its markup is reduced to
                // plain text.
                Assert.Equal(new[] { "Rata scaduta" }, Colonna(lista, "Corpo"));

                avvisi.Add(new StoricoReminder { identificativoIntestatario = "Bianchi Anna", Corpo = "<i>Sollecito</i>", DataoraInvio = new DateTime(2024, 4, 1) });
                lista.CaricaNuovo(avvisi);
                Assert.Equal(new[] { "Rossi Mario", "Bianchi Anna" }, Colonna(lista, "Intestatario"));
                // The second reminder has no full body, so its short body is shown with the italic
                // tags removed.
                Assert.Equal(new[] { "Rata scaduta", "Sollecito" }, Colonna(lista, "Corpo"));

                // The export file is placed in the environment's file area.
                var file = amb.File("avvisi.xlsx");
                // Esegui handles the save dialog: the text goes into its editable plain ComboBox,
                // the file-name box, and the button with the text "Save" confirms it.
                Esegui(() => lista.EsportaGriglia(), f =>
                {
                    Tutti<ComboBox>(f).First(x => x.DropDownStyle == ComboBoxStyle.DropDown && x.GetType() == typeof(ComboBox)).Text = file;
                    Tutti<Button>(f).First(b => b.Text == "Save").PerformClick();
                });
                using (var xlsx = new ExcelPackage(new FileInfo(file)))
                {
                    var foglio = xlsx.Workbook.Worksheets[1];
                    // The header row is read to find the Corpo column, so the check does not
                    // depend on the column order.
                    var intestazioni = Enumerable.Range(1, foglio.Dimension.End.Column).Select(c => foglio.Cells[1, c].Text).ToList();
                    var corpo = intestazioni.IndexOf("Corpo") + 1;
                    // If the column is missing, the failure message lists the headers that were
                    // found.
                    Assert.True(corpo > 0, string.Join("|", intestazioni));
                    // Rows 2 and 3 hold the two reminders in grid order, with the same plain text
                    // the grid shows.
                    Assert.Equal(new[] { "Rata scaduta", "Sollecito" }, new[] { foglio.Cells[2, corpo].Text, foglio.Cells[3, corpo].Text });
                }
            }
        }
    }
}
