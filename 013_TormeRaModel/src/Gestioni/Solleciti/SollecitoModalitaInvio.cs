/*
 * Delivery channels for a reminder; only ConsegnaManuale has a Description, labelled as hand
 * delivery.
 */
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Solleciti {
    public enum SollecitoModalitaInvio {
        Email,
        Pec,
        Prioritaria,
        Raccomandata,
        Avvocato,
        [Description("Consegna a mano")]
        ConsegnaManuale,
    }
}
