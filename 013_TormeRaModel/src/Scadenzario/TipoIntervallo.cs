/*
 * Recurrence unit: Nessuno (at the due date), days, months or years, valued 0 to 3.
 */
using System.ComponentModel;

namespace TormeRa.Model.Scadenzario {
    public enum TipoIntervallo {
        [Description("Alla scadenza")]
        Nessuno =0,
        Giorni =1,
        Mesi =2,
        Anni =3
    }
}
