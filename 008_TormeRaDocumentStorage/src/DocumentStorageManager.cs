/*
 * Reads, writes, copies, checks and deletes document contents in blob storage through one shared,
 * lazily created Blobs instance. ConfigureDataLayer must run first: it stores the installation's
 * database name, which most methods turn into a container name by replacing underscores with
 * hyphens (for example "Archivio_Test" becomes "Archivio-Test"). The Web variants take the
 * container from a DatiDbStorageManager argument instead, so they do not rely on that shared
 * state. Blob names are built from the document's IdDoc, usually followed by the extension of its
 * file name. Reads fill an in-memory stream, which is then returned as a DocumentDto or uploaded
 * again.
 */
using System;
using System.IO;
using System.Linq;
using TormeRa.Blob;
using TormeRa.ConfigModel;
using TormeRa.Core.Logging;
using TormeRa.DocumentStorageModel;
using TormeRa.Model.Documenti;
using DevExpress.Xpo;

using DocumentDto = TormeRa.DocumentStorageModel.DocumentDto;
using DatiDbStorageManager = TormeRa.Model.Documenti.DocumentStorageManager.DatiDbStorageManager;

namespace TormeRa.DocumentStorage
{
    public static class DocumentStorageManager
    {
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Backing field for Blob; it stays null until the first storage call creates the instance.
        /// </summary>
        private static Blobs _blob;

        /// <summary>
        /// Set to true by ConfigureDataLayer, or false if reading the installation throws; among
        /// the shown methods only ChangeDocumentExternalId and RemoveDocuments check it.
        /// </summary>
        public static bool IsDocumentStorageConnected { get; private set; }

        /// <summary>
        /// Database name of the selected installation, used as the default container for every
        /// method without a Web suffix; it is null until ConfigureDataLayer succeeds, and those
        /// methods then throw on Replace.
        /// </summary>
        private static string NomeDatabase;

        /// <summary>
        /// Creates the Blobs client on first access and reuses it for all later calls.
        /// </summary>
        private static Blobs Blob => _blob ?? ( _blob = new Blobs() );
        
        #region Inizializzazione

        /// <summary>
        /// Must be called before the non-Web methods; a null installation throws inside the try, is
        /// logged, and leaves the manager marked as not connected.
        /// </summary>
        public static void ConfigureDataLayer(Installazione installazioneSelezionata)
        {
            try
            {
                NomeDatabase = installazioneSelezionata.NomeDatabase;

                IsDocumentStorageConnected = true;
            }
            catch (Exception ex)
            {
                Log.ErrorException(nameof(ConfigureDataLayer), ex);
                IsDocumentStorageConnected = false;
            }
        }

        #endregion

        #region Store

