/*
 * F24 expense check states; Nessuno is labelled "Spesa mancante" and Speciale "Sospesa".
 */
using System.ComponentModel;

namespace TormeRa.Model.Pagamenti.F24 {
    public enum StatoSpesaF24 {
        [Description("Spesa mancante")]
        Nessuno,
        Ok,
        Attenzione,
        Errore,
        [Description("Sospesa")]
        Speciale
    }
}
