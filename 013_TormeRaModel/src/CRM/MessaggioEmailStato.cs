using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Comunicazioni;
using TormeRa.Model.Workspaces;
using DevExpress.Xpo;
using MoreLinq;
using TormeRa.Model.Activities;

namespace TormeRa.Model.CRM {
    /// <summary>
    /// Members are numbered by position, so a new state must be added last.
    /// </summary>
    public enum MessaggioEmailStato {
        DaLeggere,
        Letta,
        Assegnata,
        AssegnataCompletata,
        CompletataNonAssegnata
    }
}
