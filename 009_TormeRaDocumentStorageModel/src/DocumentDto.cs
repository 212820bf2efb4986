/*
 * Plain carrier for the same document data as the persistent Document class, holding the binary
 * content directly as a byte array with no session or change tracking.
 */
namespace TormeRa.DocumentStorageModel
{
    public class DocumentDto {
        public System.Guid Id { get; set; }

        public System.Guid ExternalId { get; set; }

        public string Estensione { get; set; }

        public byte[] StreamData { get; set; }
        public int OldId { get; set; }

        public System.Nullable<System.DateTime> UploadDate { get; set; }
        public string UploadUser { get; set; }

        public DocumentDto() {
        }

    }
}
