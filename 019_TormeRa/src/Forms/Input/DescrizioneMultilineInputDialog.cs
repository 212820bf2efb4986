/*
 * Prompts for free multiline text in a memo editor. Each constructor chains onto a simpler one:
 * the title-only constructor sets the caption, and the others add a default value and a hint
 * label. Conferma and Annulla close the dialog through their preset DialogResult values.
 */
using DevExpress.XtraEditors;

namespace TormeRa.Forms.Input;

public class DescrizioneMultilineInputDialog : ObservableForm {
	public DescrizioneMultilineInputDialog(string titolo) {
		InitializeComponent();
		this.Text = titolo;
	}

	public DescrizioneMultilineInputDialog(string titolo, string suggerimento, string defaultValue)
		: this(titolo, defaultValue) {
		lblSuggerimento.Text = suggerimento;
	}

	public DescrizioneMultilineInputDialog(string titolo, string defaultValue)
		: this(titolo) {
		txtInputValue.EditValue = defaultValue;
	}

	public string GetInputValue() {
		// Returns an empty string rather than null when the memo holds no value.
		return txtInputValue.EditValue?.ToString() ?? string.Empty;
	}


	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
			this.lblSuggerimento = new DevExpress.XtraEditors.LabelControl();
			this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
			this.bbConferma = new DevExpress.XtraEditors.SimpleButton();
			this.txtInputValue = new DevExpress.XtraEditors.MemoEdit();
			((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSuggerimento
			// 
			this.lblSuggerimento.Location = new System.Drawing.Point(12, 12);
			this.lblSuggerimento.Name = "lblSuggerimento";
			this.lblSuggerimento.Size = new System.Drawing.Size(54, 13);
			this.lblSuggerimento.TabIndex = 1;
			this.lblSuggerimento.Text = "Descrizione";
			// 
			// bbAnnulla
			// 
			this.bbAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bbAnnulla.Image = Icons16.cancel;
			this.bbAnnulla.Location = new System.Drawing.Point(188, 206);
			this.bbAnnulla.Name = "bbAnnulla";
			this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
			this.bbAnnulla.TabIndex = 2;
			this.bbAnnulla.Text = "Annulla";
			// 
			// bbConferma
			// 
			this.bbConferma.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bbConferma.Image = Icons16.Ok;
			this.bbConferma.Location = new System.Drawing.Point(269, 206);
			this.bbConferma.Name = "bbConferma";
			this.bbConferma.Size = new System.Drawing.Size(75, 23);
			this.bbConferma.TabIndex = 1;
			this.bbConferma.Text = "Conferma";
			// 
			// txtInputValue
			// 
			this.txtInputValue.Location = new System.Drawing.Point(12, 31);
			this.txtInputValue.Name = "txtInputValue";
			this.txtInputValue.Size = new System.Drawing.Size(332, 169);
			this.txtInputValue.TabIndex = 3;
			// 
			// DescrizioneMultilineInputDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bbAnnulla;
			this.ClientSize = new System.Drawing.Size(356, 241);
			this.Controls.Add(this.txtInputValue);
			this.Controls.Add(this.bbAnnulla);
			this.Controls.Add(this.bbConferma);
			this.Controls.Add(this.lblSuggerimento);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DescrizioneMultilineInputDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DescrizioneDialog";
			((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

	}

	private System.ComponentModel.IContainer components;
	private LabelControl lblSuggerimento;
	private SimpleButton bbConferma;
	private SimpleButton bbAnnulla;
	private MemoEdit txtInputValue;
}
