/*
 * Template state: normal (0) or draft (Bozza, 1).
 */
namespace TormeRa.Model.Modelli {
    public enum StatoModello {
        Normale,
        Bozza
    }
}
