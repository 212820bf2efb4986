/*
 * Shows a print-configuration object of type T in a property grid so the user can edit it in place
 * before printing. Bool and Color rows get fixed editors, enum properties get image combo boxes,
 * and ListPrintConfig properties get checked combo boxes. A drop-down menu lists the saved
 * configurations. The user can load one into the current object, delete it, or save the current
 * values under a description, and the menu is rebuilt after each save or delete. Confirm commits
 * the pending editor value and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TormeRa.Extensions;
using TormeRa.Forms;
using TormeRa.Forms.Input;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Utils;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraReports.UI;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Omu.ValueInjecter;
using PropertySort = DevExpress.XtraVerticalGrid.PropertySort;

namespace TormeRa.Reporting.Stampe {
    public class ConfiguraStampaDialog<T> : ObservableForm where T : IStampaConfig {

        /// <summary>
        /// The same instance passed to the constructor; the grid and the Carica menu item both
        /// write into it, so the caller's object holds the edited values.
        /// </summary>
        private T _config;

        private IContainer components;
        private SimpleButton bbConferma;
        private SimpleButton bbAnnulla;
        private PropertyGridControl pGrid;
        private PropertyDescriptionControl pDescription;
        private DropDownButton ddConfigurazioni;
        private BarManager bm;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private PopupMenu menu;

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="config">Config</param>
        public ConfiguraStampaDialog(T config) {
            _config = config;

            // Must run before anything below, since it creates pGrid, pDescription, menu and bm.
            InitializeComponent();

            // aggiunge le varie tipologie di editor che saranno associate a secondo delle proprietà delle interfacce
            RepositoryItemCheckEdit chkEdit = new RepositoryItemCheckEdit();
            // Default editors apply by property type, so every bool and Color row gets these
            // without per-row setup.
            pGrid.DefaultEditors.Add(typeof(bool), chkEdit);

            RepositoryItemColorEdit colorEdit = new RepositoryItemColorEdit();
            pGrid.DefaultEditors.Add(typeof(Color), colorEdit);

            pDescription.PropertyGrid = pGrid;
            // The object is selected before the loop because rows are looked up by field name
            // below and must already exist.
            pGrid.SelectedObject = _config;

            // Uses the runtime type, so public properties of the concrete class beyond those of T
            // also get custom editors.
            foreach (PropertyInfo prop in config.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
                if (prop.PropertyType.IsEnum) {
                    //creazione del combobox per le proprietà di tipo enum
                    RepositoryItemImageComboBox riEnumCombo = new RepositoryItemImageComboBox();
                    riEnumCombo.AddEnumExtension(prop.PropertyType);
                    pGrid.RepositoryItems.Add(riEnumCombo);
                    //associazione riga al repository item
                    pGrid.GetRowByFieldName(prop.Name).Properties.RowEdit = riEnumCombo;
                }
                else if (prop.PropertyType.FullName == typeof(ListPrintConfig).FullName) {
                    // The property value must be non-null, because Elementi is read from it
                    // directly.
                    ListPrintConfig lst = prop.GetValue(config) as ListPrintConfig;

                    //creazione del combobox per le proprietà del tipo ListPrintConfig
                    RepositoryItemCheckedComboBoxEdit riCheckCombo = new RepositoryItemCheckedComboBoxEdit();
                    riCheckCombo.DataSource = lst.Elementi;
                    riCheckCombo.DisplayMember = "Descrizione";
                    riCheckCombo.ValueMember = "Id";
                    pGrid.RepositoryItems.Add(riCheckCombo);

                    //associazione riga al repository item
                    BaseRow row = pGrid.GetRowByFieldName(prop.Name);
                    row.Properties.RowEdit = riCheckCombo;
                    // The row is rebound to the ElementiSelezionati string, so the checked Ids are
                    // stored there and not in the list object itself.
                    row.Properties.FieldName = prop.Name + ".ElementiSelezionati";
                }

            }

            ConfiguraMenuImpostazioni();
        }

        /// <summary>
        /// Configura il menu delle impostazioni predefinite
        /// </summary>
        private void ConfiguraMenuImpostazioni() {
            //configurazioni disponibili
            List<InfoOggettoSerializzato<T>> configurazioni = OggettiSerializzatiUtils.GetOggettiSerializzati<T>();

            //configura menù configurazioni
            menu.ClearLinks();
            // Items are cleared as well as links because this method runs again after every save
            // and delete, and old items would otherwise pile up in the manager.
            bm.Items.Clear();

            //aggiunge voci menù salva nuovo set di configurazioni
            BarButtonItem bbSalvaImpostazioni = new BarButtonItem();
            bbSalvaImpostazioni.Caption = "Salva impostazioni";
            bbSalvaImpostazioni.Glyph = Icons16.Salva;
            bbSalvaImpostazioni.ItemClick += bbSalvaImpostazioni_ItemClick;
            menu.AddItem(bbSalvaImpostazioni);

            foreach (InfoOggettoSerializzato<T> conf in configurazioni) {

                // Captured by the handlers below so each Carica and Elimina acts on its own saved
                // entry.
                var localO = conf;

                var itemImpostazioni = new BarSubItem(bm, conf.DescrizioneUtente);
                itemImpostazioni.Glyph = Icons16.Dipendente;

                var itemElimina = new BarButtonItem();
                itemElimina.Glyph = Icons16.Elimina;
                itemElimina.Caption = "Elimina";
                itemElimina.ItemClick += (s, e) => {
                    if (Msg.Confirm("Eliminare l'impostazione {0}?", localO.DescrizioneUtente)) {
                        OggettiSerializzatiUtils.EliminaOggettoSerializzato(localO.Id);
                    }
                    // The menu is rebuilt even when deletion is declined, so it always reflects
                    // the stored list.
                    ConfiguraMenuImpostazioni();
                };

                var itemCarica = new BarButtonItem();
                itemCarica.Glyph = Icons16.reload_rotate;
                itemCarica.Caption = "Carica";
                itemCarica.ItemClick += (s, e) => {
                    // Copies matching properties into the existing _config instead of replacing
                    // it, so the grid and the caller keep the same object; Refresh then redraws
                    // the new values.
                    _config.InjectFrom(localO.Oggetto);
                    pGrid.Refresh();
                };

                itemImpostazioni.AddItem(itemCarica);
                itemImpostazioni.AddItem(itemElimina);
                menu.AddItem(itemImpostazioni);
            }

        }

        #region Conferma Annulla

        private void bbAnnulla_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void bbConferma_Click(object sender, EventArgs e) {
            // Commits the value still being typed in the active editor; without this the last edit
            // could be lost on close.
            UserInterfaceUtils.PostEditValue(ActiveControl);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void bbSalvaImpostazioni_ItemClick(object sender, ItemClickEventArgs e) {
            DescrizioneInputDialog dInput = new DescrizioneInputDialog("Descrizione configurazione");
            if (dInput.ShowDialog(this) == DialogResult.OK) {

                // Posts the open editor and validates before saving, so the value being edited is
                // included in the stored configuration.
                pGrid.PostEditor();
                Validate();

                OggettiSerializzatiUtils.SalvaOggettoSerializzato(_config, dInput.GetInputValue());
                ConfiguraMenuImpostazioni();
            }
        }

        #endregion

        private void ddConfigurazioni_Click(object sender, EventArgs e) {            
            // Opens the menu on a click on the button body as well, not only on its arrow.
            ddConfigurazioni.ShowDropDown();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.bbAnnulla = new SimpleButton();
            this.bbConferma = new SimpleButton();
            this.pGrid = new PropertyGridControl();
            this.pDescription = new PropertyDescriptionControl();
            this.ddConfigurazioni = new DropDownButton();
            this.menu = new PopupMenu();
            this.bm = new BarManager();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            ((ISupportInitialize)(this.pGrid)).BeginInit();
            ((ISupportInitialize)(this.menu)).BeginInit();
            ((ISupportInitialize)(this.bm)).BeginInit();
            this.SuspendLayout();
            // 
            // bbAnnulla
            // 
            this.bbAnnulla.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bbAnnulla.DialogResult = DialogResult.Cancel;
            this.bbAnnulla.Image = Icons16.cancel;
            this.bbAnnulla.Location = new Point(451, 580);
            this.bbAnnulla.Margin = new Padding(3, 4, 3, 4);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new Size(87, 28);
            this.bbAnnulla.TabIndex = 1;
            this.bbAnnulla.Text = "Annulla";
            this.bbAnnulla.Click += new EventHandler(this.bbAnnulla_Click);
            // 
            // bbConferma
            // 
            this.bbConferma.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bbConferma.Image = Icons16.Print;
            this.bbConferma.Location = new Point(546, 580);
            this.bbConferma.Margin = new Padding(3, 4, 3, 4);
            this.bbConferma.Name = "bbConferma";
            this.bbConferma.Size = new Size(87, 28);
            this.bbConferma.TabIndex = 0;
            this.bbConferma.Text = "Stampa";
            this.bbConferma.Click += new EventHandler(this.bbConferma_Click);
            // 
            // pGrid
            // 
            this.pGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pGrid.Location = new Point(14, 15);
            this.pGrid.Margin = new Padding(3, 4, 3, 4);
            this.pGrid.Name = "pGrid";
            this.pGrid.OptionsBehavior.PropertySort = PropertySort.NoSort;
            this.pGrid.RecordWidth = 120;
            this.pGrid.RowHeaderWidth = 80;
            this.pGrid.Size = new Size(619, 484);
            this.pGrid.TabIndex = 2;
            this.pGrid.TreeButtonStyle = TreeButtonStyle.TreeView;
            // 
            // pDescription
            // 
            this.pDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pDescription.Location = new Point(14, 507);
            this.pDescription.Margin = new Padding(3, 4, 3, 4);
            this.pDescription.Name = "pDescription";
            this.pDescription.Size = new Size(619, 66);
            this.pDescription.TabIndex = 3;
            this.pDescription.TabStop = false;
            // 
            // ddConfigurazioni
            // 
            this.ddConfigurazioni.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ddConfigurazioni.DropDownControl = this.menu;
            this.ddConfigurazioni.Image = Icons16.Dipendente;
            this.ddConfigurazioni.Location = new Point(14, 580);
            this.ddConfigurazioni.Margin = new Padding(3, 4, 3, 4);
            this.ddConfigurazioni.Name = "ddConfigurazioni";
            this.ddConfigurazioni.Size = new Size(185, 28);
            this.ddConfigurazioni.TabIndex = 4;
            this.ddConfigurazioni.Text = "Configurazioni Utente";
            this.ddConfigurazioni.Click += new EventHandler(this.ddConfigurazioni_Click);
            // 
            // menu
            // 
            this.menu.Manager = this.bm;
            this.menu.Name = "menu";
            // 
            // bm
            // 
            this.bm.DockControls.Add(this.barDockControlTop);
            this.bm.DockControls.Add(this.barDockControlBottom);
            this.bm.DockControls.Add(this.barDockControlLeft);
            this.bm.DockControls.Add(this.barDockControlRight);
            this.bm.Form = this;
            this.bm.MaxItemId = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Margin = new Padding(3, 4, 3, 4);
            this.barDockControlTop.Size = new Size(647, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 624);
            this.barDockControlBottom.Margin = new Padding(3, 4, 3, 4);
            this.barDockControlBottom.Size = new Size(647, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 0);
            this.barDockControlLeft.Margin = new Padding(3, 4, 3, 4);
            this.barDockControlLeft.Size = new Size(0, 624);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(647, 0);
            this.barDockControlRight.Margin = new Padding(3, 4, 3, 4);
            this.barDockControlRight.Size = new Size(0, 624);
            // 
            // ConfiguraStampaDialog
            // 
            this.AutoScaleDimensions = new SizeF(7F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bbAnnulla;
            this.ClientSize = new Size(647, 624);
            this.Controls.Add(this.ddConfigurazioni);
            this.Controls.Add(this.pDescription);
            this.Controls.Add(this.pGrid);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbConferma);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Margin = new Padding(3, 5, 3, 5);
            this.Name = "ConfiguraStampaDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Parametri di Stampa";
            ((ISupportInitialize)(this.pGrid)).EndInit();
            ((ISupportInitialize)(this.menu)).EndInit();
            ((ISupportInitialize)(this.bm)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
