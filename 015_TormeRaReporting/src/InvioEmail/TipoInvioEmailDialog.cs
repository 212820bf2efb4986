/*
 * Offers a check box per send channel, preset from the sender: a channel starts checked only when
 * it is both requested and correctly configured, and cannot be ticked at all when its
 * configuration is not valid.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Mail;

namespace TormeRa.Reporting.InvioEmail
{
    /// <summary>Chooses which of the office's channels (ordinary email, PEC) the send uses; a channel whose configuration is not valid cannot be chosen.</summary>
    public class TipoInvioEmailDialog : XtraForm
    {
        private readonly CheckBox ceNormali;
        private readonly CheckBox cePec;

        public TipoInvioEmailDialog(MailSender sender)
        {
            Text = "Tipo di invio email";
            ClientSize = new Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // A requested channel with an invalid configuration starts unchecked and disabled, so
            // it stays off.
            ceNormali = new CheckBox { Name = "ceNormali", Text = "Email tradizionali", Location = new Point(12, 12), AutoSize = true, Checked = sender.StandardRichiesto && sender.StandardConfigOk, Enabled = sender.StandardConfigOk };
            cePec = new CheckBox { Name = "cePec", Text = "Posta elettronica certificata (PEC)", Location = new Point(12, 38), AutoSize = true, Checked = sender.PecRichiesto && sender.PecConfigOk, Enabled = sender.PecConfigOk };
            var bbConferma = new SimpleButton { Name = "bbConferma", Text = "Conferma", DialogResult = DialogResult.OK, Location = new Point(213, 74) };
            var bbAnnulla = new SimpleButton { Name = "bbAnnulla", Text = "Annulla", DialogResult = DialogResult.Cancel, Location = new Point(132, 74) };
            Controls.AddRange(new Control[] { ceNormali, cePec, bbConferma, bbAnnulla });
            // Enter confirms and Esc cancels.
            AcceptButton = bbConferma;
            CancelButton = bbAnnulla;
        }

        /// <summary>
        /// These report the boxes whatever button closed the form, and both may be false or both
        /// true.
        /// </summary>
        public bool AttivaNormali => ceNormali.Checked;
        public bool AttivaPec => cePec.Checked;
    }
}
