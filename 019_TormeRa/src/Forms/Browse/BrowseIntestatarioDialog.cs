/*
 * Lets the user pick one intestatario (holder) of a unit in a given gestione and hands it back to
 * the caller. The constructor builds the designer controls, queries through the form's own
 * UnitOfWork, filters partly in the database and partly in memory, and binds the result to a
 * banded grid whose columns are all non-editable. A double-click and the Seleziona button both go
 * through SelectRow. SelectRow refuses holders with a confirmed dilazione on their rates.
 * Otherwise it stores SelectedItem and closes with DialogResult OK.
 */
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TormeRa.Forms.Browse
{
    public class BrowseIntestatarioDialog : ObservableForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton bbSeleziona;
        private DevExpress.XtraEditors.SimpleButton bbAnnulla;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView gridView;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCodice;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCorpo;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colCodiceUnitaInGestione;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSoggettoDenominazione;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSoggettoIndirizzo;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSubentroDal;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSubentroAl;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colProprieta;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colConduzione;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colUsufrutto;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colNudaProprieta;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colNucleoFamiliare;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colRuolo;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeRuolo;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colPercentualeRuolo;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colResidente;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit chkResidente;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandCodici;
        private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn colSubalterno;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandGestione;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandAnagrafica;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand gbSubentro;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandPercentuali;
        private DevExpress.XtraGrid.Views.BandedGrid.GridBand bandRuolo;
        /// <summary>
        /// Session that loads every row shown in the grid. It is created in InitializeComponent
        /// with property-modification tracking turned off.
        /// </summary>
        private DevExpress.Xpo.UnitOfWork uow;

        /// <summary>
        /// Set by SelectRow only when a row is accepted, just before the form closes with OK.
        /// Annulla leaves it unchanged.
        /// </summary>
        public IntestatarioUnitaImmobiliare SelectedItem { get; set; }

        public BrowseIntestatarioDialog(Gestione gestione, Model.Condomini.UnitaImmobiliare unita, DateTime? dataRiferimento, IEnumerable<IntestatarioUnitaImmobiliare> esclusione)
        {
            // Must run first, because it creates uow, which the query below needs.
            InitializeComponent();

            // The gestione and optional unit conditions are on an XPQuery, so they run in the
            // database; nothing is fetched until ToList.
            var res = from i in new XPQuery<IntestatarioUnitaImmobiliare>(uow) where i.Gestione.Id == gestione.Id select i;

            if (unita != null)
                res = res.Where(i => i.UnitaImmobiliare.Id == unita.Id);

            var list = res.ToList();

            // Presente is an entity method applied in memory after ToList. With no reference date,
            // holders are not filtered by date.
            if (dataRiferimento.HasValue)
                list = list.Where(i => i.Presente(dataRiferimento.Value)).ToList();

            // A null or empty exclusion list skips this step. Matching is by Id, so other object
            // instances of the same holder are still excluded.
            if (esclusione != null && esclusione.Count() > 0)
            {
                var idDaEscludere = esclusione.Select(x => x.Id);
                list = list.Where(i => !idDaEscludere.Contains(i.Id)).ToList();
            }

            grid.DataSource = list;

            // Replaces the designer title. It reads gestione.Condominio, so gestione must have its
            // condominio loaded.
            this.Text = $"Selezione Intestatario - {gestione.Condominio.Denominazione} - {gestione.Descrizione}";
        }

        private void gridView_DoubleClick(object sender, EventArgs e)
        {
            SelectRow();
        }

        private void SelectRow()
        {
            // GetRow gives null when no data row is focused, and then the click does nothing.
            IntestatarioUnitaImmobiliare item = gridView.GetRow(gridView.FocusedRowHandle) as IntestatarioUnitaImmobiliare;
            if (item != null)
            {
                // If any rate has an associated dilazione in state Confermata, the user is told to
                // remove it first. The dialog stays open and SelectedItem is not set.
                if (item.Rate.Any(x => x.DilazioneAssociata != null && x.DilazioneAssociata.Stato == Model.Gestioni.Rate.Dilazione.StatoDilazione.Confermata))
                {
                    Utils.Msg.Information("Intestatario con dilazione rate collegata, rimuovere la dilazione prima di effettuare un subentro");
                    return;
                }
                this.SelectedItem = item;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
        }

        private void bbSeleziona_Click(object sender, EventArgs e)
        {
            SelectRow();
        }

        private void bbAnnulla_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel and makes it the form's
            // CancelButton, so Esc behaves like Annulla.
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.bbSeleziona = new DevExpress.XtraEditors.SimpleButton();
            this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
            this.bandCodici = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colCodice = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colCorpo = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colCodiceUnitaInGestione = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colSubalterno = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandGestione = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.bandAnagrafica = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colSoggettoDenominazione = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colSoggettoIndirizzo = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colResidente = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.chkResidente = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gbSubentro = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colSubentroDal = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colSubentroAl = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandPercentuali = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colProprieta = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colConduzione = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colUsufrutto = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colNudaProprieta = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.colNucleoFamiliare = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.bandRuolo = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
            this.colRuolo = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.icbeRuolo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.colPercentualeRuolo = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
            this.uow = new DevExpress.Xpo.UnitOfWork();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkResidente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeRuolo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).BeginInit();
            this.SuspendLayout();
            // 
            // bbSeleziona
            // 
            this.bbSeleziona.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bbSeleziona.Image = global::TormeRa.Icons16.Ok;
            this.bbSeleziona.Location = new System.Drawing.Point(904, 517);
            this.bbSeleziona.Name = "bbSeleziona";
            this.bbSeleziona.Size = new System.Drawing.Size(75, 23);
            this.bbSeleziona.TabIndex = 1;
            this.bbSeleziona.Text = "Seleziona";
            this.bbSeleziona.Click += new System.EventHandler(this.bbSeleziona_Click);
            // 
            // bbAnnulla
            // 
            this.bbAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bbAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bbAnnulla.Image = global::TormeRa.Icons16.cancel;
            this.bbAnnulla.Location = new System.Drawing.Point(823, 517);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
            this.bbAnnulla.TabIndex = 2;
            this.bbAnnulla.Text = "Annulla";
            this.bbAnnulla.Click += new System.EventHandler(this.bbAnnulla_Click);
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.Location = new System.Drawing.Point(12, 12);
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.icbeRuolo,
            this.chkResidente});
            this.grid.ShowOnlyPredefinedDetails = true;
            this.grid.Size = new System.Drawing.Size(967, 499);
            this.grid.TabIndex = 3;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[] {
            this.bandCodici,
            this.bandGestione,
            this.bandAnagrafica,
            this.gbSubentro,
            this.bandPercentuali,
            this.bandRuolo});
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[] {
            this.colCodice,
            this.colCorpo,
            this.colCodiceUnitaInGestione,
            this.colSubalterno,
            this.colSoggettoDenominazione,
            this.colSoggettoIndirizzo,
            this.colRuolo,
            this.colPercentualeRuolo,
            this.colConduzione,
            this.colProprieta,
            this.colNudaProprieta,
            this.colUsufrutto,
            this.colNucleoFamiliare,
            this.colSubentroDal,
            this.colSubentroAl,
            this.colResidente});
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colCodice, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
            // 
            // bandCodici
            // 
            this.bandCodici.AppearanceHeader.Options.UseTextOptions = true;
            this.bandCodici.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.bandCodici.Caption = "Codici";
            this.bandCodici.Columns.Add(this.colCodice);
            this.bandCodici.Columns.Add(this.colCorpo);
            this.bandCodici.Columns.Add(this.colCodiceUnitaInGestione);
            this.bandCodici.Columns.Add(this.colSubalterno);
            this.bandCodici.MinWidth = 20;
            this.bandCodici.Name = "bandCodici";
            this.bandCodici.VisibleIndex = 0;
            this.bandCodici.Width = 215;
            // 
            // colCodice
            // 
            this.colCodice.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colCodice.AppearanceHeader.Options.UseFont = true;
            this.colCodice.AppearanceHeader.Options.UseTextOptions = true;
            this.colCodice.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCodice.Caption = "Int.";
            this.colCodice.FieldName = "Codice";
            this.colCodice.Name = "colCodice";
            this.colCodice.OptionsColumn.AllowEdit = false;
            this.colCodice.OptionsColumn.FixedWidth = true;
            this.colCodice.OptionsColumn.ReadOnly = true;
            this.colCodice.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colCodice.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Count)});
            this.colCodice.Visible = true;
            this.colCodice.Width = 50;
            // 
            // colCorpo
            // 
            this.colCorpo.AppearanceCell.Options.UseTextOptions = true;
            this.colCorpo.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCorpo.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colCorpo.AppearanceHeader.Options.UseFont = true;
            this.colCorpo.AppearanceHeader.Options.UseTextOptions = true;
            this.colCorpo.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCorpo.Caption = "Corpo";
            this.colCorpo.FieldName = "UnitaImmobiliare.Corpo.Codice";
            this.colCorpo.Name = "colCorpo";
            this.colCorpo.OptionsColumn.AllowEdit = false;
            this.colCorpo.OptionsColumn.FixedWidth = true;
            this.colCorpo.OptionsColumn.ReadOnly = true;
            this.colCorpo.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colCorpo.Visible = true;
            this.colCorpo.Width = 60;
            // 
            // colCodiceUnitaInGestione
            // 
            this.colCodiceUnitaInGestione.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colCodiceUnitaInGestione.AppearanceHeader.Options.UseFont = true;
            this.colCodiceUnitaInGestione.AppearanceHeader.Options.UseTextOptions = true;
            this.colCodiceUnitaInGestione.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCodiceUnitaInGestione.Caption = "U.I.";
            this.colCodiceUnitaInGestione.FieldName = "CodiceUnitaInGestione";
            this.colCodiceUnitaInGestione.Name = "colCodiceUnitaInGestione";
            this.colCodiceUnitaInGestione.OptionsColumn.AllowEdit = false;
            this.colCodiceUnitaInGestione.OptionsColumn.FixedWidth = true;
            this.colCodiceUnitaInGestione.OptionsColumn.ReadOnly = true;
            this.colCodiceUnitaInGestione.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colCodiceUnitaInGestione.Visible = true;
            this.colCodiceUnitaInGestione.Width = 55;
            // 
            // colSubalterno
            // 
            this.colSubalterno.AppearanceCell.Options.UseTextOptions = true;
            this.colSubalterno.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colSubalterno.AppearanceHeader.Options.UseTextOptions = true;
            this.colSubalterno.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colSubalterno.Caption = "Sub.";
            this.colSubalterno.FieldName = "UnitaImmobiliare.Subalterno";
            this.colSubalterno.Name = "colSubalterno";
            this.colSubalterno.OptionsColumn.AllowEdit = false;
            this.colSubalterno.OptionsColumn.ReadOnly = true;
            this.colSubalterno.Visible = true;
            this.colSubalterno.Width = 50;
            // 
            // bandGestione
            // 
            this.bandGestione.AppearanceHeader.Options.UseTextOptions = true;
            this.bandGestione.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.bandGestione.Caption = "Gestione";
            this.bandGestione.MinWidth = 20;
            this.bandGestione.Name = "bandGestione";
            this.bandGestione.Visible = false;
            this.bandGestione.VisibleIndex = -1;
            this.bandGestione.Width = 130;
            // 
            // bandAnagrafica
            // 
            this.bandAnagrafica.Caption = "Intestatario";
            this.bandAnagrafica.Columns.Add(this.colSoggettoDenominazione);
            this.bandAnagrafica.Columns.Add(this.colSoggettoIndirizzo);
            this.bandAnagrafica.Columns.Add(this.colResidente);
            this.bandAnagrafica.MinWidth = 20;
            this.bandAnagrafica.Name = "bandAnagrafica";
            this.bandAnagrafica.VisibleIndex = 1;
            this.bandAnagrafica.Width = 382;
            // 
            // colSoggettoDenominazione
            // 
            this.colSoggettoDenominazione.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colSoggettoDenominazione.AppearanceHeader.Options.UseFont = true;
            this.colSoggettoDenominazione.Caption = "Denominazione";
            this.colSoggettoDenominazione.FieldName = "Soggetto.Denominazione";
            this.colSoggettoDenominazione.Name = "colSoggettoDenominazione";
            this.colSoggettoDenominazione.OptionsColumn.AllowEdit = false;
            this.colSoggettoDenominazione.OptionsColumn.ReadOnly = true;
            this.colSoggettoDenominazione.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colSoggettoDenominazione.Visible = true;
            this.colSoggettoDenominazione.Width = 214;
            // 
            // colSoggettoIndirizzo
            // 
            this.colSoggettoIndirizzo.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colSoggettoIndirizzo.AppearanceHeader.Options.UseFont = true;
            this.colSoggettoIndirizzo.Caption = "Indirizzo";
            this.colSoggettoIndirizzo.FieldName = "Soggetto.Indirizzo!";
            this.colSoggettoIndirizzo.Name = "colSoggettoIndirizzo";
            this.colSoggettoIndirizzo.OptionsColumn.AllowEdit = false;
            this.colSoggettoIndirizzo.OptionsColumn.ReadOnly = true;
            this.colSoggettoIndirizzo.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colSoggettoIndirizzo.Visible = true;
            this.colSoggettoIndirizzo.Width = 148;
            // 
            // colResidente
            // 
            this.colResidente.ColumnEdit = this.chkResidente;
            this.colResidente.FieldName = "Residente";
            this.colResidente.Name = "colResidente";
            this.colResidente.OptionsColumn.AllowEdit = false;
            this.colResidente.OptionsColumn.FixedWidth = true;
            this.colResidente.OptionsColumn.ReadOnly = true;
            this.colResidente.OptionsColumn.ShowCaption = false;
            this.colResidente.Visible = true;
            this.colResidente.Width = 20;
            // 
            // chkResidente
            // 
            this.chkResidente.AutoHeight = false;
            this.chkResidente.Caption = "Check";
            this.chkResidente.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkResidente.Name = "chkResidente";
            this.chkResidente.PictureChecked = global::TormeRa.Icons16.residente_si;
            this.chkResidente.PictureUnchecked = global::TormeRa.Icons16.residente_no;
            // 
            // gbSubentro
            // 
            this.gbSubentro.AppearanceHeader.Options.UseTextOptions = true;
            this.gbSubentro.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gbSubentro.Caption = "Subentro";
            this.gbSubentro.Columns.Add(this.colSubentroDal);
            this.gbSubentro.Columns.Add(this.colSubentroAl);
            this.gbSubentro.Name = "gbSubentro";
            this.gbSubentro.VisibleIndex = 2;
            this.gbSubentro.Width = 160;
            // 
            // colSubentroDal
            // 
            this.colSubentroDal.AppearanceCell.Options.UseTextOptions = true;
            this.colSubentroDal.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colSubentroDal.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colSubentroDal.AppearanceHeader.Options.UseFont = true;
            this.colSubentroDal.AppearanceHeader.Options.UseTextOptions = true;
            this.colSubentroDal.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colSubentroDal.Caption = "Dal";
            this.colSubentroDal.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.colSubentroDal.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colSubentroDal.FieldName = "SubentroIngresso";
            this.colSubentroDal.Name = "colSubentroDal";
            this.colSubentroDal.OptionsColumn.AllowEdit = false;
            this.colSubentroDal.OptionsColumn.FixedWidth = true;
            this.colSubentroDal.OptionsColumn.ReadOnly = true;
            this.colSubentroDal.Visible = true;
            this.colSubentroDal.Width = 80;
            // 
            // colSubentroAl
            // 
            this.colSubentroAl.AppearanceCell.Options.UseTextOptions = true;
            this.colSubentroAl.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colSubentroAl.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colSubentroAl.AppearanceHeader.Options.UseFont = true;
            this.colSubentroAl.AppearanceHeader.Options.UseTextOptions = true;
            this.colSubentroAl.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colSubentroAl.Caption = "Al";
            this.colSubentroAl.DisplayFormat.FormatString = "dd/MM/yyyy";
            this.colSubentroAl.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colSubentroAl.FieldName = "SubentroUscita";
            this.colSubentroAl.Name = "colSubentroAl";
            this.colSubentroAl.OptionsColumn.AllowEdit = false;
            this.colSubentroAl.OptionsColumn.FixedWidth = true;
            this.colSubentroAl.OptionsColumn.ReadOnly = true;
            this.colSubentroAl.Visible = true;
            this.colSubentroAl.Width = 80;
            // 
            // bandPercentuali
            // 
            this.bandPercentuali.AppearanceHeader.Options.UseTextOptions = true;
            this.bandPercentuali.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.bandPercentuali.Caption = "Percentuali suddivisione spese";
            this.bandPercentuali.Columns.Add(this.colProprieta);
            this.bandPercentuali.Columns.Add(this.colConduzione);
            this.bandPercentuali.Columns.Add(this.colUsufrutto);
            this.bandPercentuali.Columns.Add(this.colNudaProprieta);
            this.bandPercentuali.Columns.Add(this.colNucleoFamiliare);
            this.bandPercentuali.MinWidth = 20;
            this.bandPercentuali.Name = "bandPercentuali";
            this.bandPercentuali.VisibleIndex = 3;
            this.bandPercentuali.Width = 300;
            // 
            // colProprieta
            // 
            this.colProprieta.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colProprieta.AppearanceHeader.Options.UseFont = true;
            this.colProprieta.AppearanceHeader.Options.UseTextOptions = true;
            this.colProprieta.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colProprieta.Caption = "Prop.";
            this.colProprieta.DisplayFormat.FormatString = "{0:0.000;0.000;-}";
            this.colProprieta.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colProprieta.FieldName = "UltimoProprieta";
            this.colProprieta.Name = "colProprieta";
            this.colProprieta.OptionsColumn.AllowEdit = false;
            this.colProprieta.OptionsColumn.FixedWidth = true;
            this.colProprieta.OptionsColumn.ReadOnly = true;
            this.colProprieta.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colProprieta.Visible = true;
            this.colProprieta.Width = 60;
            // 
            // colConduzione
            // 
            this.colConduzione.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colConduzione.AppearanceHeader.Options.UseFont = true;
            this.colConduzione.AppearanceHeader.Options.UseTextOptions = true;
            this.colConduzione.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colConduzione.Caption = "Cond.";
            this.colConduzione.DisplayFormat.FormatString = "{0:0.000;0.000;-}";
            this.colConduzione.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colConduzione.FieldName = "UltimoConduzione";
            this.colConduzione.Name = "colConduzione";
            this.colConduzione.OptionsColumn.AllowEdit = false;
            this.colConduzione.OptionsColumn.FixedWidth = true;
            this.colConduzione.OptionsColumn.ReadOnly = true;
            this.colConduzione.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colConduzione.Visible = true;
            this.colConduzione.Width = 60;
            // 
            // colUsufrutto
            // 
            this.colUsufrutto.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colUsufrutto.AppearanceHeader.Options.UseFont = true;
            this.colUsufrutto.AppearanceHeader.Options.UseTextOptions = true;
            this.colUsufrutto.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUsufrutto.Caption = "Usuf.";
            this.colUsufrutto.DisplayFormat.FormatString = "{0:0.000;0.000;-}";
            this.colUsufrutto.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colUsufrutto.FieldName = "UltimoUsufrutto";
            this.colUsufrutto.Name = "colUsufrutto";
            this.colUsufrutto.OptionsColumn.AllowEdit = false;
            this.colUsufrutto.OptionsColumn.FixedWidth = true;
            this.colUsufrutto.OptionsColumn.ReadOnly = true;
            this.colUsufrutto.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colUsufrutto.Visible = true;
            this.colUsufrutto.Width = 60;
            // 
            // colNudaProprieta
            // 
            this.colNudaProprieta.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colNudaProprieta.AppearanceHeader.Options.UseFont = true;
            this.colNudaProprieta.AppearanceHeader.Options.UseTextOptions = true;
            this.colNudaProprieta.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colNudaProprieta.Caption = "Nuda.";
            this.colNudaProprieta.DisplayFormat.FormatString = "{0:0.000;0.000;-}";
            this.colNudaProprieta.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colNudaProprieta.FieldName = "UltimoNudaProprieta";
            this.colNudaProprieta.Name = "colNudaProprieta";
            this.colNudaProprieta.OptionsColumn.AllowEdit = false;
            this.colNudaProprieta.OptionsColumn.FixedWidth = true;
            this.colNudaProprieta.OptionsColumn.ReadOnly = true;
            this.colNudaProprieta.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colNudaProprieta.Visible = true;
            this.colNudaProprieta.Width = 60;
            // 
            // colNucleoFamiliare
            // 
            this.colNucleoFamiliare.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colNucleoFamiliare.AppearanceHeader.Options.UseFont = true;
            this.colNucleoFamiliare.AppearanceHeader.Options.UseTextOptions = true;
            this.colNucleoFamiliare.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colNucleoFamiliare.Caption = "N.F.";
            this.colNucleoFamiliare.DisplayFormat.FormatString = "{0:0.##;0.##;-}";
            this.colNucleoFamiliare.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colNucleoFamiliare.FieldName = "NucleoFamiliare";
            this.colNucleoFamiliare.Name = "colNucleoFamiliare";
            this.colNucleoFamiliare.OptionsColumn.AllowEdit = false;
            this.colNucleoFamiliare.OptionsColumn.FixedWidth = true;
            this.colNucleoFamiliare.OptionsColumn.ReadOnly = true;
            this.colNucleoFamiliare.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colNucleoFamiliare.Visible = true;
            this.colNucleoFamiliare.Width = 60;
            // 
            // bandRuolo
            // 
            this.bandRuolo.Caption = "Ruolo";
            this.bandRuolo.Columns.Add(this.colRuolo);
            this.bandRuolo.Columns.Add(this.colPercentualeRuolo);
            this.bandRuolo.MinWidth = 20;
            this.bandRuolo.Name = "bandRuolo";
            this.bandRuolo.VisibleIndex = 4;
            this.bandRuolo.Width = 176;
            // 
            // colRuolo
            // 
            this.colRuolo.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colRuolo.AppearanceHeader.Options.UseFont = true;
            this.colRuolo.Caption = "Ruolo";
            this.colRuolo.ColumnEdit = this.icbeRuolo;
            this.colRuolo.FieldName = "UltimoTipoRuolo";
            this.colRuolo.Name = "colRuolo";
            this.colRuolo.OptionsColumn.AllowEdit = false;
            this.colRuolo.OptionsColumn.FixedWidth = true;
            this.colRuolo.OptionsColumn.ReadOnly = true;
            this.colRuolo.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.colRuolo.Visible = true;
            this.colRuolo.Width = 96;
            // 
            // icbeRuolo
            // 
            this.icbeRuolo.AutoHeight = false;
            this.icbeRuolo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeRuolo.Name = "icbeRuolo";
            // 
            // colPercentualeRuolo
            // 
            this.colPercentualeRuolo.AppearanceCell.Options.UseTextOptions = true;
            this.colPercentualeRuolo.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colPercentualeRuolo.AppearanceHeader.Font = new System.Drawing.Font("Tahoma", 7F);
            this.colPercentualeRuolo.AppearanceHeader.Options.UseFont = true;
            this.colPercentualeRuolo.AppearanceHeader.Options.UseTextOptions = true;
            this.colPercentualeRuolo.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colPercentualeRuolo.Caption = "%";
            this.colPercentualeRuolo.DisplayFormat.FormatString = "{0:0.00;0.00;-}%";
            this.colPercentualeRuolo.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colPercentualeRuolo.FieldName = "UltimoRuolo";
            this.colPercentualeRuolo.Name = "colPercentualeRuolo";
            this.colPercentualeRuolo.OptionsColumn.AllowEdit = false;
            this.colPercentualeRuolo.OptionsColumn.FixedWidth = true;
            this.colPercentualeRuolo.OptionsColumn.ReadOnly = true;
            this.colPercentualeRuolo.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colPercentualeRuolo.Visible = true;
            this.colPercentualeRuolo.Width = 80;
            // 
            // uow
            // 
            this.uow.IsObjectModifiedOnNonPersistentPropertyChange = null;
            this.uow.TrackPropertiesModifications = false;
            // 
            // BrowseIntestatarioDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bbAnnulla;
            this.ClientSize = new System.Drawing.Size(991, 552);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbSeleziona);
            this.Name = "BrowseIntestatarioDialog";
            this.Text = "Selezione Intestatario";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkResidente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeRuolo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uow)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
