/*
 * Decimal-entry dialog whose editor is bound to InputValue. The confirm handler checks the value
 * against optional bounds before closing with OK, while cancel closes through the designer's
 * Cancel DialogResult.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace TormeRa.Forms.Input
{
    public partial class DecimalInputDialog : Forms.ObservableForm
    {
        private decimal _inputValue;
        public decimal InputValue
        {
            get { return _inputValue; }
            set { SetProperty(ref _inputValue, value); }
        }

        /// <summary>
        /// Bounds default to the full decimal range, so when none are given any value passes.
        /// </summary>
        private decimal _minValue = decimal.MinValue;
        private decimal _maxValue = decimal.MaxValue;

        public DecimalInputDialog(string titolo,
                                  decimal minValue = decimal.MinValue,
                                  decimal maxValue = decimal.MaxValue)
        {
            InitializeComponent();
            txtInputValue.DataBindings.Add("EditValue", this, "InputValue");
            _minValue = minValue;
            _maxValue = maxValue;
            this.Text = titolo;
        }


        public DecimalInputDialog(string titolo,
                                  string suggerimento,
                                  decimal defaultValue,
                                  decimal minValue = decimal.MinValue,
                                  decimal maxValue = decimal.MaxValue) : this(titolo, defaultValue, minValue, maxValue)
        {
            lblSuggerimento.Text = suggerimento;
        }

        /// <summary>
        /// Runs the bounds constructor first, so the binding and limits are in place before the
        /// default value is set; the hint constructor chains through here.
        /// </summary>
        public DecimalInputDialog(string titolo,
                                  decimal defaultValue,
                                  decimal minValue = decimal.MinValue,
                                  decimal maxValue = decimal.MaxValue) : this(titolo, minValue, maxValue)
        {
            this.InputValue = defaultValue;
        }

        /// <summary>
        /// Confirm has no DialogResult in the designer, so only this handler closes with OK. Bounds
        /// are inclusive: with min 0 and max 100, a value of 100 closes the dialog, while 150 shows
        /// the maximum message and the dialog stays open.
        /// </summary>
        private void bbConferma_Click(object sender, EventArgs e)
        {
            if (InputValue < _minValue)
            {
                Utils.Msg.Information("Valore minimo consentito {0}", _minValue);
                return;
            }

            if (InputValue > _maxValue)
            {
                Utils.Msg.Information("Valore massimo consentito {0}", _maxValue);
                return;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
    }
}
