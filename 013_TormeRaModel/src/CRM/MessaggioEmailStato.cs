/*
 * Lifecycle of an email message: unread (zero), read, assigned, completed after assignment or
 * without one.
 */
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using MoreLinq;

namespace TormeRa.Model.CRM {
    public enum MessaggioEmailStato {
        DaLeggere,
        Letta,
        Assegnata,
        AssegnataCompletata,
        CompletataNonAssegnata
    }
}
