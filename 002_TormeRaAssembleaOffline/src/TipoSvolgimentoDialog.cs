/*
 * Asks whether the assembly runs in first or second convocation. The two choice buttons store the
 * choice and close the dialog with OK, while Annulla closes it with Cancel.
 */
using TormeRa.Model.Assemblee;
using TormeRa.Forms;
using System;
using System.Windows.Forms;

namespace TormeRa.AssembleaOffline
{
    public partial class TipoSvolgimentoDialog : ObservableForm
    {
        public TipoSvolgimentoDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read this only after an OK result; on Cancel it keeps whatever value it held before.
        /// </summary>
        public TipoSvolgimento TipoSvolgimento { get; set; }

        private void bbPrimaConvocazione_Click(object sender, EventArgs e)
        {
            TipoSvolgimento = TipoSvolgimento.PrimaConvocazione;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void bbSecondaConvocazione_Click(object sender, EventArgs e)
        {
            TipoSvolgimento = TipoSvolgimento.SecondaConvocazione;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void bbAnnulla_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
