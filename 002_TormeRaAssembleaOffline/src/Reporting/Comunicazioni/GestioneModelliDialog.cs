/*
 * Every action opens its own short UnitOfWork, commits it and then reloads the list through
 * AggiornElenco. The objects shown in the list therefore come from a unit of work that is already
 * disposed, and deletion fetches the template again by Id. Changing the combo selection reloads
 * the list for the selected definition.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using TormeRa.Model.Modelli;
using TormeRa.Model.Studi;
using TormeRa.Reporting.MODELLI;
using TormeRa.Utils;

namespace TormeRa.Reporting.Comunicazioni
{
    /// <summary>
    /// The office's own document templates (ModelloDocumento) of one template type, or of every
    /// type of the catalogue when no definition is given: a DOCX file can be added as a template and
    /// a template removed. Works on the default data layer.
    /// </summary>
    public class GestioneModelliDialog : XtraForm
    {
        /// <summary>
        /// Only its Id is used: to filter the templates and to load the office again inside the
        /// import's unit of work.
        /// </summary>
        private readonly StudioAmministratori _studio;
        private ComboBox cmbDefinizione;
        private ListBox lstModelli;
        private SimpleButton bbImporta;
        private SimpleButton bbElimina;
        private SimpleButton bbChiudi;

        public GestioneModelliDialog(StudioAmministratori studio, DefinizioneModello definizione)
        {
            _studio = studio;
            InitializeComponent();

            // With no definition given, the combo offers the whole catalogue from
            // GetDefinizioniModelli; with one, the combo holds only that definition.
            var definizioni = definizione != null ? new List<DefinizioneModello> { definizione } : DefinizioneModello.GetDefinizioniModelli();
            cmbDefinizione.DisplayMember = nameof(DefinizioneModello.Descrizione);
            cmbDefinizione.DataSource = definizioni;
            // The handler is attached after DataSource is set, so binding does not trigger a load;
            // the explicit call below does the first one.
            cmbDefinizione.SelectedIndexChanged += (s, e) => AggiornaElenco();
            lstModelli.DisplayMember = nameof(ModelloDocumento.Descrizione);
            AggiornaElenco();
        }

        /// <summary>
        /// Null when the combo has no selection, for instance when the definition list is empty;
        /// every action checks for this.
        /// </summary>
        private DefinizioneModello Definizione => cmbDefinizione.SelectedItem as DefinizioneModello;

        private void AggiornaElenco()
        {
            if (Definizione == null) return;
            using (var uow = new UnitOfWork())
            {
                // ToList runs the query before the unit of work is disposed. Only templates of
                // this office and type in state Normale are listed, sorted by description.
                lstModelli.DataSource = uow.Query<ModelloDocumento>()
                    .Where(m => m.Studio.Id == _studio.Id && m.TipoModello == Definizione.TipoModello && m.Stato == StatoModello.Normale)
                    .OrderBy(m => m.Descrizione).ToList();
            }
        }

        private void bbImporta_Click(object sender, EventArgs e)
        {
            if (Definizione == null) return;
            using (var ofd = new OpenFileDialog { Filter = "Documento Word (*.docx)|*.docx", Title = "Importa modello" })
            {
                // Cancelling the file dialog stores nothing and leaves the list unchanged.
                if (ofd.ShowDialog(this) != DialogResult.OK) return;
                using (var uow = new UnitOfWork())
                {
                    new ModelloDocumento(uow)
                    {
                        // The office is loaded again in this unit of work, because XPO requires a
                        // referenced object to belong to the same session. The description is the
                        // file name without its extension ("Lettera.docx" gives "Lettera"), and
                        // the whole file is stored as bytes.
                        Studio = uow.GetObjectByKey<StudioAmministratori>(_studio.Id),
                        TipoModello = Definizione.TipoModello,
                        Descrizione = Path.GetFileNameWithoutExtension(ofd.FileName),
                        ModalitaGenerazione = Definizione.ModalitaGenerazionePredefinita,
                        StreamData = File.ReadAllBytes(ofd.FileName),
                    };
                    uow.CommitChanges();
                }
            }
            AggiornaElenco();
        }

        private void bbElimina_Click(object sender, EventArgs e)
        {
            // Does nothing if no template is selected.
            if (!(lstModelli.SelectedItem is ModelloDocumento modello)) return;
            if (!Msg.Confirm("Eliminare il modello {0} ?", modello.Descrizione)) return;
            using (var uow = new UnitOfWork())
            {
                // If the template can no longer be found by its Id, ?. skips the delete and the
                // commit has nothing to write.
                uow.GetObjectByKey<ModelloDocumento>(modello.Id)?.Delete();
                uow.CommitChanges();
            }
            AggiornaElenco();
        }

        private void InitializeComponent()
        {
            cmbDefinizione = new ComboBox();
            lstModelli = new ListBox();
            bbImporta = new SimpleButton();
            bbElimina = new SimpleButton();
            bbChiudi = new SimpleButton();
            SuspendLayout();
            cmbDefinizione.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDefinizione.Location = new System.Drawing.Point(12, 12);
            cmbDefinizione.Name = "cmbDefinizione";
            cmbDefinizione.Size = new System.Drawing.Size(400, 21);
            lstModelli.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstModelli.Location = new System.Drawing.Point(12, 40);
            lstModelli.Name = "lstModelli";
            lstModelli.Size = new System.Drawing.Size(400, 200);
            bbImporta.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            bbImporta.Location = new System.Drawing.Point(12, 250);
            bbImporta.Name = "bbImporta";
            bbImporta.Size = new System.Drawing.Size(90, 23);
            bbImporta.Text = "Importa...";
            bbImporta.Click += bbImporta_Click;
            bbElimina.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            bbElimina.Location = new System.Drawing.Point(108, 250);
            bbElimina.Name = "bbElimina";
            bbElimina.Size = new System.Drawing.Size(90, 23);
            bbElimina.Text = "Elimina";
            bbElimina.Click += bbElimina_Click;
            bbChiudi.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            bbChiudi.DialogResult = DialogResult.OK;
            bbChiudi.Location = new System.Drawing.Point(322, 250);
            bbChiudi.Name = "bbChiudi";
            bbChiudi.Size = new System.Drawing.Size(90, 23);
            bbChiudi.Text = "Chiudi";
            ClientSize = new System.Drawing.Size(424, 285);
            Controls.Add(cmbDefinizione);
            Controls.Add(lstModelli);
            Controls.Add(bbImporta);
            Controls.Add(bbElimina);
            Controls.Add(bbChiudi);
            Name = "GestioneModelliDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Gestione Modelli";
            ResumeLayout(false);
        }
    }
}
