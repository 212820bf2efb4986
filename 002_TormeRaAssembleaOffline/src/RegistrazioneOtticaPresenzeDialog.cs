/*
 * _presenza and _deleghe together hold the registration in progress. Each Enter typed into the
 * code box goes through LeggiCodice, which fills them. AggiornaMaschera then redraws the label and
 * list, empties the box and puts focus back in it so the next scan lands there. Registra hands the
 * present person and a copy of the proxies to the caller's callback, then clears both for the next
 * person.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TormeRa.Dto.Assemblee;
using TormeRa.Model.Assemblee;
using TormeRa.Utils;

namespace TormeRa.AssembleaOffline
{
    /// <summary>
    /// Roll call by barcode reader: the reader types the convocation code (CodiceConvocazione) and
    /// Enter. The first code read is the person arriving, the codes read after it are the proxies
    /// that person carries; Registra hands them to the roll call and starts the next person.
    /// Modeless: the roll call stays usable while it is open.
    /// </summary>
    public class RegistrazioneOtticaPresenzeDialog : XtraForm
    {
        private readonly List<RigaAppello> _righeAppello;
        /// <summary>
        /// Receives the present person and the proxies in reading order; this dialog itself never
        /// changes the rows.
        /// </summary>
        private readonly Action<RigaAppello, List<RigaAppello>> _elaboraRegistrazione;
        private readonly List<RigaAppello> _deleghe = new List<RigaAppello>();
        private RigaAppello _presenza;

        private TextEdit txtCodice;
        private LabelControl lblPresenza;
        private ListBox lstDeleghe;
        private SimpleButton bbRegistra;
        private SimpleButton bbChiudi;

        public RegistrazioneOtticaPresenzeDialog(List<RigaAppello> righeAppello, Action<RigaAppello, List<RigaAppello>> elaboraRegistrazione, Assemblea assemblea)
        {
            _righeAppello = righeAppello;
            _elaboraRegistrazione = elaboraRegistrazione;
            InitializeComponent();
            Text = $"Registrazione presenze - {assemblea.Gestione?.Condominio?.Denominazione}";
            AggiornaMaschera();
        }

        /// <summary>Reads one code; an unknown code or a person already in this registration is ignored.</summary>
        private void LeggiCodice(string codice)
        {
            // Only the scanned code is trimmed, not the stored one: " A12 " matches a stored
            // "A12", but a stored "A12 " is never matched. Rows with a blank code never match. If
            // two rows share a code, the first in the list wins.
            var riga = _righeAppello.FirstOrDefault(r => !string.IsNullOrWhiteSpace(r.CodiceConvocazione) && r.CodiceConvocazione == codice?.Trim());
            if (riga == null)
            {
                // The message shows the code as typed, before trimming.
                Msg.Information($"Codice {codice} non presente tra i convocati");
            }
            else if (_presenza == null)
            {
                _presenza = riga;
            }
            else if (riga != _presenza && !_deleghe.Contains(riga))
            {
                // Scanning the present person again, or a proxy already read, adds nothing, so
                // every person appears at most once.
                _deleghe.Add(riga);
            }
            AggiornaMaschera();
        }

        private void AggiornaMaschera()
        {
            lblPresenza.Text = _presenza == null ? "Leggere il codice del convocato presente" : "Presente: " + _presenza.Nominativo;
            // Clearing the data source first makes the list box rebind and show the current
            // proxies.
            lstDeleghe.DataSource = null;
            lstDeleghe.DataSource = _deleghe.Select(d => "Delega: " + d.Nominativo).ToList();
            bbRegistra.Enabled = _presenza != null;
            // Clearing and refocusing is needed after every read, so the reader's next keystrokes
            // start a fresh code in this box.
            txtCodice.Text = string.Empty;
            txtCodice.Focus();
        }

        private void txtCodice_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter on an empty or blank box does nothing; any other key just keeps typing into
            // the box.
            if (e.KeyCode != Keys.Enter || string.IsNullOrWhiteSpace(txtCodice.Text)) return;
            e.Handled = true;
            LeggiCodice(txtCodice.Text);
        }

        private void bbRegistra_Click(object sender, EventArgs e)
        {
            if (_presenza == null) return;
            // ToList gives the callback its own list, so clearing _deleghe right after cannot
            // empty what the callback received.
            _elaboraRegistrazione(_presenza, _deleghe.ToList());
            _presenza = null;
            _deleghe.Clear();
            AggiornaMaschera();
        }

        private void InitializeComponent()
        {
            txtCodice = new TextEdit();
            lblPresenza = new LabelControl();
            lstDeleghe = new ListBox();
            bbRegistra = new SimpleButton();
            bbChiudi = new SimpleButton();
            SuspendLayout();
            txtCodice.Location = new System.Drawing.Point(12, 12);
            txtCodice.Name = "txtCodice";
            txtCodice.Size = new System.Drawing.Size(360, 20);
            txtCodice.KeyDown += txtCodice_KeyDown;
            lblPresenza.Location = new System.Drawing.Point(12, 40);
            lblPresenza.Name = "lblPresenza";
            lstDeleghe.Location = new System.Drawing.Point(12, 62);
            lstDeleghe.Name = "lstDeleghe";
            lstDeleghe.Size = new System.Drawing.Size(360, 120);
            bbRegistra.Location = new System.Drawing.Point(216, 190);
            bbRegistra.Name = "bbRegistra";
            bbRegistra.Size = new System.Drawing.Size(75, 23);
            bbRegistra.Text = "Registra";
            bbRegistra.Click += bbRegistra_Click;
            bbChiudi.Location = new System.Drawing.Point(297, 190);
            bbChiudi.Name = "bbChiudi";
            bbChiudi.Size = new System.Drawing.Size(75, 23);
            bbChiudi.Text = "Chiudi";
            bbChiudi.Click += (s, e) => Close();
            ClientSize = new System.Drawing.Size(384, 225);
            Controls.Add(txtCodice);
            Controls.Add(lblPresenza);
            Controls.Add(lstDeleghe);
            Controls.Add(bbRegistra);
            Controls.Add(bbChiudi);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "RegistrazioneOtticaPresenzeDialog";
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
