/*
 * Archiving modes (manual, email or postal), with implicit values 0 to 2.
 */
namespace TormeRa.Model.Documenti
{
    public enum ModalitaArchiviazione
    {
        Manuale,
        Email,
        Postalizzazione
    }
}
