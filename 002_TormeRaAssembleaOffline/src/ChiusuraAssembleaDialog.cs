/*
 * A modal WinForms dialog where the user picks a closing template, a signature template and a
 * signature position, and reads them back as observable properties. The constructor binds the
 * three combo boxes to Chiusura, Firma and PosizioneFirma. It then fills both template combos with
 * the templates available for the given studio and preselects the predefined one. Opening template
 * management reloads both lists. Conferma and Annulla close the dialog with OK or Cancel, so the
 * caller can check the result before reading the properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Forms;
using TormeRa.Model.Studi;
using TormeRa.Reporting.Comunicazioni;
using TormeRa.Reporting.MODELLI;

namespace TormeRa.AssembleaOffline
{
	public class ChiusuraAssembleaDialog : ObservableForm
	{
		private readonly StudioAmministratori _studio;
		/// <summary>
		/// Holds the position combo's EditValue: 0 means all pages, 1 means the last page only and
		/// 2 means no signature space, per the designer items.
		/// </summary>
		private int _posizioneFirma;
		private ModelloDocumentoTmp _firma;
		private ModelloDocumentoTmp _chiusura;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.ImageComboBoxEdit icbeModelloFirma;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.ImageComboBoxEdit icbePosizioneFirma;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SimpleButton bbGestioneModelli;
		private DevExpress.XtraEditors.SimpleButton bbAnnulla;
		private DevExpress.XtraEditors.SimpleButton bbConferma;
		private DevExpress.XtraEditors.ImageComboBoxEdit icbeModelloChiusura;
		private DevExpress.XtraEditors.LabelControl labelControl3;
		public int PosizioneFirma
		{
			get { return _posizioneFirma; }
			set { SetProperty(ref _posizioneFirma, value); }
		}

		public ModelloDocumentoTmp Firma
		{
			get { return _firma; }
			set { SetProperty(ref _firma, value); }
		}

		public ModelloDocumentoTmp Chiusura
		{
			get { return _chiusura; }
			set { SetProperty(ref _chiusura, value); }
		}

		public ChiusuraAssembleaDialog(StudioAmministratori studio)
		{
			_studio = studio;
			InitializeComponent();
			// OnPropertyChanged writes a selection to the property at once. The bindings exist
			// before AggiornaModelli, which sets the defaults through the properties.
			icbeModelloFirma.DataBindings.Add("EditValue", this, GetPropertyName(() => this.Firma), true, DataSourceUpdateMode.OnPropertyChanged);
			icbeModelloChiusura.DataBindings.Add("EditValue", this, GetPropertyName(() => this.Chiusura), true, DataSourceUpdateMode.OnPropertyChanged);
			icbePosizioneFirma.DataBindings.Add("EditValue",this, GetPropertyName(() => this.PosizioneFirma), true, DataSourceUpdateMode.OnPropertyChanged);
			// Images are indexed in the order added: Toolbox is 0 and Document is 1.
			// RiempiImageComboBox passes (int)Categoria as the image index, so a category's
			// numeric value picks the icon.
			var imageList = new ImageList() { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
			imageList.Images.Add(Icons16.Toolbox);
			imageList.Images.Add(Icons16.Document);
			icbeModelloFirma.Properties.SmallImages = imageList;
			icbeModelloChiusura.Properties.SmallImages = imageList;
			AggiornaModelli();
		}

		private void AggiornaModelli()
		{
			ConfiguraElemento(icbeModelloFirma, DefinizioneModello.Assemblee.FIRMA, mod => Firma = mod);
			ConfiguraElemento(icbeModelloChiusura, DefinizioneModello.Assemblee.CHIUSURA, mod => Chiusura = mod);
		}

		private void ConfiguraElemento(
			DevExpress.XtraEditors.ImageComboBoxEdit elemento,
			DefinizioneModello definizioneModello,
			Action<ModelloDocumentoTmp> impostaModello)
		{
			var modelli = ModelliUtils.GetModelliDisponibili(_studio, definizioneModello);
			RiempiImageComboBox(elemento, modelli);
			// With no template in category Predefinito, FirstOrDefault returns the default value
			// and the property is set to it.
			impostaModello(modelli.FirstOrDefault(x => x.Categoria == CategoriaModello.Predefinito));
		}

		private void RiempiImageComboBox(DevExpress.XtraEditors.ImageComboBoxEdit control, List<ModelloDocumentoTmp> modelli)
		{
			control.Properties.Items.Clear();
			// Sorting by category first keeps items with the same icon together, alphabetical
			// within each group.
			foreach (var mod in modelli.OrderBy(x => x.Categoria).ThenBy(x => x.Descrizione))
			{
				control.Properties.Items.Add(
					new DevExpress.XtraEditors.Controls.ImageComboBoxItem(mod.Descrizione, mod, (int)mod.Categoria));
			}
		}

		private void bbGestioneModelli_Click(object sender, EventArgs e)
		{
			new GestioneModelliDialog(_studio, null).ShowDialog();
			// Rebuilding after the management dialog resets both selections to the predefined
			// template, replacing earlier choices.
			AggiornaModelli();
		}

		private void bbConferma_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void bbAnnulla_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Codice generato da Progettazione Windows Form
		/// <summary>
		/// Metodo richiesto per il supporto della finestra di progettazione. Non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
            this.icbeModelloFirma = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.icbePosizioneFirma = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.bbGestioneModelli = new DevExpress.XtraEditors.SimpleButton();
            this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
            this.bbConferma = new DevExpress.XtraEditors.SimpleButton();
            this.icbeModelloChiusura = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.icbeModelloFirma.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbePosizioneFirma.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeModelloChiusura.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // icbeModelloFirma
            // 
            this.icbeModelloFirma.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.icbeModelloFirma.Location = new System.Drawing.Point(62, 36);
            this.icbeModelloFirma.Name = "icbeModelloFirma";
            this.icbeModelloFirma.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeModelloFirma.Size = new System.Drawing.Size(283, 20);
            this.icbeModelloFirma.TabIndex = 16;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(30, 39);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(26, 13);
            this.labelControl2.TabIndex = 15;
            this.labelControl2.Text = "Firma";
            // 
            // icbePosizioneFirma
            // 
            this.icbePosizioneFirma.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.icbePosizioneFirma.Location = new System.Drawing.Point(62, 62);
            this.icbePosizioneFirma.Name = "icbePosizioneFirma";
            this.icbePosizioneFirma.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbePosizioneFirma.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Su tutte le pagine", 0, -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Solo su ultima pagina", 1, -1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Non inserire spazio per firma", 2, -1)});
            this.icbePosizioneFirma.Size = new System.Drawing.Size(283, 20);
            this.icbePosizioneFirma.TabIndex = 18;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(14, 65);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(44, 13);
            this.labelControl1.TabIndex = 17;
            this.labelControl1.Text = "Posizione";
            // 
            // bbGestioneModelli
            // 
            this.bbGestioneModelli.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bbGestioneModelli.Image = Icons16.application;
            this.bbGestioneModelli.Location = new System.Drawing.Point(12, 97);
            this.bbGestioneModelli.Name = "bbGestioneModelli";
            this.bbGestioneModelli.Size = new System.Drawing.Size(120, 23);
            this.bbGestioneModelli.TabIndex = 19;
            this.bbGestioneModelli.Text = "Gestione Modelli";
            this.bbGestioneModelli.Click += new System.EventHandler(this.bbGestioneModelli_Click);
            // 
            // bbAnnulla
            // 
            this.bbAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bbAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bbAnnulla.Image = Icons16.cancel;
            this.bbAnnulla.Location = new System.Drawing.Point(189, 97);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
            this.bbAnnulla.TabIndex = 21;
            this.bbAnnulla.Text = "Annulla";
            this.bbAnnulla.Click += new System.EventHandler(this.bbAnnulla_Click);
            // 
            // bbConferma
            // 
            this.bbConferma.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bbConferma.Image = Icons16.Ok;
            this.bbConferma.Location = new System.Drawing.Point(270, 97);
            this.bbConferma.Name = "bbConferma";
            this.bbConferma.Size = new System.Drawing.Size(75, 23);
            this.bbConferma.TabIndex = 20;
            this.bbConferma.Text = "Conferma";
            this.bbConferma.Click += new System.EventHandler(this.bbConferma_Click);
            // 
            // icbeModelloChiusura
            // 
            this.icbeModelloChiusura.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.icbeModelloChiusura.Location = new System.Drawing.Point(62, 10);
            this.icbeModelloChiusura.Name = "icbeModelloChiusura";
            this.icbeModelloChiusura.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeModelloChiusura.Size = new System.Drawing.Size(283, 20);
            this.icbeModelloChiusura.TabIndex = 24;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(16, 13);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(42, 13);
            this.labelControl3.TabIndex = 23;
            this.labelControl3.Text = "Chiusura";
            // 
            // ChiusuraAssembleaDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 132);
            this.Controls.Add(this.icbeModelloChiusura);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbConferma);
            this.Controls.Add(this.bbGestioneModelli);
            this.Controls.Add(this.icbePosizioneFirma);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.icbeModelloFirma);
            this.Controls.Add(this.labelControl2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChiusuraAssembleaDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Chiusura Assemblea";
            ((System.ComponentModel.ISupportInitialize)(this.icbeModelloFirma.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbePosizioneFirma.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeModelloChiusura.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
