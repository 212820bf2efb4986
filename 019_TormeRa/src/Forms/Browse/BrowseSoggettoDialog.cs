/*
 * Shows a modal, read-only grid of the subjects belonging to one studio and returns the one the
 * user picks in SelectedItem, with DialogResult.OK. The list can be narrowed to subjects tied to a
 * condominium through their holders, and to real subjects only. The grid is backed by a long-lived
 * unit of work that is built on Load. Creating or editing a subject uses a separate short-lived
 * unit of work that is committed first; the grid's own copy is then fetched or reloaded. _source
 * and _elencoUow exist only after Load has run.
 */
using DevExpress.XtraEditors;
using TormeRa.Model.Studi;
using System;
using System.Windows.Forms;
using TormeRa.Model.Anagrafiche;
using System.Linq;
using TormeRa.Utils;
using DevExpress.Xpo.Exceptions;
using DevExpress.Xpo;
using TormeRa.CoreUI.Logging;
using TormeRa.Forms.Edit;
using TormeRa.Model.Condomini;

namespace TormeRa.Forms.Browse {
    /// <summary>
    /// A null options object behaves like OnlyRealSubjects = false.
    /// </summary>
    public class BrowseSoggettoOptions {
        public bool OnlyRealSubjects { get; set; }
    }
    public class BrowseSoggettoDialog : ObservableForm {
        /// <summary>
        /// Session behind the grid; each CaricaElenco replaces it, so rows from an earlier load
        /// belong to the old session.
        /// </summary>
        private UnitOfWork _elencoUow;
        private readonly StudioAmministratori _studio;
        private readonly Condominio _condominio;
        private readonly BrowseSoggettoOptions _options;
        private XPCollection<Soggetto> _source;
        private System.ComponentModel.IContainer components;
        private PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btnAnnulla;
        private DevExpress.XtraEditors.SimpleButton btnSeleziona;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.Xpo.XPCollection src;
        private DevExpress.XtraGrid.Columns.GridColumn colTitolo;
        private DevExpress.XtraGrid.Columns.GridColumn colDenominazione;
        private DevExpress.XtraGrid.Columns.GridColumn colCodiceFiscale;
        private DevExpress.XtraGrid.Columns.GridColumn colPartitaIva;
        private DevExpress.XtraGrid.Columns.GridColumn colIndirizzo;
        private DevExpress.XtraEditors.SimpleButton btnNew;
        private DevExpress.XtraEditors.SimpleButton btnModifica;

        /// <summary>
        /// Used only to prefill the address of new subjects; filtering always uses _condominio.
        /// </summary>
        public Condominio CondominioIndirizzo { get; set;}

        public BrowseSoggettoDialog(StudioAmministratori studio, Condominio condominio = null, BrowseSoggettoOptions options = null) {
            _options = options;
            _studio = studio;
            _condominio = condominio;
            CondominioIndirizzo = condominio;
            InitializeComponent();
            if (_condominio != null) {
                Text += $" - Condominio di riferimento {_condominio.Denominazione}";
            }
        }

        public Soggetto SelectedItem { get; private set; }

        private void btnSeleziona_Click(object sender, EventArgs e) {
            SelectRow();
        }

