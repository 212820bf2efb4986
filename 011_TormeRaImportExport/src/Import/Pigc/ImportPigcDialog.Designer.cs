namespace TormeRa.ImportExport.Import.Pigc
{
    partial class ImportPigcDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportPigcDialog));
            this.leStudi = new DevExpress.XtraEditors.LookUpEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.uow = new DevExpress.Xpo.UnitOfWork(this.components);
            this.beFileXlsx = new DevExpress.XtraEditors.ButtonEdit();
            this.bbElencoCondominiExecute = new DevExpress.XtraEditors.SimpleButton();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.icbeTipoImportazione = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.leStudi.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileXlsx.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipoImportazione.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // leStudi
            // 
            this.leStudi.Location = new System.Drawing.Point(90, 12);
            this.leStudi.Name = "leStudi";
            this.leStudi.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.leStudi.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Descrizione", "Descrizione", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.leStudi.Properties.DisplayMember = "Descrizione";
            this.leStudi.Properties.NullText = "-";
            this.leStudi.Properties.ValueMember = "This";
            this.leStudi.Size = new System.Drawing.Size(482, 20);
            this.leStudi.TabIndex = 0;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(54, 15);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(30, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Studio";
            // 
            // uow
            // 
            this.uow.IsObjectModifiedOnNonPersistentPropertyChange = null;
            this.uow.TrackPropertiesModifications = false;
            // 
            // beFileXlsx
            // 
            this.beFileXlsx.Location = new System.Drawing.Point(90, 57);
            this.beFileXlsx.Name = "beFileXlsx";
            this.beFileXlsx.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beFileXlsx.Size = new System.Drawing.Size(401, 20);
            this.beFileXlsx.TabIndex = 6;
            this.beFileXlsx.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.BrowseForFile);
            // 
            // bbElencoCondominiExecute
            // 
            this.bbElencoCondominiExecute.Location = new System.Drawing.Point(497, 54);
            this.bbElencoCondominiExecute.Name = "bbElencoCondominiExecute";
            this.bbElencoCondominiExecute.Size = new System.Drawing.Size(75, 45);
            this.bbElencoCondominiExecute.TabIndex = 7;
            this.bbElencoCondominiExecute.Text = "Esegui";
            this.bbElencoCondominiExecute.Click += new System.EventHandler(this.bbElencoCondominiExecute_Click);
            // 
            // ofd
            // 
            this.ofd.SupportMultiDottedExtensions = true;
            this.ofd.Title = "Selezione file da utilizzare per importazione";
            // 
            // labelControl9
            // 
            this.labelControl9.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl9.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl9.LineVisible = true;
            this.labelControl9.Location = new System.Drawing.Point(12, 38);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(560, 13);
            this.labelControl9.TabIndex = 42;
            this.labelControl9.Text = "Importazione";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(40, 60);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(43, 13);
            this.labelControl10.TabIndex = 43;
            this.labelControl10.Text = "File PIGC";
            // 
            // labelControl11
            // 
            this.labelControl11.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl11.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl11.LineVisible = true;
            this.labelControl11.Location = new System.Drawing.Point(12, 105);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(560, 13);
            this.labelControl11.TabIndex = 44;
            this.labelControl11.Text = "Istruzioni";
            // 
            // labelControl12
            // 
            this.labelControl12.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl12.Location = new System.Drawing.Point(12, 124);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(560, 52);
            this.labelControl12.TabIndex = 45;
            this.labelControl12.Text = resources.GetString("labelControl12.Text");
            // 
            // icbeTipoImportazione
            // 
            this.icbeTipoImportazione.Location = new System.Drawing.Point(261, 79);
            this.icbeTipoImportazione.Name = "icbeTipoImportazione";
            this.icbeTipoImportazione.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeTipoImportazione.Size = new System.Drawing.Size(230, 20);
            this.icbeTipoImportazione.TabIndex = 46;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(171, 82);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(84, 13);
            this.labelControl2.TabIndex = 47;
            this.labelControl2.Text = "Tipo importazione";
            // 
            // ImportPigcDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 186);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.icbeTipoImportazione);
            this.Controls.Add(this.labelControl12);
            this.Controls.Add(this.labelControl11);
            this.Controls.Add(this.labelControl10);
            this.Controls.Add(this.labelControl9);
            this.Controls.Add(this.bbElencoCondominiExecute);
            this.Controls.Add(this.beFileXlsx);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.leStudi);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportPigcDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Importazione - PIGC";
            ((System.ComponentModel.ISupportInitialize)(this.leStudi.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beFileXlsx.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipoImportazione.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LookUpEdit leStudi;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.Xpo.UnitOfWork uow;
        private DevExpress.XtraEditors.ButtonEdit beFileXlsx;
        private DevExpress.XtraEditors.SimpleButton bbElencoCondominiExecute;
        private System.Windows.Forms.OpenFileDialog ofd;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.ImageComboBoxEdit icbeTipoImportazione;
        private DevExpress.XtraEditors.LabelControl labelControl2;
    }
}
