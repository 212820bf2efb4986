/*
 * Categories of numbering sequence: interventions (0) or MAV (1).
 */
using TormeRa.Common.Attributes;
using TormeRa.Model.Studi;

namespace TormeRa.Model.Sequenze {
    public enum  CategoriaSequenza {
        Interventi=0,
        Mav=1
    }
}
