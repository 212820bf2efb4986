// Stand-in for Limilabs Mail.dll: the FTP client (connect, login, upload with progress), over FluentFTP.
using System.Security.Authentication;
using FluentFTP;
using Limilabs.Client;

namespace Limilabs.FTP.Client
{
    public enum FtpMode
    {
        Active,
        Passive
    }

    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int percentage) { Percentage = percentage; }
        public int Percentage { get; }
    }

    public class FtpResponse
    {
        public FtpResponse(int code, string message) { Code = code; Message = message; }
        public int Code { get; }
        public string Message { get; }
        public bool IsPositive => Code >= 100 && Code < 400;
        public override string ToString() => $"{Code} {Message}";
    }

    public class Ftp : IDisposable
    {
        private FtpClient _client;

        public FtpMode Mode { get; set; } = FtpMode.Passive;
        public SSLConfiguration SSLConfiguration { get; } = new SSLConfiguration();
        public event EventHandler<ProgressEventArgs> Progress;

        /// <summary>FluentFTP opens the control connection and logs in together, so the connection is made by Login.
        /// A host given as "name:port" (a setting pointing at a local server) names its port.</summary>
        public void Connect(string host, int port = 21)
        {
            _client?.Dispose();
            var i = host.LastIndexOf(':');
            if (i > 0 && int.TryParse(host.Substring(i + 1), out var p)) (host, port) = (host.Substring(0, i), p);
            _client = new FtpClient(host, port);
        }

        public void Login(string user, string password)
        {
            if (_client == null) throw new InvalidOperationException("Connect non eseguito");
            _client.Credentials = new System.Net.NetworkCredential(user, password);
            _client.Config.DataConnectionType = Mode == FtpMode.Passive ? FtpDataConnectionType.AutoPassive : FtpDataConnectionType.AutoActive;
            _client.Config.SslProtocols = SSLConfiguration.EnabledSslProtocols;
            _client.Connect();
        }

        /// <summary>Uploads a local file over the remote one; the response is the server's last reply.</summary>
        public FtpResponse Upload(string remotePath, string localPath)
        {
            var status = _client.UploadFile(localPath, remotePath, FtpRemoteExists.Overwrite, false, FtpVerify.None,
                p => Progress?.Invoke(this, new ProgressEventArgs((int)Math.Max(0, p.Progress))));
            var reply = _client.LastReply;
            return status == FtpStatus.Success && int.TryParse(reply.Code, out var code)
                ? new FtpResponse(code, reply.Message)
                : new FtpResponse(int.TryParse(reply.Code, out var c) && c >= 400 ? c : 550, reply.ErrorMessage ?? reply.Message);
        }

        public void Dispose()
        {
            if (_client?.IsConnected == true) _client.Disconnect();
            _client?.Dispose();
        }
    }
}
