using System.Windows.Forms;
namespace TormeRa.ImportExport.Import.Excel
{
    partial class ImportoFornitoriExcelDialog
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportoFornitoriExcelDialog));
            this.uow = new DevExpress.Xpo.UnitOfWork();
            this.beFileXlsx = new DevExpress.XtraEditors.ButtonEdit();
            this.bbImportaFornitori = new DevExpress.XtraEditors.SimpleButton();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.odfXml = new System.Windows.Forms.OpenFileDialog();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileXlsx.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // uow
            // 
            this.uow.IsObjectModifiedOnNonPersistentPropertyChange = null;
            this.uow.TrackPropertiesModifications = false;
            // 
            // beFileXlsx
            // 
            this.beFileXlsx.Location = new System.Drawing.Point(90, 31);
            this.beFileXlsx.Name = "beFileXlsx";
            this.beFileXlsx.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beFileXlsx.Size = new System.Drawing.Size(401, 20);
            this.beFileXlsx.TabIndex = 6;
            this.beFileXlsx.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.BrowseForFile);

            // 
            // bbImportaFornitori
            // 
            this.bbImportaFornitori.Location = new System.Drawing.Point(497, 28);
            this.bbImportaFornitori.Name = "bbImportaFornitori";
            this.bbImportaFornitori.Size = new System.Drawing.Size(75, 23);
            this.bbImportaFornitori.TabIndex = 7;
            this.bbImportaFornitori.Text = "Esegui";
            this.bbImportaFornitori.Click += new System.EventHandler(this.bbElencoCondominiExecute_Click);
            // 
            // ofd
            // 
            this.ofd.DefaultExt = "xlsx";
            this.ofd.Filter = "Excel files (*.xlsx;*.xls) |*.xlsx;*.xls";
            this.ofd.SupportMultiDottedExtensions = true;
            this.ofd.Title = "Selezione file da utilizzare per importazione";

            // 
            // odfXml
            // 
            this.odfXml.DefaultExt = "xml";
            this.odfXml.Filter = "Xml files (*.xml) |*.xml";
            this.odfXml.SupportMultiDottedExtensions = true;
            this.odfXml.Title = "Selezione file da utilizzare per importazione";

            // 
            // labelControl9
            // 
            this.labelControl9.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl9.Appearance.Options.UseFont = true;
            this.labelControl9.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.labelControl9.LineVisible = true;
            this.labelControl9.Location = new System.Drawing.Point(12, 12);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(560, 13);
            this.labelControl9.TabIndex = 42;
            this.labelControl9.Text = "Importazione";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(42, 34);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(42, 13);
            this.labelControl10.TabIndex = 43;
            this.labelControl10.Text = "File XLSX";
            // 
            // labelControl11
            // 
            this.labelControl11.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl11.Appearance.Options.UseFont = true;
            this.labelControl11.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.labelControl11.LineVisible = true;
            this.labelControl11.Location = new System.Drawing.Point(12, 63);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(560, 13);
            this.labelControl11.TabIndex = 44;
            this.labelControl11.Text = "Istruzioni";
            // 
            // labelControl12
            // 
            this.labelControl12.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.labelControl12.Location = new System.Drawing.Point(12, 82);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(560, 52);
            this.labelControl12.TabIndex = 45;
            this.labelControl12.Text = resources.GetString("labelControl12.Text");

            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(441, 152);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(131, 23);
            this.simpleButton1.TabIndex = 46;
            this.simpleButton1.Text = "Esporta Modelli";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // ImportoFornitoriExcelDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 192);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.labelControl12);
            this.Controls.Add(this.labelControl11);
            this.Controls.Add(this.labelControl10);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.bbImportaFornitori);
            this.Controls.Add(this.beFileXlsx);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportoFornitoriExcelDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Importazione Fornitori - File Excel";
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileXlsx.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion



        private DevExpress.Xpo.UnitOfWork uow;
        private DevExpress.XtraEditors.ButtonEdit beFileXlsx;
        private DevExpress.XtraEditors.SimpleButton bbImportaFornitori;
        private OpenFileDialog ofd;
        private OpenFileDialog odfXml;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
    }
}
