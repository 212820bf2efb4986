/*
 * Basis for computing the deductible share: amounts paid (0) or amounts paid in (1).
 */
using TormeRa.Common;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.Xpo;

namespace TormeRa.Model.DetrazioniFiscali {
    public enum MetodoCalcoloQuotaDeducibile {
        Pagato = 0,
        Versato = 1,
    }
}
