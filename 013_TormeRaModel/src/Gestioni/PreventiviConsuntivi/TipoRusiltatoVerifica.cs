/*
 * Result of a check: Ok, or MillesimiDifferenti when the thousandths differ.
 */
namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    public enum TipoRusiltatoVerifica {
        Ok, MillesimiDifferenti
    }
}
