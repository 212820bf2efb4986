/*
 * Shows a modal prompt for an email address, with the same layout and constructor chain as the
 * description dialog. Confirming only closes with DialogResult.OK when the text parses as a
 * System.Net.Mail.MailAddress; otherwise an error is shown and the form stays open. Annulla is the
 * CancelButton, so Esc or a click returns Cancel.
 */
using TormeRa.Utils;
using System;
using System.ComponentModel;
using System.Net.Mail;
using System.Windows.Forms;

namespace TormeRa.Forms.Input
{
    /// <summary>
    /// Form Utility per la cattura di un indirizzo email da parte dell'utente,
    /// con validazione del dato inserito.
    /// </summary>
    /// <returns>
    /// Ritorna un valore Dialog.Ok se l'utente accetta la email</returns>
    public class EmailInputDialog : ObservableForm
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.TextEdit txtInputValue;
        private DevExpress.XtraEditors.LabelControl lblSuggerimento;
        private DevExpress.XtraEditors.SimpleButton bbConferma;
        private DevExpress.XtraEditors.SimpleButton bbAnnulla;
       
        public EmailInputDialog(string titolo, int maxLength = 0)
        {
            InitializeComponent();           
            this.Text = titolo;
            // A maxLength of 0 keeps the editor's default MaxLength.
            if (maxLength != 0)
                txtInputValue.Properties.MaxLength = maxLength;


        }

        public EmailInputDialog(string titolo,string suggerimento, string defaultValue, int maxLength = 0) : this(titolo,defaultValue,maxLength)
        {
            lblSuggerimento.Text = suggerimento;
            
        }

        public EmailInputDialog(string titolo, string defaultValue, int maxLength = 0) : this(titolo,maxLength)
        {
            // Runs after the one-string constructor has built the controls, so the editor exists
            // here.
            txtInputValue.EditValue = defaultValue;
        }

        public string GetInputValue()
        {
            return txtInputValue.EditValue.ToString();
        }

        private void bbConferma_Click(object sender, EventArgs e)
        {
            try
            {
                // Building the MailAddress is the validation itself: it throws on empty or
                // malformed input, and the catch below turns any exception into the error message
                // without closing the form.
                var addr = new MailAddress(GetInputValue());
                DialogResult = DialogResult.OK;
                Close();
            }
            catch
            {
                Msg.Error("Indirizzo email non valido", this);
                return;
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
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
            this.txtInputValue.Location = new System.Drawing.Point(12, 31);
            this.txtInputValue.Name = "txtInputValue";
            this.txtInputValue.Size = new System.Drawing.Size(332, 20);
            this.txtInputValue.TabIndex = 0;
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
            this.bbAnnulla.Location = new System.Drawing.Point(188, 57);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
            this.bbAnnulla.TabIndex = 2;
            this.bbAnnulla.Text = "Annulla";
            // 
            // bbConferma
            // 
            this.bbConferma.Image = Icons16.Ok;
            this.bbConferma.Location = new System.Drawing.Point(269, 57);
            this.bbConferma.Name = "bbConferma";
            this.bbConferma.Size = new System.Drawing.Size(75, 23);
            this.bbConferma.TabIndex = 1;
            this.bbConferma.Text = "Conferma";
            this.bbConferma.Click += new System.EventHandler(this.bbConferma_Click);
            // 
            // EmailDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bbAnnulla;
            this.ClientSize = new System.Drawing.Size(356, 92);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbConferma);
            this.Controls.Add(this.lblSuggerimento);
            this.Controls.Add(this.txtInputValue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EmailDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EmailDialog";
            ((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
