using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace TormeRa.Tasks
{
    partial class TaskProgressDialog<T> where T : class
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
            this.pbarOverall = new DevExpress.XtraEditors.ProgressBarControl();
            this.pbarCurrentTask = new DevExpress.XtraEditors.ProgressBarControl();
            this.bbChiudi = new DevExpress.XtraEditors.SimpleButton();
            this.bbInterrompi = new DevExpress.XtraEditors.SimpleButton();
            this.lblErrori = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pbarOverall.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbarCurrentTask.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pbarOverall
            // 
            this.pbarOverall.Location = new System.Drawing.Point(12, 12);
            this.pbarOverall.Name = "pbarOverall";
            this.pbarOverall.Properties.DisplayFormat.FormatString = "{0} %";
            this.pbarOverall.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.pbarOverall.Properties.ShowTitle = true;
            this.pbarOverall.Size = new System.Drawing.Size(556, 49);
            this.pbarOverall.TabIndex = 0;
            // 
            // pbarCurrentTask
            // 
            this.pbarCurrentTask.Location = new System.Drawing.Point(12, 67);
            this.pbarCurrentTask.Name = "pbarCurrentTask";
            this.pbarCurrentTask.Properties.DisplayFormat.FormatString = "{0} %";
            this.pbarCurrentTask.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.pbarCurrentTask.Properties.ShowTitle = true;
            this.pbarCurrentTask.Size = new System.Drawing.Size(556, 49);
            this.pbarCurrentTask.TabIndex = 1;
            // 
            // bbChiudi
            // 
            this.bbChiudi.Image = Icons16.Ok;
            this.bbChiudi.Location = new System.Drawing.Point(493, 122);
            this.bbChiudi.Name = "bbChiudi";
            this.bbChiudi.Size = new System.Drawing.Size(75, 23);
            this.bbChiudi.TabIndex = 2;
            this.bbChiudi.Text = "Chiudi";
            this.bbChiudi.Click += new System.EventHandler(this.bbChiudi_Click);
            // 
            // bbInterrompi
            // 
            this.bbInterrompi.Image = Icons16.delete;
            this.bbInterrompi.Location = new System.Drawing.Point(12, 122);
            this.bbInterrompi.Name = "bbInterrompi";
            this.bbInterrompi.Size = new System.Drawing.Size(94, 23);
            this.bbInterrompi.TabIndex = 3;
            this.bbInterrompi.Text = "Interrompi";
            this.bbInterrompi.Click += new System.EventHandler(this.bbInterrompi_Click);
            // 
            // lblErrori
            // 
            this.lblErrori.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblErrori.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblErrori.Appearance.Image = Icons16.Warning;
            this.lblErrori.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblErrori.Appearance.Options.UseFont = true;
            this.lblErrori.Appearance.Options.UseForeColor = true;
            this.lblErrori.Appearance.Options.UseImage = true;
            this.lblErrori.Appearance.Options.UseImageAlign = true;
            this.lblErrori.Appearance.Options.UseTextOptions = true;
            this.lblErrori.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblErrori.AutoSizeMode = LabelAutoSizeMode.None;
            this.lblErrori.Location = new System.Drawing.Point(124, 122);
            this.lblErrori.Name = "lblErrori";
            this.lblErrori.Size = new System.Drawing.Size(333, 30);
            this.lblErrori.TabIndex = 4;
            this.lblErrori.Text = "Errore durante l\'esportazione di {0} documenti";
            this.lblErrori.Visible = false;
            // 
            // TaskProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 153);
            this.ControlBox = false;
            this.Controls.Add(this.lblErrori);
            this.Controls.Add(this.bbInterrompi);
            this.Controls.Add(this.bbChiudi);
            this.Controls.Add(this.pbarCurrentTask);
            this.Controls.Add(this.pbarOverall);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskProgressDialog";
            this.Text = "Esecuzione operazioni";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pbarOverall.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbarCurrentTask.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private ProgressBarControl pbarOverall;
        private ProgressBarControl pbarCurrentTask;
        private SimpleButton bbChiudi;
        private SimpleButton bbInterrompi;
        private LabelControl lblErrori;
    }
}
