/*
 * Deadline priority rising from Nessuna (0) to Urgente (4), so comparing the numbers orders
 * entries by urgency.
 */
using System.ComponentModel;

namespace TormeRa.Model.Scadenzario {
    public enum PrioritaScadenzario {
        [Description("Nessuna")]
        Nessuna=0,
        [Description("Bassa")]
        Bassa=1,
        [Description("Normale")]
        Normale = 2,
        [Description("Alta")]
        Alta = 3,
        [Description("Urgente")]
        Urgente = 4
    }
}
