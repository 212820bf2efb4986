/*
 * A dialog that lists report items (Segnalazione) in a read-only grid, showing a level icon,
 * category and message for each, with buttons to print or export to Excel. The constructor binds
 * the given sequence directly, and its flag picks between a plain close mode and a confirm mode
 * that adds Annulla. The caller learns the outcome from the buttons' DialogResult values set in
 * InitializeComponent: OK for bbChiudi and Cancel for bbAnnulla. Both click handlers only call
 * Close.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using TormeRa.Common.Segnalazioni;
using TormeRa.Common;
using TormeRa.Extensions;
using TormeRa.Forms;

namespace TormeRa.Utils.Segnalazioni
{
    public class SegnalazioniDialog : ObservableForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridSegnalazioni;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSegnalazioni;
        private SimpleButton bbChiudi;
        private SimpleButton bbStampa;
        private SimpleButton bbExportExcel;
        private DevExpress.XtraGrid.Columns.GridColumn colLivello;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox icbeLivello;
        private DevExpress.XtraGrid.Columns.GridColumn colCategoria;
        private DevExpress.XtraGrid.Columns.GridColumn colMessaggio;
        private SimpleButton bbAnnulla;
        private LabelControl labelControl1;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;


        /// <summary>
        /// The grid reads the Livello, Categoria and Messaggio properties of each item by field
        /// name, so those property names must stay in step with the column FieldName values.
        /// </summary>
        public SegnalazioniDialog(IEnumerable<Segnalazione> segnalazioni,bool asConfirmDialog = false)
        {
            InitializeComponent();

            // Sets up the Livello column's image combo with the level icon list and the
            // LivelloSegnalazione enum, so level values appear as icons rather than raw enum
            // values.
            icbeLivello.SmallImages = ImageLists16.LivelloSegnalazione;
            ControlExtensions.AddEnumExtension(icbeLivello, typeof(LivelloSegnalazione), true, false);

            gridSegnalazioni.DataSource = segnalazioni;

            // bbChiudi always returns DialogResult.OK; outside confirm mode it is also the CancelButton,
            // so Esc yields OK as well. In confirm mode Esc goes to bbAnnulla.
            bbChiudi.Text = asConfirmDialog ? "OK" : "Chiudi";
            bbAnnulla.Visible = asConfirmDialog;
            if (asConfirmDialog)
                this.CancelButton = bbAnnulla;

        }

        private void bbStampa_Click(object sender, EventArgs e)
        {
            GridUtils.PrintComponent(gridSegnalazioni, true);
        }

        private void bbExportExcel_Click(object sender, EventArgs e)
        {
           // The cast to string tells the compiler which ExportToExcel overload to call with the
           // null argument.
           GridUtils.ExportToExcel(gridSegnalazioni, (string)null);
        }

        /// <summary>
        /// ShowDialog callers receive OK from this button in both modes, because its DialogResult
        /// is set to OK.
        /// </summary>
        private void bbChiudi_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Carries DialogResult.Cancel, which is the only way a confirm-mode caller can tell a
        /// refusal from an acceptance.
        /// </summary>
        private void bbAnnulla_Click(object sender, EventArgs e)
        {
            Close();
        }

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
            this.gridSegnalazioni = new DevExpress.XtraGrid.GridControl();
            this.gridViewSegnalazioni = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colLivello = new DevExpress.XtraGrid.Columns.GridColumn();
            this.icbeLivello = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.colCategoria = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMessaggio = new DevExpress.XtraGrid.Columns.GridColumn();
            this.bbChiudi = new DevExpress.XtraEditors.SimpleButton();
            this.bbStampa = new DevExpress.XtraEditors.SimpleButton();
            this.bbExportExcel = new DevExpress.XtraEditors.SimpleButton();
            this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSegnalazioni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSegnalazioni)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeLivello)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridSegnalazioni
            // 
            this.gridSegnalazioni.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridSegnalazioni.Location = new System.Drawing.Point(12, 31);
            this.gridSegnalazioni.MainView = this.gridViewSegnalazioni;
            this.gridSegnalazioni.Name = "gridSegnalazioni";
            this.gridSegnalazioni.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.icbeLivello,
            this.repositoryItemMemoEdit1});
            this.gridSegnalazioni.ShowOnlyPredefinedDetails = true;
            this.gridSegnalazioni.Size = new System.Drawing.Size(545, 382);
            this.gridSegnalazioni.TabIndex = 0;
            this.gridSegnalazioni.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSegnalazioni});
            // 
            // gridViewSegnalazioni
            // 
            this.gridViewSegnalazioni.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colLivello,
            this.colCategoria,
            this.colMessaggio});
            this.gridViewSegnalazioni.GridControl = this.gridSegnalazioni;
            this.gridViewSegnalazioni.Name = "gridViewSegnalazioni";
            this.gridViewSegnalazioni.OptionsCustomization.AllowGroup = false;
            this.gridViewSegnalazioni.OptionsView.RowAutoHeight = true;
            this.gridViewSegnalazioni.OptionsView.ShowAutoFilterRow = true;
            this.gridViewSegnalazioni.OptionsView.ShowGroupPanel = false;
            // 
            // colLivello
            // 
            this.colLivello.Caption = " ";
            this.colLivello.ColumnEdit = this.icbeLivello;
            this.colLivello.FieldName = "Livello";
            this.colLivello.Name = "colLivello";
            this.colLivello.OptionsColumn.AllowEdit = false;
            this.colLivello.OptionsColumn.FixedWidth = true;
            this.colLivello.OptionsColumn.ReadOnly = true;
            this.colLivello.Visible = true;
            this.colLivello.VisibleIndex = 0;
            this.colLivello.Width = 20;
            // 
            // icbeLivello
            // 
            this.icbeLivello.AutoHeight = false;
            this.icbeLivello.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeLivello.Name = "icbeLivello";
            // 
            // colCategoria
            // 
            this.colCategoria.Caption = "Categoria";
            this.colCategoria.FieldName = "Categoria";
            this.colCategoria.Name = "colCategoria";
            this.colCategoria.OptionsColumn.AllowEdit = false;
            this.colCategoria.OptionsColumn.FixedWidth = true;
            this.colCategoria.OptionsColumn.ReadOnly = true;
            this.colCategoria.Visible = true;
            this.colCategoria.VisibleIndex = 1;
            this.colCategoria.Width = 120;
            // 
            // colMessaggio
            // 
            this.colMessaggio.Caption = "Messaggio";
            this.colMessaggio.ColumnEdit = this.repositoryItemMemoEdit1;
            this.colMessaggio.FieldName = "Messaggio";
            this.colMessaggio.Name = "colMessaggio";
            this.colMessaggio.OptionsColumn.AllowEdit = false;
            this.colMessaggio.OptionsColumn.ReadOnly = true;
            this.colMessaggio.Visible = true;
            this.colMessaggio.VisibleIndex = 2;
            this.colMessaggio.Width = 384;
            // 
            // bbChiudi
            // 
            this.bbChiudi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bbChiudi.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bbChiudi.Image = global::TormeRa.Icons16.Ok;
            this.bbChiudi.Location = new System.Drawing.Point(482, 419);
            this.bbChiudi.Name = "bbChiudi";
            this.bbChiudi.Size = new System.Drawing.Size(75, 23);
            this.bbChiudi.TabIndex = 1;
            this.bbChiudi.Text = "Chiudi";
            this.bbChiudi.Click += new System.EventHandler(this.bbChiudi_Click);
            // 
            // bbStampa
            // 
            this.bbStampa.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bbStampa.Image = global::TormeRa.Icons16.Print;
            this.bbStampa.Location = new System.Drawing.Point(12, 419);
            this.bbStampa.Name = "bbStampa";
            this.bbStampa.Size = new System.Drawing.Size(75, 23);
            this.bbStampa.TabIndex = 2;
            this.bbStampa.Text = "Stampa";
            this.bbStampa.Click += new System.EventHandler(this.bbStampa_Click);
            // 
            // bbExportExcel
            // 
            this.bbExportExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bbExportExcel.Image = global::TormeRa.Icons16.Excel;
            this.bbExportExcel.Location = new System.Drawing.Point(93, 419);
            this.bbExportExcel.Name = "bbExportExcel";
            this.bbExportExcel.Size = new System.Drawing.Size(75, 23);
            this.bbExportExcel.TabIndex = 3;
            this.bbExportExcel.Text = "Excel";
            this.bbExportExcel.Click += new System.EventHandler(this.bbExportExcel_Click);
            // 
            // bbAnnulla
            // 
            this.bbAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bbAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bbAnnulla.Image = TormeRa.Icons16.cancel;
            this.bbAnnulla.Location = new System.Drawing.Point(401, 419);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
            this.bbAnnulla.TabIndex = 5;
            this.bbAnnulla.Text = "Annulla";
            this.bbAnnulla.Click += new System.EventHandler(this.bbAnnulla_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(12, 12);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(186, 13);
            this.labelControl1.TabIndex = 6;
            this.labelControl1.Text = "Elenco delle segnalazioni rilevate";
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // SegnalazioniDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bbChiudi;
            this.ClientSize = new System.Drawing.Size(569, 454);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbExportExcel);
            this.Controls.Add(this.bbStampa);
            this.Controls.Add(this.bbChiudi);
            this.Controls.Add(this.gridSegnalazioni);
            this.Name = "SegnalazioniDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Elenco Segnalazioni";
            ((System.ComponentModel.ISupportInitialize)(this.gridSegnalazioni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSegnalazioni)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeLivello)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

}
