/*
 * Advance or deferred billing, numbered from 1, so 0 matches no member.
 */
namespace TormeRa.Model.FattWeb
{
    public enum TipoModFatturazione
    {
        Anticipata = 1,
        Posticipata = 2
    }
}
