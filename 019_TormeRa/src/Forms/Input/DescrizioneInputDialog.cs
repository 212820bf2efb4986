/*
 * Shows a modal text prompt whose title, hint label, starting text and length limits are set
 * through chained constructors, all of which end in the two-int constructor that builds the
 * controls first. Confirming checks the optional minimum length and only then sets DialogResult.OK
 * and closes the form. Annulla is also the form's CancelButton, so Esc returns Cancel. Callers
 * read the text afterwards with GetInputValue.
 */
using TormeRa.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TormeRa.Forms.Input
{
    /// <summary>
    /// Form Utility per la cattura di una descrizione da parte dell'utente,
    /// con validazione della lunghezza minima del dato inserito.
    /// </summary>
    /// <returns>
    /// Ritorna un valore Dialog.Ok se l'utente accetta la descrizione</returns>
    public class DescrizioneInputDialog : ObservableForm
    {
        /// <summary>
        /// Minimum accepted length; 0 turns the check in bbConferma_Click off.
        /// </summary>
        private int _minLen;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.TextEdit txtInputValue;
        private DevExpress.XtraEditors.LabelControl lblSuggerimento;
        private DevExpress.XtraEditors.SimpleButton bbConferma;
        private DevExpress.XtraEditors.SimpleButton bbAnnulla;

        public DescrizioneInputDialog(string titolo, int maxLength = 0, int minLength = 0)
        {
            InitializeComponent();           
            this.Text = titolo;
            _minLen = minLength;
            // A maxLength of 0 leaves the editor's own MaxLength untouched.
            if (maxLength != 0)
                txtInputValue.Properties.MaxLength = maxLength;


        }

        public DescrizioneInputDialog(string titolo,string suggerimento, string defaultValue, int maxLength = 0, int minLength = 0) : this(titolo,defaultValue,maxLength,minLength)
        {
            lblSuggerimento.Text = suggerimento;
            
        }

        /// <summary>
        /// Runs after the chained constructor has called InitializeComponent, so the editor already
        /// exists when the default text is assigned.
        /// </summary>
        public DescrizioneInputDialog(string titolo, string defaultValue, int maxLength = 0, int minLength = 0) : this(titolo,maxLength,minLength)
        {

            txtInputValue.EditValue = defaultValue;
        }

        public string GetInputValue()
        {
            // A null EditValue yields an empty string, so callers and the length check never get
            // null.
            return txtInputValue.EditValue?.ToString() ?? "";
        }

        /// <summary>
        /// Personalizza l'aspetto del suggeritore
        /// </summary>
        /// <param name="fontStyle">Stile del carattere del suggeritore</param>
        /// <param name="color">Colore del testo del suggeritore</param>
        public void SetSuggerimentoAppereance(FontStyle? fontStyle = null, Color? color = null)
        {
            if (fontStyle.HasValue)
              lblSuggerimento.Font = new System.Drawing.Font(lblSuggerimento.Font,fontStyle.Value);
            if (color.HasValue)
                lblSuggerimento.ForeColor = color.Value;
        }

        public void SetClientSize(int? width = null, int? height = null)
        {
            // Either dimension left null keeps its current value, e.g. SetClientSize(width: 500)
            // on the 356x92 form gives 500x92.
            ClientSize = new System.Drawing.Size(width ?? ClientSize.Width, height ?? ClientSize.Height);
        }

        private void bbConferma_Click(object sender, EventArgs e)
        {
            // Example: minLength 3 and text "ab" gives 2 < 3, so the message is shown and the
            // dialog stays open with no DialogResult set.
            if (_minLen != 0 && GetInputValue().Length < _minLen)
            {
                Msg.Information("Sono necessari almeno {0} caratteri", _minLen);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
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
            // DescrizioneInputDialog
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
            this.Name = "DescrizioneInputDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DescrizioneDialog";
            ((System.ComponentModel.ISupportInitialize)(this.txtInputValue.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
