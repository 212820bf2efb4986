/*
 * Kind of extra XML data attached to an invoice, with 0 meaning none.
 */
namespace TormeRa.Model.Fatture
{
    public enum FatturaXmlDataType
    {
        Nessuno = 0,
        SuddivisioneImporto = 1,
        Enel = 2
    }
}
