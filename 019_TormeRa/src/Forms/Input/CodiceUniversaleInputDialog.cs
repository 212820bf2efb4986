/*
 * Asks for a two-part code and splits it into five integers. The condominio field takes "NNN-NNN"
 * and the identifier field takes "A-B/YYYY". The values are published only after Conferma
 * validates both fields. Passing a previous dialog pre-fills both fields from that dialog's
 * properties, so repeated entries start from the last code.
 */
using System;
using DevExpress.XtraEditors;
using TormeRa.Utils;

namespace TormeRa.Forms.Input;

public class CodiceUniversaleInputDialog : ObservableForm {
	/// <summary>
	/// Set only when a previous dialog is supplied; the Shown handler reads it to decide whether to
	/// move focus.
	/// </summary>
	private bool _selCodiceAvviso;

	public CodiceUniversaleInputDialog(CodiceUniversaleInputDialog prevDialog = null) {
		InitializeComponent();

		if (prevDialog != null) {
			// Zero-pads each part, for example CodiceCondominio 7 and CodiceStudio 12 give
			// "007-012". The order matches the parse in bbConferma_Click.
			txtCodiceCondominio.EditValue = $"{prevDialog.CodiceCondominio:000}-{prevDialog.CodiceStudio:000}";
			txtCodiceIdentificativo.EditValue = $"{prevDialog.CodiceA:0000}-{prevDialog.CodiceB:0000}/{prevDialog.Anno:0000}";
			_selCodiceAvviso = true;
			this.Shown += (sender, args) => {
				if (_selCodiceAvviso) {
					txtCodiceIdentificativo.Focus();
					// Selects the first four characters, which are the padded CodiceA, so typing
					// replaces it and leaves the rest in place.
					txtCodiceIdentificativo.Select(0, 4);
				}
			};
		}
	}

	private void txtCodiceCondominio_Enter(object sender, EventArgs e) {
		txtCodiceCondominio.SelectAll();
	}

	private void txtCodiceIdentificativo_Enter(object sender, EventArgs e) {
		txtCodiceIdentificativo.SelectAll();
	}

	private void bbAnnulla_Click(object sender, EventArgs e) {
		DialogResult = System.Windows.Forms.DialogResult.Cancel;
		Close();
	}

	public int CodiceStudio { get; set; }

	public int CodiceCondominio { get; set; }

	public int Anno { get; set; }

	public int CodiceA { get; set; }

	public int CodiceB { get; set; }

