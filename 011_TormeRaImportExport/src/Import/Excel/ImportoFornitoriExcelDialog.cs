/*
 * Dialog that lets the user pick an Excel file of suppliers and run the supplier import on it, or
 * export the template workbooks. The file editor's EditValue is bound to FileXlsx, so the Esegui
 * handler reads the same path whether it was typed or browsed. On Esegui, a file that does not
 * exist stops with an error; otherwise a log dialog is shown as a progress window and an
 * ExcelFornitoriImporter writing to it runs on the file.
 */
using TormeRa.Forms;
using TormeRa.Utils;
using System;
using System.Windows.Forms;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace TormeRa.ImportExport.Import.Excel
{
    /// <summary>
    /// Dialog di importazione fornitori da excel.
    /// </summary>
    public partial class ImportoFornitoriExcelDialog : ObservableForm
    {


        public string FileXlsx { get { return _fileXlsx; } set { SetProperty(ref _fileXlsx, value); } }
        #region Campi

        private string _fileXlsx;

        #endregion

        #region Costruttori e distruttori
        /// <summary>
        /// Dialog di importazione fornitori da excel.
        /// </summary>
        public ImportoFornitoriExcelDialog()
        {
            InitializeComponent();

            ofd.InitialDirectory = FileUtils.DirectoryTransito;

            beFileXlsx.DataBindings.Add("EditValue", this, nameof(FileXlsx));

        }

        private void BrowseForFile(Object sender, ButtonPressedEventArgs e)
        {
            var be = sender as ButtonEdit;
            if (be == null)
                return;

            // Setting EditValue after a confirmed pick updates FileXlsx through the binding.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // cambio la directory di partenza per le future ricerche
                ofd.InitialDirectory = System.IO.Path.GetDirectoryName(ofd.FileName);
                be.EditValue = ofd.FileName;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ( components != null ))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

      

        #endregion

   

        #region Eventi

        private void bbElencoCondominiExecute_Click(object sender, EventArgs e)
        {
         
            if (!FileUtils.EsisteFile(FileXlsx))
            {
                Msg.Error("File fornitori inesistente!", this);
                return;
            }

            ExecutionLogDialog log = new ExecutionLogDialog("Importazione fornitori");

            ExcelFornitoriImporter importer = new ExcelFornitoriImporter(log);
            
            log.ShowProgressWindow();

            importer.Execute(FileXlsx);


        }


        #endregion

        /// <summary>
        /// Exports the supplier template files; no file needs to be selected first.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            ImportUtils.EsportaModelliFornitoriExcel();
        }
    }
}
