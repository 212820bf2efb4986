/*
 * Items that expose a read-only text named DescrizioneLookup.
 */
namespace TormeRa.Common.Interfaces
{
    public interface ILookupItem
    {
        string DescrizioneLookup { get; }
    }
}
