namespace TormeRa.Forms
{
    partial class BaseFiltroCondominioForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseFiltroCondominioForm));
            this.rpgSelezioneGestione = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.beStudio = new DevExpress.XtraBars.BarEditItem();
            this.leStudio = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.beCondominio = new DevExpress.XtraBars.BarEditItem();
            this.leCondominio = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leStudio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leCondominio)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.beStudio,
            this.beCondominio});
            this.ribbon.MaxItemId = 1;
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.leStudio,
            this.leCondominio});
            this.ribbon.AutoSizeItems = true;
            this.ribbon.ExpandCollapseItem.Id = 0;
            // 
            // bbLoadElenco
            // 
            this.bbLoadElenco.Caption = "Ricarica (F5)";
            this.bbLoadElenco.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbLoadElenco.ImageOptions.Image")));
            this.bbLoadElenco.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbLoadElenco_ItemClick);
            // 
            // bbExit
            // 
            this.bbExit.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbExit.ImageOptions.Image")));
            // 
            // rpToolbar
            // 
            this.rpToolbar.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgSelezioneGestione});
            // 
            // rpgSelezioneGestione
            // 
            this.rpgSelezioneGestione.ItemLinks.Add(this.beStudio);
            this.rpgSelezioneGestione.ItemLinks.Add(this.beCondominio);
            this.rpgSelezioneGestione.Name = "rpgSelezioneGestione";
            this.rpgSelezioneGestione.Text = "Selezione Condomini";
            // 
            // beStudio
            // 
            this.beStudio.Caption = "Studio";
            this.beStudio.Edit = this.leStudio;
            this.beStudio.EditWidth = 250;
            this.beStudio.Id = 20;
            this.beStudio.Name = "beStudio";
            // 
            // leStudio
            // 
            this.leStudio.Appearance.BackColor = System.Drawing.Color.White;
            this.leStudio.Appearance.Options.UseBackColor = true;
            this.leStudio.AutoHeight = false;
            this.leStudio.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.leStudio.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Descrizione", "Descrizione", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.leStudio.DisplayMember = "Descrizione";
            this.leStudio.Name = "leStudio";
            this.leStudio.NullText = "-";
            this.leStudio.NullValuePrompt = "selezionare uno studio";
            this.leStudio.ValueMember = "This";
            this.leStudio.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.leStudio_ButtonClick);
            // 
            // beCondominio
            // 
            this.beCondominio.Caption = "Condominio";
            this.beCondominio.Edit = this.leCondominio;
            this.beCondominio.EditWidth = 250;
            this.beCondominio.Id = 21;
            this.beCondominio.Name = "beCondominio";
            // 
            // leCondominio
            // 
            this.leCondominio.Appearance.BackColor = System.Drawing.Color.White;
            this.leCondominio.Appearance.Options.UseBackColor = true;
            this.leCondominio.AutoHeight = false;
            this.leCondominio.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.leCondominio.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Descrizione", "Descrizione")});
            this.leCondominio.DisplayMember = "Descrizione";
            this.leCondominio.Name = "leCondominio";
            this.leCondominio.NullText = "-";
            this.leCondominio.NullValuePrompt = "selezionare un condominio";
            this.leCondominio.ValueMember = "This";
            this.leCondominio.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.leCondominio_ButtonClick);
            // 
            // BaseFiltroCondominioForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 693);
            this.Name = "BaseFiltroCondominioForm";
            this.Text = "BaseFiltroCondominioForm";
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leStudio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leCondominio)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        public DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSelezioneGestione;
        private DevExpress.XtraBars.BarEditItem beCondominio;
        private DevExpress.XtraBars.BarEditItem beStudio;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit leCondominio;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit leStudio;
    }
}
