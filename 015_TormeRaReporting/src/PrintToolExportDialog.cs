/*
 * Shows a fixed-layout dialog, built entirely in code, in which the user types a file name and
 * picks an export format. The format list mirrors PrintToolExportFormat: _formati holds the enum
 * values in order, and the combo box holds their descriptions in that same order, so a combo index
 * is also an index into _formati. NomeFile and Formato read and write the controls directly, and
 * GetEstensione derives the file extension from the chosen format.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Common.Extensions;

namespace TormeRa.Reporting
{
    /// <summary>Asks the file name and the format (PDF, RTF, XLSX) of a preview's export.</summary>
    public class PrintToolExportDialog : XtraForm
    {
        private readonly TextBox teNomeFile = new TextBox { Name = "teNomeFile", Location = new Point(12, 12), Width = 336 };
        private readonly ComboBox cbFormato = new ComboBox { Name = "cbFormato", Location = new Point(12, 40), Width = 336, DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// Enum.GetValues returns the values sorted by their underlying numbers, and item i of
        /// cbFormato describes _formati[i].
        /// </summary>
        private readonly PrintToolExportFormat[] _formati = Enum.GetValues(typeof(PrintToolExportFormat)).Cast<PrintToolExportFormat>().ToArray();

        public PrintToolExportDialog()
        {
            Text = "Esporta";
            ClientSize = new Size(360, 104);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            cbFormato.Items.AddRange(_formati.Select(f => (object)f.GetDescrizione()).ToArray());
            // Selecting the first entry keeps SelectedIndex valid, so Formato can be read before
            // the user makes any choice.
            cbFormato.SelectedIndex = 0;
            // A button with a DialogResult closes a modal form with that result, and AcceptButton
            // and CancelButton map Enter and Esc to these buttons.
            var bbConferma = new SimpleButton { Name = "bbConferma", Text = "Esporta", DialogResult = DialogResult.OK, Location = new Point(273, 70) };
            var bbAnnulla = new SimpleButton { Name = "bbAnnulla", Text = "Annulla", DialogResult = DialogResult.Cancel, Location = new Point(192, 70) };
            Controls.AddRange(new Control[] { teNomeFile, cbFormato, bbConferma, bbAnnulla });
            AcceptButton = bbConferma;
            CancelButton = bbAnnulla;
        }

        public string NomeFile { get => teNomeFile.Text; set => teNomeFile.Text = value; }

        /// <summary>
        /// The setter looks the value up in _formati, and a value outside the enum gives index -1,
        /// which clears the selection.
        /// </summary>
        public PrintToolExportFormat Formato { get => _formati[cbFormato.SelectedIndex]; set => cbFormato.SelectedIndex = Array.IndexOf(_formati, value); }

        /// <summary>
        /// The lower-cased enum member name after a dot, so a member named Pdf gives .pdf.
        /// </summary>
        public string GetEstensione() => "." + Formato.ToString().ToLowerInvariant();
    }
}
