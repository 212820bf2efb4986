/*
 * Builds a form with one labelled text editor for each main field of a Soggetto, each bound to the
 * property of the same name on the object it receives. Edits go straight into that object, so it
 * already holds them when the form closes, whichever way it closes. Conferma and Annulla only set
 * the DialogResult the caller reads.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Forms.Edit
{
    /// <summary>
    /// Edits a subject's main data in its own session; the caller commits the session when the
    /// dialog returns OK.
    /// </summary>
    public class SoggettoEditDialog : XtraForm
    {
        private readonly Soggetto _soggetto;
        private readonly TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        private readonly SimpleButton bbConferma = new SimpleButton { Text = "Conferma", DialogResult = DialogResult.OK };
        private readonly SimpleButton bbAnnulla = new SimpleButton { Text = "Annulla", DialogResult = DialogResult.Cancel };

        public SoggettoEditDialog(Soggetto soggetto)
        {
            _soggetto = soggetto;
            // A null or empty Denominazione gives the title for a new subject; a null soggetto
            // fails at this line.
            Text = string.IsNullOrEmpty(soggetto.Denominazione) ? "Nuovo soggetto" : soggetto.Denominazione;
            ClientSize = new System.Drawing.Size(460, 300);
            StartPosition = FormStartPosition.CenterParent;
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            AggiungiCampo("Denominazione", nameof(Soggetto.Denominazione));
            AggiungiCampo("Cognome", nameof(Soggetto.Cognome));
            AggiungiCampo("Nome", nameof(Soggetto.Nome));
            AggiungiCampo("Codice fiscale", nameof(Soggetto.CodiceFiscale));
            AggiungiCampo("Partita IVA", nameof(Soggetto.PartitaIva));
            AggiungiCampo("PEC", nameof(Soggetto.Pec));
            AggiungiCampo("Note", nameof(Soggetto.Note));

            var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            pulsanti.Controls.Add(bbAnnulla);
            pulsanti.Controls.Add(bbConferma);
            Controls.Add(panel);
            Controls.Add(pulsanti);
            // With AcceptButton set, pressing Enter in any of the single-line fields confirms the
            // dialog.
            AcceptButton = bbConferma;
            CancelButton = bbAnnulla;
        }

        private void AggiungiCampo(string etichetta, string proprieta)
        {
            var editor = new TextEdit { Name = "txt" + proprieta, Dock = DockStyle.Fill };
            // OnPropertyChanged pushes every change into the object as it is typed, and formatting
            // is enabled so values are converted between the editor and the property type. The
            // property is named by a string, and the nameof calls keep that string in step with
            // Soggetto.
            editor.DataBindings.Add("EditValue", _soggetto, proprieta, true, DataSourceUpdateMode.OnPropertyChanged);
            panel.Controls.Add(new LabelControl { Text = etichetta, AutoSize = true }, 0, panel.RowCount);
            panel.Controls.Add(editor, 1, panel.RowCount);
            panel.RowCount++;
        }
    }
}
