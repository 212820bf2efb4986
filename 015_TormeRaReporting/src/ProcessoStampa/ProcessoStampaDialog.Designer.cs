namespace TormeRa.Reporting.ProcessoStampa {
    public partial class ProcessoStampaDialog : TormeRa.Forms.ObservableForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessoStampaDialog));
			DevExpress.XtraGrid.GridFormatRule gridFormatRule1 = new DevExpress.XtraGrid.GridFormatRule();
			DevExpress.XtraEditors.FormatConditionRuleExpression formatConditionRuleExpression1 = new DevExpress.XtraEditors.FormatConditionRuleExpression();
			this.colSoggetto = new DevExpress.XtraGrid.Columns.GridColumn();
			this.dm = new DevExpress.XtraBars.Docking.DockManager(this.components);
			this.docReports = new DevExpress.XtraBars.Docking.DockPanel();
			this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
			this.gridDocumenti = new DevExpress.XtraGrid.GridControl();
			this.gvDocumenti = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colDocumentiSort = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDocumentiTitolo = new DevExpress.XtraGrid.Columns.GridColumn();
			this.rc = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.bbChiudi = new DevExpress.XtraBars.BarButtonItem();
			this.bbImpostaTitolo = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelTutti = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelPosta = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelEmail = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelManuale = new DevExpress.XtraBars.BarButtonItem();
			this.bbStampa = new DevExpress.XtraBars.BarButtonItem();
			this.bbInviaEmail = new DevExpress.XtraBars.BarButtonItem();
			this.bbPostalizzazione = new DevExpress.XtraBars.BarButtonItem();
			this.bbEsporta = new DevExpress.XtraBars.BarSubItem();
			this.bbEsportaSingolo = new DevExpress.XtraBars.BarButtonItem();
			this.bbEsportaMultiplo = new DevExpress.XtraBars.BarButtonItem();
			this.beSottocartellaEsportazione = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.bbAggiungiNumerazioneFileEsportazione = new DevExpress.XtraBars.BarCheckItem();
			this.bbStampaEtichette = new DevExpress.XtraBars.BarButtonItem();
			this.bbStampaDistinta = new DevExpress.XtraBars.BarButtonItem();
			this.bbUtilita = new DevExpress.XtraBars.BarSubItem();
			this.bbRiordinaStampe = new DevExpress.XtraBars.BarButtonItem();
			this.bbResetLayout = new DevExpress.XtraBars.BarButtonItem();
			this.bbRimuoviDestinatari = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.bbPostalizzazioneGenerica = new DevExpress.XtraBars.BarButtonItem();
			this.bbPostalizzazioneDocumentiPostali = new DevExpress.XtraBars.BarButtonItem();
			this.bbRimuoivStampe = new DevExpress.XtraBars.BarButtonItem();
			this.bbAggiungiDocumento = new DevExpress.XtraBars.BarButtonItem();
			this.bbComunicazioni = new DevExpress.XtraBars.BarSubItem();
			this.bbComunicazionePersonale = new DevExpress.XtraBars.BarButtonItem();
			this.bbComunicazioneGenerica = new DevExpress.XtraBars.BarButtonItem();
			this.bbSchedaSoggetto = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelConPec = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelezioniRapide = new DevExpress.XtraBars.BarSubItem();
			this.bbSelSenzaMail = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelConEmail = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelConEmailQualunque = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelSenzaPec = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelResidenti = new DevExpress.XtraBars.BarButtonItem();
			this.bbSelNonResidenti = new DevExpress.XtraBars.BarButtonItem();
			this.bbCorpiERaggruppamenti = new DevExpress.XtraBars.BarSubItem();
			this.bbAggiungiDocumentoMenu = new DevExpress.XtraBars.BarSubItem();
			this.bbAggiungiDaArchivioDocumenti = new DevExpress.XtraBars.BarButtonItem();
			this.bbArchiviaDocumenti = new DevExpress.XtraBars.BarButtonItem();
			this.bbGestioneProcesso = new DevExpress.XtraBars.BarSubItem();
			this.bbMemorizzaProcesso = new DevExpress.XtraBars.BarButtonItem();
			this.bbRipristinaProcessoStampa = new DevExpress.XtraBars.BarButtonItem();
			this.bbPrintMerge = new DevExpress.XtraBars.BarButtonItem();
			this.rpgMain = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.rgFile = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.rgSelezione = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.rgOperazioni = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.rpgPostalizzazione = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.dpDestinatari = new DevExpress.XtraBars.Docking.DockPanel();
			this.controlContainer1 = new DevExpress.XtraBars.Docking.ControlContainer();
			this.gridReportContainers = new DevExpress.XtraGrid.GridControl();
			this.gvReportContainers = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colUnitaImmobiliare = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colSubalterno = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colInterno = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colPosta = new DevExpress.XtraGrid.Columns.GridColumn();
			this.chkInvio = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.colEmail = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colManuale = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colNessuna = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colStatoEmail = new DevExpress.XtraGrid.Columns.GridColumn();
			this.icbeStatoEmail = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.colResidente = new DevExpress.XtraGrid.Columns.GridColumn();
			this.chkResidente = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.chkDestinatarioAggiuntivo = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.alert = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
			this.viewer = new TormeRa.Controls.CommonPdfViewer();
			this.layoutManager = new TormeRa.Components.GenericLayoutManager(this.components);
			this.bsiAggiungiFile = new DevExpress.XtraBars.BarSubItem();
			this.bbiAggiungiFileDaFile = new DevExpress.XtraBars.BarButtonItem();
			((System.ComponentModel.ISupportInitialize)(this.dm)).BeginInit();
			this.docReports.SuspendLayout();
			this.dockPanel1_Container.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridDocumenti)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvDocumenti)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			this.dpDestinatari.SuspendLayout();
			this.controlContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridReportContainers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvReportContainers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkInvio)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.icbeStatoEmail)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkResidente)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDestinatarioAggiuntivo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutManager)).BeginInit();
			this.SuspendLayout();
			// 
			// colSoggetto
			// 
			this.colSoggetto.Caption = "Destinatario";
			this.colSoggetto.FieldName = "Denominazione";
			this.colSoggetto.Name = "colSoggetto";
			this.colSoggetto.OptionsColumn.AllowEdit = false;
			this.colSoggetto.OptionsColumn.ReadOnly = true;
			this.colSoggetto.Visible = true;
			this.colSoggetto.VisibleIndex = 2;
			this.colSoggetto.Width = 86;
			// 
			// dm
			// 
			this.dm.DockingOptions.ShowCloseButton = false;
			this.dm.Form = this;
			this.dm.RootPanels.AddRange(new DevExpress.XtraBars.Docking.DockPanel[] {
            this.docReports,
            this.dpDestinatari});
			this.dm.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
			// 
			// docReports
			// 
			this.docReports.Controls.Add(this.dockPanel1_Container);
			this.docReports.Dock = DevExpress.XtraBars.Docking.DockingStyle.Right;
			this.docReports.FloatVertical = true;
			this.docReports.ID = new System.Guid("843245eb-3913-45f3-b356-1fca1d44ef53");
			this.docReports.Location = new System.Drawing.Point(908, 95);
			this.docReports.Name = "docReports";
			this.docReports.OriginalSize = new System.Drawing.Size(231, 200);
			this.docReports.Size = new System.Drawing.Size(231, 502);
			this.docReports.Text = "Stampe";
			// 
			// dockPanel1_Container
			// 
			this.dockPanel1_Container.Controls.Add(this.gridDocumenti);
			this.dockPanel1_Container.Controls.Add(this.panelControl1);
			this.dockPanel1_Container.Location = new System.Drawing.Point(5, 23);
			this.dockPanel1_Container.Name = "dockPanel1_Container";
			this.dockPanel1_Container.Size = new System.Drawing.Size(222, 475);
			this.dockPanel1_Container.TabIndex = 0;
			// 
			// gridDocumenti
			// 
			this.gridDocumenti.AllowDrop = true;
			this.gridDocumenti.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridDocumenti.Location = new System.Drawing.Point(0, 0);
			this.gridDocumenti.MainView = this.gvDocumenti;
			this.gridDocumenti.MenuManager = this.rc;
			this.gridDocumenti.Name = "gridDocumenti";
			this.gridDocumenti.Size = new System.Drawing.Size(222, 410);
			this.gridDocumenti.TabIndex = 0;
			this.gridDocumenti.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvDocumenti});
			this.gridDocumenti.DataSourceChanged += new System.EventHandler(this.gridDocumenti_DataSourceChanged);
			this.gridDocumenti.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridDocumenti_DragDrop);
			this.gridDocumenti.DragOver += new System.Windows.Forms.DragEventHandler(this.gridDocumenti_DragOver);
			// 
			// gvDocumenti
			// 
			this.gvDocumenti.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDocumentiSort,
            this.colDocumentiTitolo});
			this.gvDocumenti.GridControl = this.gridDocumenti;
			this.gvDocumenti.Name = "gvDocumenti";
			this.gvDocumenti.OptionsCustomization.AllowGroup = false;
			this.gvDocumenti.OptionsView.ShowGroupPanel = false;
			this.gvDocumenti.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDocumentiSort, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gvDocumenti.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvDocumenti_FocusedRowChanged);
			this.gvDocumenti.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gvDocumenti_MouseDown);
			this.gvDocumenti.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gvDocumenti_MouseMove);
			// 
			// colDocumentiSort
			// 
			this.colDocumentiSort.AppearanceCell.Options.UseTextOptions = true;
			this.colDocumentiSort.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
			this.colDocumentiSort.Caption = "Sort";
			this.colDocumentiSort.FieldName = "Sort";
			this.colDocumentiSort.Name = "colDocumentiSort";
			this.colDocumentiSort.OptionsColumn.AllowEdit = false;
			this.colDocumentiSort.OptionsColumn.FixedWidth = true;
			this.colDocumentiSort.OptionsColumn.ReadOnly = true;
			this.colDocumentiSort.OptionsColumn.ShowCaption = false;
			this.colDocumentiSort.Visible = true;
			this.colDocumentiSort.VisibleIndex = 0;
			this.colDocumentiSort.Width = 25;
			// 
			// colDocumentiTitolo
			// 
			this.colDocumentiTitolo.Caption = "Titolo";
			this.colDocumentiTitolo.FieldName = "Titolo";
			this.colDocumentiTitolo.Name = "colDocumentiTitolo";
			this.colDocumentiTitolo.OptionsColumn.AllowEdit = false;
			this.colDocumentiTitolo.OptionsColumn.ReadOnly = true;
			this.colDocumentiTitolo.Visible = true;
			this.colDocumentiTitolo.VisibleIndex = 1;
			this.colDocumentiTitolo.Width = 149;
			// 
			// rc
			// 
			this.rc.ExpandCollapseItem.Id = 0;
			this.rc.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.rc.ExpandCollapseItem,
            this.rc.SearchEditItem,
            this.bbChiudi,
            this.bbImpostaTitolo,
            this.bbSelTutti,
            this.barButtonItem1,
            this.barButtonItem2,
            this.bbSelPosta,
            this.bbSelEmail,
            this.bbSelManuale,
            this.bbStampa,
            this.bbInviaEmail,
            this.bbPostalizzazione,
            this.bbEsporta,
            this.bbEsportaSingolo,
            this.bbEsportaMultiplo,
            this.beSottocartellaEsportazione,
            this.bbAggiungiNumerazioneFileEsportazione,
            this.bbStampaEtichette,
            this.bbStampaDistinta,
            this.bbUtilita,
            this.bbRimuoviDestinatari,
            this.barButtonItem3,
            this.bbPostalizzazioneGenerica,
            this.bbPostalizzazioneDocumentiPostali,
            this.bbRimuoivStampe,
            this.bbAggiungiDocumento,
            this.bbComunicazioni,
            this.bbComunicazionePersonale,
            this.bbComunicazioneGenerica,
            this.bbSchedaSoggetto,
            this.bbSelConPec,
            this.bbSelezioniRapide,
            this.bbSelConEmail,
            this.bbSelSenzaPec,
            this.bbSelSenzaMail,
            this.bbRiordinaStampe,
            this.bbAggiungiDocumentoMenu,
            this.bbAggiungiDaArchivioDocumenti,
            this.bbArchiviaDocumenti,
            this.bbGestioneProcesso,
            this.bbMemorizzaProcesso,
            this.bbRipristinaProcessoStampa,
            this.bbSelConEmailQualunque,
            this.bbSelResidenti,
            this.bbSelNonResidenti,
            this.bbCorpiERaggruppamenti,
            this.bbResetLayout,
            this.bbPrintMerge,
            this.bsiAggiungiFile,
            this.bbiAggiungiFileDaFile});
			this.rc.Location = new System.Drawing.Point(0, 0);
			this.rc.MaxItemId = 68;
			this.rc.Name = "rc";
			this.rc.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rpgMain});
			this.rc.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit2,
            this.repositoryItemCheckEdit3});
			this.rc.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
			this.rc.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Hide;
			this.rc.ShowToolbarCustomizeItem = false;
			this.rc.Size = new System.Drawing.Size(1139, 95);
			this.rc.Toolbar.ShowCustomizeItem = false;
			this.rc.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
			// 
			// bbChiudi
			// 
			this.bbChiudi.Caption = "Chiudi";
			this.bbChiudi.Id = 1;
			this.bbChiudi.ImageOptions.Image = Icons48.close;
			this.bbChiudi.Name = "bbChiudi";
			this.bbChiudi.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			this.bbChiudi.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbChiudi_ItemClick);
			// 
			// bbImpostaTitolo
			// 
			this.bbImpostaTitolo.Caption = "Imposta Titolo";
			this.bbImpostaTitolo.Id = 2;
			this.bbImpostaTitolo.ImageOptions.Image = Icons16.Descrizione;
			this.bbImpostaTitolo.Name = "bbImpostaTitolo";
			this.bbImpostaTitolo.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			this.bbImpostaTitolo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbImpostaTitoloStampa_ItemClick);
			// 
			// bbSelTutti
			// 
			this.bbSelTutti.Caption = "Tutti";
			this.bbSelTutti.Id = 3;
			this.bbSelTutti.ImageOptions.Image = Icons16.select_all;
			this.bbSelTutti.Name = "bbSelTutti";
			this.bbSelTutti.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelectTutti_ItemClick);
			// 
			// barButtonItem1
			// 
			this.barButtonItem1.Caption = "Nessuno";
			this.barButtonItem1.Id = 4;
			this.barButtonItem1.ImageOptions.Image = Icons16.select_none;
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelectNessuno_ItemClick);
			// 
			// barButtonItem2
			// 
			this.barButtonItem2.Caption = "Inverti";
			this.barButtonItem2.Id = 5;
			this.barButtonItem2.ImageOptions.Image = Icons16.select_invert;
			this.barButtonItem2.Name = "barButtonItem2";
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbInvertiSelezione_ItemClick);
			// 
			// bbSelPosta
			// 
			this.bbSelPosta.Caption = "Consegna per Posta";
			this.bbSelPosta.Id = 6;
			this.bbSelPosta.ImageOptions.Image = Icons16.Print;
			this.bbSelPosta.Name = "bbSelPosta";
			this.bbSelPosta.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelPosta_ItemClick);
			// 
			// bbSelEmail
			// 
			this.bbSelEmail.Caption = "Consegna per Email";
			this.bbSelEmail.Id = 7;
			this.bbSelEmail.ImageOptions.Image = Icons16.mail_user;
			this.bbSelEmail.Name = "bbSelEmail";
			this.bbSelEmail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelEmail_ItemClick);
			// 
			// bbSelManuale
			// 
			this.bbSelManuale.Caption = "Consegna Manuale";
			this.bbSelManuale.Id = 8;
			this.bbSelManuale.ImageOptions.Image = Icons16.transport_customer;
			this.bbSelManuale.Name = "bbSelManuale";
			this.bbSelManuale.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelManuale_ItemClick);
			// 
			// bbStampa
			// 
			this.bbStampa.Caption = "Stampa";
			this.bbStampa.Id = 9;
			this.bbStampa.ImageOptions.LargeImage = Icons48.Print;
			this.bbStampa.Name = "bbStampa";
			this.bbStampa.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			this.bbStampa.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbStampa_ItemClick);
			// 
			// bbInviaEmail
			// 
			this.bbInviaEmail.Caption = "Invia Email";
			this.bbInviaEmail.Id = 11;
			this.bbInviaEmail.ImageOptions.Image = Icons16.mail_user;
			this.bbInviaEmail.ImageOptions.LargeImage = Icons48.mail_user;
			this.bbInviaEmail.Name = "bbInviaEmail";
			this.bbInviaEmail.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			this.bbInviaEmail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbInviaEmail_ItemClick);
			// 
			// bbPostalizzazione
			// 
			this.bbPostalizzazione.Caption = "Generica con Bookmark";
			this.bbPostalizzazione.Id = 12;
			this.bbPostalizzazione.ImageOptions.Image = Icons16.application;
			this.bbPostalizzazione.ImageOptions.LargeImage = Icons48.application_import;
			this.bbPostalizzazione.Name = "bbPostalizzazione";
			this.bbPostalizzazione.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			this.bbPostalizzazione.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbPostalizzazione_ItemClick);
			// 
			// bbEsporta
			// 
			this.bbEsporta.Caption = "Esporta";
			this.bbEsporta.Id = 13;
			this.bbEsporta.ImageOptions.LargeImage = Icons48.Salva;
			this.bbEsporta.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbEsportaSingolo),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbEsportaMultiplo)});
			this.bbEsporta.Name = "bbEsporta";
			this.bbEsporta.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			// 
			// bbEsportaSingolo
			// 
			this.bbEsportaSingolo.Caption = "Documento unico";
			this.bbEsportaSingolo.Id = 14;
			this.bbEsportaSingolo.ImageOptions.Image = Icons16.Salva;
			this.bbEsportaSingolo.Name = "bbEsportaSingolo";
			this.bbEsportaSingolo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbEsportaSingolo_ItemClick);
			// 
			// bbEsportaMultiplo
			// 
			this.bbEsportaMultiplo.Caption = "Un documento per destinatario";
			this.bbEsportaMultiplo.Id = 15;
			this.bbEsportaMultiplo.ImageOptions.Image = Icons16.Salva;
			this.bbEsportaMultiplo.Name = "bbEsportaMultiplo";
			this.bbEsportaMultiplo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbEsportaMultiplo_ItemClick);
			// 
			// beSottocartellaEsportazione
			// 
			this.beSottocartellaEsportazione.Caption = "Sottocartella esportazione";
			this.beSottocartellaEsportazione.Edit = this.repositoryItemTextEdit1;
			this.beSottocartellaEsportazione.EditWidth = 150;
			this.beSottocartellaEsportazione.Id = 16;
			this.beSottocartellaEsportazione.Name = "beSottocartellaEsportazione";
			this.beSottocartellaEsportazione.EditValueChanged += new System.EventHandler(this.beSottocartellaEsportazione_EditValueChanged);
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// bbAggiungiNumerazioneFileEsportazione
			// 
			this.bbAggiungiNumerazioneFileEsportazione.BindableChecked = true;
			this.bbAggiungiNumerazioneFileEsportazione.Caption = "Aggiungi numerazione a file di esportazione";
			this.bbAggiungiNumerazioneFileEsportazione.Checked = true;
			this.bbAggiungiNumerazioneFileEsportazione.Id = 17;
			this.bbAggiungiNumerazioneFileEsportazione.Name = "bbAggiungiNumerazioneFileEsportazione";
			this.bbAggiungiNumerazioneFileEsportazione.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAggiungiNumerazioneFileEsportazione_CheckedChanged);
			// 
			// bbStampaEtichette
			// 
			this.bbStampaEtichette.Caption = "Stampa Etichette";
			this.bbStampaEtichette.Id = 21;
			this.bbStampaEtichette.ImageOptions.Image = Icons16.Descrizione;
			this.bbStampaEtichette.ImageOptions.LargeImage = Icons48.tag_user;
			this.bbStampaEtichette.Name = "bbStampaEtichette";
			this.bbStampaEtichette.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			this.bbStampaEtichette.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbStampaEtichette_ItemClick);
			// 
			// bbStampaDistinta
			// 
			this.bbStampaDistinta.Caption = "Stampa Distinta";
			this.bbStampaDistinta.Id = 22;
			this.bbStampaDistinta.ImageOptions.Image = Icons16.Descrizione;
			this.bbStampaDistinta.ImageOptions.LargeImage = Icons48.Descrizione;
			this.bbStampaDistinta.Name = "bbStampaDistinta";
			this.bbStampaDistinta.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			this.bbStampaDistinta.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbStampaDistinta_ItemClick);
			// 
			// bbUtilita
			// 
			this.bbUtilita.Caption = "Utilità";
			this.bbUtilita.Id = 25;
			this.bbUtilita.ImageOptions.Image = Icons16.Toolbox;
			this.bbUtilita.ImageOptions.LargeImage = Icons48.Toolbox;
			this.bbUtilita.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.bbAggiungiNumerazioneFileEsportazione, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.beSottocartellaEsportazione, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbRiordinaStampe),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbResetLayout)});
			this.bbUtilita.Name = "bbUtilita";
			this.bbUtilita.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			// 
			// bbRiordinaStampe
			// 
			this.bbRiordinaStampe.Caption = "Riordina/Rinomina Stampe";
			this.bbRiordinaStampe.Id = 48;
			this.bbRiordinaStampe.ImageOptions.Image = Icons16.sort2;
			this.bbRiordinaStampe.Name = "bbRiordinaStampe";
			this.bbRiordinaStampe.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbRiordinaStampe_ItemClick);
			// 
			// bbResetLayout
			// 
			this.bbResetLayout.Caption = "Ripristina Layout";
			this.bbResetLayout.Id = 62;
			this.bbResetLayout.ImageOptions.Image = Icons16.reset_layout;
			this.bbResetLayout.Name = "bbResetLayout";
			this.bbResetLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbResetLayout_ItemClick);
			// 
			// bbRimuoviDestinatari
			// 
			this.bbRimuoviDestinatari.Caption = "Rimuovi Destinatari";
			this.bbRimuoviDestinatari.Id = 28;
			this.bbRimuoviDestinatari.ImageOptions.Image = Icons48.IntestatariRemove;
			this.bbRimuoviDestinatari.Name = "bbRimuoviDestinatari";
			this.bbRimuoviDestinatari.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
			this.bbRimuoviDestinatari.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbRimuoviDestinatari_ItemClick);
			// 
			// barButtonItem3
			// 
			this.barButtonItem3.Caption = "Documenti Postali";
			this.barButtonItem3.Id = 33;
			this.barButtonItem3.ImageOptions.Image = Icons16.DocumentiPostali;
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbPostalizzazioneDocumentiPostali_ItemClick);
			// 
			// bbPostalizzazioneGenerica
			// 
			this.bbPostalizzazioneGenerica.Caption = "Generica (bookmark)";
			this.bbPostalizzazioneGenerica.Id = 34;
			this.bbPostalizzazioneGenerica.ImageOptions.Image = Icons16.application;
			this.bbPostalizzazioneGenerica.ImageOptions.LargeImage = Icons48.application_import;
			this.bbPostalizzazioneGenerica.Name = "bbPostalizzazioneGenerica";
			this.bbPostalizzazioneGenerica.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			this.bbPostalizzazioneGenerica.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbPostalizzazione_ItemClick);
			// 
			// bbPostalizzazioneDocumentiPostali
			// 
			this.bbPostalizzazioneDocumentiPostali.Caption = "Documenti Postali";
			this.bbPostalizzazioneDocumentiPostali.Id = 35;
			this.bbPostalizzazioneDocumentiPostali.ImageOptions.Image = Icons16.DocumentiPostali;
			this.bbPostalizzazioneDocumentiPostali.ImageOptions.LargeImage = Icons48.DocumentiPostali;
			this.bbPostalizzazioneDocumentiPostali.Name = "bbPostalizzazioneDocumentiPostali";
			this.bbPostalizzazioneDocumentiPostali.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			this.bbPostalizzazioneDocumentiPostali.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbPostalizzazioneDocumentiPostali_ItemClick);
			// 
			// bbRimuoivStampe
			// 
			this.bbRimuoivStampe.Caption = "Rimuovi Stampe";
			this.bbRimuoivStampe.Id = 36;
			this.bbRimuoivStampe.ImageOptions.Image = Icons48.document_color_blue_delete;
			this.bbRimuoivStampe.ImageOptions.LargeImage = Icons48.document_color_blue_delete;
			this.bbRimuoivStampe.Name = "bbRimuoivStampe";
			this.bbRimuoivStampe.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			this.bbRimuoivStampe.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbRimuoviStampe_ItemClick);
			// 
			// bbAggiungiDocumento
			// 
			this.bbAggiungiDocumento.Caption = "Da File";
			this.bbAggiungiDocumento.Id = 37;
			this.bbAggiungiDocumento.ImageOptions.Image = Icons16.FilePdf;
			this.bbAggiungiDocumento.Name = "bbAggiungiDocumento";
			this.bbAggiungiDocumento.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			this.bbAggiungiDocumento.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAggiungiDocumento_ItemClick);
			// 
			// bbComunicazioni
			// 
			this.bbComunicazioni.Caption = "Comuni\r\ncazioni";
			this.bbComunicazioni.Id = 39;
			this.bbComunicazioni.ImageOptions.Image = Icons48.comunicazioni;
			this.bbComunicazioni.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbComunicazionePersonale),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbComunicazioneGenerica)});
			this.bbComunicazioni.Name = "bbComunicazioni";
			this.bbComunicazioni.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			// 
			// bbComunicazionePersonale
			// 
			this.bbComunicazionePersonale.Caption = "Aggiungi comunicazione personale";
			this.bbComunicazionePersonale.Id = 40;
			this.bbComunicazionePersonale.ImageOptions.Image = Icons16.comunicazioni;
			this.bbComunicazionePersonale.Name = "bbComunicazionePersonale";
			this.bbComunicazionePersonale.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbComunicazionePersonale_ItemClick);
			// 
			// bbComunicazioneGenerica
			// 
			this.bbComunicazioneGenerica.Caption = "Aggiungi comunicazione generica";
			this.bbComunicazioneGenerica.Id = 41;
			this.bbComunicazioneGenerica.ImageOptions.Image = Icons16.comunicazioni;
			this.bbComunicazioneGenerica.Name = "bbComunicazioneGenerica";
			this.bbComunicazioneGenerica.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbComunicazioneGenerica_ItemClick);
			// 
			// bbSchedaSoggetto
			// 
			this.bbSchedaSoggetto.Caption = "Modifica Destinatario";
			this.bbSchedaSoggetto.Id = 42;
			this.bbSchedaSoggetto.ImageOptions.Image = Icons16.Modifica;
			this.bbSchedaSoggetto.ImageOptions.LargeImage = Icons48.Modifica;
			this.bbSchedaSoggetto.Name = "bbSchedaSoggetto";
			this.bbSchedaSoggetto.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			this.bbSchedaSoggetto.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSchedaSoggetto_ItemClick);
			// 
			// bbSelConPec
			// 
			this.bbSelConPec.Caption = "Destinatari CON indirizzo PEC";
			this.bbSelConPec.Id = 43;
			this.bbSelConPec.ImageOptions.Image = Icons16.EmailPec;
			this.bbSelConPec.Name = "bbSelConPec";
			this.bbSelConPec.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			this.bbSelConPec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelSoloPec_ItemClick);
			// 
			// bbSelezioniRapide
			// 
			this.bbSelezioniRapide.Caption = "Selezioni Rapide";
			this.bbSelezioniRapide.Id = 44;
			this.bbSelezioniRapide.ImageOptions.Image = Icons48.account_book_execute;
			this.bbSelezioniRapide.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelPosta),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelManuale),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelEmail),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelSenzaMail, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelConEmail, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelConPec),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelConEmailQualunque),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelSenzaPec),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelResidenti, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSelNonResidenti),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbCorpiERaggruppamenti, true)});
			this.bbSelezioniRapide.Name = "bbSelezioniRapide";
			this.bbSelezioniRapide.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			// 
			// bbSelSenzaMail
			// 
			this.bbSelSenzaMail.Caption = "Destinatari SENZA alcuna email";
			this.bbSelSenzaMail.Id = 47;
			this.bbSelSenzaMail.ImageOptions.Image = Icons16.Empty;
			this.bbSelSenzaMail.Name = "bbSelSenzaMail";
			this.bbSelSenzaMail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelSenzaMail_ItemClick);
			// 
			// bbSelConEmail
			// 
			this.bbSelConEmail.Caption = "Destinatari CON indirizzo Email";
			this.bbSelConEmail.Id = 45;
			this.bbSelConEmail.ImageOptions.Image = Icons16.Email;
			this.bbSelConEmail.Name = "bbSelConEmail";
			this.bbSelConEmail.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelConEmail_ItemClick);
			// 
			// bbSelConEmailQualunque
			// 
			this.bbSelConEmailQualunque.Caption = "Destinatari CON indirizzo Email o PEC";
			this.bbSelConEmailQualunque.Id = 57;
			this.bbSelConEmailQualunque.ImageOptions.Image = Icons16.EmailEPec;
			this.bbSelConEmailQualunque.Name = "bbSelConEmailQualunque";
			this.bbSelConEmailQualunque.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelConEmailQualunque_ItemClick);
			// 
			// bbSelSenzaPec
			// 
			this.bbSelSenzaPec.Caption = "Destinatari SENZA indirizzo PEC";
			this.bbSelSenzaPec.Id = 46;
			this.bbSelSenzaPec.ImageOptions.Image = Icons16.EmailNoPec;
			this.bbSelSenzaPec.Name = "bbSelSenzaPec";
			this.bbSelSenzaPec.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelSenzaPec_ItemClick);
			// 
			// bbSelResidenti
			// 
			this.bbSelResidenti.Caption = "Residenti nel condominio";
			this.bbSelResidenti.Id = 58;
			this.bbSelResidenti.ImageOptions.Image = Icons16.residente_si;
			this.bbSelResidenti.Name = "bbSelResidenti";
			this.bbSelResidenti.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelResidenti_ItemClick);
			// 
			// bbSelNonResidenti
			// 
			this.bbSelNonResidenti.Caption = "Non Residenti nel condominio";
			this.bbSelNonResidenti.Id = 59;
			this.bbSelNonResidenti.ImageOptions.Image = Icons16.residente_no;
			this.bbSelNonResidenti.Name = "bbSelNonResidenti";
			this.bbSelNonResidenti.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSelNonResidenti_ItemClick);
			// 
			// bbCorpiERaggruppamenti
			// 
			this.bbCorpiERaggruppamenti.Caption = "Corpi e Raggruppamenti";
			this.bbCorpiERaggruppamenti.Id = 61;
			this.bbCorpiERaggruppamenti.ImageOptions.Image = Icons16.CaseMultiple;
			this.bbCorpiERaggruppamenti.Name = "bbCorpiERaggruppamenti";
			// 
			// bbAggiungiDocumentoMenu
			// 
			this.bbAggiungiDocumentoMenu.Caption = "Aggiungi PDF";
			this.bbAggiungiDocumentoMenu.Id = 49;
			this.bbAggiungiDocumentoMenu.ImageOptions.Image = Icons48.document_color_blue_add;
			this.bbAggiungiDocumentoMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbAggiungiDocumento),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbAggiungiDaArchivioDocumenti)});
			this.bbAggiungiDocumentoMenu.Name = "bbAggiungiDocumentoMenu";
			this.bbAggiungiDocumentoMenu.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			// 
			// bbAggiungiDaArchivioDocumenti
			// 
			this.bbAggiungiDaArchivioDocumenti.Caption = "Da Archivio Documenti";
			this.bbAggiungiDaArchivioDocumenti.Id = 50;
			this.bbAggiungiDaArchivioDocumenti.ImageOptions.Image = Icons16.Document;
			this.bbAggiungiDaArchivioDocumenti.Name = "bbAggiungiDaArchivioDocumenti";
			this.bbAggiungiDaArchivioDocumenti.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbAggiungiDaArchivioDocumenti_ItemClick);
			// 
			// bbArchiviaDocumenti
			// 
			this.bbArchiviaDocumenti.Caption = "Archivia Documenti";
			this.bbArchiviaDocumenti.Id = 51;
			this.bbArchiviaDocumenti.ImageOptions.Image = Icons16.print_save;
			this.bbArchiviaDocumenti.ImageOptions.LargeImage = Icons48.print_save;
			this.bbArchiviaDocumenti.Name = "bbArchiviaDocumenti";
			this.bbArchiviaDocumenti.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			this.bbArchiviaDocumenti.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbArchiviaDocumenti_ItemClick);
			// 
			// bbGestioneProcesso
			// 
			this.bbGestioneProcesso.Caption = "Processo Stampa";
			this.bbGestioneProcesso.Id = 54;
			this.bbGestioneProcesso.ImageOptions.LargeImage = Icons48.print_share;
			this.bbGestioneProcesso.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbImpostaTitolo),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbMemorizzaProcesso),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbRipristinaProcessoStampa)});
			this.bbGestioneProcesso.Name = "bbGestioneProcesso";
			this.bbGestioneProcesso.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			// 
			// bbMemorizzaProcesso
			// 
			this.bbMemorizzaProcesso.Caption = "Memorizza";
			this.bbMemorizzaProcesso.Id = 55;
			this.bbMemorizzaProcesso.ImageOptions.Image = Icons16.Salva;
			this.bbMemorizzaProcesso.Name = "bbMemorizzaProcesso";
			this.bbMemorizzaProcesso.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbMemorizzaProcesso_ItemClick);
			// 
			// bbRipristinaProcessoStampa
			// 
			this.bbRipristinaProcessoStampa.Caption = "Ripristina";
			this.bbRipristinaProcessoStampa.Id = 56;
			this.bbRipristinaProcessoStampa.ImageOptions.Image = Icons16.folder_open;
			this.bbRipristinaProcessoStampa.Name = "bbRipristinaProcessoStampa";
			this.bbRipristinaProcessoStampa.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbRipristinaProcessoStampa_ItemClick);
			// 
			// bbPrintMerge
			// 
			this.bbPrintMerge.Caption = "Unisci Stampe";
			this.bbPrintMerge.Id = 63;
			this.bbPrintMerge.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("bbPrintMerge.ImageOptions.Image")));
			this.bbPrintMerge.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("bbPrintMerge.ImageOptions.LargeImage")));
			this.bbPrintMerge.Name = "bbPrintMerge";
			this.bbPrintMerge.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);
			// 
			// rpgMain
			// 
			this.rpgMain.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rgFile,
            this.rgSelezione,
            this.rgOperazioni,
            this.rpgPostalizzazione});
			this.rpgMain.Name = "rpgMain";
			this.rpgMain.Text = "Main";
			// 
			// rgFile
			// 
			this.rgFile.ItemLinks.Add(this.bbChiudi);
			this.rgFile.ItemLinks.Add(this.bbGestioneProcesso);
			this.rgFile.Name = "rgFile";
			this.rgFile.Text = "Stampa";
			// 
			// rgSelezione
			// 
			this.rgSelezione.ItemLinks.Add(this.bbRimuoviDestinatari);
			this.rgSelezione.ItemLinks.Add(this.bbSelTutti);
			this.rgSelezione.ItemLinks.Add(this.barButtonItem1);
			this.rgSelezione.ItemLinks.Add(this.barButtonItem2);
			this.rgSelezione.ItemLinks.Add(this.bbSelezioniRapide);
			this.rgSelezione.Name = "rgSelezione";
			this.rgSelezione.Text = "Selezione";
			// 
			// rgOperazioni
			// 
			this.rgOperazioni.ItemLinks.Add(this.bbSchedaSoggetto);
			this.rgOperazioni.ItemLinks.Add(this.bbStampa);
			this.rgOperazioni.ItemLinks.Add(this.bbArchiviaDocumenti, true);
			this.rgOperazioni.ItemLinks.Add(this.bbEsporta);
			this.rgOperazioni.ItemLinks.Add(this.bbInviaEmail, true);
			this.rgOperazioni.ItemLinks.Add(this.bbStampaEtichette);
			this.rgOperazioni.ItemLinks.Add(this.bbStampaDistinta);
			this.rgOperazioni.ItemLinks.Add(this.bbComunicazioni, true);
			this.rgOperazioni.ItemLinks.Add(this.bbAggiungiDocumentoMenu);
			this.rgOperazioni.ItemLinks.Add(this.bsiAggiungiFile);
			this.rgOperazioni.ItemLinks.Add(this.bbRimuoivStampe);
			this.rgOperazioni.ItemLinks.Add(this.bbPrintMerge);
			this.rgOperazioni.ItemLinks.Add(this.bbUtilita);
			this.rgOperazioni.Name = "rgOperazioni";
			this.rgOperazioni.Text = "Operazioni";
			// 
			// rpgPostalizzazione
			// 
			this.rpgPostalizzazione.ItemLinks.Add(this.bbPostalizzazioneGenerica, true);
			this.rpgPostalizzazione.ItemLinks.Add(this.bbPostalizzazioneDocumentiPostali);
			this.rpgPostalizzazione.Name = "rpgPostalizzazione";
			this.rpgPostalizzazione.Text = "Postalizzazione";
			// 
			// repositoryItemCheckEdit1
			// 
			this.repositoryItemCheckEdit1.AutoHeight = false;
			this.repositoryItemCheckEdit1.Caption = "Check";
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// repositoryItemCheckEdit2
			// 
			this.repositoryItemCheckEdit2.AutoHeight = false;
			this.repositoryItemCheckEdit2.Caption = "Check";
			this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
			// 
			// repositoryItemCheckEdit3
			// 
			this.repositoryItemCheckEdit3.AutoHeight = false;
			this.repositoryItemCheckEdit3.Caption = "Check";
			this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
			// 
			// panelControl1
			// 
			this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelControl1.Controls.Add(this.labelControl1);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControl1.Location = new System.Drawing.Point(0, 410);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(222, 65);
			this.panelControl1.TabIndex = 1;
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Options.UseTextOptions = true;
			this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelControl1.Location = new System.Drawing.Point(0, 0);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(222, 65);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Per cambiare l\'ordinamento delle stampe riordinare le righe trascinandole in alto" +
    " o in basso nell\'elenco.";
			// 
			// dpDestinatari
			// 
			this.dpDestinatari.Controls.Add(this.controlContainer1);
			this.dpDestinatari.Dock = DevExpress.XtraBars.Docking.DockingStyle.Left;
			this.dpDestinatari.ID = new System.Guid("09b48418-1e54-4892-939c-c999e57e0156");
			this.dpDestinatari.Location = new System.Drawing.Point(0, 95);
			this.dpDestinatari.Name = "dpDestinatari";
			this.dpDestinatari.Options.AllowDockFill = false;
			this.dpDestinatari.OriginalSize = new System.Drawing.Size(318, 200);
			this.dpDestinatari.Size = new System.Drawing.Size(318, 502);
			this.dpDestinatari.Text = "Destinatari";
			this.dpDestinatari.TextChanged += new System.EventHandler(this.DpDestinatari_TextChanged);
			// 
			// controlContainer1
			// 
			this.controlContainer1.Controls.Add(this.gridReportContainers);
			this.controlContainer1.Location = new System.Drawing.Point(4, 23);
			this.controlContainer1.Name = "controlContainer1";
			this.controlContainer1.Size = new System.Drawing.Size(309, 475);
			this.controlContainer1.TabIndex = 0;
			// 
			// gridReportContainers
			// 
			this.gridReportContainers.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridReportContainers.Location = new System.Drawing.Point(0, 0);
			this.gridReportContainers.MainView = this.gvReportContainers;
			this.gridReportContainers.MenuManager = this.rc;
			this.gridReportContainers.Name = "gridReportContainers";
			this.gridReportContainers.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.chkInvio,
            this.chkDestinatarioAggiuntivo,
            this.icbeStatoEmail,
            this.chkResidente});
			this.gridReportContainers.ShowOnlyPredefinedDetails = true;
			this.gridReportContainers.Size = new System.Drawing.Size(309, 475);
			this.gridReportContainers.TabIndex = 0;
			this.gridReportContainers.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvReportContainers});
			// 
			// gvReportContainers
			// 
			this.gvReportContainers.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSoggetto,
            this.colUnitaImmobiliare,
            this.colSubalterno,
            this.colInterno,
            this.colPosta,
            this.colEmail,
            this.colManuale,
            this.colNessuna,
            this.colStatoEmail,
            this.colResidente});
			gridFormatRule1.ApplyToRow = true;
			gridFormatRule1.Name = "Format0";
			formatConditionRuleExpression1.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			formatConditionRuleExpression1.Appearance.Options.UseBackColor = true;
			formatConditionRuleExpression1.Expression = "Not ([Email] Or [Manuale] Or [Posta])";
			gridFormatRule1.Rule = formatConditionRuleExpression1;
			this.gvReportContainers.FormatRules.Add(gridFormatRule1);
			this.gvReportContainers.GridControl = this.gridReportContainers;
			this.gvReportContainers.Name = "gvReportContainers";
			this.gvReportContainers.OptionsCustomization.AllowGroup = false;
			this.gvReportContainers.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gvReportContainers.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gvReportContainers.OptionsView.ShowGroupPanel = false;
			this.gvReportContainers.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSoggetto, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gvReportContainers.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvReportContainers_FocusedRowChanged);
			this.gvReportContainers.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gvReportContainers_CustomUnboundColumnData);
			// 
			// colUnitaImmobiliare
			// 
			this.colUnitaImmobiliare.Caption = "UI";
			this.colUnitaImmobiliare.FieldName = "UnitaImmobiliare.Codice";
			this.colUnitaImmobiliare.Name = "colUnitaImmobiliare";
			this.colUnitaImmobiliare.Visible = true;
			this.colUnitaImmobiliare.VisibleIndex = 3;
			this.colUnitaImmobiliare.Width = 99;
			// 
			// colSubalterno
			// 
			this.colSubalterno.Caption = "Sub.";
			this.colSubalterno.FieldName = "UnitaImmobiliare.Subalterno";
			this.colSubalterno.Name = "colSubalterno";
			this.colSubalterno.Visible = true;
			this.colSubalterno.VisibleIndex = 4;
			// 
			// colInterno
			// 
			this.colInterno.Caption = "Int.";
			this.colInterno.FieldName = "UnitaImmobiliare.Interno";
			this.colInterno.Name = "colInterno";
			this.colInterno.Visible = true;
			this.colInterno.VisibleIndex = 5;
			// 
			// colPosta
			// 
			this.colPosta.AppearanceCell.Options.UseTextOptions = true;
			this.colPosta.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colPosta.AppearanceHeader.Options.UseTextOptions = true;
			this.colPosta.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colPosta.Caption = "P";
			this.colPosta.ColumnEdit = this.chkInvio;
			this.colPosta.FieldName = "Posta";
			this.colPosta.Name = "colPosta";
			this.colPosta.OptionsColumn.AllowEdit = false;
			this.colPosta.OptionsColumn.FixedWidth = true;
			this.colPosta.OptionsColumn.ReadOnly = true;
			this.colPosta.ToolTip = "Corssipondenza tradizionale";
			this.colPosta.Visible = true;
			this.colPosta.VisibleIndex = 6;
			this.colPosta.Width = 20;
			// 
			// chkInvio
			// 
			this.chkInvio.AutoHeight = false;
			this.chkInvio.Caption = "Check";
			this.chkInvio.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
			this.chkInvio.ImageOptions.ImageChecked = Icons16.CheckboxChecked;
			this.chkInvio.Name = "chkInvio";
			// 
			// colEmail
			// 
			this.colEmail.AppearanceCell.Options.UseTextOptions = true;
			this.colEmail.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colEmail.AppearanceHeader.Options.UseTextOptions = true;
			this.colEmail.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colEmail.Caption = "E";
			this.colEmail.ColumnEdit = this.chkInvio;
			this.colEmail.FieldName = "Email";
			this.colEmail.Name = "colEmail";
			this.colEmail.OptionsColumn.AllowEdit = false;
			this.colEmail.OptionsColumn.FixedWidth = true;
			this.colEmail.OptionsColumn.ReadOnly = true;
			this.colEmail.ToolTip = "Invio tramite EMAIL";
			this.colEmail.Visible = true;
			this.colEmail.VisibleIndex = 7;
			this.colEmail.Width = 20;
			// 
			// colManuale
			// 
			this.colManuale.AppearanceCell.Options.UseTextOptions = true;
			this.colManuale.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colManuale.AppearanceHeader.Options.UseTextOptions = true;
			this.colManuale.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colManuale.Caption = "M";
			this.colManuale.ColumnEdit = this.chkInvio;
			this.colManuale.FieldName = "Manuale";
			this.colManuale.Name = "colManuale";
			this.colManuale.OptionsColumn.AllowEdit = false;
			this.colManuale.OptionsColumn.FixedWidth = true;
			this.colManuale.OptionsColumn.ReadOnly = true;
			this.colManuale.ToolTip = "Consegna manuale";
			this.colManuale.Visible = true;
			this.colManuale.VisibleIndex = 8;
			this.colManuale.Width = 20;
			// 
			// colNessuna
			// 
			this.colNessuna.AppearanceCell.Options.UseTextOptions = true;
			this.colNessuna.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colNessuna.AppearanceHeader.Options.UseTextOptions = true;
			this.colNessuna.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.colNessuna.Caption = "N";
			this.colNessuna.ColumnEdit = this.chkInvio;
			this.colNessuna.FieldName = "NessunaCorrispondenza";
			this.colNessuna.Name = "colNessuna";
			this.colNessuna.OptionsColumn.AllowEdit = false;
			this.colNessuna.OptionsColumn.FixedWidth = true;
			this.colNessuna.OptionsColumn.ReadOnly = true;
			this.colNessuna.ToolTip = "Nessuna corripondenza";
			this.colNessuna.Visible = true;
			this.colNessuna.VisibleIndex = 9;
			this.colNessuna.Width = 20;
			// 
			// colStatoEmail
			// 
			this.colStatoEmail.Caption = "Stato Email";
			this.colStatoEmail.ColumnEdit = this.icbeStatoEmail;
			this.colStatoEmail.FieldName = "StatoEmail";
			this.colStatoEmail.Name = "colStatoEmail";
			this.colStatoEmail.OptionsColumn.AllowEdit = false;
			this.colStatoEmail.OptionsColumn.FixedWidth = true;
			this.colStatoEmail.OptionsColumn.ReadOnly = true;
			this.colStatoEmail.OptionsColumn.ShowCaption = false;
			this.colStatoEmail.ToolTip = "Indirizzo email disponibile";
			this.colStatoEmail.Visible = true;
			this.colStatoEmail.VisibleIndex = 0;
			this.colStatoEmail.Width = 20;
			// 
			// icbeStatoEmail
			// 
			this.icbeStatoEmail.AutoHeight = false;
			this.icbeStatoEmail.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.icbeStatoEmail.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.icbeStatoEmail.Name = "icbeStatoEmail";
			// 
			// colResidente
			// 
			this.colResidente.ColumnEdit = this.chkResidente;
			this.colResidente.FieldName = "colResidente";
			this.colResidente.Name = "colResidente";
			this.colResidente.OptionsColumn.AllowEdit = false;
			this.colResidente.OptionsColumn.FixedWidth = true;
			this.colResidente.OptionsColumn.ReadOnly = true;
			this.colResidente.OptionsColumn.ShowCaption = false;
			this.colResidente.ToolTip = "Residente nel condominio";
			this.colResidente.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
			this.colResidente.Visible = true;
			this.colResidente.VisibleIndex = 1;
			this.colResidente.Width = 20;
			// 
			// chkResidente
			// 
			this.chkResidente.AutoHeight = false;
			this.chkResidente.Caption = "Check";
			this.chkResidente.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
			this.chkResidente.ImageOptions.ImageChecked = Icons16.residente_si;
			this.chkResidente.ImageOptions.ImageUnchecked = Icons16.residente_no;
			this.chkResidente.Name = "chkResidente";
			// 
			// chkDestinatarioAggiuntivo
			// 
			this.chkDestinatarioAggiuntivo.AutoHeight = false;
			this.chkDestinatarioAggiuntivo.Caption = "Check";
			this.chkDestinatarioAggiuntivo.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
			this.chkDestinatarioAggiuntivo.ImageOptions.ImageChecked = Icons16.Duplica;
			this.chkDestinatarioAggiuntivo.Name = "chkDestinatarioAggiuntivo";
			// 
			// viewer
			// 
			this.viewer.CanClose = false;
			this.viewer.CanSave = true;
			this.viewer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewer.Location = new System.Drawing.Point(318, 95);
			this.viewer.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
			this.viewer.Name = "viewer";
			this.viewer.Size = new System.Drawing.Size(590, 502);
			this.viewer.TabIndex = 3;
			this.viewer.SaveRequest += new System.EventHandler(this.viewer_SaveRequest);
			// 
			// layoutManager
			// 
			this.layoutManager.ContainerControl = this;
			// 
			// bsiAggiungiFile
			// 
			this.bsiAggiungiFile.Caption = "Aggiungi File";
			this.bsiAggiungiFile.Id = 66;
			this.bsiAggiungiFile.ImageOptions.Image = Icons48.document_color_blue_add;
			this.bsiAggiungiFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAggiungiFileDaFile)});
			this.bsiAggiungiFile.Name = "bsiAggiungiFile";
			this.bsiAggiungiFile.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)(((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText) | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithoutText)));
			// 
			// bbiAggiungiFileDaFile
			// 
			this.bbiAggiungiFileDaFile.Caption = "Da File";
			this.bbiAggiungiFileDaFile.Id = 67;
			this.bbiAggiungiFileDaFile.ImageOptions.Image = Icons16.Compila;
			this.bbiAggiungiFileDaFile.Name = "bbiAggiungiFileDaFile";
			this.bbiAggiungiFileDaFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAggiungiFile_ItemClick);
			// 
			// ProcessoStampaDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1139, 597);
			this.Controls.Add(this.viewer);
			this.Controls.Add(this.docReports);
			this.Controls.Add(this.dpDestinatari);
			this.Controls.Add(this.rc);
			this.Margin = new System.Windows.Forms.Padding(5);
			this.Name = "ProcessoStampaDialog";
			this.Text = "Gestore Stampe";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ProcessoStampaSoggettoDialog_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.dm)).EndInit();
			this.docReports.ResumeLayout(false);
			this.dockPanel1_Container.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridDocumenti)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvDocumenti)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rc)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.dpDestinatari.ResumeLayout(false);
			this.controlContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridReportContainers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvReportContainers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkInvio)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.icbeStatoEmail)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkResidente)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkDestinatarioAggiuntivo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutManager)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
    }
}
