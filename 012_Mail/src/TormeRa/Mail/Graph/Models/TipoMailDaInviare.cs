/*
 * Four-member enum whose implicit values run 0 through 3 in declaration order.
 */
namespace TormeRa.Mail.Graph.Models;

public enum TipoMailDaInviare
{
    /// <summary>
    /// Inserting or reordering members shifts every later implicit value.
    /// </summary>
    NuovoMessaggio,
    Rispondi,
    RispondiTutti,
    Inoltra
}
