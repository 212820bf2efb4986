/*
 * A DevExpress user control that shows one editable grid of contact rows bound to an XPCollection.
 * The caller either binds a collection with SetDataSource or empties the grid with
 * ClearDataSource. SetDataSource shows the print-inclusion and print-order columns only when the
 * row type is ContattoStudio. A ShowingEditor handler, wired in InitializeComponent, lets the
 * automatic-reminder checkbox be edited only on rows whose type is Email or EmailPec.
 */
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System.ComponentModel;

namespace TormeRa.Editors
{
    [ToolboxItem(true)]
    public class GridContattiSoggettoEditor : XtraUserControl
    {

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridContatti;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewContatti;
        private GridColumn colTipologia;
        private RepositoryItemImageComboBox icbeTipologia;
        private GridColumn colRiferimento;
        private RepositoryItemTextEdit txtRiferimento;
        private GridColumn colNote;
        private RepositoryItemMemoEdit memoNote;
        private RepositoryItemCheckEdit chkInculidInStampe;
        private GridColumn colPubblicaSuWeb;
        private RepositoryItemCheckEdit chkPubblicaSuWeb;
        private GridColumn colUtilizzaPerComunicazioni;
        private GridColumn colUtilizzaComunicazioneIntervento;
        private RepositoryItemCheckEdit chkUtilizzaPerComunicazioni;
        private RepositoryItemCheckEdit chkUtilizzaComunicazioneIntervento;
        private GridColumn colStampe;
        private GridColumn colOrdinamento;
        private GridColumn gridColumn1;
        private RepositoryItemCheckEdit chkEmailMav;
        private GridColumn colScadenze;
        private RepositoryItemCheckEdit ChkScadenze;
        private GridColumn colSollecitoAutomatico;
        private RepositoryItemCheckEdit chkSollecitoAutomatico;

        public GridContattiSoggettoEditor()
        {
            // This must run before anything else, because SetDataSource and the editor handler use
            // column fields that are created here.
            InitializeComponent();
        }

        public void ClearDataSource()
        {
            gridContatti.DataSource = null;
        }

        /// <summary>
        /// Column visibility is set before the grid is bound. Any T other than ContattoStudio,
        /// including ContattoSoggetto and ContattoFornitore, hides both columns. A null collection
        /// is assigned as it is and leaves the grid empty, just as ClearDataSource does.
        /// </summary>
        public void SetDataSource<T>(XPCollection<T> contatti)
        {
            if (typeof(T) == typeof(ContattoStudio))
            {
                colStampe.Visible = true;
                colOrdinamento.Visible = true;
            }
            else if(typeof(T) == typeof(ContattoSoggetto) || typeof(T) == typeof(ContattoFornitore))
            {
                colStampe.Visible = false;
                colOrdinamento.Visible = false;
            }
            else
            {
                colStampe.Visible = false;
                colOrdinamento.Visible = false;
            }

            gridContatti.DataSource = contatti;
        }

        /// <summary>
        /// Only the colSollecitoAutomatico column is gated, so other columns keep whatever Cancel
        /// value the grid already set. Example: a focused row with Tipologia Email opens the
        /// checkbox editor, while a phone-type row cancels it.
        /// </summary>
        private void gridViewContatti_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView viewContatto = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            // The 'as' cast yields null when the cell holds no TipoContatto. Null matches neither
            // enum value below, so editing the reminder column is cancelled.
            TipoContatto? tipoContatto = viewContatto.GetRowCellValue(viewContatto.FocusedRowHandle, colTipologia) as TipoContatto?;

