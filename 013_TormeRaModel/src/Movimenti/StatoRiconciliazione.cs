/*
 * Reconciliation outcome: none, ok, warning or error, valued 0 to 3.
 */
namespace TormeRa.Model.Movimenti {
    public enum StatoRiconciliazione {
        Nessuno,
        Ok,
        Warning,
        Errore
    }
}
