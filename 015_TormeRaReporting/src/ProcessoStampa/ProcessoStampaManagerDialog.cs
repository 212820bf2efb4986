/*
 * Lists the print runs the current user has saved, newest first, and lets one be reopened or
 * deleted. Carica fills the list from the database and stores each run's id in the item Tag.
 * Selezionato reads that id back for the Ripristina and Elimina buttons. Elimina removes the
 * stored archive and the records, then calls Carica again so the list matches the database.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using TormeRa.DocumentStorage;
using TormeRa.Utils;

namespace TormeRa.Reporting.ProcessoStampa
{
    /// <summary>The current user's saved print runs: Ripristina reopens one (ProcessoStampaUtils.Recupera), Elimina deletes it with its archive.</summary>
    public class ProcessoStampaManagerDialog : XtraForm
    {
        /// <summary>
        /// Single selection, so Selezionato reads only the first selected item; HideSelection off
        /// keeps the row highlighted while a button has focus.
        /// </summary>
        private readonly ListView lvProcessi = new ListView { Name = "lvProcessi", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };

        public ProcessoStampaManagerDialog()
        {
            Text = "Processi di stampa memorizzati";
            ClientSize = new Size(620, 300);
            StartPosition = FormStartPosition.CenterParent;
            lvProcessi.Columns.Add("Data", 120);
            lvProcessi.Columns.Add("Titolo", 240);
            lvProcessi.Columns.Add("Descrizione", 240);
            var bbRipristina = new SimpleButton { Name = "bbRipristina", Text = "Ripristina" };
            var bbElimina = new SimpleButton { Name = "bbElimina", Text = "Elimina" };
            var bbChiudi = new SimpleButton { Name = "bbChiudi", Text = "Chiudi", DialogResult = DialogResult.Cancel };
            // After restoring, the manager closes; with nothing selected, the click does nothing.
            bbRipristina.Click += (s, e) => { if (Selezionato is Guid id) { ProcessoStampaUtils.Recupera(id); Close(); } };
            bbElimina.Click += (s, e) => { if (Selezionato is Guid id && Msg.Confirm("Eliminare il processo di stampa selezionato?")) Elimina(id); };
            var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            pulsanti.Controls.AddRange(new Control[] { bbChiudi, bbElimina, bbRipristina });
            Controls.Add(lvProcessi);
            Controls.Add(pulsanti);
            CancelButton = bbChiudi;
            Carica();
        }

        /// <summary>
        /// Null when nothing is selected; otherwise the Tag set in Carica, always a Guid.
        /// </summary>
        private Guid? Selezionato => lvProcessi.SelectedItems.Count == 0 ? (Guid?)null : (Guid)lvProcessi.SelectedItems[0].Tag;

        private void Carica()
        {
            lvProcessi.Items.Clear();
            using (var uow = new UnitOfWork())
            {
                var idUtente = SuiteApp.CurrentUtente.Id;
                // The user filter runs in the query; the date ordering is done in memory after
                // ToList.
                foreach (var p in uow.Query<TormeRa.Model.Utilita.ProcessoStampa>().Where(p => p.IdUtente == idUtente).ToList().OrderByDescending(p => p.DataMemorizzazione))
                    lvProcessi.Items.Add(new ListViewItem(new[] { $"{p.DataMemorizzazione:dd/MM/yyyy HH:mm}", p.Titolo, p.DescrizioneProcessoStampa }) { Tag = p.Id });
            }
        }

        /// <summary>Deletes the saved run (its records and the stored archive of its PDFs).</summary>
        public void Elimina(Guid id)
        {
            using (var uow = new UnitOfWork())
            {
                var p = uow.GetObjectByKey<TormeRa.Model.Utilita.ProcessoStampa>(id);
                // A run that is already gone is ignored, and the list is not reloaded.
                if (p == null) return;
                // The stored archive is removed before the records are deleted.
                DocumentStorageManager.RemoveDocumentREAL(p);
                // The child records are deleted explicitly together with the run, and all three
                // deletions are saved in one commit.
                uow.Delete(p.Destinatari.ToList());
                uow.Delete(p.Reports.ToList());
                uow.Delete(p);
                uow.CommitChanges();
            }
            Carica();
        }
    }
}
