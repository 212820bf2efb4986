/*
 * Direction of a CBI bank movement: balance, incoming or outgoing.
 */
namespace TormeRa.Model.Movimenti {
    public enum DirezioneMovimentoCbi {
        Saldo,
        Entrata,
        Uscita
    }
}
