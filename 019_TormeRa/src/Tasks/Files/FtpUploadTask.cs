/*
 * Uploads one local file to the FTP server set in Host, FtpUsername and FtpPassword, which must be
 * assigned before Execute. It makes a single attempt with no retry. The FTP client's Progress
 * event is forwarded as Running reports, and the outcome is reported once as Completed or Error.
 * Execute never throws to its caller, because every exception becomes an Error report.
 */
using System;
using TormeRa.Core.Logging;
using TormeRa.Extensions;
using Limilabs.FTP.Client;
using Utils = TormeRa.Utils;

namespace TormeRa.Tasks.Files
{
    public class FtpUploadTask : BaseTask, ITaskWithProgress<FtpUploadTaskDefinition>
    {
        static ILog Log = LogProvider.GetCurrentClassLogger();

        CopyFileCallbackAction _copyAction;

        public FtpUploadTask(ITaskLogger logger = null)
            : base(logger)
        {
        }

        public string Host { get; set; }
        public string FtpUsername { get; set; }
        public string FtpPassword { get; set; }

        protected override void ResetProgress()
        {
            _copyAction = CopyFileCallbackAction.Continue;
            base.ResetProgress();
        }

        public void Cancel()
        {
            _copyAction = CopyFileCallbackAction.Cancel;
        }

        public void Execute(FtpUploadTaskDefinition currentTask)
        {
            ResetProgress();

            try
            {
                using (Ftp ftp = new Ftp())
                {
                    ftp.Connect(Host);
                    ftp.Login(FtpUsername, FtpPassword);
                    ftp.Progress += (object sender, ProgressEventArgs args) =>
                    {
                        DoProgress(args.Percentage, "copia in corso", TaskStatus.Running);
                    };
                    var response = ftp.Upload(currentTask.FtpFile, currentTask.SourceFile);

                    // Cancel is read only after Upload returns; a cancel and a negative server
                    // response are both reported as "copia interrotta".
                    if (_copyAction == CopyFileCallbackAction.Cancel || !response.IsPositive)
                    {
                        DoProgress(100, "copia interrotta", TaskStatus.Error);
                    }
                    else
                    {
                        DoProgress(100, "copia completata", TaskStatus.Completed);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("Execute", ex);
                DoProgress(100, "errore copia", TaskStatus.Error);
            }
        }
    }
}
