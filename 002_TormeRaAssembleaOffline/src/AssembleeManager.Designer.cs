namespace TormeRa.AssembleaOffline
{
	partial class AssembleeManager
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
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colStudio = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCondominio = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colGestione = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colPrimaConvocazione = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSecondaConvocazione = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colData = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colVerbalePrima = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colVerbaleSeconda = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colFileArchivio = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colStato = new DevExpress.XtraGrid.Columns.GridColumn();
			this.icbeStato = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.bbImportaArchivio = new DevExpress.XtraEditors.SimpleButton();
			this.ofd = new System.Windows.Forms.OpenFileDialog();
			this.wm = new TormeRa.Components.WaitManager();
			this.bbAggiornaArchivi = new DevExpress.XtraEditors.SimpleButton();
			this.bbApriVerbale = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.bbEsportaVerbale = new DevExpress.XtraEditors.SimpleButton();
			this.bbEliminaArchivio = new DevExpress.XtraEditors.SimpleButton();
			this.bbCambiaStato = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.icbeStato)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grid.Cursor = System.Windows.Forms.Cursors.Default;
			this.grid.Location = new System.Drawing.Point(12, 56);
			this.grid.MainView = this.gridView;
			this.grid.Name = "grid";
			this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.icbeStato});
			this.grid.ShowOnlyPredefinedDetails = true;
			this.grid.Size = new System.Drawing.Size(1232, 441);
			this.grid.TabIndex = 0;
			this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
			// 
			// gridView
			// 
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colStudio,
            this.colCondominio,
            this.colGestione,
            this.colPrimaConvocazione,
            this.colSecondaConvocazione,
            this.colData,
            this.colVerbalePrima,
            this.colVerbaleSeconda,
            this.colFileArchivio,
            this.colStato});
			this.gridView.GridControl = this.grid;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AutoExpandAllGroups = true;
			this.gridView.OptionsBehavior.Editable = false;
			this.gridView.OptionsView.ColumnAutoWidth = false;
			this.gridView.OptionsView.ShowAutoFilterRow = true;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowPreview = true;
			this.gridView.PreviewFieldName = "Oggetto";
			// 
			// colStudio
			// 
			this.colStudio.FieldName = "Studio";
			this.colStudio.Name = "colStudio";
			this.colStudio.Visible = true;
			this.colStudio.VisibleIndex = 1;
			this.colStudio.Width = 166;
			// 
			// colCondominio
			// 
			this.colCondominio.FieldName = "Condominio";
			this.colCondominio.Name = "colCondominio";
			this.colCondominio.Visible = true;
			this.colCondominio.VisibleIndex = 2;
			this.colCondominio.Width = 197;
			// 
			// colGestione
			// 
			this.colGestione.FieldName = "Gestione";
			this.colGestione.Name = "colGestione";
			this.colGestione.Visible = true;
			this.colGestione.VisibleIndex = 3;
			this.colGestione.Width = 158;
			// 
			// colPrimaConvocazione
			// 
			this.colPrimaConvocazione.AppearanceCell.Options.UseTextOptions = true;
			this.colPrimaConvocazione.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colPrimaConvocazione.AppearanceHeader.Options.UseTextOptions = true;
			this.colPrimaConvocazione.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colPrimaConvocazione.Caption = "1° Conv.";
			this.colPrimaConvocazione.DisplayFormat.FormatString = "dd/MM/yyyy HH.mm";
			this.colPrimaConvocazione.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.colPrimaConvocazione.FieldName = "PrimaConvocazione";
			this.colPrimaConvocazione.Name = "colPrimaConvocazione";
			this.colPrimaConvocazione.OptionsColumn.FixedWidth = true;
			this.colPrimaConvocazione.Visible = true;
			this.colPrimaConvocazione.VisibleIndex = 4;
			this.colPrimaConvocazione.Width = 120;
			// 
			// colSecondaConvocazione
			// 
			this.colSecondaConvocazione.AppearanceCell.Options.UseTextOptions = true;
			this.colSecondaConvocazione.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colSecondaConvocazione.AppearanceHeader.Options.UseTextOptions = true;
			this.colSecondaConvocazione.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colSecondaConvocazione.Caption = "2° Conv.";
			this.colSecondaConvocazione.DisplayFormat.FormatString = "dd/MM/yyyy HH.mm";
			this.colSecondaConvocazione.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.colSecondaConvocazione.FieldName = "SecondaConvocazione";
			this.colSecondaConvocazione.Name = "colSecondaConvocazione";
			this.colSecondaConvocazione.OptionsColumn.FixedWidth = true;
			this.colSecondaConvocazione.Visible = true;
			this.colSecondaConvocazione.VisibleIndex = 5;
			this.colSecondaConvocazione.Width = 120;
			// 
			// colData
			// 
			this.colData.AppearanceCell.Options.UseTextOptions = true;
			this.colData.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colData.AppearanceHeader.Options.UseTextOptions = true;
			this.colData.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colData.Caption = "Data Prep.";
			this.colData.DisplayFormat.FormatString = "dd/MM/yyyy";
			this.colData.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.colData.FieldName = "Data";
			this.colData.Name = "colData";
			this.colData.OptionsColumn.FixedWidth = true;
			this.colData.Visible = true;
			this.colData.VisibleIndex = 0;
			this.colData.Width = 90;
			// 
			// colVerbalePrima
			// 
			this.colVerbalePrima.AppearanceCell.Options.UseTextOptions = true;
			this.colVerbalePrima.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colVerbalePrima.AppearanceHeader.Options.UseTextOptions = true;
			this.colVerbalePrima.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colVerbalePrima.Caption = "I°";
			this.colVerbalePrima.FieldName = "VerbalePrima";
			this.colVerbalePrima.Name = "colVerbalePrima";
			this.colVerbalePrima.OptionsColumn.FixedWidth = true;
			this.colVerbalePrima.Visible = true;
			this.colVerbalePrima.VisibleIndex = 6;
			this.colVerbalePrima.Width = 25;
			// 
			// colVerbaleSeconda
			// 
			this.colVerbaleSeconda.AppearanceCell.Options.UseTextOptions = true;
			this.colVerbaleSeconda.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colVerbaleSeconda.AppearanceHeader.Options.UseTextOptions = true;
			this.colVerbaleSeconda.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colVerbaleSeconda.Caption = "II°";
			this.colVerbaleSeconda.FieldName = "VerbaleSeconda";
			this.colVerbaleSeconda.Name = "colVerbaleSeconda";
			this.colVerbaleSeconda.OptionsColumn.FixedWidth = true;
			this.colVerbaleSeconda.Visible = true;
			this.colVerbaleSeconda.VisibleIndex = 7;
			this.colVerbaleSeconda.Width = 25;
			// 
			// colFileArchivio
			// 
			this.colFileArchivio.Caption = "File Archivio";
			this.colFileArchivio.FieldName = "NomeFile";
			this.colFileArchivio.Name = "colFileArchivio";
			this.colFileArchivio.Visible = true;
			this.colFileArchivio.VisibleIndex = 9;
			// 
			// colStato
			// 
			this.colStato.Caption = "Stato";
			this.colStato.ColumnEdit = this.icbeStato;
			this.colStato.FieldName = "Stato";
			this.colStato.Name = "colStato";
			this.colStato.Visible = true;
			this.colStato.VisibleIndex = 8;
			// 
			// icbeStato
			// 
			this.icbeStato.AutoHeight = false;
			this.icbeStato.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.icbeStato.Name = "icbeStato";
			// 
			// bbImportaArchivio
			// 
			this.bbImportaArchivio.Image = Icons16.computer;
			this.bbImportaArchivio.Location = new System.Drawing.Point(12, 12);
			this.bbImportaArchivio.Name = "bbImportaArchivio";
			this.bbImportaArchivio.Size = new System.Drawing.Size(112, 38);
			this.bbImportaArchivio.TabIndex = 1;
			this.bbImportaArchivio.Text = "IMPORTA\r\nARCHIVIO";
			this.bbImportaArchivio.Click += new System.EventHandler(this.bbImportaArchivio_Click);
			// 
			// ofd
			// 
			this.ofd.DefaultExt = "chsdb";
			this.ofd.FileName = "openFileDialog1";
			this.ofd.Filter = "ELRATIA Files|*.chsdb";
			// 
			// wm
			// 
			this.wm.Form = this;
			this.wm.UserControl = null;
			// 
			// bbAggiornaArchivi
			// 
			this.bbAggiornaArchivi.Image = Icons16.refresh;
			this.bbAggiornaArchivi.Location = new System.Drawing.Point(130, 12);
			this.bbAggiornaArchivi.Name = "bbAggiornaArchivi";
			this.bbAggiornaArchivi.Size = new System.Drawing.Size(112, 38);
			this.bbAggiornaArchivi.TabIndex = 2;
			this.bbAggiornaArchivi.Text = "AGGIORNA\r\nARCHIVI";
			this.bbAggiornaArchivi.Click += new System.EventHandler(this.bbAggiornaArchivi_Click);
			// 
			// bbApriVerbale
			// 
			this.bbApriVerbale.Image = Icons16.Document;
			this.bbApriVerbale.Location = new System.Drawing.Point(248, 12);
			this.bbApriVerbale.Name = "bbApriVerbale";
			this.bbApriVerbale.Size = new System.Drawing.Size(112, 38);
			this.bbApriVerbale.TabIndex = 3;
			this.bbApriVerbale.Text = "APRI\r\nVERBALE";
			this.bbApriVerbale.Click += new System.EventHandler(this.bbApriVerbale_Click);
			// 
			// simpleButton1
			// 
			this.simpleButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.simpleButton1.Image = Icons16.delete;
			this.simpleButton1.Location = new System.Drawing.Point(1132, 12);
			this.simpleButton1.Name = "simpleButton1";
			this.simpleButton1.Size = new System.Drawing.Size(112, 38);
			this.simpleButton1.TabIndex = 4;
			this.simpleButton1.Text = "CHIUDI\r\nAPPLICAZIONE";
			this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
			// 
			// bbEsportaVerbale
			// 
			this.bbEsportaVerbale.Image = Icons16.Salva;
			this.bbEsportaVerbale.Location = new System.Drawing.Point(484, 12);
			this.bbEsportaVerbale.Name = "bbEsportaVerbale";
			this.bbEsportaVerbale.Size = new System.Drawing.Size(112, 38);
			this.bbEsportaVerbale.TabIndex = 5;
			this.bbEsportaVerbale.Text = "ESPORTA\r\nVERBALI";
			this.bbEsportaVerbale.Click += new System.EventHandler(this.bbEsportaVerbale_Click);
			// 
			// bbEliminaArchivio
			// 
			this.bbEliminaArchivio.Image = Icons16.Elimina;
			this.bbEliminaArchivio.Location = new System.Drawing.Point(602, 12);
			this.bbEliminaArchivio.Name = "bbEliminaArchivio";
			this.bbEliminaArchivio.Size = new System.Drawing.Size(112, 38);
			this.bbEliminaArchivio.TabIndex = 6;
			this.bbEliminaArchivio.Text = "ELIMINA\r\nARCHIVI";
			this.bbEliminaArchivio.Click += new System.EventHandler(this.bbEliminaArchivio_Click);
			// 
			// bbCambiaStato
			// 
			this.bbCambiaStato.Image = Icons16.intervento_gestisci;
			this.bbCambiaStato.Location = new System.Drawing.Point(366, 12);
			this.bbCambiaStato.Name = "bbCambiaStato";
			this.bbCambiaStato.Size = new System.Drawing.Size(112, 38);
			this.bbCambiaStato.TabIndex = 7;
			this.bbCambiaStato.Text = "CAMBIA\r\nSTATO";
			this.bbCambiaStato.Click += new System.EventHandler(this.bbCambiaStato_Click);
			// 
			// AssembleeManager
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1256, 509);
			this.Controls.Add(this.bbCambiaStato);
			this.Controls.Add(this.bbEliminaArchivio);
			this.Controls.Add(this.bbEsportaVerbale);
			this.Controls.Add(this.simpleButton1);
			this.Controls.Add(this.bbApriVerbale);
			this.Controls.Add(this.bbAggiornaArchivi);
			this.Controls.Add(this.bbImportaArchivio);
			this.Controls.Add(this.grid);
			this.Name = "AssembleeManager";
			this.Text = "Dravero House Suite - Gestione Assemblee Offline";
			this.Load += new System.EventHandler(this.AssembleeManager_Load);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.icbeStato)).EndInit();
			this.ResumeLayout(false);

		}

		private DevExpress.XtraGrid.GridControl grid;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn colStudio;
		private DevExpress.XtraGrid.Columns.GridColumn colCondominio;
		private DevExpress.XtraGrid.Columns.GridColumn colGestione;
		private DevExpress.XtraGrid.Columns.GridColumn colPrimaConvocazione;
		private DevExpress.XtraGrid.Columns.GridColumn colSecondaConvocazione;
		private DevExpress.XtraGrid.Columns.GridColumn colData;
		private DevExpress.XtraGrid.Columns.GridColumn colVerbalePrima;
		private DevExpress.XtraGrid.Columns.GridColumn colVerbaleSeconda;
		private DevExpress.XtraEditors.SimpleButton bbImportaArchivio;
		private System.Windows.Forms.OpenFileDialog ofd;
		private TormeRa.Components.WaitManager wm;
		private DevExpress.XtraEditors.SimpleButton bbApriVerbale;
		private DevExpress.XtraEditors.SimpleButton bbAggiornaArchivi;
		private DevExpress.XtraEditors.SimpleButton simpleButton1;
		private DevExpress.XtraEditors.SimpleButton bbEsportaVerbale;
		private DevExpress.XtraGrid.Columns.GridColumn colFileArchivio;
		private DevExpress.XtraEditors.SimpleButton bbEliminaArchivio;
		private DevExpress.XtraGrid.Columns.GridColumn colStato;
		private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeStato;
		private DevExpress.XtraEditors.SimpleButton bbCambiaStato;
	}
}
