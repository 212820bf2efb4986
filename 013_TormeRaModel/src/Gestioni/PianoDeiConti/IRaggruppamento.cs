/*
 * Contract for a grouping that exposes a read-only description and a settable Quota amount.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.Gestioni.PianoDeiConti {
    public interface IRaggruppamento {
        string DescrizioneRaggruppamento { get; }
        decimal Quota { get; set; }
    }
}
