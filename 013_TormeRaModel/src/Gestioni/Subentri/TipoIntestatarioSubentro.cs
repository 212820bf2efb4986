/*
 * Role of a holder in a takeover: leaving, entering or newly entering.
 */
using TormeRa.Model.Gestioni.Intestatari;
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Subentri {
    public enum TipoIntestatarioSubentro {
        Uscita,
        Ingresso,
        [Description("Nuovo Ingresso")]
        NuovoIngresso,
    }
}
