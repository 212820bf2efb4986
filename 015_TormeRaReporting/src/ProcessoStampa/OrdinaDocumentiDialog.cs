/*
 * Lets the user reorder and retitle a list of document order entries before confirming. The
 * constructor sorts deep copies of the entries into NuovoOrdinamento and binds them through one
 * BindingSource to a single Titolo column. Su and Giù call Sposta with the binding source's
 * current position. Sposta moves the entry, renumbers it and refreshes the grid. The caller reads
 * NuovoOrdinamento after an OK result.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Reporting.ReportContainers;

namespace TormeRa.Reporting.ProcessoStampa
{
    /// <summary>Reorders (Su/Giù) and renames (title cell) the documents; NuovoOrdinamento holds them numbered from 1.</summary>
    public class OrdinaDocumentiDialog : XtraForm
    {
        /// <summary>
        /// Columns are added by hand because AutoGenerateColumns is off, so only the title is
        /// shown; row add and delete are disabled, so the list length never changes in the dialog.
        /// </summary>
        private readonly DataGridView gridDocumenti = new DataGridView
        {
            Name = "gridDocumenti", Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
        };
        private readonly BindingSource _bs = new BindingSource();

        public OrdinaDocumentiDialog(List<OrdinamentoDocumento> ordinamento)
        {
            // The entries are built as new objects in Sort order, so grid edits and moves never
            // touch the caller's list; on Annulla the caller's list is left as it was.
            NuovoOrdinamento = ordinamento.OrderBy(x => x.Sort).Select(x => new OrdinamentoDocumento { ReportId = x.ReportId, Titolo = x.Titolo, Sort = x.Sort }).ToList();
            Text = "Riordina / rinomina documenti";
            ClientSize = new Size(480, 360);
            StartPosition = FormStartPosition.CenterParent;
            _bs.DataSource = NuovoOrdinamento;
            // The column is editable and writes straight into the bound entry's Titolo.
            gridDocumenti.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(OrdinamentoDocumento.Titolo), HeaderText = "Titolo", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            gridDocumenti.DataSource = _bs;

            var bbSu = new SimpleButton { Name = "bbSu", Text = "Su" };
            var bbGiu = new SimpleButton { Name = "bbGiu", Text = "Giù" };
            var bbConferma = new SimpleButton { Name = "bbConferma", Text = "Conferma", DialogResult = DialogResult.OK };
            var bbAnnulla = new SimpleButton { Name = "bbAnnulla", Text = "Annulla", DialogResult = DialogResult.Cancel };
            // Position is -1 when the list is empty, which Sposta rejects.
            bbSu.Click += (s, e) => Sposta(_bs.Position, -1);
            bbGiu.Click += (s, e) => Sposta(_bs.Position, 1);
            var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            pulsanti.Controls.AddRange(new Control[] { bbAnnulla, bbConferma, bbGiu, bbSu });
            Controls.Add(gridDocumenti);
            Controls.Add(pulsanti);
            AcceptButton = bbConferma;
            CancelButton = bbAnnulla;
        }

        public List<OrdinamentoDocumento> NuovoOrdinamento { get; }

        /// <summary>Moves the document at index by delta places and renumbers Sort from 1.</summary>
        public void Sposta(int index, int delta)
        {
            var nuovo = index + delta;
            // Out-of-range moves are ignored; with 3 entries, index 0 with delta -1 gives -1 and
            // index 2 with delta 1 gives 3, so both return.
            if (index < 0 || nuovo < 0 || nuovo >= NuovoOrdinamento.Count) return;
            var doc = NuovoOrdinamento[index];
            NuovoOrdinamento.RemoveAt(index);
            NuovoOrdinamento.Insert(nuovo, doc);
            // Sort always ends up 1..Count in list order; moving C up in [A,B,C] gives [A,C,B]
            // with Sort 1,2,3.
            for (var i = 0; i < NuovoOrdinamento.Count; i++) NuovoOrdinamento[i].Sort = i + 1;
            // The list was changed behind the binding source, so the grid has to be told that its
            // items changed; false keeps the column schema.
            _bs.ResetBindings(false);
            // Selection follows the moved entry, so repeated clicks keep moving the same document.
            _bs.Position = nuovo;
        }
    }
}
