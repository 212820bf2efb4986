/*
 * Collects an email's subject and plain text, shows the office signature below it, and on
 * GetMailMessage joins them into one HTML body.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using TormeRa.Mail;

namespace TormeRa.Reporting.InvioEmail
{
    /// <summary>
    /// Subject and text of an email; the office's signature (RTF) follows the text. The message is
    /// HTML: the text's line breaks become &lt;br /&gt; and any markup in it is kept.
    /// </summary>
    public class ComposizioneEmailDialog : XtraForm
    {
        private readonly TextBox teOggetto = new TextBox { Name = "teOggetto", Dock = DockStyle.Top };
        private readonly TextBox teTesto = new TextBox { Name = "teTesto", Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
        /// <summary>
        /// Read-only: the signature can only be set through LoadRtfTemplate.
        /// </summary>
        private readonly TextBox teFirma = new TextBox { Name = "teFirma", Dock = DockStyle.Bottom, Multiline = true, ReadOnly = true, Height = 80 };

        public ComposizioneEmailDialog()
        {
            Text = "Composizione email";
            ClientSize = new Size(560, 420);
            StartPosition = FormStartPosition.CenterParent;
            var bbConferma = new SimpleButton { Name = "bbConferma", Text = "Invia", DialogResult = DialogResult.OK };
            var bbAnnulla = new SimpleButton { Name = "bbAnnulla", Text = "Annulla", DialogResult = DialogResult.Cancel };
            var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // With right-to-left flow the first control sits rightmost, so Annulla is at the right
            // edge and Invia beside it.
            pulsanti.Controls.AddRange(new Control[] { bbAnnulla, bbConferma });
            // Docking follows reverse add order, so the Fill text box added first gets the space
            // left by the signature, subject and buttons.
            Controls.Add(teTesto);
            Controls.Add(teFirma);
            Controls.Add(teOggetto);
            Controls.Add(pulsanti);
            CancelButton = bbAnnulla;
        }

        public string Oggetto { get => teOggetto.Text; set => teOggetto.Text = value; }

        /// <summary>The signature, given as RTF, shown and sent as its text.</summary>
        public void LoadRtfTemplate(string rtf)
        {
            // Only the plain text is kept; the RTF formatting is dropped.
            using (var server = new RichEditDocumentServer { RtfText = rtf })
                teFirma.Text = server.Text;
        }

        public void SetBodyText(string testo) => teTesto.Text = testo;

        public SuiteEmailMessage GetMailMessage()
        {
            var html = ComeHtml(teTesto.Text);
            if (!string.IsNullOrWhiteSpace(teFirma.Text))
                html += "<br />" + ComeHtml(System.Net.WebUtility.HtmlEncode(teFirma.Text));
            return new SuiteEmailMessage(html, true) { Oggetto = Oggetto };
        }

        /// <summary>
        /// Every line-ending style becomes one break each: a\r\nb\rc gives a&lt;br /&gt;b&lt;br
        /// /&gt;c, and a null text gives an empty string.
        /// </summary>
        private static string ComeHtml(string testo) =>
            (testo ?? "").Replace("\r\n", "\n").Replace("\n\r", "\n").Replace("\r", "\n").Replace("\n", "<br />");
    }
}
