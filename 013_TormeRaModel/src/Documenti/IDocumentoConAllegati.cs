/*
 * Exposes a document's attachments as a list of archive documents, through a getter only.
 */
using System.Collections.Generic;

namespace TormeRa.Model.Documenti
{
    public interface IDocumentoConAllegati
    {
        List<IDocumentoArchivio> AllegatiDocumento { get; }
    }
}
