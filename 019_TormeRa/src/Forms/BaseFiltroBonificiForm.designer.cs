namespace TormeRa.Forms
{
    partial class BaseFiltroBonificiForm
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

        #region Codice generato da Progettazione componenti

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
            this.rpgSelezioneFiltri = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.beStato = new DevExpress.XtraBars.BarEditItem();
            this.beDataDa = new DevExpress.XtraBars.BarEditItem();
            this.cbStato = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.deDataDa = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leStudio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leCondominio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbGestione)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbStato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDataDa)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDataDa.CalendarTimeProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.AutoSizeItems = true;
            // 
            // ribbon.ExpandCollapseItem
            // 
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.beStudio,
            this.beCondominio,
            this.beGestione,
            this.beStato,
            this.beDataDa});
            this.ribbon.MaxItemId = 27;
            this.ribbon.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.leStudio,
            this.leCondominio,
            this.icbGestione,
            this.cbStato,
            this.deDataDa});

            // 
            // ribbon.SearchEditItem
            // 
            this.ribbon.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.ribbon.SearchEditItem.EditWidth = 150;
            this.ribbon.SearchEditItem.Id = -5000;
            this.ribbon.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.rpToolbar.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgSelezioneGestione,
            this.rpgSelezioneFiltri});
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
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Descrizione", "Descrizione", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending, DevExpress.Utils.DefaultBoolean.Default)});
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
            // beGestione
            // 
            this.beGestione.Caption = "Gestione";
            this.beGestione.Edit = this.icbGestione;
            this.beGestione.EditWidth = 250;
            this.beGestione.Id = 22;
            this.beGestione.Name = "beGestione";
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
            // rpgSelezioneFiltri
            // 
            this.rpgSelezioneFiltri.ItemLinks.Add(this.beDataDa);
            this.rpgSelezioneFiltri.ItemLinks.Add(this.beStato);
            this.rpgSelezioneFiltri.Name = "rpgSelezioneFiltri";
            this.rpgSelezioneFiltri.Text = "Selezione Filtri";
            // 
            // beStato
            // 
            this.beStato.Caption = "Stato";
            this.beStato.Edit = this.cbStato;
            this.beStato.EditWidth = 250;
            this.beStato.Id = 23;
            this.beStato.Name = "beStato";
            // 
            // beDataDa
            // 
            this.beDataDa.Caption = "Data Da";
            this.beDataDa.Edit = this.deDataDa;
            this.beDataDa.EditWidth = 250;
            this.beDataDa.Id = 23;
            this.beDataDa.Name = "beDataDa";
            // 
            // cbStato
            // 
            this.cbStato.Appearance.BackColor = System.Drawing.Color.White;
            this.cbStato.Appearance.Options.UseBackColor = true;
            this.cbStato.AutoHeight = false;
            this.cbStato.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.cbStato.DropDownRows = 15;
            this.cbStato.Name = "cbStato";
            this.cbStato.NullText = "-";
            this.cbStato.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbStato_ButtonClick);
            // 
            // deDataDa
            // 
            this.deDataDa.Appearance.BackColor = System.Drawing.Color.White;
            this.deDataDa.Appearance.Options.UseBackColor = true;
            this.deDataDa.AutoHeight = false;
            this.deDataDa.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.deDataDa.Name = "deDataDa";
            this.deDataDa.NullText = "-";
            this.deDataDa.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.deDataDa_ButtonClick); ;
            // 
            // BaseFiltroBonificiForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 693);
            this.Name = "BaseFiltroBonificiForm";
            this.Text = "BaseFiltroGestioneForm";
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leStudio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leCondominio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbGestione)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbStato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDataDa.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deDataDa)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout(); 

        }

        #endregion

        private DevExpress.XtraBars.BarEditItem beCondominio;
        private DevExpress.XtraBars.BarEditItem beGestione;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit leCondominio;
        private DevExpress.XtraBars.BarEditItem beStudio;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit leStudio;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbGestione;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox cbStato;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit deDataDa;
        private DevExpress.XtraBars.BarEditItem beStato;
        private DevExpress.XtraBars.BarEditItem beDataDa;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSelezioneGestione;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSelezioneFiltri;
    }
}
