using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Common.Segnalazioni;
using TormeRa.Utils.Segnalazioni;

namespace TormeRa.Utils
{
    public static class SegnalazioniUtils
    {
        /// <summary>
        /// Shows the notices in a SegnalazioniDialog; nothing is shown for an empty list. True when
        /// there was nothing to show or the user closed the dialog with OK.
        /// </summary>
        public static bool ShowSegnalazioni(IEnumerable<Segnalazione> segnalazioni, bool asConfirmDialog = false, IWin32Window owner = null)
        {
            var elenco = segnalazioni?.ToList();
            if (elenco == null || elenco.Count == 0)
                return true;
            using (var dlg = new SegnalazioniDialog(elenco, asConfirmDialog))
                return dlg.ShowDialog(owner) == DialogResult.OK;
        }
    }
}
