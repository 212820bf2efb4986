/*
 * Operator kind: normal (0) or manager (1).
 */
namespace TormeRa.Model.Scadenzario {
    public enum TipoOperatore {
        Normale =0,
        Manager =1
    }
}
