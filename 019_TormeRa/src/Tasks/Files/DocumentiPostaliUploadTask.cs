/*
 * Uploads a zip file to a fixed FTP host from the application settings and reports progress and
 * the outcome through DoProgress. Each attempt opens a new connection and uploads the zip as
 * <name>_NNN.ZH2S. If that works, it uploads an empty <name>_NNN.T with the same base name. A
 * failed .ZH2S upload is retried after three seconds, for at most three attempts. A failure in the
 * .T step ends the run at once. Cancel only sets a flag, which is read after each upload call
 * returns, so an upload already under way runs to its end first.
 */
using System;
using TormeRa.Core.Logging;
using TormeRa.Extensions;

using Limilabs.FTP.Client;
using System.Security.Authentication;

namespace TormeRa.Tasks.Files
{
    public class DocumentiPostaliUploadTask : BaseTask, ITaskWithProgress<DocumentiPostaliUploadTaskDefinition>
    {
        static ILog Log = LogProvider.GetCurrentClassLogger();
        // Host and credentials are appSettings (DocumentiPostaliFtpHost/User/Password), defaulting to the original values.
        static readonly string HOST = System.Configuration.ConfigurationManager.AppSettings["DocumentiPostaliFtpHost"] ?? "areaftp.documentipostali.it";
        static readonly string USERNAME = System.Configuration.ConfigurationManager.AppSettings["DocumentiPostaliFtpUser"] ?? "<ftp-username>";
        static readonly string PASSWORD = System.Configuration.ConfigurationManager.AppSettings["DocumentiPostaliFtpPassword"] ?? "<ftp-password>";

        /// <summary>
        /// Set to Continue by ResetProgress and to Cancel by Cancel(), which may run on another
        /// thread while Execute is looping.
        /// </summary>
        CopyFileCallbackAction _copyAction;

        public DocumentiPostaliUploadTask(ITaskLogger logger = null)
            : base(logger)
        {
        }

        protected override void ResetProgress()
        {
            _copyAction = CopyFileCallbackAction.Continue;
            base.ResetProgress();
        }

        public void Cancel()
        {
            _copyAction = CopyFileCallbackAction.Cancel;
        }

        public void Execute(DocumentiPostaliUploadTaskDefinition currentTask)
        {
            ResetProgress();

            try
            {
                int _retry = 1;
                bool _sent = false;
                bool _error = false;

                var zipFileName = System.IO.Path.GetFileNameWithoutExtension(currentTask.ZipFile);

                // The loop ends on cancel, on success, or on a hard error; a .ZH2S upload that
                // failed without any of these leaves both flags false and runs the loop again.
                while (!(_copyAction == CopyFileCallbackAction.Cancel || _sent || _error))
                {
                    using (var ftp = new Ftp())
                    {
                        OpenConnection(ftp);
                        ftp.Progress += (object sender, ProgressEventArgs args) =>
                        {
                            DoProgress(args.Percentage, "copia in corso", TaskStatus.Running);
                        };
                        // The suffix is the attempt number: "lotto.zip" gives "lotto_001" first,
                        // then "lotto_002"; the post-increment leaves _retry one above the attempt
                        // just made.
                        var fileName = string.Format("{0}_{1:000}", zipFileName, _retry++);
                        var remoteFile = fileName + ".ZH2S";
                        FtpResponse response = null;
                        try
                        {
                            response = ftp.Upload(remoteFile, currentTask.ZipFile);
                        }
                        catch(Exception ex)
                        {
                            Log.ErrorException("Upload ZH2S", ex);
                            response = null;
                        }

                        // A cancel is checked before the response, so even a successful upload
                        // counts as interrupted if Cancel came in during it.
                        if (_copyAction == CopyFileCallbackAction.Cancel)
                        {
                            DoProgress(100, "copia interrotta", TaskStatus.Error);
                            _error = true;
                        }
                        else if (response != null && response.IsPositive)
                        {
                            // The .T file is sent only after the .ZH2S upload succeeded, and
                            // always under the same base name.
                            var tempFile = Utils.FileUtils.GetTempFile(".T");
                            var remoteFileT = fileName + ".T";
                            if (Utils.FileUtils.CreaFileVuoto(tempFile))
                            {
                                try
                                {
                                    response = ftp.Upload(remoteFileT, tempFile);
                                }
                                catch(Exception ex)
                                {
                                    Log.ErrorException("Upload T", ex);
                                    response = null;
                                }

                                if (response != null && response.IsPositive)
                                {
                                    _sent = true;
                                }
                                else
                                {
                                    _error = true;
                                }
                            }
                            else
                            {
                                _error = true;
                            }
                        }

                        // _retry is 4 after the third attempt, so no fourth attempt is made.
                        if (_retry > 3)
                        {
                            _error = true;
                        }

                        if (!(_sent || _error))
                        {
                            // The pause happens inside the using block, before this attempt's
                            // connection is disposed.
                            System.Threading.Thread.Sleep(3000);
                        }
                    }
                }

                if (_sent)
                {
                    DoProgress(100, "invio completato", TaskStatus.Completed);
                }
                else
                {
                    DoProgress(100, "invio fallito", TaskStatus.Error);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorException("Execute", ex);
                DoProgress(100, "errore copia", TaskStatus.Error);
            }
        }

        /// <summary>
        /// Must run before any upload: it sets passive mode and the TLS protocol on the client,
        /// then connects and logs in with the configured credentials.
        /// </summary>
        void OpenConnection(Ftp conn)
        {
            conn.Mode = FtpMode.Passive;
            conn.SSLConfiguration.EnabledSslProtocols = SslProtocols.Tls;
            conn.Connect(HOST);
            conn.Login(USERNAME, PASSWORD);
        }
    }
}