        /// <summary>
        /// Does nothing unless the focused row is a Soggetto, for example when no data row is
        /// focused.
        /// </summary>
        private void SelectRow() {
            if (gridView.GetRow(gridView.FocusedRowHandle) is Soggetto it) {
                SelectedItem = it;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void gridView_DoubleClick(object sender, EventArgs e) {
            SelectRow();
        }

        private void btnNew_Click(object sender, EventArgs e) {
            // XPO objects cannot be shared across sessions, so the studio is fetched by key into
            // this unit of work. After the commit, the new Id lets the grid's session load its own
            // copy.
            using (var uow = new UnitOfWork()) {
                var soggetto = new Soggetto((Session)uow);
                if(CondominioIndirizzo != null && Msg.Confirm("Precompilare l'indirizzo del nuovo soggetto con i dati del condominio di riferimento?")) {
                    soggetto.CompilaIndirizzoDaCondominio(CondominioIndirizzo);
                }
                soggetto.Studio = (StudioAmministratori)uow.GetObjectByKey<StudioAmministratori>(_studio.Id);
                if (Edit(soggetto, uow)) {
                    _source.Add(_elencoUow.GetObjectByKey<Soggetto>(soggetto.Id));
                }
            }
        }

        /// <summary>
        /// Returns true only if the dialog ends with OK and the commit succeeds. On a failed commit
        /// it reports the error, reloads the whole list and returns false.
        /// </summary>
        private bool Edit(Soggetto soggetto, UnitOfWork uow) {
            var dlg = new SoggettoEditDialog(soggetto);
            if (dlg.ShowDialog() != DialogResult.OK) {
                return false;
            }
            try {
                uow.CommitChanges();
                return true;
            }
            catch (System.Exception ex) {
                Msg.CommitChangesGenericError(GetType().Name, "SaveCurrentItem", ex);
                LogUI.ReportException(ex, "SaveItem", true, true);
                CaricaElenco();
            }
            return false;
        }

        private void EditSelectedRow() {
            if (gridView.GetRow(gridView.FocusedRowHandle) is Soggetto row) {
                using (var uow = new UnitOfWork()) {
                    // Edits a separate copy so that cancelling leaves the grid row untouched. A
                    // subject deleted in the meantime yields null and the method returns quietly.
                    var current = uow.GetObjectByKey<Soggetto>(row.Id);
                    if (current is null) {
                        return;
                    }
                    if (Edit(current, uow)) {
                        // The commit went through another session, so the grid's copy is refreshed
                        // from the store.
                        row.Reload();
                    }
                }
            }
        }

        private void btnModifica_Click(object sender, EventArgs e) {
            EditSelectedRow();
        }
        /// <summary>
        /// Materialises the query with ToList and wraps the result in an XPCollection so
        /// btnNew_Click can Add to it. Example: with a condominium whose Id is 7, only the studio's
        /// subjects having an Intestatario whose Gestione.Condominio.Id is 7 are kept.
        /// </summary>
        private void CaricaElenco() {
            _elencoUow = new UnitOfWork();
            IQueryable<Soggetto> baseQry;
            if (_condominio == null) {
                baseQry = new XPQuery<Soggetto>(_elencoUow)
                    .Where(s => s.Studio.Id == _studio.Id);            
            } else {
                baseQry = new XPQuery<Soggetto>(_elencoUow)
                    .Where(s => s.Studio.Id == _studio.Id && s.Intestatari.Any(x=>x.Gestione.Condominio.Id==_condominio.Id));
            }
            if (_options?.OnlyRealSubjects ?? false) {
                baseQry = baseQry.Where(x => x.Tipo == TipoSoggetto.Reale);
            }
            _source = new XPCollection<Soggetto>(_elencoUow, baseQry.ToList());
            grid.DataSource = _source;
        }

        /// <summary>
        /// The constructor accepts a null studio; it is rejected here, before any query runs.
        /// </summary>
        private void BrowseSoggettoDialog_Load(object sender, EventArgs e) {
            if (_studio is null) {
                throw new PropertyMissingException(nameof(BrowseSoggettoDialog), "Studio must be set");
            }
            CaricaElenco();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid first binds to src, and CaricaElenco later swaps in _source. Rows are sorted by
        /// Denominazione ascending, and the filter row matches text with Contains, except
        /// Indirizzo, which uses Like.
        /// </summary>
        private void InitializeComponent() {
            panelControl1 = new PanelControl();
            btnModifica = new DevExpress.XtraEditors.SimpleButton();
            btnNew = new DevExpress.XtraEditors.SimpleButton();
            btnAnnulla = new DevExpress.XtraEditors.SimpleButton();
            btnSeleziona = new DevExpress.XtraEditors.SimpleButton();
            grid = new DevExpress.XtraGrid.GridControl();
            src = new DevExpress.Xpo.XPCollection();
            gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            colTitolo = new DevExpress.XtraGrid.Columns.GridColumn();
            colDenominazione = new DevExpress.XtraGrid.Columns.GridColumn();
            colCodiceFiscale = new DevExpress.XtraGrid.Columns.GridColumn();
            colPartitaIva = new DevExpress.XtraGrid.Columns.GridColumn();
            colIndirizzo = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).BeginInit();
            panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(src)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(gridView)).BeginInit();
            SuspendLayout();
            // 
            // panelControl1
            // 
            panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelControl1.Controls.Add(btnModifica);
            panelControl1.Controls.Add(btnNew);
            panelControl1.Controls.Add(btnAnnulla);
            panelControl1.Controls.Add(btnSeleziona);
            panelControl1.Dock = DockStyle.Bottom;
            panelControl1.Location = new System.Drawing.Point(0, 555);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new System.Drawing.Size(1001, 35);
            panelControl1.TabIndex = 2;
            // 
            // btnModifica
            // 
            btnModifica.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            btnModifica.Image = Icons16.Modifica;
            btnModifica.Location = new System.Drawing.Point(86, 6);
            btnModifica.Name = "btnModifica";
            btnModifica.Size = new System.Drawing.Size(75, 23);
            btnModifica.TabIndex = 3;
            btnModifica.Text = "Modifica";
            btnModifica.Click += btnModifica_Click;
            // 
            // btnNew
            // 
            btnNew.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            btnNew.Image = Icons16.add_button;
            btnNew.Location = new System.Drawing.Point(5, 6);
            btnNew.Name = "btnNew";
            btnNew.Size = new System.Drawing.Size(75, 23);
            btnNew.TabIndex = 2;
            btnNew.Text = "Nuovo";
            btnNew.Click += btnNew_Click;
            // 
            // btnAnnulla
            // 
            btnAnnulla.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnAnnulla.DialogResult = DialogResult.Cancel;
            btnAnnulla.Image = Icons16.cancel;
            btnAnnulla.Location = new System.Drawing.Point(840, 6);
            btnAnnulla.Name = "btnAnnulla";
            btnAnnulla.Size = new System.Drawing.Size(75, 23);
            btnAnnulla.TabIndex = 1;
            btnAnnulla.Text = "Annulla";
            // 
            // btnSeleziona
            // 
            btnSeleziona.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnSeleziona.Image = Icons16.Ok;
            btnSeleziona.Location = new System.Drawing.Point(921, 6);
            btnSeleziona.Name = "btnSeleziona";
            btnSeleziona.Size = new System.Drawing.Size(75, 23);
            btnSeleziona.TabIndex = 0;
            btnSeleziona.Text = "Seleziona";
            btnSeleziona.Click += btnSeleziona_Click;
            // 
            // grid
            // 
            grid.DataSource = src;
            grid.Dock = DockStyle.Fill;
            grid.Location = new System.Drawing.Point(0, 0);
            grid.MainView = gridView;
            grid.Name = "grid";
            grid.ShowOnlyPredefinedDetails = true;
            grid.Size = new System.Drawing.Size(1001, 555);
            grid.TabIndex = 3;
            grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });
            // 
            // src
            // 
            src.ObjectType = typeof(TormeRa.Model.Anagrafiche.Soggetto);
            // 
            // gridView
            // 
            gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { colTitolo, colDenominazione, colCodiceFiscale, colPartitaIva, colIndirizzo });
            gridView.GridControl = grid;
            gridView.Name = "gridView";
            gridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            gridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            gridView.OptionsBehavior.AutoExpandAllGroups = true;
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsCustomization.AllowGroup = false;
            gridView.OptionsView.ColumnAutoWidth = false;
            gridView.OptionsView.EnableAppearanceEvenRow = true;
            gridView.OptionsView.EnableAppearanceOddRow = true;
            gridView.OptionsView.ShowAutoFilterRow = true;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] { new DevExpress.XtraGrid.Columns.GridColumnSortInfo(colDenominazione, DevExpress.Data.ColumnSortOrder.Ascending) });
            gridView.DoubleClick += gridView_DoubleClick;
            // 
            // colTitolo
            // 
            colTitolo.Caption = "Titolo";
            colTitolo.FieldName = "Titolo.Descrizione";
            colTitolo.Name = "colTitolo";
            colTitolo.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            colTitolo.Visible = true;
            colTitolo.VisibleIndex = 0;
            // 
            // colDenominazione
            // 
            colDenominazione.Caption = "Denominazione";
            colDenominazione.FieldName = "Denominazione";
            colDenominazione.Name = "colDenominazione";
            colDenominazione.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            colDenominazione.Visible = true;
            colDenominazione.VisibleIndex = 1;
            colDenominazione.Width = 290;
            // 
            // colCodiceFiscale
            // 
            colCodiceFiscale.Caption = "Codice Fiscale";
            colCodiceFiscale.FieldName = "CodiceFiscale";
            colCodiceFiscale.Name = "colCodiceFiscale";
            colCodiceFiscale.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            colCodiceFiscale.Visible = true;
            colCodiceFiscale.VisibleIndex = 3;
            colCodiceFiscale.Width = 147;
            // 
            // colPartitaIva
            // 
            colPartitaIva.Caption = "Partita IVA";
            colPartitaIva.FieldName = "PartitaIva";
            colPartitaIva.Name = "colPartitaIva";
            colPartitaIva.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            colPartitaIva.Visible = true;
            colPartitaIva.VisibleIndex = 4;
            colPartitaIva.Width = 158;
            // 
            // colIndirizzo
            // 
            colIndirizzo.Caption = "Indirizzo";
            colIndirizzo.FieldName = "Indirizzo.Descrizione";
            colIndirizzo.Name = "colIndirizzo";
            colIndirizzo.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Like;
            colIndirizzo.Visible = true;
            colIndirizzo.VisibleIndex = 2;
            colIndirizzo.Width = 235;
            // 
            // BrowseSoggettoDialog
            // 
            base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = btnAnnulla;
            base.ClientSize = new System.Drawing.Size(1001, 590);
            base.Controls.Add(grid);
            base.Controls.Add(panelControl1);
            base.Name = "BrowseSoggettoDialog";
            base.StartPosition = FormStartPosition.CenterParent;
            Text = "Ricerca Soggetti";
            base.Load += BrowseSoggettoDialog_Load;
            ((System.ComponentModel.ISupportInitialize)(panelControl1)).EndInit();
            panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(src)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridView)).EndInit();
            ResumeLayout(false);
        }
    }
}
