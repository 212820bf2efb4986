// Stand-in for WinSCP's Session (011 DrarotorFtpDownloader): an SFTP session over SSH.NET that trusts the
// server only when its host key matches SessionOptions.SshHostKeyFingerprint; FileExists and GetFiles
// (download of one remote file to a local file, or into a local folder under its own name).
using System;
using System.IO;
using System.Linq;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace WinSCP
{
    public sealed class Session : IDisposable
    {
        private SftpClient _sftp;

        public void Open(SessionOptions options)
        {
            if (_sftp != null) throw new InvalidOperationException("Session is already opened");
            // Only SFTP is accepted here, while WinSCP's Session also opens FTP, SCP, WebDAV and
            // S3 sessions.
            if (options.Protocol != Protocol.Sftp) throw new NotSupportedException("Protocol " + options.Protocol);
            if (string.IsNullOrWhiteSpace(options.SshHostKeyFingerprint))
                throw new ArgumentException("SessionOptions.SshHostKeyFingerprint is not set");

            var port = options.PortNumber == 0 ? 22 : options.PortNumber;
            var info = new ConnectionInfo(options.HostName, port, options.UserName,
                                          new PasswordAuthenticationMethod(options.UserName, options.Password ?? ""),
                                          new KeyboardInteractiveAuthenticationMethod(options.UserName))
            { Timeout = TimeSpan.FromSeconds(15) };
            foreach (var m in info.AuthenticationMethods.OfType<KeyboardInteractiveAuthenticationMethod>())
                m.AuthenticationPrompt += (s, e) => { foreach (var p in e.Prompts) p.Response = options.Password ?? ""; };

            string seen = null;
            var trusted = false;
            var client = new SftpClient(info);
            client.HostKeyReceived += (s, e) =>
            {
                seen = e.HostKeyName + " " + e.KeyLength + " " + e.FingerPrintSHA256;
                e.CanTrust = trusted = Matches(options.SshHostKeyFingerprint, e);
            };
            try
            {
                client.Connect();
            }
            catch (SshConnectionException) when (seen != null && !trusted)
            {
                client.Dispose();
                throw new SshConnectionException($"Host key does not match the configured key: the server sent {seen}, expected {options.SshHostKeyFingerprint}");
            }
            catch
            {
                client.Dispose();
                throw;
            }
            _sftp = client;
        }

        private static bool Matches(string expected, HostKeyEventArgs e) =>
            expected.Split(';').Select(x => x.Trim().Split(' ').Last()).Any(h => h.Contains(":")
                ? string.Equals(h, e.FingerPrintMD5, StringComparison.OrdinalIgnoreCase)
                : h.TrimEnd('=') == e.FingerPrintSHA256.TrimEnd('='));

        public bool FileExists(string path) => Sftp.Exists(path);

        /// <summary>Downloads remotePath to localPath; when localPath is a folder (or ends with a separator) the file keeps its remote name.</summary>
        public void GetFiles(string remotePath, string localPath)
        {
            // Copies exactly one named remote file and returns nothing, while WinSCP's GetFiles
            // also takes file masks and returns a TransferOperationResult.
            var target = localPath.EndsWith("\\") || localPath.EndsWith("/") || Directory.Exists(localPath)
                ? Path.Combine(localPath, Path.GetFileName(remotePath.TrimEnd('/')))
                : localPath;
            using (var file = File.Create(target))
                Sftp.DownloadFile(remotePath, file);
        }

        private SftpClient Sftp => _sftp ?? throw new InvalidOperationException("Session is not opened");

        public void Dispose()
        {
            if (_sftp == null) return;
            if (_sftp.IsConnected) _sftp.Disconnect();
            _sftp.Dispose();
            _sftp = null;
        }
    }
}
