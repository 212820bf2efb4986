namespace TormeRa.AssembleaOffline
{
    partial class TipoSvolgimentoDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.bbPrimaConvocazione = new DevExpress.XtraEditors.SimpleButton();
            this.bbSecondaConvocazione = new DevExpress.XtraEditors.SimpleButton();
            this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();

            // bbPrimaConvocazione
            this.bbPrimaConvocazione.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.bbPrimaConvocazione.Appearance.ForeColor = System.Drawing.Color.Maroon;
            this.bbPrimaConvocazione.Appearance.Options.UseFont = true;
            this.bbPrimaConvocazione.Appearance.Options.UseForeColor = true;
            this.bbPrimaConvocazione.Location = new System.Drawing.Point(12, 12);
            this.bbPrimaConvocazione.Name = "bbPrimaConvocazione";
            this.bbPrimaConvocazione.Size = new System.Drawing.Size(350, 50);
            this.bbPrimaConvocazione.TabIndex = 0;
            this.bbPrimaConvocazione.Text = "Prima Convocazione";
            this.bbPrimaConvocazione.Click += new System.EventHandler(this.bbPrimaConvocazione_Click);

            // bbSecondaConvocazione
            this.bbSecondaConvocazione.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.bbSecondaConvocazione.Appearance.ForeColor = System.Drawing.Color.Green;
            this.bbSecondaConvocazione.Appearance.Options.UseFont = true;
            this.bbSecondaConvocazione.Appearance.Options.UseForeColor = true;
            this.bbSecondaConvocazione.Location = new System.Drawing.Point(12, 68);
            this.bbSecondaConvocazione.Name = "bbSecondaConvocazione";
            this.bbSecondaConvocazione.Size = new System.Drawing.Size(350, 50);
            this.bbSecondaConvocazione.TabIndex = 1;
            this.bbSecondaConvocazione.Text = "Seconda Convocazione";
            this.bbSecondaConvocazione.Click += new System.EventHandler(this.bbSecondaConvocazione_Click);

            // bbAnnulla
            this.bbAnnulla.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.bbAnnulla.Appearance.ForeColor = System.Drawing.Color.Black;
            this.bbAnnulla.Appearance.Options.UseFont = true;
            this.bbAnnulla.Appearance.Options.UseForeColor = true;
            this.bbAnnulla.Location = new System.Drawing.Point(12, 124);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(350, 50);
            this.bbAnnulla.TabIndex = 2;
            this.bbAnnulla.Text = "Annulla";
            this.bbAnnulla.Click += new System.EventHandler(this.bbAnnulla_Click);

            // TipoSvolgimentoDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(374, 182);
            this.ControlBox = false;
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbSecondaConvocazione);
            this.Controls.Add(this.bbPrimaConvocazione);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TipoSvolgimentoDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tipo Svolgimento Assemblea";
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton bbPrimaConvocazione;
        private DevExpress.XtraEditors.SimpleButton bbSecondaConvocazione;
        private DevExpress.XtraEditors.SimpleButton bbAnnulla;
    }
}
