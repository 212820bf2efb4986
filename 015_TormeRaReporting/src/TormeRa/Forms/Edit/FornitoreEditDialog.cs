/*
 * Shows a form that edits a supplier's text fields in place. Each field is a text editor bound
 * directly to a supplier property, laid out in a two-column table with labels on the left. The OK
 * and Cancel buttons only set the dialog result; nothing here saves or reverts the supplier.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Forms.Edit
{
    /// <summary>
    /// Edits a supplier's main data in its own session; the caller commits the session when the
    /// dialog returns OK.
    /// </summary>
    public class FornitoreEditDialog : XtraForm
    {
        private readonly Fornitore _fornitore;
        private readonly TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };

        public FornitoreEditDialog(Fornitore fornitore)
        {
            _fornitore = fornitore;
            // A supplier with no name is titled as new.
            Text = string.IsNullOrEmpty(fornitore.Denominazione) ? "Nuovo fornitore" : fornitore.Denominazione;
            ClientSize = new System.Drawing.Size(460, 260);
            StartPosition = FormStartPosition.CenterParent;
            // Fixed 130-pixel label column; the editors take the remaining width.
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            AggiungiCampo("Denominazione", nameof(Fornitore.Denominazione));
            AggiungiCampo("Cognome", nameof(Fornitore.Cognome));
            AggiungiCampo("Nome", nameof(Fornitore.Nome));
            AggiungiCampo("Codice fiscale", nameof(Fornitore.CodiceFiscale));
            AggiungiCampo("Partita IVA", nameof(Fornitore.PartitaIva));
            AggiungiCampo("Note", nameof(Fornitore.Note));

            var bbConferma = new SimpleButton { Text = "Conferma", DialogResult = DialogResult.OK };
            var bbAnnulla = new SimpleButton { Text = "Annulla", DialogResult = DialogResult.Cancel };
            var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // Right-to-left flow puts the first added button, Annulla, at the right edge, with
            // Conferma to its left.
            pulsanti.Controls.Add(bbAnnulla);
            pulsanti.Controls.Add(bbConferma);
            Controls.Add(panel);
            Controls.Add(pulsanti);
            // Enter and Esc close the dialog with OK or Cancel through these buttons.
            AcceptButton = bbConferma;
            CancelButton = bbAnnulla;
        }

        private void AggiungiCampo(string etichetta, string proprieta)
        {
            var editor = new TextEdit { Name = "txt" + proprieta, Dock = DockStyle.Fill };
            // OnPropertyChanged writes each change straight to the supplier, so edits are already
            // on the object even when the dialog is cancelled.
            editor.DataBindings.Add("EditValue", _fornitore, proprieta, true, DataSourceUpdateMode.OnPropertyChanged);
            // RowCount serves as the next free row and grows after both controls are placed, so
            // the fields appear in call order.
            panel.Controls.Add(new LabelControl { Text = etichetta, AutoSize = true }, 0, panel.RowCount);
            panel.Controls.Add(editor, 1, panel.RowCount);
            panel.RowCount++;
        }
    }
}
