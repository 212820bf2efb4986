/*
 * Items that expose a read-only text named DescrizioneConsolidamento.
 */
namespace TormeRa.Common.Interfaces
{
    public interface IConsolidableItem
    {
        string DescrizioneConsolidamento { get; }
    }    
}
