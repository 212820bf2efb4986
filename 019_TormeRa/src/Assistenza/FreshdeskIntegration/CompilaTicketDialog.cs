/*
 * Builds in code a modal form for a support request and exposes what the user entered through
 * read-only properties. The caller sets Studio, Condominio and Gestione, shows the form, and reads
 * the values when it returns OK. Invia runs a check before closing with OK, while Annulla closes
 * with Cancel through its DialogResult. Every editor goes into a two-column table, with the label
 * on the left and the editor on the right, one row per field.
 */
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Extensions;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Studi;
using TormeRa.Utils;

namespace TormeRa.Assistenza.FreshdeskIntegration
{
    /// <summary>
    /// The support request: priority, type, subject, message and an optional attachment. Studio,
    /// Condominio and Gestione are the context the caller gives (none by default).
    /// </summary>
    public class CompilaTicketDialog : XtraForm
    {
        private readonly ImageComboBoxEdit icbePriorita = new ImageComboBoxEdit { Dock = DockStyle.Fill };
        private readonly ComboBoxEdit cbeTipo = new ComboBoxEdit { Dock = DockStyle.Fill };
        private readonly TextEdit txtOggetto = new TextEdit { Dock = DockStyle.Fill };
        private readonly MemoEdit memMessaggio = new MemoEdit { Dock = DockStyle.Fill };
        private readonly ButtonEdit beAllegato = new ButtonEdit { Dock = DockStyle.Fill };
        private readonly SimpleButton bbInvia = new SimpleButton { Text = "Invia" };
        /// <summary>
        /// Its DialogResult closes the form with Cancel without any handler; Invia has no
        /// DialogResult, so the form only ends through bbInvia_Click.
        /// </summary>
        private readonly SimpleButton bbAnnulla = new SimpleButton { Text = "Annulla", DialogResult = DialogResult.Cancel };

        public CompilaTicketDialog()
        {
            Text = "Richiesta di assistenza";
            ClientSize = new System.Drawing.Size(520, 380);
            StartPosition = FormStartPosition.CenterParent;

            icbePriorita.AddEnumExtension(typeof(FreshdeskTicketPriority));
            // Medium is preselected, and it is also what Priorita returns when the value is not a
            // FreshdeskTicketPriority.
            icbePriorita.EditValue = FreshdeskTicketPriority.Medium;
            cbeTipo.Properties.Items.AddRange(new object[] { "Domanda", "Problema", "Richiesta" });
            cbeTipo.EditValue = "Domanda";
            beAllegato.ButtonClick += (s, e) =>
            {
                using (var dlg = new OpenFileDialog())
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        beAllegato.EditValue = dlg.FileName;
            };
            bbInvia.Click += bbInvia_Click;

            var panel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Riga(panel, "Priorità", icbePriorita);
            Riga(panel, "Tipo", cbeTipo);
            Riga(panel, "Oggetto", txtOggetto);
            Riga(panel, "Messaggio", memMessaggio);
            // Index 3 is the Messaggio row, the fourth one added by Riga. Replacing its style
            // after that call lets the memo take the height the auto-sized rows leave; before that
            // call the index would not exist yet.
            panel.RowStyles[3] = new RowStyle(SizeType.Percent, 100);
            Riga(panel, "Allegato", beAllegato);
            // With right-to-left flow, the first button added (Annulla) sits at the far right and
            // Invia sits to its left.
            var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            pulsanti.Controls.Add(bbAnnulla);
            pulsanti.Controls.Add(bbInvia);
            Controls.Add(panel);
            // Docked controls are laid out starting from the last one added, so the bottom button
            // bar takes its strip first and the Fill table gets the rest.
            Controls.Add(pulsanti);
            CancelButton = bbAnnulla;
        }

        private static void Riga(TableLayoutPanel panel, string etichetta, Control editor)
        {
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // RowCount is the index of the next free row and is read before the increment, so the
            // label and the editor land on the same row.
            panel.Controls.Add(new LabelControl { Text = etichetta, AutoSize = true }, 0, panel.RowCount);
            panel.Controls.Add(editor, 1, panel.RowCount);
            panel.RowCount++;
        }

        public FreshdeskTicketPriority Priorita => icbePriorita.EditValue is FreshdeskTicketPriority p ? p : FreshdeskTicketPriority.Medium;
        public string TipoSegnalazione => cbeTipo.EditValue?.ToString();
        public string Oggetto => txtOggetto.EditValue?.ToString();
        public string Messaggio => memMessaggio.EditValue?.ToString();
        /// <summary>
        /// Blank or whitespace text means no attachment (null); otherwise a new FileInfo is built
        /// each time the property is read.
        /// </summary>
        public FileInfo Allegato => string.IsNullOrWhiteSpace(beAllegato.EditValue?.ToString()) ? null : new FileInfo(beAllegato.EditValue.ToString());
        public StudioAmministratori Studio { get; set; }
        public Condominio Condominio { get; set; }
        public Gestione Gestione { get; set; }

        /// <summary>Subject and message are required; an attachment must exist.</summary>
        private void bbInvia_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Oggetto) || string.IsNullOrWhiteSpace(Messaggio))
            {
                Msg.Information("Indicare oggetto e messaggio della richiesta");
                return;
            }
            // Existence is checked only when a path was given; a missing file keeps the dialog
            // open, just as missing text does.
            if (Allegato != null && !Allegato.Exists)
            {
                Msg.Information("Il file allegato non esiste");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
