/*
 * Mailing states valued 10 and 20, so the default 0 matches no member.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Postalizzazioni {
    public enum StatoPostalizzazione {
        Inviata = 10,
        Fatturata = 20
    }
}
