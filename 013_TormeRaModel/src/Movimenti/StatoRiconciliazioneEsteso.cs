/*
 * Same members and numbers as StatoRiconciliazione, with Sospesa added as 4.
 */
namespace TormeRa.Model.Movimenti {
    public enum StatoRiconciliazioneEsteso {
        Nessuno,
        Ok,
        Warning,
        Errore,
        Sospesa,
    }
}
