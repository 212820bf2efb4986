using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using TormeRa.Model.Studi;
using TormeRa.Tests.Model;

namespace TormeRa.Tests.ImportExport
{
    /// <summary>
    /// What the import/export jobs run on: a fresh model database as XPO's default data layer (the
    /// importers open `new UnitOfWork()`), a temp folder as the suite's temp/transit folder and one
    /// office. The previous default data layer comes back on Dispose.
    /// </summary>
    sealed class Ambiente : IDisposable
    {
        readonly IDataLayer _precedente = XpoDefault.DataLayer;
        public readonly string Cartella = Path.Combine(Path.GetTempPath(), "ie-" + Guid.NewGuid().ToString("N"));
        public Guid IdStudio { get; }

        public Ambiente()
        {
            Directory.CreateDirectory(Cartella);
            SuiteApp.AppTempFolder = Cartella;
            XpoDefault.DataLayer = ModelDb.Crea();
            using (var uow = new UnitOfWork())
            {
                var studio = new StudioAmministratori(uow) { Denominazione = "Studio Rossi" };
                uow.CommitChanges();
                IdStudio = studio.Id;
            }
        }

        public string File(string nome) => Path.Combine(Cartella, nome);

        public StudioAmministratori Studio(Session s) => s.GetObjectByKey<StudioAmministratori>(IdStudio);

        public void Dispose() => XpoDefault.DataLayer = _precedente;
    }

    /// <summary>
    /// Answers the modal windows (message boxes, pickers, notice lists) that the action opens, on the
    /// same thread, through a WinForms timer: the answer function gets each modal form and returns
    /// its result (null: Cancel). The forms met are returned by type name and title.
    /// </summary>
    static class Dialoghi
    {
        public static List<string> Rispondi(Action azione, Func<Form, DialogResult?> risposta)
        {
            var visti = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        visti.Add(f.GetType().Name + ": " + f.Text);
                        f.DialogResult = risposta(f) ?? DialogResult.Cancel;
                    }
                };
                timer.Start();
                azione();
            }
            return visti;
        }

        /// <summary>Yes/OK to everything.</summary>
        public static List<string> Conferma(Action azione) =>
            Rispondi(azione, f => f.GetType().Name.StartsWith("MessageBox") ? DialogResult.Yes : DialogResult.OK);
    }
}
