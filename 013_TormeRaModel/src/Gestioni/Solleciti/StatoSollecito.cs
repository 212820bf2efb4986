/*
 * Reminder states: generated, sent or cancelled, valued 0 to 2.
 */
namespace TormeRa.Model.Gestioni.Solleciti {
    public enum StatoSollecito {
        Generato,
        Inviato,
        Annullato
    }
}
