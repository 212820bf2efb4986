/*
 * Validation outcome kinds, Errore 1 and Warning 2; zero names no member.
 */
namespace TormeRa.Common.Validation
{
    public enum ValidationTypeEnum
    {
        Errore = 1,
        Warning = 2
    }
}
