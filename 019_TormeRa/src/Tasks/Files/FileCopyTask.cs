/*
 * Copies a definition's SourceFile to its TempFile through the CopyFile extension, as a
 * restartable copy. The copy routine calls CopyProgress during the transfer and CopyComplete when
 * it ends. These turn the callbacks into DoProgress reports: Running with a percentage, then
 * Completed or Error. Cancel changes the value that CopyProgress hands back to the copy routine on
 * its next call.
 */
using System;
using System.IO;
using DevExpress.Xpo;

using TormeRa.Utils;
using TormeRa.Extensions;

namespace TormeRa.Tasks.Files
{
    public class FileCopyTask : BaseTask
    {
        /// <summary>
        /// Reset to Continue on each Execute and returned from every progress callback.
        /// </summary>
        CopyFileCallbackAction _copyAction;
        /// <summary>
        /// Kept here so CopyProgress can show the source name in its message.
        /// </summary>
        string fileName;

        /// <summary>
        /// Esecuzione di un copia file in processo ininterrotto
        /// notificando avanzamento dell'operazione
        /// </summary>
        public FileCopyTask(ITaskLogger logger = null)
            : base(logger)
        {
        }

        public string Source { get; set; }
        public string Destination { get; set; }

        protected override void ResetProgress()
        {
            _copyAction = CopyFileCallbackAction.Continue;
            base.ResetProgress();
        }

        public void Cancel()
        {
            _copyAction = CopyFileCallbackAction.Cancel;
        }

        void CopyComplete(bool success)
        {
            if (success)
            {
                TaskLog("..OK!");
                DoProgress(100, "copia completata", TaskStatus.Completed);
            }
            else
            {
                TaskLog("..ERROR!");
                DoProgress(100, "errore copia", TaskStatus.Error);
            }
        }

        CopyFileCallbackAction CopyProgress(FileInfo source, FileInfo destination, object state, long totalFileSize, long totalBytesTransferred)
        {
            // Decimal division avoids integer truncation: 512 of 2048 bytes gives 25; a
            // zero-length file reports 100 instead of dividing by zero.
            var percentage = totalFileSize == 0 ? 100 : (int)(Decimal.Divide(totalBytesTransferred, totalFileSize) * 100);
            TaskLog("..{0}..", percentage);
            DoProgress(percentage, "copia in corso: " + fileName, TaskStatus.Running);

            return _copyAction;
        }

        public void Execute(FileCopyTaskDefinition currentTask, ITaskLogger logger = null)
        {
            ResetProgress();

            TaskLogLine("copio file {0}", currentTask.SourceFile);
            // Runs on the temp path before the copy starts.
            FileUtils.PreparaPosizioneFile(currentTask.TempFile);

            fileName = Path.GetFileName(currentTask.SourceFile);
            new FileInfo(currentTask.SourceFile).CopyFile(new FileInfo(currentTask.TempFile), CopyFileOptions.Restartable | CopyFileOptions.AllowDecryptedDestination,
                                                            CopyProgress, CopyComplete);
        }
    }
}
