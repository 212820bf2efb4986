/*
 * Keeps StatoRiconciliazione's values 0 to 3 and adds Sospesa at 4.
 */
namespace TormeRa.Model.FattWeb
{
    public enum StatoRiconciliazioneEsteso
    {
        Nessuno = 0,
        Ok = 1,
        Warning = 2,
        Errore = 3,
        Sospesa = 4
    }
}
