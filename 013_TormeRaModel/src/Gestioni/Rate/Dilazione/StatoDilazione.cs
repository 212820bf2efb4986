/*
 * State of a payment deferral: prepared (0) or confirmed (1).
 */
namespace TormeRa.Model.Gestioni.Rate.Dilazione {
    public enum StatoDilazione {
        Preparata,
        Confermata
    }
}
