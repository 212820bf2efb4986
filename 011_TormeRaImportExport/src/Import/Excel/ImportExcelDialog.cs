/*
 * Dialog where the user picks a studio and an Excel file and starts the import. Studio and
 * FileXlsx are observable properties data-bound to the lookup and the file editor. The execute
 * button validates both, opens an execution-log progress window, then hands the file and studio to
 * ExcelMassiveImporter or ExcelImporter depending on the multi-condominium checkbox. A separate
 * button exports the template workbooks.
 */
using TormeRa.Forms;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Linq;
using System.Windows.Forms;

namespace TormeRa.ImportExport.Import.Excel
{
    public partial class ImportExcelDialog : ObservableForm
    {
        private StudioAmministratori _studio;
        private string _fileXlsx;

        /// <summary>
        /// The name strings passed to SetProperty must match the binding member names used in the
        /// constructor, or the bound editors stop updating.
        /// </summary>
        public StudioAmministratori Studio { get { return _studio; } set { SetProperty(ref _studio, value, "Studio"); } }
        public string FileXlsx { get { return _fileXlsx; } set { SetProperty(ref _fileXlsx, value, "FileXlsx"); } }

        public ImportExcelDialog()
        {
            InitializeComponent();

            ofd.InitialDirectory = FileUtils.DirectoryTransito;

            // The studio lookup writes back as soon as its value changes. The file editor uses the
            // default update mode, so FileXlsx changes when the editor validates.
            leStudi.DataBindings.Add("EditValue", this, "Studio", true, DataSourceUpdateMode.OnPropertyChanged);
            beFileXlsx.DataBindings.Add("EditValue", this, "FileXlsx");

            SetupStudi();
        }

        private void SetupStudi()
        {
            // Studios are queried through the form's UnitOfWork, turned into a list, then sorted
            // by Descrizione in memory.
            leStudi.Properties.DataSource = SuiteApp.GetQueryStudi(this.uow).ToList().OrderBy(x => x.Descrizione).ToList();
        }

        #region Method

        private void BrowseForFile(object sender, ButtonPressedEventArgs e)
        {
            var be = sender as ButtonEdit;
            // Only a ButtonEdit sender is handled, because its EditValue receives the chosen path.
            if (be == null) return;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // The chosen file's folder becomes the starting folder for the next browse.
                ofd.InitialDirectory = System.IO.Path.GetDirectoryName(ofd.FileName);
                be.EditValue = ofd.FileName;
            }
        }

        #endregion Method

        #region EventHandler

        private void bbElencoCondominiExecute_Click(object sender, EventArgs e)
        {
            // Both checks run before the log window opens, so an invalid request shows only an
            // error message.
            if (this.Studio == null)
            {
                Msg.Error("Selezionare lo studio in cui importare i condomini", this);
                return;
            }

            if (!FileUtils.EsisteFile(this.FileXlsx))
            {
                Msg.Error("File condomini inesistente!", this);
                return;
            }

            var dialogLog = new ExecutionLogDialog("Importazione dati");
            dialogLog.ShowProgressWindow();

            // Both importers share the same log dialog and get the same file path and studio.
            if (chkMassiveImport.Checked)
            {
                var simporter = new ExcelMassiveImporter(dialogLog);
                simporter.Execute(this.FileXlsx, this.Studio);
            }
            else
            {
                var importer = new ExcelImporter(dialogLog);
                importer.Execute(this.FileXlsx, this.Studio);
            }
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            ImportUtils.EsportaModelliCondominioExcel();
        }

        #endregion EventHandler
    }
}