            if (viewContatto.FocusedColumn.Name == colSollecitoAutomatico.Name)
            {
                if (tipoContatto == TipoContatto.Email || tipoContatto == TipoContatto.EmailPec)
                    e.Cancel = false;
                else
                    e.Cancel = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit Dispose and not from the
            // finalizer. The base call then releases the grid as a child control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.colScadenze = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ChkScadenze = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colStampe = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkInculidInStampe = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colOrdinamento = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkEmailMav = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colSollecitoAutomatico = new DevExpress.XtraGrid.Columns.GridColumn();
            this.chkSollecitoAutomatico = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridContatti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewContatti)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipologia)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRiferimento)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPubblicaSuWeb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUtilizzaPerComunicazioni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUtilizzaComunicazioneIntervento)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChkScadenze)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInculidInStampe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEmailMav)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSollecitoAutomatico)).BeginInit();
            this.SuspendLayout();
            // 
            // gridContatti
            // 
            this.gridContatti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridContatti.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4);
            this.gridContatti.Location = new System.Drawing.Point(0, 0);
            this.gridContatti.MainView = this.gridViewContatti;
            this.gridContatti.Margin = new System.Windows.Forms.Padding(4);
            this.gridContatti.Name = "gridContatti";
            this.gridContatti.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.chkInculidInStampe,
            this.icbeTipologia,
            this.memoNote,
            this.txtRiferimento,
            this.chkPubblicaSuWeb,
            this.chkUtilizzaPerComunicazioni,
            this.chkUtilizzaComunicazioneIntervento,
            this.chkEmailMav,
            this.ChkScadenze,
            this.chkSollecitoAutomatico});
            this.gridContatti.ShowOnlyPredefinedDetails = true;
            this.gridContatti.Size = new System.Drawing.Size(1104, 735);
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
            this.colScadenze,
            this.colStampe,
            this.colOrdinamento,
            this.gridColumn1,
            this.colSollecitoAutomatico});
            this.gridViewContatti.DetailHeight = 512;
            this.gridViewContatti.FixedLineWidth = 3;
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
            this.gridViewContatti.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridViewContatti_ShowingEditor);
            // 
            // colTipologia
            // 
            this.colTipologia.AppearanceCell.Options.UseTextOptions = true;
            this.colTipologia.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colTipologia.ColumnEdit = this.icbeTipologia;
            this.colTipologia.FieldName = "Tipologia";
            this.colTipologia.MinWidth = 30;
            this.colTipologia.Name = "colTipologia";
            this.colTipologia.OptionsColumn.FixedWidth = true;
            this.colTipologia.Visible = true;
            this.colTipologia.VisibleIndex = 0;
            this.colTipologia.Width = 150;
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
            this.colRiferimento.MinWidth = 30;
            this.colRiferimento.Name = "colRiferimento";
            this.colRiferimento.OptionsColumn.FixedWidth = true;
            this.colRiferimento.Visible = true;
            this.colRiferimento.VisibleIndex = 1;
            this.colRiferimento.Width = 357;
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
            this.colNote.MinWidth = 30;
            this.colNote.Name = "colNote";
            this.colNote.Visible = true;
            this.colNote.VisibleIndex = 2;
            this.colNote.Width = 363;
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
            this.colPubblicaSuWeb.MinWidth = 30;
            this.colPubblicaSuWeb.Name = "colPubblicaSuWeb";
            this.colPubblicaSuWeb.OptionsColumn.FixedWidth = true;
            this.colPubblicaSuWeb.ToolTip = "Pubblica contatto su web";
            this.colPubblicaSuWeb.Visible = true;
            this.colPubblicaSuWeb.VisibleIndex = 3;
            this.colPubblicaSuWeb.Width = 30;
            // 
            // chkPubblicaSuWeb
            // 
            this.chkPubblicaSuWeb.AutoHeight = false;
            this.chkPubblicaSuWeb.Caption = "Check";
            this.chkPubblicaSuWeb.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined6;
            this.chkPubblicaSuWeb.ImageOptions.ImageChecked = Icons16.WebEnabled;
            this.chkPubblicaSuWeb.ImageOptions.ImageUnchecked = Icons16.WebDisabled;
            this.chkPubblicaSuWeb.Name = "chkPubblicaSuWeb";
            // 
            // colUtilizzaPerComunicazioni
            // 
            this.colUtilizzaPerComunicazioni.AppearanceHeader.Options.UseTextOptions = true;
            this.colUtilizzaPerComunicazioni.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUtilizzaPerComunicazioni.Caption = "C";
            this.colUtilizzaPerComunicazioni.ColumnEdit = this.chkUtilizzaPerComunicazioni;
            this.colUtilizzaPerComunicazioni.FieldName = "UtilizzaPerComunicazioni";
            this.colUtilizzaPerComunicazioni.MinWidth = 30;
            this.colUtilizzaPerComunicazioni.Name = "colUtilizzaPerComunicazioni";
            this.colUtilizzaPerComunicazioni.OptionsColumn.FixedWidth = true;
            this.colUtilizzaPerComunicazioni.ToolTip = "Utilizza per Comunicazioni";
            this.colUtilizzaPerComunicazioni.Visible = true;
            this.colUtilizzaPerComunicazioni.VisibleIndex = 4;
            this.colUtilizzaPerComunicazioni.Width = 30;
            // 
            // colUtilizzaComunicazioneIntervento
            // 
            this.colUtilizzaComunicazioneIntervento.AppearanceHeader.Options.UseTextOptions = true;
            this.colUtilizzaComunicazioneIntervento.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUtilizzaComunicazioneIntervento.Caption = "C";
            this.colUtilizzaComunicazioneIntervento.ColumnEdit = this.chkUtilizzaComunicazioneIntervento;
            this.colUtilizzaComunicazioneIntervento.FieldName = "UtilizzaComunicazioneIntervento";
            this.colUtilizzaComunicazioneIntervento.MinWidth = 30;
            this.colUtilizzaComunicazioneIntervento.Name = "colUtilizzaComunicazioneIntervento";
            this.colUtilizzaComunicazioneIntervento.OptionsColumn.FixedWidth = true;
            this.colUtilizzaComunicazioneIntervento.ToolTip = "Utilizza per comunicazioni inviate dall\'intervento";
            this.colUtilizzaComunicazioneIntervento.Visible = true;
            this.colUtilizzaComunicazioneIntervento.VisibleIndex = 5;
            this.colUtilizzaComunicazioneIntervento.Width = 30;
            // 
            // chkUtilizzaPerComunicazioni
            // 
            this.chkUtilizzaPerComunicazioni.AutoHeight = false;
            this.chkUtilizzaPerComunicazioni.Caption = "Check";
            this.chkUtilizzaPerComunicazioni.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined6;
            this.chkUtilizzaPerComunicazioni.ImageOptions.ImageChecked = Icons16.mail_info;
            this.chkUtilizzaPerComunicazioni.ImageOptions.ImageUnchecked = Icons16.mail_info_disabled;
            this.chkUtilizzaPerComunicazioni.Name = "chkUtilizzaPerComunicazioni";
            // 
            // chkUtilizzaComunicazioneIntervento
            // 
            this.chkUtilizzaComunicazioneIntervento.AutoHeight = false;
            this.chkUtilizzaComunicazioneIntervento.Caption = "Check";
            this.chkUtilizzaComunicazioneIntervento.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined6;
            this.chkUtilizzaComunicazioneIntervento.ImageOptions.ImageChecked = Icons16.mail_info;
            this.chkUtilizzaComunicazioneIntervento.ImageOptions.ImageUnchecked = Icons16.mail_info_disabled;
            this.chkUtilizzaComunicazioneIntervento.Name = "chkUtilizzaComunicazioneIntervento";
            // 
            // colScadenze
            // 
            this.colScadenze.AppearanceHeader.Options.UseTextOptions = true;
            this.colScadenze.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colScadenze.Caption = "AV";
            this.colScadenze.ColumnEdit = this.ChkScadenze;
            this.colScadenze.FieldName = "Scadenze";
            this.colScadenze.MinWidth = 30;
            this.colScadenze.Name = "colScadenze";
            this.colScadenze.OptionsColumn.FixedWidth = true;
            this.colScadenze.ToolTip = "Contatto per invio avvisi scadenze";
            this.colScadenze.Visible = true;
            this.colScadenze.VisibleIndex = 6;
            this.colScadenze.Width = 34;
            // 
            // ChkScadenze
            // 
            this.ChkScadenze.AutoHeight = false;
            this.ChkScadenze.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined6;
            this.ChkScadenze.ImageOptions.ImageChecked = Icons16.CheckboxChecked;
            this.ChkScadenze.ImageOptions.ImageUnchecked = Icons16.CheckboxUnchecked;
            this.ChkScadenze.Name = "ChkScadenze";
            // 
            // colStampe
            // 
            this.colStampe.AppearanceHeader.Options.UseTextOptions = true;
            this.colStampe.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colStampe.Caption = "S";
            this.colStampe.ColumnEdit = this.chkInculidInStampe;
            this.colStampe.FieldName = "IncludiInStampe";
            this.colStampe.MinWidth = 30;
            this.colStampe.Name = "colStampe";
            this.colStampe.OptionsColumn.FixedWidth = true;
            this.colStampe.Visible = true;
            this.colStampe.VisibleIndex = 7;
            this.colStampe.Width = 30;
            // 
            // chkInculidInStampe
            // 
            this.chkInculidInStampe.AutoHeight = false;
            this.chkInculidInStampe.Caption = "Check";
            this.chkInculidInStampe.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined6;
            this.chkInculidInStampe.ImageOptions.ImageChecked = Icons16.Print;
            this.chkInculidInStampe.ImageOptions.ImageUnchecked = Icons16.delete;
            this.chkInculidInStampe.Name = "chkInculidInStampe";
            // 
            // colOrdinamento
            // 
            this.colOrdinamento.AppearanceHeader.Options.UseTextOptions = true;
            this.colOrdinamento.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colOrdinamento.Caption = "O";
            this.colOrdinamento.FieldName = "OrdineStampa";
            this.colOrdinamento.MinWidth = 30;
            this.colOrdinamento.Name = "colOrdinamento";
            this.colOrdinamento.OptionsColumn.FixedWidth = true;
            this.colOrdinamento.Visible = true;
            this.colOrdinamento.VisibleIndex = 8;
            this.colOrdinamento.Width = 37;
            // 
            // gridColumn1
            // 
            this.gridColumn1.AppearanceHeader.Options.UseTextOptions = true;
            this.gridColumn1.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridColumn1.Caption = "Mav";
            this.gridColumn1.ColumnEdit = this.chkEmailMav;
            this.gridColumn1.FieldName = "EmailMav";
            this.gridColumn1.MinWidth = 30;
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.FixedWidth = true;
            this.gridColumn1.ToolTip = "Email utilizzata per l\'invio dei mav";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 7;
            this.gridColumn1.Width = 45;
            // 
            // chkEmailMav
            // 
            this.chkEmailMav.AutoHeight = false;
            this.chkEmailMav.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined6;
            this.chkEmailMav.ImageOptions.ImageChecked = Icons16.CheckboxChecked;
            this.chkEmailMav.ImageOptions.ImageUnchecked = Icons16.CheckboxUnchecked;
            this.chkEmailMav.Name = "chkEmailMav";
            // 
            // colSollecitoAutomatico
            // 
            this.colSollecitoAutomatico.Caption = "Sollecito";
            this.colSollecitoAutomatico.ColumnEdit = this.chkSollecitoAutomatico;
            this.colSollecitoAutomatico.FieldName = "SollecitoAutomatico";
            this.colSollecitoAutomatico.MinWidth = 30;
            this.colSollecitoAutomatico.Name = "colSollecitoAutomatico";
            this.colSollecitoAutomatico.OptionsColumn.FixedWidth = true;
            this.colSollecitoAutomatico.Visible = true;
            this.colSollecitoAutomatico.VisibleIndex = 9;
            this.colSollecitoAutomatico.Width = 112;
            // 
            // chkSollecitoAutomatico
            // 
            this.chkSollecitoAutomatico.AutoHeight = false;
            this.chkSollecitoAutomatico.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined6;
            this.chkSollecitoAutomatico.ImageOptions.ImageChecked = Icons16.CheckboxChecked;
            this.chkSollecitoAutomatico.ImageOptions.ImageUnchecked = Icons16.CheckboxUnchecked;
            this.chkSollecitoAutomatico.Name = "chkSollecitoAutomatico";
            // 
            // GridContattiSoggettoEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridContatti);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "GridContattiSoggettoEditor";
            this.Size = new System.Drawing.Size(1104, 735);
            ((System.ComponentModel.ISupportInitialize)(this.gridContatti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewContatti)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeTipologia)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRiferimento)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPubblicaSuWeb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUtilizzaPerComunicazioni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUtilizzaComunicazioneIntervento)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ChkScadenze)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkInculidInStampe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEmailMav)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSollecitoAutomatico)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
