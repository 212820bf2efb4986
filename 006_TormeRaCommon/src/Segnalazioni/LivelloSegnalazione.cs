/*
 * Report levels with implicit values 0 to 2: Informazione, Warning, Errore.
 */
namespace TormeRa.Common.Segnalazioni
{
    public enum LivelloSegnalazione
    {
        Informazione,
        Warning,
        Errore
    }
}
