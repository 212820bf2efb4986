/*
 * Shows a list of owners as check boxes and returns the checked ones; each item's value is the
 * owner object itself and its text is DescrizioneConUnitaRuolo.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Controls
{
    /// <summary>Check list of the owners given, each shown with unit and role.</summary>
    public class IntestatarioPicker : XtraUserControl
    {
        private readonly CheckedListBoxControl lstIntestatari = new CheckedListBoxControl { Dock = DockStyle.Fill, CheckOnClick = true };

        public IntestatarioPicker()
        {
            Controls.Add(lstIntestatari);
        }

        public void ShowIntestatari(List<IntestatarioUnitaImmobiliare> intestatari)
        {
            lstIntestatari.Items.Clear();
            // A null list just empties the control; each call replaces the earlier items and their
            // checks.
            foreach (var intestatario in intestatari ?? new List<IntestatarioUnitaImmobiliare>())
                lstIntestatari.Items.Add(intestatario, intestatario.DescrizioneConUnitaRuolo);
        }

        public int SelectedCount => lstIntestatari.CheckedItems.Count;

        /// <summary>
        /// Casting Value back works because ShowIntestatari stored the owner object as each item's
        /// value.
        /// </summary>
        public List<IntestatarioUnitaImmobiliare> GetSelezionati() =>
            lstIntestatari.CheckedItems.Cast<CheckedListBoxItem>().Select(i => (IntestatarioUnitaImmobiliare)i.Value).ToList();

    }
}
