/*
 * Marks a processing run as budget (Preventivo) or final accounts (Consuntivo).
 */
namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    public enum TipoElaborato {
        Preventivo,
        Consuntivo
    }
}
