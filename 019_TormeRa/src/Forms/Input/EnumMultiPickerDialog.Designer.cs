namespace TormeRa.Forms.Input
{
    partial class EnumMultiPickerDialog<T>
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
            this.cListBox = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.bbOk = new DevExpress.XtraEditors.SimpleButton();
            this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
            this.bbTutti = new DevExpress.XtraEditors.SimpleButton();
            this.bbNessuno = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.cListBox)).BeginInit();
            this.SuspendLayout();
            // 
            // cListBox
            // 
            this.cListBox.CheckOnClick = true;
            this.cListBox.Location = new System.Drawing.Point(12, 12);
            this.cListBox.Name = "cListBox";
            this.cListBox.Size = new System.Drawing.Size(349, 209);
            this.cListBox.TabIndex = 0;
            // 
            // bbOk
            // 
            this.bbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bbOk.Image = Icons16.Ok;
            this.bbOk.Location = new System.Drawing.Point(286, 227);
            this.bbOk.Name = "bbOk";
            this.bbOk.Size = new System.Drawing.Size(75, 23);
            this.bbOk.TabIndex = 1;
            this.bbOk.Text = "Conferma";
            this.bbOk.Click += new System.EventHandler(this.bbOk_Click);
            // 
            // bbAnnulla
            // 
            this.bbAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bbAnnulla.Image = Icons16.cancel;
            this.bbAnnulla.Location = new System.Drawing.Point(205, 227);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
            this.bbAnnulla.TabIndex = 2;
            this.bbAnnulla.Text = "Annulla";
            this.bbAnnulla.Click += new System.EventHandler(this.bbAnnulla_Click);
            // 
            // bbTutti
            // 
            this.bbTutti.Image = Icons16.select_all;
            this.bbTutti.Location = new System.Drawing.Point(12, 227);
            this.bbTutti.Name = "bbTutti";
            this.bbTutti.Size = new System.Drawing.Size(75, 23);
            this.bbTutti.TabIndex = 3;
            this.bbTutti.Text = "Tutti";
            this.bbTutti.Click += new System.EventHandler(this.bbTutti_Click);
            // 
            // bbNessuno
            // 
            this.bbNessuno.Image = Icons16.select_none;
            this.bbNessuno.Location = new System.Drawing.Point(93, 227);
            this.bbNessuno.Name = "bbNessuno";
            this.bbNessuno.Size = new System.Drawing.Size(75, 23);
            this.bbNessuno.TabIndex = 4;
            this.bbNessuno.Text = "Nessuno";
            this.bbNessuno.Click += new System.EventHandler(this.bbNessuno_Click);
            // 
            // EnumMultiPickerDialog
            // 
            this.AcceptButton = this.bbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bbAnnulla;
            this.ClientSize = new System.Drawing.Size(373, 262);
            this.Controls.Add(this.bbNessuno);
            this.Controls.Add(this.bbTutti);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbOk);
            this.Controls.Add(this.cListBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnumMultiPickerDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EnumMultiSelectDialog";
            ((System.ComponentModel.ISupportInitialize)(this.cListBox)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.CheckedListBoxControl cListBox;
        private DevExpress.XtraEditors.SimpleButton bbOk;
        private DevExpress.XtraEditors.SimpleButton bbAnnulla;
        private DevExpress.XtraEditors.SimpleButton bbTutti;
        private DevExpress.XtraEditors.SimpleButton bbNessuno;
    }
}
