namespace TormeRa.Editors {
    partial class GridContattiEditor {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.gridContatti = new DevExpress.XtraGrid.GridControl();
            this.gridViewContatti = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTipologia = new DevExpress.XtraGrid.Columns.GridColumn();
            this.icbeTipologia = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.colRiferimento = new DevExpress.XtraGrid.Columns.GridColumn();
            this.txtRiferimento = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colNote = new DevExpress.XtraGrid.Columns.GridColumn();
            this.memoNote = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.colPubblicaSuWeb = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkPubblicaSuWeb = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colUtilizzaPerComunicazioni = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUtilizzaComunicazioneIntervento = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkUtilizzaPerComunicazioni = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.chkUtilizzaComunicazioneIntervento = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colStampe = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkInculidInStampe = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.chkRateScadenze = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colOrdinamento = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colComunicazioneBonifico = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridContatti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewContatti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipologia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRiferimento)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPubblicaSuWeb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUtilizzaPerComunicazioni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUtilizzaComunicazioneIntervento)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInculidInStampe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRateScadenze)).BeginInit();
            this.SuspendLayout();
            // 
            // gridContatti
            // 
            this.gridContatti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridContatti.Location = new System.Drawing.Point(0, 0);
            this.gridContatti.MainView = this.gridViewContatti;
            this.gridContatti.Name = "gridContatti";
            this.gridContatti.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.chkInculidInStampe,
            this.icbeTipologia,
            this.memoNote,
            this.txtRiferimento,
            this.chkPubblicaSuWeb,
            this.chkUtilizzaPerComunicazioni,
            this.chkUtilizzaComunicazioneIntervento,
            this.chkRateScadenze});
            this.gridContatti.ShowOnlyPredefinedDetails = true;
            this.gridContatti.Size = new System.Drawing.Size(736, 503);
            this.gridContatti.TabIndex = 9;
            this.gridContatti.Tag = "doNotStoreLayout";
            this.gridContatti.UseEmbeddedNavigator = true;
            this.gridContatti.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewContatti});
            // 
            // gridViewContatti
            // 
            this.gridViewContatti.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTipologia,
            this.colRiferimento,
            this.colNote,
            this.colPubblicaSuWeb,
            this.colUtilizzaPerComunicazioni,
            this.colUtilizzaComunicazioneIntervento,
            this.colStampe,
            this.colOrdinamento,this.colComunicazioneBonifico});
            this.gridViewContatti.GridControl = this.gridContatti;
            this.gridViewContatti.Name = "gridViewContatti";
            this.gridViewContatti.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewContatti.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewContatti.OptionsCustomization.AllowGroup = false;
            this.gridViewContatti.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewContatti.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewContatti.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewContatti.OptionsView.RowAutoHeight = true;
            this.gridViewContatti.OptionsView.ShowGroupPanel = false;
            // 
            // colTipologia
            // 
            this.colTipologia.AppearanceCell.Options.UseTextOptions = true;
            this.colTipologia.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.colTipologia.ColumnEdit = this.icbeTipologia;
            this.colTipologia.FieldName = "Tipologia";
            this.colTipologia.Name = "colTipologia";
            this.colTipologia.OptionsColumn.FixedWidth = true;
            this.colTipologia.Visible = true;
            this.colTipologia.VisibleIndex = 0;
            this.colTipologia.Width = 101;
            // 
            // icbeTipologia
            // 
            this.icbeTipologia.AutoHeight = false;
            this.icbeTipologia.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeTipologia.Name = "icbeTipologia";
            // 
            // colRiferimento
            // 
            this.colRiferimento.ColumnEdit = this.txtRiferimento;
            this.colRiferimento.FieldName = "Riferimento";
            this.colRiferimento.Name = "colRiferimento";
            this.colRiferimento.OptionsColumn.FixedWidth = true;
            this.colRiferimento.Visible = true;
            this.colRiferimento.VisibleIndex = 1;
            this.colRiferimento.Width = 238;
            // 
            // txtRiferimento
            // 
            this.txtRiferimento.AutoHeight = false;
            this.txtRiferimento.MaxLength = 200;
            this.txtRiferimento.Name = "txtRiferimento";
            // 
            // colNote
            // 
            this.colNote.Caption = "Note";
            this.colNote.ColumnEdit = this.memoNote;
            this.colNote.FieldName = "Note";
            this.colNote.Name = "colNote";
            this.colNote.Visible = true;
            this.colNote.VisibleIndex = 2;
            this.colNote.Width = 229;
            // 
            // memoNote
            // 
            this.memoNote.Name = "memoNote";
            // 
            // colPubblicaSuWeb
            // 
            this.colPubblicaSuWeb.AppearanceHeader.Options.UseTextOptions = true;
            this.colPubblicaSuWeb.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colPubblicaSuWeb.Caption = "W";
            this.colPubblicaSuWeb.ColumnEdit = this.chkPubblicaSuWeb;
            this.colPubblicaSuWeb.FieldName = "PubblicaSuWeb";
            this.colPubblicaSuWeb.Name = "colPubblicaSuWeb";
            this.colPubblicaSuWeb.OptionsColumn.FixedWidth = true;
            this.colPubblicaSuWeb.ToolTip = "Pubblica contatto su web";
            this.colPubblicaSuWeb.Visible = true;
            this.colPubblicaSuWeb.VisibleIndex = 3;
            this.colPubblicaSuWeb.Width = 20;
            // 
            // chkPubblicaSuWeb
            // 
            this.chkPubblicaSuWeb.AutoHeight = false;
            this.chkPubblicaSuWeb.Caption = "Check";
            this.chkPubblicaSuWeb.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkPubblicaSuWeb.Name = "chkPubblicaSuWeb";
            this.chkPubblicaSuWeb.PictureChecked = global::TormeRa.Icons16.WebEnabled;
            this.chkPubblicaSuWeb.PictureUnchecked = global::TormeRa.Icons16.WebDisabled;
            // 
            // colUtilizzaPerComunicazioni
            // 
            this.colUtilizzaPerComunicazioni.AppearanceHeader.Options.UseTextOptions = true;
            this.colUtilizzaPerComunicazioni.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUtilizzaPerComunicazioni.Caption = "C";
            this.colUtilizzaPerComunicazioni.ColumnEdit = this.chkUtilizzaPerComunicazioni;
            this.colUtilizzaPerComunicazioni.FieldName = "UtilizzaPerComunicazioni";
            this.colUtilizzaPerComunicazioni.Name = "colUtilizzaPerComunicazioni";
            this.colUtilizzaPerComunicazioni.OptionsColumn.FixedWidth = true;
            this.colUtilizzaPerComunicazioni.ToolTip = "Utilizza per comunicazioni";
            this.colUtilizzaPerComunicazioni.Visible = true;
            this.colUtilizzaPerComunicazioni.VisibleIndex = 4;
            this.colUtilizzaPerComunicazioni.Width = 20;
            // 
            // chkUtilizzaPerComunicazioni
            // 
            this.chkUtilizzaPerComunicazioni.AutoHeight = false;
            this.chkUtilizzaPerComunicazioni.Caption = "Check";
            this.chkUtilizzaPerComunicazioni.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkUtilizzaPerComunicazioni.Name = "chkUtilizzaPerComunicazioni";
            this.chkUtilizzaPerComunicazioni.PictureChecked = global::TormeRa.Icons16.mail_info;
            this.chkUtilizzaPerComunicazioni.PictureUnchecked = global::TormeRa.Icons16.mail_info_disabled;
            // 
            // colUtilizzaComunicazioneIntervento
            // 
            this.colUtilizzaComunicazioneIntervento.AppearanceHeader.Options.UseTextOptions = true;
            this.colUtilizzaComunicazioneIntervento.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUtilizzaComunicazioneIntervento.Caption = "C.I.";
            this.colUtilizzaComunicazioneIntervento.ColumnEdit = this.chkUtilizzaComunicazioneIntervento;
            this.colUtilizzaComunicazioneIntervento.FieldName = "UtilizzaComunicazioneIntervento";
            this.colUtilizzaComunicazioneIntervento.Name = "colUtilizzaComunicazioneIntervento";
            this.colUtilizzaComunicazioneIntervento.OptionsColumn.FixedWidth = true;
            this.colUtilizzaComunicazioneIntervento.ToolTip = "Utilizza per comunicazioni inviate dall\'intervento";
            this.colUtilizzaComunicazioneIntervento.Visible = true;
            this.colUtilizzaComunicazioneIntervento.VisibleIndex = 5;
            this.colUtilizzaComunicazioneIntervento.Width = 20;
            // 
            // colComunicazioneBonifico
            // 
            this.colComunicazioneBonifico.AppearanceHeader.Options.UseTextOptions = true;
            this.colComunicazioneBonifico.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colComunicazioneBonifico.Caption = "B.";
            this.colComunicazioneBonifico.ColumnEdit = this.chkUtilizzaComunicazioneIntervento;
            this.colComunicazioneBonifico.FieldName = "ComunicazioneBonifico";
            this.colComunicazioneBonifico.Name = "colComunicazioneBonifico";
            this.colComunicazioneBonifico.OptionsColumn.FixedWidth = true;
            this.colComunicazioneBonifico.ToolTip = "Utilizza per comunicazioni al fornitore dai bonifici";
            this.colComunicazioneBonifico.Visible = false;
            this.colComunicazioneBonifico.VisibleIndex = 8;
            this.colComunicazioneBonifico.Width = 25;
            // 
            // chkUtilizzaComunicazioneIntervento
            // 
            this.chkUtilizzaComunicazioneIntervento.AutoHeight = false;
            this.chkUtilizzaComunicazioneIntervento.Caption = "Check";
            this.chkUtilizzaComunicazioneIntervento.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkUtilizzaComunicazioneIntervento.Name = "chkUtilizzaComunicazioneIntervento";
            this.chkUtilizzaComunicazioneIntervento.PictureChecked = global::TormeRa.Icons16.mail_info;
            this.chkUtilizzaComunicazioneIntervento.PictureUnchecked = global::TormeRa.Icons16.mail_info_disabled;
            // 
            // colStampe
            // 
            this.colStampe.AppearanceHeader.Options.UseTextOptions = true;
            this.colStampe.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colStampe.Caption = "S";
            this.colStampe.ColumnEdit = this.chkInculidInStampe;
            this.colStampe.FieldName = "IncludiInStampe";
            this.colStampe.Name = "colStampe";
            this.colStampe.OptionsColumn.FixedWidth = true;
            this.colStampe.Visible = true;
            this.colStampe.VisibleIndex = 6;
            this.colStampe.Width = 20;
            // 
            // chkInculidInStampe
            // 
            this.chkInculidInStampe.AutoHeight = false;
            this.chkInculidInStampe.Caption = "Check";
            this.chkInculidInStampe.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkInculidInStampe.Name = "chkInculidInStampe";
            this.chkInculidInStampe.PictureChecked = global::TormeRa.Icons16.Print;
            this.chkInculidInStampe.PictureUnchecked = global::TormeRa.Icons16.delete;
            // 
            // chkRateScadenze
            // 
            this.chkRateScadenze.AutoHeight = false;
            this.chkRateScadenze.Name = "chkRateScadenze";
            // 
            // colOrdinamento
            // 
            this.colOrdinamento.AppearanceHeader.Options.UseTextOptions = true;
            this.colOrdinamento.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colOrdinamento.Caption = "O";
            this.colOrdinamento.FieldName = "OrdineStampa";
            this.colOrdinamento.Name = "colOrdinamento";
            this.colOrdinamento.OptionsColumn.FixedWidth = true;
            this.colOrdinamento.Visible = true;
            this.colOrdinamento.VisibleIndex = 7;
            this.colOrdinamento.Width = 25;
            // gridColumn1
            // 
            this.gridColumn1.Caption = "gridColumn1";
            this.gridColumn1.Name = "gridColumn1";
            // 
            // GridContattiEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridContatti);
            this.Name = "GridContattiEditor";
            this.Size = new System.Drawing.Size(736, 503);
            ((System.ComponentModel.ISupportInitialize)(this.gridContatti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewContatti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipologia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRiferimento)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPubblicaSuWeb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUtilizzaPerComunicazioni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUtilizzaComunicazioneIntervento)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInculidInStampe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkRateScadenze)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkInculidInStampe;
        private DevExpress.XtraGrid.GridControl gridContatti;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewContatti;
        private DevExpress.XtraGrid.Columns.GridColumn colTipologia;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeTipologia;
        private DevExpress.XtraGrid.Columns.GridColumn colRiferimento;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit txtRiferimento;
        private DevExpress.XtraGrid.Columns.GridColumn colNote;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit memoNote;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkPubblicaSuWeb;
        private DevExpress.XtraGrid.Columns.GridColumn colPubblicaSuWeb;
        private DevExpress.XtraGrid.Columns.GridColumn colUtilizzaPerComunicazioni;
        private DevExpress.XtraGrid.Columns.GridColumn colUtilizzaComunicazioneIntervento;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkUtilizzaPerComunicazioni;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkUtilizzaComunicazioneIntervento;
        private DevExpress.XtraGrid.Columns.GridColumn colStampe;
        private DevExpress.XtraGrid.Columns.GridColumn colOrdinamento;
        private DevExpress.XtraGrid.Columns.GridColumn colComunicazioneBonifico;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkRateScadenze;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
    }
}
