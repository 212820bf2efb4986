
namespace TormeRa.Editors
{
    partial class ListaAvvisi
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

        #region Codice generato da Progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.gcDocumenti = new DevExpress.XtraEditors.GroupControl();
            this.gridDocumenti = new DevExpress.XtraGrid.GridControl();
            this.bgvDocumenti = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.ColData = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.ColStudio = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.ColCondominio = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.ColIntestatrio = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.ColTipo = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.ColDestinatario = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.ColOggetto = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.ColCorpo = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.ColErrore = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.chkDocWebEnabled = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcDocumenti)).BeginInit();
            this.gcDocumenti.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridDocumenti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bgvDocumenti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDocWebEnabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add(this.gcDocumenti);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(1833, 678);
            this.splitContainerControl1.SplitterPosition = 0;
            this.splitContainerControl1.TabIndex = 2;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // gcDocumenti
            // 
            this.gcDocumenti.Controls.Add(this.gridDocumenti);
            this.gcDocumenti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcDocumenti.Location = new System.Drawing.Point(0, 0);
            this.gcDocumenti.Name = "gcDocumenti";
            this.gcDocumenti.Size = new System.Drawing.Size(1828, 678);
            this.gcDocumenti.TabIndex = 0;
            this.gcDocumenti.Text = "Documenti";
            // 
            // gridDocumenti
            // 
            this.gridDocumenti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDocumenti.Location = new System.Drawing.Point(2, 20);
            this.gridDocumenti.MainView = this.bgvDocumenti;
            this.gridDocumenti.Name = "gridDocumenti";
            this.gridDocumenti.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.chkDocWebEnabled,
            this.repositoryItemMemoEdit1});
            this.gridDocumenti.ShowOnlyPredefinedDetails = true;
            this.gridDocumenti.Size = new System.Drawing.Size(1824, 656);
            this.gridDocumenti.TabIndex = 1;
            this.gridDocumenti.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.bgvDocumenti});
            this.gridDocumenti.Click += new System.EventHandler(this.gridDocumenti_Click);
            // 
            // bgvDocumenti
            // 
            this.bgvDocumenti.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.gridBand4});
            this.bgvDocumenti.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.ColData,
            this.ColStudio,
            this.ColCondominio,
            this.ColIntestatrio,
            this.ColTipo,
            this.ColDestinatario,
            this.ColOggetto,
            this.ColCorpo,
            this.ColErrore});
            this.bgvDocumenti.GridControl = this.gridDocumenti;
            this.bgvDocumenti.Name = "bgvDocumenti";
            this.bgvDocumenti.OptionsBehavior.AutoExpandAllGroups = true;
            this.bgvDocumenti.OptionsCustomization.AllowRowSizing = true;
            this.bgvDocumenti.OptionsView.AutoCalcPreviewLineCount = true;
            this.bgvDocumenti.OptionsView.ColumnAutoWidth = false;
            this.bgvDocumenti.OptionsView.RowAutoHeight = true;
            this.bgvDocumenti.OptionsView.ShowAutoFilterRow = true;
            this.bgvDocumenti.OptionsView.ShowGroupPanel = false;
            this.bgvDocumenti.PreviewFieldName = "Descrizione";
            // 
            // gridBand4
            // 
            this.gridBand4.Caption = "Avvisi";
            this.gridBand4.Columns.Add(this.ColData);
            this.gridBand4.Columns.Add(this.ColStudio);
            this.gridBand4.Columns.Add(this.ColCondominio);
            this.gridBand4.Columns.Add(this.ColIntestatrio);
            this.gridBand4.Columns.Add(this.ColTipo);
            this.gridBand4.Columns.Add(this.ColDestinatario);
            this.gridBand4.Columns.Add(this.ColOggetto);
            this.gridBand4.Columns.Add(this.ColCorpo);
            this.gridBand4.Columns.Add(this.ColErrore);
            this.gridBand4.Name = "gridBand4";
            this.gridBand4.VisibleIndex = 0;
            this.gridBand4.Width = 1375;
            // 
            // ColData
            // 
            this.ColData.Caption = "Data";
            this.ColData.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.ColData.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.ColData.FieldName = "DataoraInvio";
            this.ColData.Name = "ColData";
            this.ColData.OptionsColumn.AllowEdit = false;
            this.ColData.Visible = true;
            // 
            // ColStudio
            // 
            this.ColStudio.Caption = "Studio";
            this.ColStudio.FieldName = "IdentificativoStudio";
            this.ColStudio.Name = "ColStudio";
            this.ColStudio.OptionsColumn.AllowEdit = false;
            this.ColStudio.Visible = true;
            this.ColStudio.Width = 88;
            // 
            // ColCondominio
            // 
            this.ColCondominio.Caption = "Condominio";
            this.ColCondominio.FieldName = "IdentificativoCondominio";
            this.ColCondominio.Name = "ColCondominio";
            this.ColCondominio.OptionsColumn.AllowEdit = false;
            this.ColCondominio.Visible = true;
            this.ColCondominio.Width = 93;
            // 
            // ColIntestatrio
            // 
            this.ColIntestatrio.Caption = "Intestatario";
            this.ColIntestatrio.FieldName = "identificativoIntestatario";
            this.ColIntestatrio.Name = "ColIntestatrio";
            this.ColIntestatrio.OptionsColumn.AllowEdit = false;
            this.ColIntestatrio.Visible = true;
            this.ColIntestatrio.Width = 147;
            // 
            // ColTipo
            // 
            this.ColTipo.Caption = "Tipo";
            this.ColTipo.FieldName = "tipo";
            this.ColTipo.Name = "ColTipo";
            this.ColTipo.OptionsColumn.AllowEdit = false;
            this.ColTipo.Visible = true;
            this.ColTipo.Width = 38;
            // 
            // ColDestinatario
            // 
            this.ColDestinatario.Caption = "Indirizzo Invio";
            this.ColDestinatario.FieldName = "Desinatario";
            this.ColDestinatario.Name = "ColDestinatario";
            this.ColDestinatario.OptionsColumn.AllowEdit = false;
            this.ColDestinatario.OptionsEditForm.Visible = DevExpress.Utils.DefaultBoolean.True;
            this.ColDestinatario.Visible = true;
            this.ColDestinatario.Width = 119;
            // 
            // ColOggetto
            // 
            this.ColOggetto.Caption = "Oggetto";
            this.ColOggetto.FieldName = "Oggetto";
            this.ColOggetto.Name = "ColOggetto";
            this.ColOggetto.OptionsColumn.AllowEdit = false;
            this.ColOggetto.Visible = true;
            this.ColOggetto.Width = 297;
            // 
            // ColCorpo
            // 
            this.ColCorpo.AppearanceCell.Options.UseTextOptions = true;
            this.ColCorpo.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.ColCorpo.AppearanceHeader.Options.UseTextOptions = true;
            this.ColCorpo.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.ColCorpo.Caption = "Corpo";
            this.ColCorpo.FieldName = "GetCorpo";
            this.ColCorpo.Name = "ColCorpo";
            this.ColCorpo.OptionsColumn.AllowEdit = false;
            this.ColCorpo.OptionsColumn.ReadOnly = true;
            this.ColCorpo.OptionsEditForm.RowSpan = 5;
            this.ColCorpo.RowCount = 5;
            this.ColCorpo.Visible = true;
            this.ColCorpo.Width = 443;
            // 
            // ColErrore
            // 
            this.ColErrore.Caption = "Errore";
            this.ColErrore.FieldName = "ErrorLog";
            this.ColErrore.Name = "ColErrore";
            this.ColErrore.OptionsColumn.AllowEdit = false;
            this.ColErrore.Visible = true;
            // 
            // chkDocWebEnabled
            // 
            this.chkDocWebEnabled.AutoHeight = false;
            this.chkDocWebEnabled.Caption = "Check";
            this.chkDocWebEnabled.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkDocWebEnabled.ImageOptions.ImageChecked = Icons16.WebEnabled;
            this.chkDocWebEnabled.ImageOptions.ImageUnchecked = Icons16.WebDisabled;
            this.chkDocWebEnabled.Name = "chkDocWebEnabled";
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // ListaAvvisi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerControl1);
            this.Name = "ListaAvvisi";
            this.Size = new System.Drawing.Size(1833, 678);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcDocumenti)).EndInit();
            this.gcDocumenti.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridDocumenti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bgvDocumenti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDocWebEnabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.XtraEditors.GroupControl gcDocumenti;
        private DevExpress.XtraGrid.GridControl gridDocumenti;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkDocWebEnabled;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView bgvDocumenti;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gridBand4;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn ColData;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn ColStudio;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn ColCondominio;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn ColIntestatrio;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn ColTipo;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn ColOggetto;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn ColCorpo;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn ColErrore;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn ColDestinatario;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
    }
}
