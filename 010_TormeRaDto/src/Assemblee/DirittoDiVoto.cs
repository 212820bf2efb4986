/*
 * Voting right level per deliberation type; Description attributes hold short display labels.
 */
using System.ComponentModel;

namespace TormeRa.Dto.Assemblee
{
    public enum DirittoDiVoto
    {
        [Description("-")]
        Nessuno = 0,

        [Description("PAR")]
        Parziale = 1,

        [Description("SI")]
        Totale = 2
    }
}
