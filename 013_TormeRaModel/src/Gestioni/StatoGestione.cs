/*
 * Open or closed state, with Aperta as the default 0.
 */
namespace TormeRa.Model.Gestioni
{
    public enum StatoGestione
    {
        Aperta = 0,
        Chiusa = 1,
    }
}
