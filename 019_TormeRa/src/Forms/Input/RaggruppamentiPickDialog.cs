/*
 * Shows a RaggruppamentoEditor inside a modal Ok/Annulla dialog. Callers pass the gestione and any
 * prior selection through to the editor, show the dialog, and on OK read the selected corpi and
 * raggruppamenti back from it. The dialog itself holds no selection state.
 */
using System;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PianoDeiConti;

namespace TormeRa.Forms.Input;

public class RaggruppamentiPickDialog : DevExpress.XtraEditors.XtraForm {
	
	public RaggruppamentiPickDialog() {
		InitializeComponent();
		// Runs after InitializeComponent, so these Icons16 images replace the resource images the
		// designer code assigned.
		bbCancel.Image = Icons16.cancel;
		bbOk.Image = Icons16.Ok;
	}

	private System.ComponentModel.IContainer components;
	private TormeRa.Editors.RaggruppamentoEditor editor;
	private DevExpress.XtraEditors.SimpleButton bbOk;
	private DevExpress.XtraEditors.SimpleButton bbCancel;

	public void SetGestione(Gestione gestione) {
		editor.SetGesione(gestione);
	}

	public void LoadSelezione(System.Collections.Generic.List<RaggruppamentoUtilizzato> raggrupamentiSelezionati) {
		editor.LoadSelezione(raggrupamentiSelezionati);
	}

	public System.Collections.Generic.List<Model.Condomini.Corpo> GetCorpiSelezionati() {
		return editor.GetCorpiSelezionati();
	}

	public System.Collections.Generic.List<TormeRa.Model.Gestioni.CriteriRiparto.Raggruppamento> GetRaggruppamentiSelezionati() {
		return editor.GetRaggruppamentiSelezionati();
	}

	private void bbOk_Click(object sender, EventArgs e) {
		// bbOk has no preset DialogResult, unlike bbCancel, so the OK result is set here before
		// closing.
		DialogResult = System.Windows.Forms.DialogResult.OK;
		Close();
	}

	private void bbCancel_Click(object sender, EventArgs e) {
		DialogResult = System.Windows.Forms.DialogResult.Cancel;
		Close();
	}
	

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if( disposing )
		{
			if( this.components != null )
				this.components.Dispose();
		}
		base.Dispose( disposing );
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RaggruppamentiPickDialog));
		this.bbOk = new DevExpress.XtraEditors.SimpleButton();
		this.bbCancel = new DevExpress.XtraEditors.SimpleButton();
		this.editor = new TormeRa.Editors.RaggruppamentoEditor();
		this.SuspendLayout();
		// 
		// bbOk
		// 
		this.bbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.bbOk.Image = ((System.Drawing.Image)(resources.GetObject("bbOk.Image")));
		this.bbOk.Location = new System.Drawing.Point(398, 310);
		this.bbOk.Name = "bbOk";
		this.bbOk.Size = new System.Drawing.Size(75, 23);
		this.bbOk.TabIndex = 1;
		this.bbOk.Text = "Ok";
		this.bbOk.Click += new System.EventHandler(this.bbOk_Click);
		// 
		// bbCancel
		// 
		this.bbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.bbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.bbCancel.Image = ((System.Drawing.Image)(resources.GetObject("bbCancel.Image")));
		this.bbCancel.Location = new System.Drawing.Point(317, 310);
		this.bbCancel.Name = "bbCancel";
		this.bbCancel.Size = new System.Drawing.Size(75, 23);
		this.bbCancel.TabIndex = 2;
		this.bbCancel.Text = "Annulla";
		this.bbCancel.Click += new System.EventHandler(this.bbCancel_Click);
		// 
		// editor
		// 
		this.editor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.editor.Location = new System.Drawing.Point(12, 12);
		this.editor.Name = "editor";
		this.editor.Size = new System.Drawing.Size(461, 292);
		this.editor.TabIndex = 0;
		// 
		// RaggruppamentiPickDialog
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.bbCancel;
		this.ClientSize = new System.Drawing.Size(485, 345);
		this.Controls.Add(this.bbCancel);
		this.Controls.Add(this.bbOk);
		this.Controls.Add(this.editor);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "RaggruppamentiPickDialog";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Selezione Raggruppamenti";
		this.ResumeLayout(false);

	}
}
