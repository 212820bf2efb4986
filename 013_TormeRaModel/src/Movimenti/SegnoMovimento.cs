/*
 * Movement sign valued -1 and 1, so its number can act as a multiplier; 0 matches neither member.
 */
namespace TormeRa.Model.Movimenti {
    public enum SegnoMovimento {
        Uscita=-1,
        Entrata=1
    }
}
