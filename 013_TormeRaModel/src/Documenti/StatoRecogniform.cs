/*
 * Recognition states with spaced values, from NO_VALUE at 0 up to RECO_RIFIUTA at 200, each with a
 * display Description.
 */
using System.ComponentModel;

namespace TormeRa.Model.Documenti
{
    public enum StatoRecogniform
    {
        /// <summary>
        /// NO_VALUE is 0, so a field of this type left at its default shows as "-".
        /// </summary>
        [Description("-")]
        NO_VALUE = 0,
        [Description("IN ATTESA")]
        RECO_WAIT = 10,
        [Description("ERRORE")]
        RECO_ERR = 90,
        [Description("OK")]
        RECO_OK = 100,
        [Description("RIFIUTATA")]
        RECO_RIFIUTA = 200
    }
}
