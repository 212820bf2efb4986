/*
 * Reconciliation outcome from none to error, with explicit values 0 to 3.
 */
namespace TormeRa.Model.FattWeb
{
    public enum StatoRiconciliazione
    {
        Nessuno = 0,
        Ok = 1,
        Warning = 2,
        Errore = 3
    }
}
