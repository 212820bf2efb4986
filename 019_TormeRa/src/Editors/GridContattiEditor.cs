/*
 * User control showing a contact collection in an editable grid. SetDataSource chooses which
 * columns are visible from the contact type before binding the grid, and ClearDataSource unbinds
 * it.
 */
using System.ComponentModel;
using System.Windows.Forms;

using TormeRa.Common;
using TormeRa.Model.Anagrafiche;

using DevExpress.Xpo;

namespace TormeRa.Editors {
    [ToolboxItem(true)]
    public partial class GridContattiEditor : DevExpress.XtraEditors.XtraUserControl {

        public GridContattiEditor() {
            InitializeComponent();
        }

        public void ClearDataSource() {
            this.gridContatti.DataSource = null;
        }

        public void SetDataSource<T>(XPCollection<T> contatti) {

            var type = typeof(T);
            // Print and print-order columns are shown only for studio contacts. The bank-transfer
            // column is switched on for supplier contacts and off for unlisted types.
            if (type == typeof(ContattoStudio)) {
                // solo contatti studio sono stampabili
                colStampe.Visible = true;
                colOrdinamento.Visible = true;
            } else if (type == typeof(ContattoSoggetto)) {
                colStampe.Visible = false;
                colOrdinamento.Visible = false;
            } else if (type == typeof(ContattoFornitore)) {
                colStampe.Visible = false;
                colOrdinamento.Visible = false;
                colComunicazioneBonifico.Visible = true;
            } else {
                colStampe.Visible = false;
                colOrdinamento.Visible = false;
                colComunicazioneBonifico.Visible = false;
            }

            gridContatti.DataSource = contatti;
        }

    }
}
