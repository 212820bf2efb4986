/*
 * Date-entry dialog: the masked editor's EditValue is bound to Data, and callers read the chosen
 * date through GetInputValue after the form closes. The constructors chain from title only, to
 * title plus default, to title, hint and default, and each step adds one setting.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace TormeRa.Forms.Input
{
    public partial class DataInputDialog : ObservableForm
    {
        private DateTime _data;
        public DateTime Data
        {
            get { return _data; }
            set { SetProperty(ref _data, value); }
        }
        
        public DataInputDialog(string titolo)
        {
            InitializeComponent();
            txtInputValue.DataBindings.Add("EditValue", this, "Data");
            this.Text = titolo;
            // Starts at today; the defaultValue constructors overwrite it afterwards.
            Data = DateTime.Today;
        }
        
        public DataInputDialog(string titolo, string suggerimento, DateTime defaultValue) : this(titolo, defaultValue)
        {
            lblSuggerimento.Text = suggerimento;
        }

        public DataInputDialog(string titolo, DateTime defaultValue) : this(titolo)
        {
            Data = defaultValue;
        }

        public DateTime GetInputValue()
        {
            return Data;
        }

    }
}
