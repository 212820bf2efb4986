using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraRichEdit;
using TormeRa.AssembleaOffline;
using TormeRa.Common.Enums;
using TormeRa.Common.Utils;
using TormeRa.ConfigModel;
using TormeRa.ImportExport.Export.Suite;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Studi;
using TormeRa.Reporting.MODELLI;
using TormeRa.Tests.Model;
using TormeRa.Utils;

namespace TormeRa.Tests.AssembleaOffline
{
    /// <summary>
    /// The offline program (002) set up as its Main does before Application.Run, with a temp folder
    /// standing for the exe's folder (TEMP, EXPORT, ARCHIVI, DATA\db.sql, MODELLI); the main window
    /// is shown by Manager(). Archives are made as the suite makes them: a model database filled
    /// here, exported by AssembleaExporter (011).
    /// </summary>
    sealed class Offline : IDisposable
    {
        readonly IDataLayer _precedente = XpoDefault.DataLayer;
        public readonly string Cartella = Path.Combine(Path.GetTempPath(), "ao-" + Guid.NewGuid().ToString("N"));
        public readonly AssembleaOfflineSettings Settings;
        readonly List<Form> _finestre = new List<Form>();

        public Offline()
        {
            SuiteApp.AppTempFolder = Path.Combine(Cartella, "TEMP");
            SuiteApp.SetUtenteOffline();
            Settings = new AssembleaOfflineSettings
            {
                Folder_Documenti_Transito = Path.Combine(Cartella, "EXPORT"),
                Folder_DbAssemblee = Path.Combine(Cartella, "ARCHIVI"),
                Folder_LocalData = Path.Combine(Cartella, "DATA"),
            };
            ColorUtils.Configure(Settings);
            GridUtils.Configure(Settings);
            FileUtils.Configure(Settings, 10);
            ModelliUtils.Configure(Cartella);
            foreach (var d in new[] { Settings.Folder_LocalData, Settings.Folder_DbAssemblee, FileUtils.DirectoryTransito, FileUtils.DirectoryExport, SuiteApp.AppTempFolder })
                FileUtils.CreaDirectory(d);
            XpoDefault.DataLayer = null;
            Settings.AppDataLayer = XpoUtils.CreateDatabaseAndDataLayer(SQLiteConnectionProvider.GetConnectionString(Path.Combine(Settings.Folder_LocalData, "db.sql")), typeof(ArchivioCondominio).Assembly);
            typeof(ArchivioCondominio).Assembly.GetType("TormeRa.AssembleaOffline.Program").GetField("AppSettings").SetValue(null, Settings);
        }

        public string Archivi => Settings.Folder_DbAssemblee;

        /// <summary>
        /// A meeting of condominio with two owners convened (Rossi Mario on A1 600/1000, Bianchi Luca on
        /// A2 400/1000) and one ordinary item, exported by AssembleaExporter to file; its id.
        /// </summary>
        public Guid CreaArchivio(string file, string condominio)
        {
            using (var cfg = new ConfigDb())
            {
                SuiteApp.ConfigDataLayer = cfg.Dl;
                using (var uow = new UnitOfWork(cfg.Dl))
                {
                    new TechnicalConfigurations(uow) { Categoria = CategoryTC.ASSEMBLEA_CODICI, Valore = "DLG1;DLG2" };
                    uow.CommitChanges();
                }
                XpoDefault.DataLayer = ModelDb.Crea();
                try
                {
                    Guid id;
                    using (var uow = new UnitOfWork())
                    {
                        var studio = new StudioAmministratori(uow) { Denominazione = "Studio Verdi" };
                        var c = new Condominio(uow) { Denominazione = condominio, Studio = studio };
                        var g = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria 2024", Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
                        var tabella = new TabellaMillesimale(uow) { Gestione = g, Descrizione = "Proprietà" };
                        var a = new Assemblea(uow)
                        {
                            Gestione = g, Tabella = tabella, Descrizione = "Assemblea ordinaria", Tipo = TipoAssemblea.Ordinaria,
                            DataPreparazione = new DateTime(2024, 3, 1), OggettoConvocazione = "Rendiconto 2024",
                            PrimaConvocazioneData = new DateTime(2024, 3, 20, 18, 0, 0), PrimaConvocazioneSede = "Studio",
                            SecondaConvocazioneData = new DateTime(2024, 3, 21, 18, 0, 0), SecondaConvocazioneSede = "Sala condominiale",
                        };
                        new OrdineDelGiorno(uow) { Assemblea = a, Ord = 1, TipoDelibera = TipoDelibera.Ordinaria };
                        foreach (var (codice, nome, millesimi) in new[] { ("A1", "Rossi Mario", 600m), ("A2", "Bianchi Luca", 400m) })
                        {
                            var u = new UnitaImmobiliare(uow) { Condominio = c, Codice = codice, Descrizione = "Appartamento " + codice };
                            new MillesimiUnita(uow) { TabellaMillesimale = tabella, UnitaImmobiliare = u, Millesimi = millesimi };
                            var s = new Soggetto(uow) { Denominazione = nome, Studio = studio };
                            var i = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, UnitaImmobiliare = u, Soggetto = s };
                            new RegistroPercentuali(uow) { Intestatario = i, DataRiferimento = g.Inizio, Ruolo = 100m, Proprieta = 100m, TipoRuolo = RuoloIntestatario.Proprietario };
                            new ConvocazioneSoggetto(uow) { Assemblea = a, Soggetto = s, Convocato = true, CodiceConvocazione = "C" + codice, Millesimi = millesimi };
                            new ConvocazioneIntestatario(uow) { Assemblea = a, IdIntestatario = i.Id };
                        }
                        uow.CommitChanges();
                        id = a.Id;
                    }
                    new AssembleaExporter(file).Execute(id, null);
                    return id;
                }
                finally
                {
                    XpoDefault.DataLayer = null;
                    SuiteApp.ConfigDataLayer = null;
                }
            }
        }

