/*
 * Wraps Azure Blob Storage block-blob work: uploading from a local file or a stream, downloading
 * to a file or a memory stream, checking whether a blob exists and deleting it. Every public
 * method first calls GetContainer, which reads the connection string from app settings, builds a
 * new client and creates the container if it is missing. Blob names always pass through SafeUpper
 * before the reference is taken. Uploads set a content type from the extension through GetMimeType
 * and store the source name in the "Nome_Origine" metadata entry.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using TormeRa.Common.Extensions;


namespace TormeRa.Blob
{
    public class Blobs
    {
        /// <summary>
        /// Only makes sure the named container exists; nothing is listed or returned.
        /// </summary>
        public void BlobsElenco(String _container)
        {
            var container = this.GetContainer(_container);
            container.CreateIfNotExists();
        }
        public String upload_ToBlob(String fileToUpload, String azure_ContainerName, String FileNameSuBlob)
        {

            CloudBlobContainer container = GetContainer(azure_ContainerName);
            using (Stream stream = new FileStream(fileToUpload, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {

                String fileExtension = Path.GetExtension(fileToUpload);
                // The blob name is FileNameSuBlob plus the local file's extension, e.g. "report"
                // with "C:\in\a.pdf" gives "report.pdf"; GetFileName keeps only the last path
                // segment of that result.
                String fileName = Path.GetFileName(FileNameSuBlob + fileExtension);

                var blockBlob = container.GetBlockBlobReference(fileName.SafeUpper());
                blockBlob.Properties.ContentType = GetMimeType(fileExtension);
                // Keeps the local file's bare name, so the original name is still known after the
                // blob is renamed.
                blockBlob.Metadata["Nome_Origine"] = Path.GetFileName(fileToUpload);


                // Content type and metadata go out with this upload, so they must be set before
                // the call.
                blockBlob.UploadFromStream(stream);
            }

            return "Upload Completed!";
        }

        /// <summary>
        /// Returns "OK" on success and "Not found" when the error message contains "404", and
        /// rethrows any other error. File.Create runs before the download, so on a miss the created
        /// or overwritten file is still left at fileOut.
        /// </summary>
        public string Download(String filetoDownload, String containerName, String fileOut)
        {
            String retVal = "OK";
            CloudBlobContainer container = GetContainer(containerName);
            var blockBlob = container.GetBlockBlobReference(filetoDownload.SafeUpper());
            using (var fileStream = System.IO.File.Create(fileOut))
            {
                try
                {
                    fileStream.Position = 0;
                    blockBlob.DownloadToStream(fileStream);
                    fileStream.Close();
                }
                catch (Exception ex)
                {
                    // A missing blob is recognised only by text in the exception message, not by a
                    // status code.
                    if (ex?.Message?.Contains("404") == true)
                        return "Not found";
                    else
                        throw ex;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes the blob into the caller's stream from position 0. Returns true on success and
        /// false on a "404" message, and rethrows other errors.
        /// </summary>
        public bool DownloadStream(String filetoDownload, String containerName, MemoryStream stream)
        {
            CloudBlobContainer container = GetContainer(containerName);
            var blockBlob = container.GetBlockBlobReference(filetoDownload.SafeUpper());
            try
            {
                stream.Position = 0;
                blockBlob.DownloadToStream(stream);
            }
            catch (Exception ex)
            {
                if (ex?.Message?.Contains("404") == true)
                    return false;
                else
                    throw ex;
            }

            return true;
        }

        /// <summary>
        /// The blob name is fileName plus fileExtension. The stream is read from its current
        /// position, so a caller that has already written to it must rewind it first.
        /// </summary>
        public String upload_ToBlob(Stream file, String containerName, String fileName, string fileExtension)
        {

            CloudBlobContainer container = GetContainer(containerName);
          
            var blockBlob = container.GetBlockBlobReference((fileName + fileExtension).SafeUpper()); 
            blockBlob.Properties.ContentType = GetMimeType(fileExtension);
            blockBlob.Metadata["Nome_Origine"] = fileName;
            blockBlob.UploadFromStream(file);

            return "OK";
        }
        /// <summary>
        /// Only the Exists call reaches storage; the content type and metadata set here stay on the
        /// local reference. Unlike the other methods, this one strips invalid file-name characters
        /// before upper-casing.
        /// </summary>
        public bool BlobFileExist(String fileToUpload, String azure_ContainerName, String FileNameSuBlob, String FileExtension)
        {
            CloudBlobContainer container = GetContainer(azure_ContainerName);
            var fileName = Path.GetFileName((FileNameSuBlob + FileExtension).SafeRemoveFileNameInvalidChars());
            var blockBlob = container.GetBlockBlobReference(fileName.SafeUpper());
            blockBlob.Properties.ContentType = GetMimeType(FileExtension);
            blockBlob.Metadata["Nome_Origine"] = fileToUpload;

            return blockBlob.Exists();
        }

        /// <summary>
        /// Returns true when a blob was deleted and false when none existed. The name is built
        /// without stripping invalid characters.
        /// </summary>
        public bool BlobDeleteFileifExist(String fileToUpload, String azure_ContainerName, String FileNameSuBlob, String FileExtension)
        {

            CloudBlobContainer container = GetContainer(azure_ContainerName);

            var blockBlob = container.GetBlockBlobReference((FileNameSuBlob + FileExtension).SafeUpper());
            blockBlob.Properties.ContentType = GetMimeType(FileExtension);
            blockBlob.Metadata["Nome_Origine"] = fileToUpload;
            return blockBlob.DeleteIfExists();


        }

        /// <summary>
        /// Each call parses the connection string, creates a new client and sends a
        /// CreateIfNotExists request, so every public operation makes that extra call.
        /// </summary>
        private CloudBlobContainer GetContainer(String containerName)
        {
            // Retrieve storage account from connection string.
            CloudStorageAccount storageAccount = CloudStorageAccount.Parse(ConfigurationManager.AppSettings["StorageConnectionString"]);

            // Create the blob client.
            CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();

            // Retrieve reference to a previously created container.
            CloudBlobContainer container = blobClient.GetContainerReference(containerName);

            if (container.CreateIfNotExists())
            {
                // Runs only when the container was just created, and turns off anonymous public
                // access.
                container.SetPermissionsAsync(
                       new BlobContainerPermissions
                       {
                           PublicAccess = BlobContainerPublicAccessType.Off
                       });
            }

            return container;
        }

        string GetMimeType(string estensione)
        {
            // Dots are removed and the text is lower-cased, so ".PDF" becomes "pdf" and maps to
            // "application/pdf"; a null extension becomes an empty string.
            var estensione_light = estensione?.Replace(".", "").ToLower() ?? "";
            switch (estensione_light)
            {
                case "jpg":
                    return "image/jpg";
                case "png":
                    return "image/png";
                case "jpeg":
                    return "image/jpeg";
                case "pdf":
                    return "application/pdf";
                case "txt":
                    return "text/plain";
                case "doc":
                    return "application/msword";
                case "docx":
                    return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                case "xls":
                    return "application/vnd.ms-excel";
                case "xlsx":
                    return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                case "zip":
                    return "application/zip";
                case "rar":
                    return "application/vnd.rar";
                case "bmp":
                    return "image/bmp";
                case "webarchive":
                    return "application/x-webarchive";
                // Unknown or empty extensions give an empty content type.
                default:
                    return String.Empty;
            }
        }

    }
}
