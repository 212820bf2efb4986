/*
 * Two grouping kinds for the chart of accounts, with explicit values: Corpo is 0 and
 * Raggruppamento is 1.
 */
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Gestioni.PianoDeiConti {
    public enum TipoRaggruppamentoPianoDeiConti {
        Corpo = 0,
        Raggruppamento = 1
    }
}
