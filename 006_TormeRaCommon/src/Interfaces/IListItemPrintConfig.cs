/*
 * Print configuration list entries with a string Id and Descrizione, both settable.
 */
namespace TormeRa.Common.Interfaces
{
    public interface IListItemPrintConfig
    {
        string Id { get; set; }
        string Descrizione { get; set; }
    }
}
