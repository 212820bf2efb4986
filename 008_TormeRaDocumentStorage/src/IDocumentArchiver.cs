/*
 * Contract for components that store an archive document, either from its temporary file or from
 * raw bytes.
 */
using TormeRa.Model.Documenti;

namespace TormeRa.DocumentStorage
{
    public interface IDocumentArchiver
    {
        bool StoreDocument(IDocumentoArchivioTemporaneo documento);
        bool StoreDocument(IDocumentoArchivio documento, byte[] contenuto);
    }
}
