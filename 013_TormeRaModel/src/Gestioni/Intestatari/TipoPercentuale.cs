/*
 * Kinds of percentage share, explicitly backed by int, with values 0 to 4.
 */
namespace TormeRa.Model.Gestioni.Intestatari
{
    public enum TipoPercentuale : int
    {
        Conduzione = 0,
        Proprieta = 1,
        Usufrutto = 2,
        NudaProprieta = 3,
        Ruolo = 4
    }
}
