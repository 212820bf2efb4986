/*
 * Implements IDocumentArchiver by forwarding both calls unchanged to the static
 * DocumentStorageManager, so its results and exceptions are those of the matching StoreDocument
 * overloads.
 */
using TormeRa.Model.Documenti;

namespace TormeRa.DocumentStorage
{
    public class NormalArchiver : IDocumentArchiver
    {
        public bool StoreDocument(IDocumentoArchivioTemporaneo documento)
        {
            return DocumentStorageManager.StoreDocument(documento);
        }

        public bool StoreDocument(IDocumentoArchivio documento, byte[] contenuto)
        {
            return DocumentStorageManager.StoreDocument(documento, contenuto);
        }
    }
}