	private void bbConferma_Click(object sender, EventArgs e) {
		// Trimmed text must have exactly three digits on each side of the dash.
		if (!System.Text.RegularExpressions.Regex.IsMatch(txtCodiceCondominio.Text.Trim(), "^[0-9]{3}-[0-9]{3}$")) {
			Msg.Error("Indicare codice condominio ( 000-000 )", this);
			return;
		}
		// Each number may have one to four digits; the year must have exactly four.
		if (!System.Text.RegularExpressions.Regex.IsMatch(txtCodiceIdentificativo.Text.Trim(), "^[0-9]{1,4}-[0-9]{1,4}/[0-9]{4}$")) {
			Msg.Error("Indicare codice identificativo ( 0000-0000/0000 )", this);
			return;
		}
		// Worked example: "12-345/2023" splits into "12" and "345/2023", then "345" and "2023".
		// The regex allows at most four digits per part, so int.Parse cannot overflow.
		var splittato = txtCodiceCondominio.Text.Trim().Split('-');
		CodiceCondominio = int.Parse(splittato[0]);
		CodiceStudio = int.Parse(splittato[1]);
		splittato = txtCodiceIdentificativo.Text.Trim().Split('-');
		CodiceA = int.Parse(splittato[0]);
		splittato = splittato[1].Split('/');
		CodiceB = int.Parse(splittato[0]);
		Anno = int.Parse(splittato[1]);
		// The properties are assigned only on this path, so callers should read them only after an
		// OK result.
		DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}
	

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing)
		{
			if (this.components != null)
			{
				this.components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
		this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
		this.txtCodiceCondominio = new DevExpress.XtraEditors.TextEdit();
		this.txtCodiceIdentificativo = new DevExpress.XtraEditors.TextEdit();
		this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
		this.bbConferma = new DevExpress.XtraEditors.SimpleButton();
		((System.ComponentModel.ISupportInitialize)(this.txtCodiceCondominio.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.txtCodiceIdentificativo.Properties)).BeginInit();
		this.SuspendLayout();
		// 
		// labelControl1
		// 
		this.labelControl1.Location = new System.Drawing.Point(12, 12);
		this.labelControl1.Name = "labelControl1";
		this.labelControl1.Size = new System.Drawing.Size(55, 13);
		this.labelControl1.TabIndex = 0;
		this.labelControl1.Text = "Condominio";
		// 
		// labelControl2
		// 
		this.labelControl2.Location = new System.Drawing.Point(12, 38);
		this.labelControl2.Name = "labelControl2";
		this.labelControl2.Size = new System.Drawing.Size(32, 13);
		this.labelControl2.TabIndex = 1;
		this.labelControl2.Text = "Codice";
		// 
		// txtCodiceCondominio
		// 
		this.txtCodiceCondominio.EnterMoveNextControl = true;
		this.txtCodiceCondominio.Location = new System.Drawing.Point(82, 9);
		this.txtCodiceCondominio.Name = "txtCodiceCondominio";
		this.txtCodiceCondominio.Properties.Appearance.Options.UseTextOptions = true;
		this.txtCodiceCondominio.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.txtCodiceCondominio.Properties.Mask.EditMask = "[0-9]{3}-[0-9]{3}";
		this.txtCodiceCondominio.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
		this.txtCodiceCondominio.Properties.Mask.UseMaskAsDisplayFormat = true;
		this.txtCodiceCondominio.Size = new System.Drawing.Size(157, 20);
		this.txtCodiceCondominio.TabIndex = 0;
		this.txtCodiceCondominio.Enter += new System.EventHandler(this.txtCodiceCondominio_Enter);
		// 
		// txtCodiceIdentificativo
		// 
		this.txtCodiceIdentificativo.EnterMoveNextControl = true;
		this.txtCodiceIdentificativo.Location = new System.Drawing.Point(82, 35);
		this.txtCodiceIdentificativo.Name = "txtCodiceIdentificativo";
		this.txtCodiceIdentificativo.Properties.Appearance.Options.UseTextOptions = true;
		this.txtCodiceIdentificativo.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.txtCodiceIdentificativo.Properties.Mask.EditMask = "[0-9]{1,4}-[0-9]{1,4}/[0-9]{4}";
		this.txtCodiceIdentificativo.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
		this.txtCodiceIdentificativo.Size = new System.Drawing.Size(157, 20);
		this.txtCodiceIdentificativo.TabIndex = 1;
		this.txtCodiceIdentificativo.Enter += new System.EventHandler(this.txtCodiceIdentificativo_Enter);
		// 
		// bbAnnulla
		// 
		this.bbAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.bbAnnulla.Image = Icons16.cancel;
		this.bbAnnulla.Location = new System.Drawing.Point(12, 61);
		this.bbAnnulla.Name = "bbAnnulla";
		this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
		this.bbAnnulla.TabIndex = 4;
		this.bbAnnulla.Text = "Annulla";
		this.bbAnnulla.Click += new System.EventHandler(this.bbAnnulla_Click);
		// 
		// bbConferma
		// 
		this.bbConferma.Image = Icons16.Ok;
		this.bbConferma.Location = new System.Drawing.Point(164, 61);
		this.bbConferma.Name = "bbConferma";
		this.bbConferma.Size = new System.Drawing.Size(75, 23);
		this.bbConferma.TabIndex = 2;
		this.bbConferma.Text = "Conferma";
		this.bbConferma.Click += new System.EventHandler(this.bbConferma_Click);
		// 
		// CodiceUniversaleInputDialog
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.bbAnnulla;
		this.ClientSize = new System.Drawing.Size(249, 92);
		this.Controls.Add(this.bbConferma);
		this.Controls.Add(this.bbAnnulla);
		this.Controls.Add(this.txtCodiceIdentificativo);
		this.Controls.Add(this.txtCodiceCondominio);
		this.Controls.Add(this.labelControl2);
		this.Controls.Add(this.labelControl1);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "CodiceUniversaleInputDialog";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Codice Identificativo";
		((System.ComponentModel.ISupportInitialize)(this.txtCodiceCondominio.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.txtCodiceIdentificativo.Properties)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	private System.ComponentModel.IContainer components;
	private LabelControl labelControl1;
	private LabelControl labelControl2;
	private TextEdit txtCodiceCondominio;
	private TextEdit txtCodiceIdentificativo;
	private SimpleButton bbAnnulla;
	private SimpleButton bbConferma;
}
