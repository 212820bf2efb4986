/*
 * Takeover states: prepared, processed and confirmed, valued 0 to 2.
 */
namespace TormeRa.Model.Gestioni.Subentri {
    public enum StatoSubentro {
        Preparato,
        Elaborato,
        Confermato
    }
}
