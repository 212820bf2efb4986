/*
 * Reminder rank: first, second, or any later one (Successivi).
 */
namespace TormeRa.Model.Gestioni.Solleciti {
    public enum TipoSollecito {
        Primo,
        Secondo,
        Successivi,
    }
}
