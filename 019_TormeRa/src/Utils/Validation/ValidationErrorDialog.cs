/*
 * Shows one line per failure of a FluentValidation ValidationResult, with the title naming the
 * object. Chiudi is both the accept and the cancel button, so Enter and Esc alike close the dialog
 * with OK.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FluentValidation.Results;

namespace TormeRa.Utils.Validation
{
    /// <summary>Lists the validation errors of an object that could not be saved.</summary>
    public class ValidationErrorDialog : XtraForm
    {
        private readonly ListBox lstErrori = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
        private readonly SimpleButton bbChiudi = new SimpleButton { Text = "Chiudi", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };

        public ValidationErrorDialog(string oggetto, ValidationResult risultato)
        {
            Text = $"Dati non validi: {oggetto}";
            ClientSize = new System.Drawing.Size(520, 260);
            StartPosition = FormStartPosition.CenterParent;
            // The Fill list is added before the Bottom button. WinForms docks the later-added
            // control first, so the button takes the bottom strip and the list fills the rest.
            Controls.Add(lstErrori);
            Controls.Add(bbChiudi);
            AcceptButton = bbChiudi;
            CancelButton = bbChiudi;
            // A null result gives an empty list. A failure with no property name shows only its
            // message.
            foreach (var errore in risultato?.Errors ?? Enumerable.Empty<ValidationFailure>())
                lstErrori.Items.Add(string.IsNullOrEmpty(errore.PropertyName) ? errore.ErrorMessage : $"{errore.PropertyName}: {errore.ErrorMessage}");
        }
    }
}
