/*
 * Runs one document through the whole storage cycle: store, read, second store through
 * NormalArchiver, copy to another container, id change, export, removal, and a failed id change.
 * Each step checks its boolean result and then reads the stored bytes back. The database name is
 * unique per run, so containers left by earlier runs cannot satisfy the checks.
 */
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.Xpo;
using TormeRa.ConfigModel;
using TormeRa.DocumentStorage;
using TormeRa.Model.Documenti;

namespace TormeRa.Tests.DocumentStorage
{
    /// <summary>DocumentStorageManager and NormalArchiver over Blobs against azurite (tests/servers.sh).</summary>
    public class DocumentStorageTests
    {
        [Fact]
        public void DS1_ArchiviaLeggiCopiaCambiaIdEsportaRimuovi()
        {
            // This UnitOfWork is never committed; the Installazione and Documento objects only
            // carry the fields the storage calls read.
            var uow = new UnitOfWork();
            // Eight hex characters of a GUID keep the database name, and so its container, unique
            // per run.
            var db = "studio_ds1_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            DocumentStorageManager.ConfigureDataLayer(new Installazione(uow) { NomeDatabase = db });
            Assert.True(DocumentStorageManager.IsDocumentStorageConnected);

            var contenuto = Encoding.UTF8.GetBytes("verbale assemblea");
            var doc = new Documento(uow) { NomeFile = "verbale", Estensione = ".pdf" };
            Assert.True(DocumentStorageManager.StoreDocument(doc, contenuto));
            Assert.True(DocumentStorageManager.DocumentExists(doc, "utente"));
            Assert.Equal(contenuto, DocumentStorageManager.GetDocument(doc, "utente").StreamData);

            // NormalArchiver stores the temporary file of a second document
            var temporaneo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(temporaneo, "file temporaneo");
            var doc2 = new Documento(uow) { NomeFile = "allegato", Estensione = ".pdf", NomeFileTemporaneo = temporaneo };
            Assert.True(new NormalArchiver().StoreDocument(doc2));
            // Reading by id with an empty user and an explicit extension returns the content
            // NormalArchiver took from the temporary file.
            Assert.Equal("file temporaneo", Encoding.UTF8.GetString(DocumentStorageManager.GetDocument(doc2.IdDoc, "", ".pdf").StreamData));

            // copy to another installation's container (name mapped '_' → '-')
            var altroDb = db + "_copia";
            Assert.True(DocumentStorageManager.CopyBlob(doc, altroDb));
            Assert.True(DocumentStorageManager.DocumentExistsBlob(doc.IdDoc + ".pdf", altroDb, true));

            var nuovoId = Guid.NewGuid();
            // After the id change the original bytes are readable under the new id.
            Assert.True(DocumentStorageManager.ChangeDocumentExternalId(doc, nuovoId));
            Assert.Equal(contenuto, DocumentStorageManager.GetDocument(nuovoId, "", ".pdf").StreamData);

            var esportato = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            Assert.True(DocumentStorageManager.ExportDocument(doc, esportato, "utente"));
            Assert.Equal(contenuto, File.ReadAllBytes(esportato));

            // After removal, every access fails in its own way: DocumentExists gives false,
            // GetDocument gives null and ExportDocument gives false.
            Assert.True(DocumentStorageManager.RemoveDocumentREAL(doc));
            Assert.False(DocumentStorageManager.DocumentExists(doc, "utente"));
            Assert.Null(DocumentStorageManager.GetDocument(doc, "utente"));
            Assert.False(DocumentStorageManager.ExportDocument(doc, esportato, "utente"));

            // a missing source is not copied as an empty document under the new id
            var altroId = Guid.NewGuid();
            Assert.False(DocumentStorageManager.ChangeDocumentExternalId(doc, altroId));
            Assert.Null(DocumentStorageManager.GetDocument(altroId, "", ".pdf"));
        }
    }
}
