/*
 * Integer-entry dialog bound to InputValue, with optional inclusive bounds and a list of forbidden
 * values that the confirm handler checks before closing with OK. The constructors chain so that
 * each adds one setting on top of the previous one: bounds, then default value, then hint, then
 * forbidden values.
 */
using TormeRa.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Forms.Input
{
    public partial class IntegerInputDialog : ObservableForm
    {
        private int _inputValue;
        public int InputValue
        {
            get { return _inputValue; }
            set { SetProperty(ref _inputValue, value); }
        }

        /// <summary>
        /// Full int range by default, so when no bounds are given only the forbidden list can
        /// reject a value.
        /// </summary>
        private int _minValue = Int32.MinValue;
        private int _maxValue = Int32.MaxValue;
        /// <summary>
        /// Starts empty, so Contains rejects nothing unless the last constructor replaces the list;
        /// that constructor keeps the caller's list reference.
        /// </summary>
        private List<int> _wrongValues = new List<int>();


        public IntegerInputDialog(string titolo,
                                  int minValue = Int32.MinValue,
                                  int maxValue = Int32.MaxValue)
        {
            InitializeComponent();
            txtInputValue.DataBindings.Add("EditValue", this, "InputValue");
            _minValue = minValue;
            _maxValue = maxValue;
            this.Text = titolo;
        }

        public IntegerInputDialog(string titolo,
                                  int defaultValue,
                                  int minValue = Int32.MinValue,
                                  int maxValue = Int32.MaxValue) : this(titolo, minValue, maxValue)
        {
            this.InputValue = defaultValue;
        }

        public IntegerInputDialog(string titolo,
                                  string suggerimento,
                                  int defaultValue,
                                  int minValue = Int32.MinValue,
                                  int maxValue = Int32.MaxValue) : this(titolo, defaultValue, minValue, maxValue)
        {
            lblSuggerimento.Text = suggerimento;
        }

        public IntegerInputDialog(string titolo,
                                  string suggerimento,
                                  int defaultValue,
                                  List<int> wrongValues,
                                  int minValue = Int32.MinValue,
                                  int maxValue = Int32.MaxValue) : this(titolo, suggerimento, defaultValue, minValue, maxValue)
        {
            _wrongValues = wrongValues;
        }

        /// <summary>
        /// Checks run in the order minimum, maximum, forbidden, and the first failure shows a
        /// message and leaves the dialog open. With min 1, max 10 and forbidden {5}: 0 fails the
        /// minimum, 12 fails the maximum, 5 fails the forbidden check, and 7 closes the dialog with
        /// OK.
        /// </summary>
        private void bbConferma_Click(object sender, EventArgs e)
        {
            if (InputValue < _minValue)
            {
                Msg.Information("Valore minimo consentito {0}", _minValue);
                return;
            }

            if (InputValue > _maxValue)
            {
                Msg.Information("Valore massimo consentito {0}", _maxValue);
                return;
            }

            if (_wrongValues.Contains(InputValue))
            {
                Msg.Information("Valore non consentito");
                return;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
    }
}
