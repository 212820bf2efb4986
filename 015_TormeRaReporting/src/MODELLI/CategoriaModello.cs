/*
 * Two categories by implicit numbering: Predefinito is 0 and Utente is 1.
 */
namespace TormeRa.Reporting.MODELLI
{
    public enum CategoriaModello
    {
        Predefinito,
        Utente,
    }
}