        /// <summary>
        /// Copia un file da una nomeDatabase all'altra
        /// </summary>
        /// <param name="nomefileConEstensione"></param>
        /// <param name="idDoc"></param>
        /// <param name="targetDb"></param>
        /// <returns></returns>
        public static bool CopyBlob(string nomefileConEstensione, string idDoc, string targetDb)
        {
            // Both names are normalized outside the try, so a missing configuration throws to the
            // caller instead of returning false.
            var sourceDb = NomeDatabase.Replace("_", "-");
            var targetDbNomeDatabase = targetDb.Replace("_", "-");

            try
            {
                using (var ms = new MemoryStream())
                {
                    // The source blob name is the id plus the extension taken from the file name,
                    // for example "report.pdf" gives idDoc + ".pdf".
                    var hasDownloaded = Blob.DownloadStream(idDoc + Path.GetExtension(nomefileConEstensione), sourceDb, ms);
                    // A missing source uploads nothing, yet the method still returns true; only an
                    // exception yields false.
                    if (hasDownloaded)
                    {
                        // The download leaves the stream positioned after the written data, so it
                        // is rewound before the upload reads it.
                        ms.Position = 0;
                        // The copy keeps the same id and extension and changes only the container.
                        Blob.upload_ToBlob(ms,
                            targetDbNomeDatabase,
                               idDoc,
                                Path.GetExtension(nomefileConEstensione));
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Copia un file da una nomeDatabase all'altra
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="targetDb"></param>
        /// <returns></returns>
        public static bool CopyBlob(IDocumentoArchivio doc, string targetDb)
        {
            // Same flow as the string overload, with the id and file name taken from the archive
            // document.
            var sourceDb = NomeDatabase.Replace("_", "-");
            var targetDbNomeDatabase = targetDb.Replace("_", "-");

            try
            {
                using (var ms = new MemoryStream())
                {
                    var hasDownloaded = Blob.DownloadStream(doc.IdDoc + Path.GetExtension(doc.NomeFileConEstensione), sourceDb, ms);
                    if (hasDownloaded)
                    {
                        ms.Position = 0;
                        Blob.upload_ToBlob(ms,
                            targetDbNomeDatabase,
                               doc.IdDoc.ToString(),
                                Path.GetExtension(doc.NomeFileConEstensione));
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Copies a blob by its full name; an empty extension is passed to the upload, so the name
        /// is reused unchanged.
        /// </summary>
        public static bool CopyBlob(string blobName, string targetDb)
        {
            var sourceDb = NomeDatabase.Replace("_", "-");
            var targetDbNomeDatabase = targetDb.Replace("_", "-");

            try
            {
                using (var ms = new MemoryStream())
                {
                    var hasDownloaded = Blob.DownloadStream(blobName, sourceDb, ms);
                    if (hasDownloaded)
                    {
                        ms.Position = 0;
                        Blob.upload_ToBlob(ms, targetDbNomeDatabase, blobName, "");
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Estrae il documento dallo storage
        /// </summary>
        /// <param name="dataLayer"></param>
        /// <param name="doc"></param>
        /// <param name="currentUser"></param>
        /// <returns></returns>
        public static DocumentDto GetDocument(IDataLayer dataLayer, IDocumentoArchivio doc, string currentUser)
        {

            // estraggo lo stream del file dal blob
            try
            {
                // Unlike GetDocument(Guid, ...), any download failure here is logged and turned
                // into a null result.
                var nomeDB = NomeDatabase.Replace("_", "-");
                using (var ms = new MemoryStream())
                {
                    var hasDownloaded = Blob.DownloadStream(doc.IdDoc + Path.GetExtension(doc.NomeFileConEstensione), nomeDB, ms);
                    // If the blob is not found, control falls through to the final return null.
                    if (hasDownloaded)

                        return new DocumentDto
                        {
                            StreamData = ms.ToArray(),
                            Estensione = Path.GetExtension(doc.NomeFileConEstensione),
                            Id = doc.IdDoc,
                        };
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException(nameof(GetDocument), ex);
            }

            return null;
        }

        /// <summary>
        /// Estrae il documento dallo storage
        /// </summary>
        /// <param name="dataLayer"></param>
        /// <param name="doc"></param>
        /// <param name="currentUser"></param>
        /// <returns></returns>
        public static DocumentDto GetDocumentWeb(IDataLayer dataLayer, IDocumentoArchivio doc, string currentUser, 
            DatiDbStorageManager datiDb)
        {

            // estraggo lo stream del file dal blob
            try
            {
                // The container comes from datiDb rather than the configured database name.
                var nomeDB = datiDb.ContainerName.Replace("_", "-");
                using (var ms = new MemoryStream())
                {
                    var hasDownloaded = Blob.DownloadStream(doc.IdDoc + Path.GetExtension(doc.NomeFileConEstensione), nomeDB, ms);
                    if (hasDownloaded)

                        return new DocumentDto
                        {
                            StreamData = ms.ToArray(),
                            Estensione = Path.GetExtension(doc.NomeFileConEstensione),
                            Id = doc.IdDoc,
                        };
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException(nameof(GetDocument), ex);
            }

            return null;
        }

        /// <summary>
        /// Blob name is idDoc + additionalName + extension, for example a Guid + "_thumb" + ".png";
        /// the extension must include its dot, and exceptions from the download are not caught.
        /// </summary>
        public static DocumentDto GetDocument(Guid idDoc, string additionalName = "", string extension = "")
        {
            var nomeDB = NomeDatabase.Replace("_", "-");
            DocumentDto res = null;
            using (var ms = new MemoryStream())
            {

                var hasDownloaded = Blob.DownloadStream(idDoc + additionalName + extension, nomeDB, ms);
                if (hasDownloaded)
                    res = new DocumentDto
                    {
                        StreamData = ms.ToArray(),
                        Estensione = extension,
                        Id = idDoc,
                    };
            }

            return res;
        }

        /// <summary>
        /// Same download as the data-layer overload, but without the catch, so exceptions reach the
        /// caller; a missing blob returns null.
        /// </summary>
        public static DocumentDto GetDocument(IDocumentoArchivio doc, string currentUser)
        {
            var nomeDB = NomeDatabase.Replace("_", "-");
            DocumentDto res = null;
            using (var ms = new MemoryStream())
            {

                var hasDownloaded = Blob.DownloadStream(doc.IdDoc + Path.GetExtension(doc.NomeFileConEstensione), nomeDB, ms);
                if (hasDownloaded)
                    res = new DocumentDto
                    {
                        StreamData = ms.ToArray(),
                        Estensione = Path.GetExtension(doc.NomeFileConEstensione),
                        Id = doc.IdDoc,
                    };
            }

            if (res != null)
                return res;

            return null;
        }

        /// <summary>
        /// Does the actual copy of the document in case the name is different
        /// Not the same as ChangeDocumentExternalId method because the oldName/document Guid would still persist if there was no copy at disk level
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        public static bool CopyDocument(IDocumentoArchivio doc, string newName)
        {
            // If the source is missing, nothing is uploaded under the new name and false is
            // returned.
            var nomeDB = NomeDatabase.Replace("_", "-");

            using (var ms = new MemoryStream())
            {
                // in memory copy
                var hasDownloaded = Blob.DownloadStream(doc.IdDoc + Path.GetExtension(doc.NomeFileConEstensione), nomeDB, ms);
                // If the source is missing, nothing is uploaded under the new name and false is
                // returned.
                if (!hasDownloaded)
                    return false;

                // write to Blob the memory-stream
                ms.Position = 0;
                // The new name is upper-cased before upload, and the original extension is kept.
                Blob.upload_ToBlob(ms, nomeDB, newName.ToUpper(), Path.GetExtension(doc.NomeFileConEstensione));
            }

            return true;
        }


        /// <summary>
        /// Salva il documento "string fileName"
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool StoreDocument(IDocumentoArchivio doc, string fileName)
        {
            // Uploads the file named by fileName under the document id; upload errors are not
            // caught, so true means the call did not throw.
            Log.InfoFormat("StoreDocument {0} {1}", doc.IdDoc, fileName);

            var nomeDB = NomeDatabase.Replace("_", "-");

            Blob.upload_ToBlob(fileName, nomeDB, doc.IdDoc.ToString());

            return true;
        }



        /// <summary>
        /// Salva il documento "byte[] streamData"
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="streamData"></param>
        /// <param name="estensione"></param>
        /// <returns></returns>
        public static bool StoreDocument(IDocumentoArchivio doc, byte[] streamData, string estensione, string additionalName = "")
        {
            // salvo il documento in memoria
            var nomeDB = NomeDatabase.Replace("_", "-");

            // The id and additionalName are joined, for example a Guid followed by "_v2", and the
            // extension is passed separately.
            using (var ms = new MemoryStream(streamData))
            {
                ms.Position = 0;

                Blob.upload_ToBlob(ms, nomeDB, String.Format("{0}{1}", doc.IdDoc, additionalName), estensione);
            }

            return true;

        }

        /// <summary>
        /// Same upload as the byte-array overload without an additional name.
        /// </summary>
        public static bool StoreDocument(IDataLayer dataLayer, IDocumentoArchivio doc, byte[] streamData, string estensione)
        {
            // salvo il documento in memoria
            var nomeDB = NomeDatabase.Replace("_", "-");

            using (var ms = new MemoryStream(streamData))
            {
                ms.Position = 0;

                Blob.upload_ToBlob(ms, nomeDB, doc.IdDoc.ToString(), estensione);
            }

            return true;
        }

        /// <summary>
        /// Writes to the container named in datiDb, so ConfigureDataLayer is not needed.
        /// </summary>
        public static bool StoreDocumentWeb(IDocumentoArchivio doc, byte[] streamData, string estensione,
            DatiDbStorageManager datiDb )
        {
            var nomeDB = datiDb.ContainerName.Replace("_", "-");

            using (var ms = new MemoryStream(streamData))
            {
                ms.Position = 0;

                Blob.upload_ToBlob(ms, nomeDB, doc.IdDoc.ToString(), estensione);
            }

            return true;
        }

        /// <summary>
        /// Derives the extension from the document's file name, for example ".docx" from
        /// "lettera.docx".
        /// </summary>
        public static bool StoreDocumentWeb(IDocumentoArchivio documento, byte[] contenuto, DatiDbStorageManager datiDb)
        {
            return StoreDocumentWeb(documento, contenuto, Path.GetExtension(documento.NomeFileConEstensione), datiDb);
        }

        /// <summary>
        /// Same upload as StoreDocument(doc, fileName) without the log line.
        /// </summary>
        public static bool StoreDocument(IDataLayer dataLayer, IDocumentoArchivio doc, string fileName)
        {

            var nomeDB = NomeDatabase.Replace("_", "-");
            Blob.upload_ToBlob(fileName, nomeDB, doc.IdDoc.ToString());

            return true;

        }

        /// <summary>
        /// Salva un documento archivio temporaneo
        /// </summary>
        /// <param name="documento"></param>
        /// <returns></returns>
        public static bool StoreDocument(IDocumentoArchivioTemporaneo documento)
        {
            // Uploads the document's temporary file through the file-name overload.
            return StoreDocument(documento, documento.NomeFileTemporaneo);
        }

        /// <summary>
        /// Data-layer form of the temporary-file store.
        /// </summary>
        public static bool StoreDocument(IDataLayer dataLayer, IDocumentoArchivioTemporaneo documento)
        {
            return StoreDocument(dataLayer, documento, documento.NomeFileTemporaneo);
        }

        /// <summary>
        /// Default path used by NormalArchiver: the extension comes from the stored file name and
        /// no additional name is added.
        /// </summary>
        public static bool StoreDocument(IDocumentoArchivio documento, byte[] contenuto)
        {
            return StoreDocument(documento, contenuto, Path.GetExtension(documento.NomeFileConEstensione), "");
        }

        #endregion Store

        #region Change

        /// <summary>
        /// Returns false when storage is not configured or either id is Guid.Empty; otherwise it
        /// returns CopyDocument's result, so the content is then also stored under the upper-cased
        /// new id.
        /// </summary>
        public static bool ChangeDocumentExternalId(IDocumentoArchivio doc, Guid newExternalId)
        {
            // non ha senso fare il cambio di id su container se non è stato implementato il documentstorage
            if (!IsDocumentStorageConnected)
                return false;

            if (doc.IdDoc == Guid.Empty || newExternalId == Guid.Empty)
                return false;

            try
            {
                // potrebbe non servire ma lasciamolo per compatibilità con lib
                return CopyDocument(doc, newExternalId.ToString());
            }
            catch (Exception ex)
            {
                // Exceptions from the copy are logged here, and the method returns false.
                Log.ErrorException(nameof(ChangeDocumentExternalId), ex);
                return false;
            }

        }

        #endregion Change

        #region Esiste

        /// <summary>
        /// Verifica l'esistenza del documento sul blob.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns>
        /// TRUE se il blob esiste.
        /// FALSE se il blob NON esiste
        /// </returns>
        private static bool DocumentExistsBlob(IDocumentoArchivio doc, string nomeDatabase, string additionalName = "")
        {
            var estensione = Path.GetExtension(doc.NomeFileConEstensione);
            // backward compatibility
            var nomeDB = nomeDatabase.Replace("_", "-");

            // Guid.ToString gives lower-case hex, so both an upper-cased name and the
            // original-case name are passed to the existence check.
            var esiste = Blob.BlobFileExist(doc.IdDoc.ToString().ToUpper() + additionalName, nomeDB, String.Format("{0}{1}", doc.IdDoc, additionalName), estensione);

            return esiste;
        }

        /// <summary>
        /// Verifica l'esistenza del documento sul blob.
        /// </summary>
        /// <returns>
        /// TRUE se il blob esiste.
        /// FALSE se il blob NON esiste
        /// </returns>
        public static bool DocumentExistsBlobV1(string inputFileName, string fileNameBlob)
        {
            // For "Scheda.pdf" this gives ".pdf" and "Scheda"; the second is passed upper-cased,
            // together with the caller's blob name.
            var estensione = Path.GetExtension(inputFileName);
            var nomeFileSenzaEstensione = Path.GetFileNameWithoutExtension(inputFileName);

            // backward compatibility
            var nomeDB = NomeDatabase.Replace("_", "-");

            var esiste = Blob.BlobFileExist(nomeFileSenzaEstensione.ToUpper(), nomeDB, fileNameBlob, estensione);

            return esiste;
        }

        /// <summary>
        /// With hasExtension false, the whole input is treated as the name and the extension is
        /// empty; with true, "x.pdf" is split into "x" and ".pdf".
        /// </summary>
        public static bool DocumentExistsBlob(string inputFileName, string nomeDatabase, bool hasExtension = false)
        {
            string estensione = "";
            string nomeFileSenzaEstensione;
            if (hasExtension)
            {
                estensione = Path.GetExtension(inputFileName);
                nomeFileSenzaEstensione = Path.GetFileNameWithoutExtension(inputFileName);
            }
            else
            {
                nomeFileSenzaEstensione = inputFileName;
            }

            // backward compatibility
            var nomeDB = nomeDatabase.Replace("_", "-");

            var esiste = Blob.BlobFileExist(nomeFileSenzaEstensione.ToUpper(), nomeDB, nomeFileSenzaEstensione, estensione);

            return esiste;
        }

        /// <summary>
        /// Controlla esistenza di documenti sullo storage per nomeDatabase settato globalmente!
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="currentUser"></param>
        /// <returns></returns>
        public static bool DocumentExists(IDocumentoArchivio doc, string currentUser, string additionalName = "")
        {
            // Uses the configured database as the container.
            return DocumentExistsBlob(doc, NomeDatabase, additionalName);
        }

        public static bool DocumentExists(string fileName, string additionalName = "")
        {
            // The suffix is added before the check and no extension is split off, so "abc" with
            // "_v2" is checked as "ABC_V2" and "abc_v2".
            return DocumentExistsBlob(fileName + additionalName, NomeDatabase);
        }

        /// <summary>
        /// Checks only the datiDb container, with no additional name.
        /// </summary>
        public static bool DocumentExistsWeb(IDocumentoArchivio doc, DatiDbStorageManager datiDb)
        {
            if(DocumentExistsBlob(doc, datiDb.ContainerName,""))
            {
                return true; // PRIORITARIO!
            }
            return false;
        }
        #endregion


        #region Export

        /// <summary>
        /// esporta il documento e lo mette in fileName
        /// utilizzato direttamente dal doceditor
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool ExportDocument(DocumentDto doc, string fileName)
        {
            try
            {
                // A null DTO returns false at once; a null StreamData throws inside the try, is
                // logged, and also returns false.
                if (doc == null)
                    return false;

                // scrivo su file
                using (var fsDest = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    fsDest.Write(doc.StreamData, 0, doc.StreamData.Length);
                    fsDest.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.ErrorException(nameof(ExportDocument), ex);
                return false;
            }
        }

        /// <summary>
        /// esporta il documento e lo mette in fileName
        /// utilizzato direttamente dal doceditor
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool ExportDocument(IDocumentoArchivio doc, string fileName, string currentUser)
        {
            var nomeDB = NomeDatabase.Replace("_", "-");
            // The extension is the text after the last dot, for example "pdf" from "a.b.pdf", so
            // the blob name is id + ".pdf".
            var esitoDownload = Blob.Download(String.Format(@"{0}.{1}", doc.IdDoc, doc.NomeFileConEstensione.ToString().Split('.').Last()), nomeDB, fileName);

            // Download reports success only with the exact string "OK".
            if (esitoDownload == "OK")
                return true;

            return false;
        }

        public static bool ExportDocumentProcessoStampaZip(IDocumentoArchivio doc, string fileName, string currentUser)
        {
            var nomeDB = NomeDatabase.Replace("_", "-");

            // Here the extension comes from the target fileName rather than the document, for
            // example "out.zip" makes the blob name id + ".zip".
            var esitoDownload = Blob.Download(doc.IdDoc + Path.GetExtension(fileName), nomeDB, fileName);


            if (esitoDownload == "OK")
                return true;

            return false;
        }
        #endregion

        #region Remove


        /// <summary>
        /// Cancella il documento dal blob, se esiste
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static bool RemoveDocumentBlob(IDocumentoArchivio doc)
        {
            // Only the last part after splitting on dots is kept and gets a leading dot, so
            // "file.pdf" becomes ".pdf".
            var partiName = doc.NomeFileConEstensione.ToString().Split('.');
            var nomeDB = NomeDatabase.Replace("_", "-");
            var esito = Blob.BlobDeleteFileifExist(doc.IdDoc.ToString().ToUpper(), nomeDB, doc.IdDoc.ToString(), "." + partiName.Last());

            // se il file non c'è va bene lo stesso!
            return esito;
        }

        /// <summary>
        /// extDoc is expected without its dot; "pdf" becomes ".pdf".
        /// </summary>
        private static bool RemoveDocumentBlob(string idDoc, string extDoc)
        {
            var nomeDB = NomeDatabase.Replace("_", "-");
            var esito = Blob.BlobDeleteFileifExist(idDoc.ToUpper(), nomeDB, idDoc, "." + extDoc);

            // se il file non c'è va bene lo stesso!
            return esito;
        }

        /// <summary>
        /// The container name is normalized here, because it comes from the caller and not from
        /// NomeDatabase.
        /// </summary>
        private static bool RemoveDocumentBlobWeb(string idDoc, string extDoc, string container)
        {
            var esito = Blob.BlobDeleteFileifExist(idDoc.ToUpper(), container.Replace("_","-"), idDoc, "." + extDoc);

            // se il file non c'è va bene lo stesso!
            return esito;
        }

        /// <summary>
        /// Cancella fisicamente il documento dal blob
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static bool RemoveDocumentREAL(IDocumentoArchivio doc)
        {
            // Returns whatever the blob delete reports.
            var esito = RemoveDocumentBlob(doc);

            return esito;

        }

        public static bool RemoveDocumentREAL(Guid idDoc, string extension)
        {
            var esito = RemoveDocumentBlob(idDoc.ToString(), extension);

            return true;

        }

        public static bool RemoveDocumentREALWeb(Guid idDoc, string extension, IDataLayer dataLayer, DatiDbStorageManager datiDb)
        {
            // Deletes from the container in datiDb instead of the configured database.
            var esito = RemoveDocumentBlobWeb(idDoc.ToString(), extension, datiDb.ContainerName);

            return esito;

        }

        /// <summary>
        /// Returns false if ConfigureDataLayer has not marked the storage as connected, otherwise
        /// true.
        /// </summary>
        public static bool RemoveDocuments()
        {
            // rimozione documento veicolo dal BLOB!

            // non ha senso
            if (!IsDocumentStorageConnected)
                return false;

            return true;
        }


        #endregion
    }

    /// <summary>
    /// Holds a result flag, the content bytes and an extension.
    /// </summary>
    public class DocumentTransferObject
    {
        public bool OperationResult { get; set; }
        public byte[] StreamData { get; set; }
        public string Estensione { get; set; }
    }
}
