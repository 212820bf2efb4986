/*
 * Input for DocumentiPostaliUploadTask: local zip path and progress-dialog label.
 */
namespace TormeRa.Tasks.Files
{
    public class DocumentiPostaliUploadTaskDefinition : ITaskItem
    {
        public string ZipFile { get; set; }

        public string DescrizioneTask { get; set; }
    }
}
