namespace TormeRa.Forms.Input
{
    partial class DecimalInputDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblSuggerimento = new DevExpress.XtraEditors.LabelControl();
            this.txtInputValue = new DevExpress.XtraEditors.TextEdit();
            this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
            this.bbConferma = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSuggerimento
            // 
            this.lblSuggerimento.Location = new System.Drawing.Point(12, 12);
            this.lblSuggerimento.Name = "lblSuggerimento";
            this.lblSuggerimento.Size = new System.Drawing.Size(54, 13);
            this.lblSuggerimento.TabIndex = 4;
            this.lblSuggerimento.Text = "Descrizione";
            // 
            // txtInputValue
            // 
            this.txtInputValue.EnterMoveNextControl = true;
            this.txtInputValue.Location = new System.Drawing.Point(12, 31);
            this.txtInputValue.Name = "txtInputValue";
            this.txtInputValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtInputValue.Size = new System.Drawing.Size(332, 20);
            this.txtInputValue.TabIndex = 3;
            // 
            // bbAnnulla
            // 
            this.bbAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bbAnnulla.Image = Icons16.cancel;
            this.bbAnnulla.Location = new System.Drawing.Point(188, 57);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
            this.bbAnnulla.TabIndex = 6;
            this.bbAnnulla.Text = "Annulla";
            // 
            // bbConferma
            // 
            this.bbConferma.Image = Icons16.Ok;
            this.bbConferma.Location = new System.Drawing.Point(269, 57);
            this.bbConferma.Name = "bbConferma";
            this.bbConferma.Size = new System.Drawing.Size(75, 23);
            this.bbConferma.TabIndex = 5;
            this.bbConferma.Text = "Conferma";
            this.bbConferma.Click += new System.EventHandler(this.bbConferma_Click);
            // 
            // DecimalInputDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(353, 90);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbConferma);
            this.Controls.Add(this.lblSuggerimento);
            this.Controls.Add(this.txtInputValue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DecimalInputDialog";
            this.Text = "DecimalDialog";
            ((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.SimpleButton bbAnnulla;
        private DevExpress.XtraEditors.SimpleButton bbConferma;
        private DevExpress.XtraEditors.LabelControl lblSuggerimento;
        private DevExpress.XtraEditors.TextEdit txtInputValue;
    }
}
