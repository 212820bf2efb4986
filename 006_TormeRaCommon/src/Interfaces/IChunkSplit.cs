/*
 * Items with a read-write identifier whose type is the generic key parameter.
 */
namespace TormeRa.Common.Interfaces
{
    public interface IChunkSplit<TKeyType>
    {
        TKeyType Id { get; set; }
    }
}
