/*
 * Input for FtpUploadTask: local file, remote path, progress-dialog label.
 */
namespace TormeRa.Tasks.Files
{
    public class FtpUploadTaskDefinition : ITaskItem
    {
        public string SourceFile { get; set; }
        public string FtpFile { get; set; }

        public string DescrizioneTask { get; set; }
    }
}
