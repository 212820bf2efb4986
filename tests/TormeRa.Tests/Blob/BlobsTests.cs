/*
 * Exercises the Blobs storage wrapper against a live blob store, with every test instance writing
 * into its own randomly named container. The first test uploads once from a local file and once
 * from a stream, checks that the blob exists, downloads both back by name and then deletes the
 * file blob. Each step is judged by the status string or flag it returns. The second test shows
 * what a missing blob yields from each download method.
 */
using System.IO;
using System.Text;
using TormeRa.Blob;

namespace TormeRa.Tests.Blob
{
    /// <summary>Blobs against azurite (tests/servers.sh, StorageConnectionString in App.config).</summary>
    public class BlobsTests
    {
        private readonly Blobs _blobs = new Blobs();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh container; the "N"
        /// format gives 32 hex digits with no dashes.
        /// </summary>
        private readonly string _container = "bl-" + Guid.NewGuid().ToString("N");

        [Fact]
        public void BL1_CaricaScaricaVerificaElencaCancella()
        {
            _blobs.BlobsElenco(_container);
            var locale = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(locale, "contenuto da file");
            var id = Guid.NewGuid().ToString();

            // The file upload is keyed by id alone, yet the download below finds it as id plus
            // ".pdf", so the stored name takes the local file's extension.
            Assert.Equal("Upload Completed!", _blobs.upload_ToBlob(locale, _container, id));
            using (var dati = new MemoryStream(Encoding.UTF8.GetBytes("contenuto da stream")))
                Assert.Equal("OK", _blobs.upload_ToBlob(dati, _container, "allegato", ".txt"));

            // names are stored upper-cased, lookups go through the same mapping
            Assert.True(_blobs.BlobFileExist(locale, _container, id.ToLower(), ".pdf"));
            var scaricato = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // Download reports through its return string rather than an exception: "OK" here and
            // "Not found" for a missing blob.
            Assert.Equal("OK", _blobs.Download(id + ".pdf", _container, scaricato));
            Assert.Equal("contenuto da file", File.ReadAllText(scaricato));
            using (var ms = new MemoryStream())
            {
                Assert.True(_blobs.DownloadStream("allegato.txt", _container, ms));
                Assert.Equal("contenuto da stream", Encoding.UTF8.GetString(ms.ToArray()));
            }

            // The delete returns whether something was removed: true the first time, then false
            // once the blob is gone, so repeating it is not an error.
            Assert.True(_blobs.BlobDeleteFileifExist(locale, _container, id, ".pdf"));
            Assert.False(_blobs.BlobFileExist(locale, _container, id, ".pdf"));
            Assert.False(_blobs.BlobDeleteFileifExist(locale, _container, id, ".pdf"));
        }

        [Fact]
        public void BlobMancante_NotFoundEFileVuoto()
        {
            var destinazione = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // Even when the blob is missing, the destination file is created empty, which the
            // length check relies on.
            Assert.Equal("Not found", _blobs.Download("non-esiste.pdf", _container, destinazione));
            Assert.Equal(0, new FileInfo(destinazione).Length);
            // DownloadStream signals a missing blob with false instead of a status string.
            using (var ms = new MemoryStream())
                Assert.False(_blobs.DownloadStream("non-esiste.pdf", _container, ms));
        }
    }
}
