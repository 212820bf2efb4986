/*
 * Direction of a movement: balance, incoming or outgoing, with implicit values 0 to 2.
 */
namespace TormeRa.Model.FattWeb
{
    public enum DirezioneMovimentoCbi
    {
        Saldo,
        Entrata,
        Uscita
    }
}
