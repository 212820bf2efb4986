/*
 * Attachment DTO that holds either raw bytes or a file path, plus a file name.
 */
using CallApi.Dto.Interfaces;
using System.IO;

namespace TormeRa.Mail {
    public class SuiteEmailAttachment : IAllegatoDTO {
        public SuiteEmailAttachment (string fileName) {
            this.FileName = fileName;
        }

        public SuiteEmailAttachment(byte[] content, string fileName) :this(fileName) {
            this.Content = content;
        }

        public SuiteEmailAttachment(string contentFromPath, string fileName) : this(fileName) {
            this.ContentFromPath = contentFromPath;
        }

        public byte[] Content {
            get; set;
        }

        public string ContentFromPath {
            get; set;
        }

        public string FileName {
            get; set;
        }

        /// <summary>
        /// Non-empty Content wins. If Content is null or zero-length, the file at ContentFromPath
        /// is read on every access, which throws if that path is null or missing.
        /// </summary>
        public byte[] Contenuto => this.Content == null || this.Content.Length == 0 ? File.ReadAllBytes(this.ContentFromPath) : this.Content;

        public string Nome => FileName;
    }
}
