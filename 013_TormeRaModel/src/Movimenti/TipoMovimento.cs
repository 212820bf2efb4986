/*
 * Separates a balance record (Saldo, 0) from an ordinary movement (1).
 */
namespace TormeRa.Model.Movimenti {
    public enum TipoMovimento {
        Saldo,
        Movimento
    }
}
