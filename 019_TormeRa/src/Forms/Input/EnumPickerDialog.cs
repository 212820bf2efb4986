/*
 * Shows a combo box listing values of an enum type T and lets the user pick one, optionally
 * allowing an empty choice. The combo's EditValue is data-bound to ElementoSelezionato, so the
 * selection flows into that property as it changes and callers read it after the dialog returns
 * OK. Confirming is refused while nothing is selected unless AllowNull is set.
 */
using TormeRa.Core;
using TormeRa.Extensions;
using TormeRa.Utils;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TormeRa.Forms.Input
{
    public class EnumPickerDialog<T> : ObservableForm where T : struct, IConvertible
    {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton bbConferma;
        private DevExpress.XtraEditors.SimpleButton bbAnnulla;
        private DevExpress.XtraEditors.ImageComboBoxEdit icbeValue;

        /// <summary>
        /// Null means no value chosen yet, or the explicit empty entry when AllowNull is true.
        /// </summary>
        private T? _elementoSelezionato;

        public T? ElementoSelezionato
        {
            get
            {
                return _elementoSelezionato;
            }
            set
            {
                SetProperty(ref _elementoSelezionato, value);
            }
        }

        private bool _allowNull;

        public bool AllowNull
        {
            get
            {
                return _allowNull;
            }
            set
            {
                SetProperty(ref _allowNull, value);
            }
        }
        
        /// <summary>
        /// Crea un nuovo Dialog che permette di scegliere un Enum
        /// </summary>
        /// <param name="titolo">Titolo della Form</param>
        /// <param name="allowNull">Definisce se il valore può essere nullo o se si può scegliere solo tra 
        /// quelli consetiti</param>
        /// <param name="nullValueDescription">Descrizione personalizzata per il valore null</param>
        /// <param name="allowedValues">Array personalizzato di valori tra cui scegliere per l'enum. Se null,
        /// verranno mostrati tutti i valori dell'enum.</param>
        /// <exception cref="Exception">Se T non è un enum</exception>
        public EnumPickerDialog(string titolo, bool allowNull = false, string nullValueDescription = "-",T[] allowedValues = null)
        {
            // The generic constraint admits any IConvertible struct such as int, so the enum
            // requirement is checked here, before any control is created.
            if (!typeof(T).IsEnum)
                throw new Exception("Utilizzabile solo con enum");
            
            InitializeComponent();
            // DataSourceUpdateMode.OnPropertyChanged pushes every change of the combo into
            // ElementoSelezionato at once, not only when the editor loses focus.
            icbeValue.DataBindings.Add("EditValue", this, "ElementoSelezionato", true, DataSourceUpdateMode.OnPropertyChanged);
            this.Text = titolo;
           
            AllowNull = allowNull;
            if (AllowNull)
            {
                // Added before the enum values, so the empty entry is listed first; a null
                // description falls back to "-".
                icbeValue.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(nullValueDescription ?? "-", null));
            }

            if (allowedValues == null)
            {
                icbeValue.AddEnumExtension(typeof(T), false, true);
            }
            else
            {
                icbeValue.AddEnumExtension(allowedValues, false, true);
            }

        }

        public void SetValue(T value)
        {
            try
            {
                // Any exception thrown while assigning the value is swallowed and the selection
                // stays as it was.
                icbeValue.EditValue = value;
            }
            catch { }
        }

        private void bbAnnulla_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void bbConferma_Click(object sender, EventArgs e)
        {
            // Example: with AllowNull false and nothing picked, the message is shown and the
            // dialog stays open; with AllowNull true a null selection is accepted as OK.
            if (!AllowNull && !ElementoSelezionato.HasValue)
            {
                Msg.Information("Selezionare un valore");
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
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
            this.bbConferma = new DevExpress.XtraEditors.SimpleButton();
            this.bbAnnulla = new DevExpress.XtraEditors.SimpleButton();
            this.icbeValue = new DevExpress.XtraEditors.ImageComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.icbeValue.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // bbConferma
            // 
            this.bbConferma.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.bbConferma.Image = Icons16.Ok;
            this.bbConferma.Location = new System.Drawing.Point(269, 38);
            this.bbConferma.Name = "bbConferma";
            this.bbConferma.Size = new System.Drawing.Size(75, 23);
            this.bbConferma.TabIndex = 1;
            this.bbConferma.Text = "Conferma";
            this.bbConferma.Click += new System.EventHandler(this.bbConferma_Click);
            // 
            // bbAnnulla
            // 
            this.bbAnnulla.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.bbAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bbAnnulla.Image = Icons16.cancel;
            this.bbAnnulla.Location = new System.Drawing.Point(188, 38);
            this.bbAnnulla.Name = "bbAnnulla";
            this.bbAnnulla.Size = new System.Drawing.Size(75, 23);
            this.bbAnnulla.TabIndex = 2;
            this.bbAnnulla.Text = "Annulla";
            this.bbAnnulla.Click += new System.EventHandler(this.bbAnnulla_Click);
            // 
            // icbeValue
            // 
            this.icbeValue.Location = new System.Drawing.Point(12, 12);
            this.icbeValue.Name = "icbeValue";
            this.icbeValue.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.icbeValue.Size = new System.Drawing.Size(332, 20);
            this.icbeValue.TabIndex = 3;
            // 
            // EnumPickerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(356, 68);
            this.Controls.Add(this.icbeValue);
            this.Controls.Add(this.bbAnnulla);
            this.Controls.Add(this.bbConferma);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnumPickerDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EnumPickDialog";
            ((System.ComponentModel.ISupportInitialize)(this.icbeValue.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
