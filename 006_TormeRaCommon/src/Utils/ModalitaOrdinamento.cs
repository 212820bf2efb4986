/*
 * Sort modes with explicit values 0 to 3, each with a Description label. Explicit values keep each
 * member's number fixed if the list is reordered.
 */
using System.ComponentModel;

namespace TormeRa.Common.Utils
{
    public enum ModalitaOrdinamento
    {
        [Description("Denominazione Soggetto")]
        Soggetto = 0,
        [Description("Codice Intestatario")]
        CodiceIntestatario = 1,
        [Description("Codice Unità")]
        CodiceUnita = 2,
        [Description("Interno Unità")]
        InternoUnita = 3
    }
}
