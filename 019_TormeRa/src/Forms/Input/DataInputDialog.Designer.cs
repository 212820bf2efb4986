namespace TormeRa.Forms.Input
{
    partial class DataInputDialog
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
            this.txtInputValue = new DevExpress.XtraEditors.TextEdit();
            this.lblSuggerimento = new DevExpress.XtraEditors.LabelControl();
            this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
            this.bbConferma = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtInputValue
            // 
            this.txtInputValue.EnterMoveNextControl = true;
            this.txtInputValue.Location = new System.Drawing.Point(12, 12);
            this.txtInputValue.Name = "txtInputValue";
            this.txtInputValue.Properties.Appearance.Options.UseTextOptions = true;
            this.txtInputValue.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.txtInputValue.Properties.Mask.EditMask = "dd/MM/yyyy";
            this.txtInputValue.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.txtInputValue.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.txtInputValue.Size = new System.Drawing.Size(89, 20);
            this.txtInputValue.TabIndex = 0;
            // 
            // lblSuggerimento
            // 
            this.lblSuggerimento.Location = new System.Drawing.Point(107, 15);
            this.lblSuggerimento.Name = "lblSuggerimento";
            this.lblSuggerimento.Size = new System.Drawing.Size(54, 13);
            this.lblSuggerimento.TabIndex = 1;
            this.lblSuggerimento.Text = "Descrizione";
            // 
            // bbAnnulla
            // 
            this.bbAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bbAnnulla.Image = Icons16.cancel;
            this.bbAnnulla.Location = new System.Drawing.Point(188, 34);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
            this.bbAnnulla.TabIndex = 2;
            this.bbAnnulla.Text = "Annulla";
            // 
            // bbConferma
            // 
            this.bbConferma.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bbConferma.Image = Icons16.Ok;
            this.bbConferma.Location = new System.Drawing.Point(269, 34);
            this.bbConferma.Name = "bbConferma";
            this.bbConferma.Size = new System.Drawing.Size(75, 23);
            this.bbConferma.TabIndex = 1;
            this.bbConferma.Text = "Conferma";
            // 
            // DataInputDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bbAnnulla;
            this.ClientSize = new System.Drawing.Size(356, 65);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbConferma);
            this.Controls.Add(this.lblSuggerimento);
            this.Controls.Add(this.txtInputValue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataInputDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DataDialog";
            ((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.TextEdit txtInputValue;
        private DevExpress.XtraEditors.LabelControl lblSuggerimento;
        private DevExpress.XtraEditors.SimpleButton bbConferma;
        private DevExpress.XtraEditors.SimpleButton bbAnnulla;
    }
}
