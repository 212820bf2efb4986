namespace TormeRa.Forms
{
    partial class BaseFiltroGestioneForm
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.rpgSelezioneGestione = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.beStudio = new DevExpress.XtraBars.BarEditItem();
            this.leStudio = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.beCondominio = new DevExpress.XtraBars.BarEditItem();
            this.leCondominio = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.beGestione = new DevExpress.XtraBars.BarEditItem();
            this.icbGestione = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leStudio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leCondominio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbGestione)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.AutoSizeItems = true;
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.beStudio,
            this.beCondominio,
            this.beGestione});
            this.ribbon.MaxItemId = 26;
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.leStudio,
            this.leCondominio,
            this.icbGestione});
            // 
            // bbLoadElenco
            // 
            this.bbLoadElenco.Caption = "Ricarica (F5)";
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
            this.rpgSelezioneGestione.ItemLinks.Add(this.beGestione);
            this.rpgSelezioneGestione.Name = "rpgSelezioneGestione";
            this.rpgSelezioneGestione.Text = "Selezione Gestione";
            // 
            // beStudio
            // 
            this.beStudio.Caption = "Studio";
            this.beStudio.Edit = this.leStudio;
            this.beStudio.Id = 20;
            this.beStudio.Name = "beStudio";
            this.beStudio.Width = 250;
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
            this.beCondominio.Id = 21;
            this.beCondominio.Name = "beCondominio";
            this.beCondominio.Width = 250;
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
            // beGestione
            // 
            this.beGestione.Caption = "Gestione";
            this.beGestione.Edit = this.icbGestione;
            this.beGestione.Id = 22;
            this.beGestione.Name = "beGestione";
            this.beGestione.Width = 250;
            // 
            // icbGestione
            // 
            this.icbGestione.Appearance.BackColor = System.Drawing.Color.White;
            this.icbGestione.Appearance.Options.UseBackColor = true;
            this.icbGestione.AutoHeight = false;
            this.icbGestione.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.icbGestione.DropDownRows = 15;
            this.icbGestione.Name = "icbGestione";
            this.icbGestione.NullText = "-";
            this.icbGestione.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.icbGestione_ButtonClick);
            // 
            // BaseFiltroGestioneForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 693);
            this.Name = "BaseFiltroGestioneForm";
            this.Text = "BaseFiltroGestioneForm";
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leStudio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leCondominio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbGestione)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private DevExpress.XtraBars.BarEditItem beCondominio;
        private DevExpress.XtraBars.BarEditItem beGestione;
        private DevExpress.XtraBars.BarEditItem beStudio;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit leCondominio;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit leStudio;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbGestione;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSelezioneGestione;
    }
}
