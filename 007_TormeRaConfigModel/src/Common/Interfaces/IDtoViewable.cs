/*
 * Contract for objects that can build a DTO of type T, used by CastExtensions.ToDto.
 */
namespace TormeRa.ConfigModel.Common.Interfaces
{
    public interface IDtoViewable<T>
    {
        T GetDto();
    }
}
