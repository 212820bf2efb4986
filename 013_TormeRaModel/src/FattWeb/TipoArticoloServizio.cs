/*
 * Separates articles from services; values start at 1, so the default 0 matches no member.
 */
namespace TormeRa.Model.FattWeb
{
    public enum TipoArticoloServizio
    {
        Articolo = 1,
        Servizio = 2
    }
}
