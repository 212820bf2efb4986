/*
 * Wraps an IntestatarioPicker control in a dialog: the given owners list is shown at construction,
 * confirming requires at least one selected entry, and the caller then reads the selection via
 * GetSelezionati.
 */
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Utils;
using DevExpress.XtraBars;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TormeRa.Forms.Input
{
    public partial class IntestatariPickerDialog : ObservableForm
    {
        public IntestatariPickerDialog(List<IntestatarioUnitaImmobiliare> intestatari)
        {
            InitializeComponent();
            picker.ShowIntestatari(intestatari);
        }

        public List<IntestatarioUnitaImmobiliare> GetSelezionati()
        {
            return picker.GetSelezionati();
        }

        private void bbAnnulla_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void bbConferma_ItemClick(object sender, ItemClickEventArgs e)
        {
            // A SelectedCount of 0 keeps the dialog open with a message instead of returning OK.
            if (picker.SelectedCount <= 0)
            {
                Msg.Information("Selezionare almeno un intestatrio");
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();

        }
    }
}
