/*
 * Two operation kinds with fixed values; Annullamento is 0, so it is the default.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU
{
    public enum TipoOperazione
    {
        Annullamento    = 0,
        Sostituzione    = 1
    }
}
