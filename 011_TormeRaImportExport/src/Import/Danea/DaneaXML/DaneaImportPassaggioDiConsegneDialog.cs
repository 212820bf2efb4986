/*
 * The form holds three properties (Studio, FileXml and TipoImportazione) that the editors update
 * through two-way binding as soon as they change. Esegui checks them and runs DaneaImport with a
 * log window. The constructor needs InitializeComponent first, since every later step uses the
 * controls and the file dialog it creates. The form's own UnitOfWork supplies the office list and
 * is disposed with the form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using TormeRa.Extensions;
using TormeRa.Forms;
using TormeRa.Model.Studi;
using TormeRa.Utils;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML
{
    /// <summary>
    /// Danea handover (passaggio di consegne) import: the office, the XML file and what to import,
    /// then DaneaImport with its log window.
    /// </summary>
    public class DaneaImportPassaggioDiConsegneDialog : ObservableForm
    {
        /// <summary>
        /// The offices shown, and so the selected Studio, belong to this session.
        /// </summary>
        private readonly UnitOfWork uow = new UnitOfWork();
        private DevExpress.XtraEditors.LookUpEdit leStudi;
        private DevExpress.XtraEditors.ButtonEdit beFileXml;
        private DevExpress.XtraEditors.ImageComboBoxEdit icbeTipoImportazione;
        private DevExpress.XtraEditors.SimpleButton bbEsegui;
        private OpenFileDialog ofd;

        StudioAmministratori _studio;
        public StudioAmministratori Studio { get => _studio; set => SetProperty(ref _studio, value); }

        string _fileXml;
        public string FileXml { get => _fileXml; set => SetProperty(ref _fileXml, value); }

        /// <summary>
        /// Starts at Tutto, so the type combo has a value before the user touches it.
        /// </summary>
        TipoImportazioneDanea _tipoImportazione = TipoImportazioneDanea.Tutto;
        public TipoImportazioneDanea TipoImportazione { get => _tipoImportazione; set => SetProperty(ref _tipoImportazione, value); }

        public DaneaImportPassaggioDiConsegneDialog()
        {
            InitializeComponent();
            ofd.InitialDirectory = FileUtils.DirectoryTransito;
            icbeTipoImportazione.AddEnumExtension(typeof(TipoImportazioneDanea), true, false);
            // OnPropertyChanged writes to the property on every edit, not only when the control
            // loses focus. Because leStudi's ValueMember is "This", its EditValue is the
            // StudioAmministratori object itself.
            leStudi.DataBindings.Add(@"EditValue", this, @"Studio", true, DataSourceUpdateMode.OnPropertyChanged);
            icbeTipoImportazione.DataBindings.Add(@"EditValue", this, @"TipoImportazione", true, DataSourceUpdateMode.OnPropertyChanged);
            beFileXml.DataBindings.Add(@"EditValue", this, @"FileXml", true, DataSourceUpdateMode.OnPropertyChanged);
            // The query is materialized first and then sorted in memory by Descrizione.
            leStudi.Properties.DataSource = SuiteApp.GetQueryStudi(uow).ToList().OrderBy(x => x.Descrizione).ToList();
        }

        void BrowseForFile(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // The next browse opens in the folder of the file just chosen.
                ofd.InitialDirectory = Path.GetDirectoryName(ofd.FileName);
                // Setting EditValue reaches FileXml through the binding, so Esegui sees the new
                // path.
                beFileXml.EditValue = ofd.FileName;
            }
        }

        private void bbEsegui_Click(object sender, EventArgs e)
        {
            // A missing office or a missing file shows an error and returns before anything is
            // imported.
            if (Studio == null)
            {
                Msg.Error("Selezionare lo studio in cui importare i dati", this);
                return;
            }
            if (!FileUtils.EsisteFile(FileXml))
            {
                Msg.Error("File Danea inesistente!", this);
                return;
            }
            var logger = new ExecutionLogDialog("Importazione passaggio di consegne Danea");
            var importer = new DaneaImport(logger);
            // The progress window is shown before Execute runs; the dialog stays open afterwards.
            logger.ShowProgressWindow();
            importer.Execute(FileXml, Studio, TipoImportazione);
        }

        protected override void Dispose(bool disposing)
        {
            // The UnitOfWork is disposed only on the disposing path, together with the form's
            // controls.
            if (disposing) uow.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            leStudi = new DevExpress.XtraEditors.LookUpEdit { Name = "leStudi", Location = new System.Drawing.Point(110, 12), Size = new System.Drawing.Size(462, 20) };
            leStudi.Properties.Buttons.AddRange(new[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            leStudi.Properties.Columns.AddRange(new[] { new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Descrizione", "Descrizione", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending) });
            leStudi.Properties.DisplayMember = "Descrizione";
            leStudi.Properties.ValueMember = "This";
            leStudi.Properties.NullText = "-";
            beFileXml = new DevExpress.XtraEditors.ButtonEdit { Name = "beFileXml", Location = new System.Drawing.Point(110, 38), Size = new System.Drawing.Size(381, 20) };
            beFileXml.Properties.Buttons.AddRange(new[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            beFileXml.ButtonClick += BrowseForFile;
            icbeTipoImportazione = new DevExpress.XtraEditors.ImageComboBoxEdit { Name = "icbeTipoImportazione", Location = new System.Drawing.Point(110, 64), Size = new System.Drawing.Size(381, 20) };
            icbeTipoImportazione.Properties.Buttons.AddRange(new[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            bbEsegui = new DevExpress.XtraEditors.SimpleButton { Name = "bbEsegui", Text = "Esegui", Location = new System.Drawing.Point(497, 38), Size = new System.Drawing.Size(75, 46) };
            bbEsegui.Click += bbEsegui_Click;
            ofd = new OpenFileDialog { Filter = "File XML|*.xml|Tutti i file|*.*", Title = "Selezione file Danea da importare" };
            Controls.AddRange(new Control[]
            {
                new DevExpress.XtraEditors.LabelControl { Text = "Studio", Location = new System.Drawing.Point(12, 15) },
                new DevExpress.XtraEditors.LabelControl { Text = "File Danea (XML)", Location = new System.Drawing.Point(12, 41) },
                new DevExpress.XtraEditors.LabelControl { Text = "Tipo importazione", Location = new System.Drawing.Point(12, 67) },
                leStudi, beFileXml, icbeTipoImportazione, bbEsegui,
            });
            ClientSize = new System.Drawing.Size(584, 96);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Importazione - Danea passaggio di consegne";
        }
    }
}
