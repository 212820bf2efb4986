/*
 * Downloads one remote file over SFTP with WinSCP and returns its bytes, or null when the file is
 * absent or any step fails. Connection values come from appSettings keys prefixed with DrarotorFtp
 * and fall back to built-in defaults. Host, user name and password are read once, when the class
 * is first used, while port and host key are read again on every call. Each call opens its own
 * session and closes it on exit.
 */
using System;
using System.IO;
using TormeRa.Core.Logging;
using WinSCP;

namespace TormeRa.ImportExport.Import.Fatture.Drarotor
{
    public static class DrarotorFtpDownloader
    {
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        // appSettings DrarotorFtpHost/Port/HostKey/Username/Password, the original values as defaults.
        private static string Setting(string key, string predefinito) => System.Configuration.ConfigurationManager.AppSettings["DrarotorFtp" + key] ?? predefinito;
        /// <summary>
        /// Static initializers run once per process, so changes to these three settings take effect
        /// only after a restart.
        /// </summary>
        private static string _ftpHost = Setting("Host", "areaftp.supplier.example");
        private static string _ftpUsername = Setting("Username", "<ftp-username>");
        private static string _ftpPassword = Setting("Password", "<ftp-password>");

        public static byte[] GetDocument(string fileName)
        {
            try
            {
                var sessionOptions = new SessionOptions
                {
                    Protocol = Protocol.Sftp,
                    HostName = _ftpHost,
                    PortNumber = int.Parse(Setting("Port", "2222")),
                    UserName = _ftpUsername,
                    Password = _ftpPassword,
                    SshHostKeyFingerprint = Setting("HostKey", "ssh-rsa 1024 6H5A8S/27IUXJyG4yVoy6ZUdX7uiS+Fnf/vdgqdSc/I=")
                };
                sessionOptions.AddRawSettings("ProxyPort", "0");

                using (var session = new Session())
                {
                    session.Open(sessionOptions);

                    // se il file esiste lo scarico
                    if (session.FileExists(fileName))
                    {
                        // The download goes through a temporary local file, and the finally block
                        // removes it whether reading succeeds or throws.
                        var tempFile = Path.GetTempFileName();
                        try
                        {
                            session.GetFiles(fileName, tempFile);
                            return File.ReadAllBytes(tempFile);
                        }
                        finally
                        {
                            File.Delete(tempFile);
                        }
                    }

                    Log.InfoFormat("il file {0} non esiste sul server FTP", fileName);
                    return null;
                }
            }
            catch (Exception exc)
            {
                Log.ErrorException("GetDocument", exc);
                return null;
            }
        }

        public static void DeleteRemoteDocument(string fileName)
        {
        }
    }
}
