/*
 * Wraps an inline image as an attachment DTO: a stream, its MIME type and a content ID, with the
 * content ID doubling as the attachment name.
 */
using CallApi.Dto.Interfaces;
using System.IO;
using TormeRa.Common.Utils;

namespace TormeRa.Mail {    
    public class LinkedImage: IAllegatoDTO {
        private Stream stream;
        private string mimeType;
        private string contentId;
        public LinkedImage(Stream stream, string mimeType, string contentId) {
            this.stream = stream;
            this.mimeType = mimeType;
            this.contentId = contentId;
        }

        public Stream Stream => stream;

        public string MimeType => mimeType;

        public string ContentId => contentId;

        /// <summary>
        /// Reads the stream through StreamUtils.ReadToEnd on every access rather than caching the
        /// bytes.
        /// </summary>
        public byte[] Contenuto => StreamUtils.ReadToEnd(Stream);

        public string Nome => contentId;
    }
}
