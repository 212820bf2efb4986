/*
 * Builds a dialog listing the built-in generic covers followed by the office's own, and copies the
 * selection, title and notes into coverOptions when Conferma is clicked. The combo box shows only
 * descriptions, so its indexes must stay aligned with the copertine list it was filled from.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Model.Condomini;

namespace TormeRa.Reporting.MODELLI
{
    /// <summary>The cover chosen for a print, with the title and notes written on it.</summary>
    public class CoverOptions
    {
        public ModelloDocumentoTmp Cover { get; set; }
        /// <summary>
        /// False both when no cover was picked and when the dialog was cancelled, because Cover
        /// starts null.
        /// </summary>
        public bool IsCoverSelected => Cover != null;
        public string Title { get; set; }
        public string CoverNotes { get; set; }
    }

    /// <summary>Picks a cover template (built-in generic ones, then the office's) and its title and notes; coverOptions holds the choice after OK.</summary>
    public class CopertinaPicker : XtraForm
    {
        public readonly CoverOptions coverOptions = new CoverOptions();

        public CopertinaPicker(Condominio condominio)
        {
            var copertine = ModelliUtils.GetModelliPredefiniti(DefinizioneModello.Copertine.COPERTINA_GENERICA);
            // Office covers are added only when the condominium and its office are known;
            // otherwise just the generic ones are offered.
            if (condominio?.Studio != null)
                copertine.AddRange(ModelliUtils.GetModelliDisponibili(condominio.Studio, DefinizioneModello.Copertine.COPERTINA_SPECIFICA));
            Text = "Copertina";
            ClientSize = new Size(380, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            var cbCopertina = new ComboBox { Name = "cbCopertina", Location = new Point(90, 12), Width = 278, DropDownStyle = ComboBoxStyle.DropDownList };
            cbCopertina.Items.AddRange(copertine.Select(c => (object)c.Descrizione).ToArray());
            // With no covers at all, nothing is selected, so confirming leaves Cover null.
            if (copertine.Count > 0) cbCopertina.SelectedIndex = 0;
            var teTitolo = new TextBox { Name = "teTitolo", Location = new Point(90, 40), Width = 278 };
            var teNote = new TextBox { Name = "teNote", Location = new Point(90, 68), Size = new Size(278, 90), Multiline = true };
            var bbConferma = new SimpleButton { Name = "bbConferma", Text = "Conferma", DialogResult = DialogResult.OK, Location = new Point(293, 166) };
            var bbAnnulla = new SimpleButton { Name = "bbAnnulla", Text = "Annulla", DialogResult = DialogResult.Cancel, Location = new Point(212, 166) };
            bbConferma.Click += (s, e) =>
            {
                // Index i in the combo is copertine[i] because items were added in list order and
                // the combo is not sorted.
                coverOptions.Cover = cbCopertina.SelectedIndex < 0 ? null : copertine[cbCopertina.SelectedIndex];
                coverOptions.Title = teTitolo.Text;
                coverOptions.CoverNotes = teNote.Text;
            };
            Controls.AddRange(new Control[] {
                new Label { Text = "Copertina", Location = new Point(12, 15), AutoSize = true }, cbCopertina,
                new Label { Text = "Titolo", Location = new Point(12, 43), AutoSize = true }, teTitolo,
                new Label { Text = "Note", Location = new Point(12, 71), AutoSize = true }, teNote, bbConferma, bbAnnulla });
            // Enter, including in the notes box since it does not accept returns, clicks Conferma
            // and so also fills coverOptions.
            AcceptButton = bbConferma;
            CancelButton = bbAnnulla;
        }
    }
}