        /// <summary>The program's main window, shown and loaded.</summary>
        public AssembleeManager Manager()
        {
            var m = new AssembleeManager();
            _finestre.Add(m);
            m.Show();
            Application.DoEvents();
            return m;
        }

        public T Apri<T>(string file, Func<UnitOfWork, T> leggi)
        {
            using (var dl = XpoUtils.CreateDataLayer(SQLiteConnectionProvider.GetConnectionString(file), typeof(Assemblea).Assembly, false))
            using (var uow = new UnitOfWork(dl))
                return leggi(uow);
        }

        public void Dispose()
        {
            _finestre.ForEach(f => f.Dispose());
            Settings.AppDataLayer.Dispose();
            XpoDefault.DataLayer = _precedente;
        }
    }

    /// <summary>
    /// Drives the program's windows through their controls: buttons are pressed, modal windows that
    /// open are handed to an answer function once each (its steps run after the modal loop starts,
    /// so they may open further windows), file dialogs get a path typed into their file-name box.
    /// </summary>
    static class Ui
    {
        public static List<string> Con(Action azione, Action<Form> risposta)
        {
            var visti = new List<string>();
            var fatti = new HashSet<Form>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !fatti.Contains(f)).ToList())
                    {
                        fatti.Add(f);
                        visti.Add(f.GetType().Name + ": " + f.Text);
                        f.BeginInvoke((Action)(() => risposta(f)));
                    }
                };
                timer.Start();
                azione();
            }
            return visti;
        }

        /// <summary>Presses a button of the form (found by name) and answers the windows it opens.</summary>
        public static List<string> Premi(Control c, string pulsante, Action<Form> risposta) => Con(() => Premi(c, pulsante), risposta);

        public static void Premi(Control c, string pulsante) => Trova<Button>(c, pulsante).PerformClick();

        public static T Trova<T>(Control c, string nome) where T : Control => (T)c.Controls.Find(nome, true).Single();

        public static GridView Vista(Control c, string grid = "grid") => (GridView)Trova<GridControl>(c, grid).MainView;

        /// <summary>Message boxes are answered Yes (an OK box closes as well), file dialogs get the path, other forms go to altro.</summary>
        public static Action<Form> Risposte(string percorso = null, Action<Form> altro = null) => f =>
        {
            if (f.GetType().Name.StartsWith("MessageBox")) f.DialogResult = DialogResult.Yes;
            else if (f.GetType().FullName.Contains("CommonDialog")) ScegliFile(f, percorso);
            else if (altro != null) altro(f);
            else f.DialogResult = DialogResult.Cancel;
        };

        static void ScegliFile(Form f, string percorso)
        {
            var nome = Tutti<ComboBox>(f).First(x => x.DropDownStyle == ComboBoxStyle.DropDown && x.GetType() == typeof(ComboBox));
            nome.Text = percorso;
            Tutti<Button>(f).First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
        }

        static IEnumerable<T> Tutti<T>(Control c) where T : Control =>
            c.Controls.Cast<Control>().SelectMany(x => (x is T t ? new[] { t } : new T[0]).Concat(Tutti<T>(x)));

        /// <summary>The rows the main window lists.</summary>
        public static List<ArchivioCondominio> Elenco(AssembleeManager m)
        {
            var v = Vista(m);
            return Enumerable.Range(0, v.RowCount).Select(i => (ArchivioCondominio)v.GetRow(i)).ToList();
        }

        /// <summary>Focuses the listed row of the meeting.</summary>
        public static void Seleziona(AssembleeManager m, Guid idAssemblea)
        {
            var v = Vista(m);
            v.FocusedRowHandle = Elenco(m).FindIndex(a => a.IdAssemblea == idAssemblea);
        }

        /// <summary>
        /// A left click on the cell of the row and column (by field name) of the main window's list,
        /// sent to the grid's table as the mouse sends it: button down and button up at the cell's middle.
        /// </summary>
        public static void Clicca(AssembleeManager m, int rowHandle, string campo)
        {
            var v = Vista(m);
            var tabella = v.GridControl.Controls.OfType<DataGridView>().First();
            var cella = tabella.GetCellDisplayRectangle(tabella.Columns[campo].Index, v.GetVisibleIndex(rowHandle), false);
            var punto = (IntPtr)(((cella.Y + cella.Height / 2) << 16) | (cella.X + cella.Width / 2));
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var (messaggio, tasti) in new[] { (0x201, 1), (0x202, 0) })
                wndProc.Invoke(tabella, new object[] { Message.Create(tabella.Handle, messaggio, (IntPtr)tasti, punto) });
            Application.DoEvents();
        }

        public static string Testo(byte[] docx)
        {
            using (var server = new RichEditDocumentServer())
            using (var ms = new MemoryStream(docx))
            {
                server.LoadDocument(ms, DocumentFormat.OpenXml);
                return server.Text;
            }
        }
    }
}
