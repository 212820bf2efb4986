// Stand-in for Limilabs Mail.dll: the SMTP client (connect plain/SSL, STARTTLS, login, send), over MailKit.
using System.Net.Security;
using Limilabs.Mail;
using MailKit.Net.Smtp;
using MailKit.Security;

namespace Limilabs.Client.SMTP
{
    public enum SendMessageStatus
    {
        Success,
        PartialSuccess,
        Failure
    }

    public class SmtpError
    {
        public SmtpError(int code, string message) { Code = code; Message = message; }
        public int Code { get; }
        public string Message { get; }
        public override string ToString() => $"{Code} {Message}";
    }

    public interface ISendMessageResult
    {
        SendMessageStatus Status { get; }
        IList<SmtpError> GeneralErrors { get; }
    }

    internal sealed class SendMessageResult : ISendMessageResult
    {
        public SendMessageStatus Status { get; set; }
        public IList<SmtpError> GeneralErrors { get; } = new List<SmtpError>();
        public override string ToString() => GeneralErrors.Count == 0 ? Status.ToString() : $"{Status}: {string.Join("; ", GeneralErrors)}";
    }

    public class Smtp : IDisposable
    {
        private readonly SmtpClient _client = new SmtpClient();
        private string _host;
        private int _port;

        public Smtp()
        {
            _client.ServerCertificateValidationCallback = (sender, cert, chain, errors) =>
            {
                var args = new ServerCertificateValidateEventArgs(cert, chain, errors);
                ServerCertificateValidate?.Invoke(this, args);
                return args.IsValid;
            };
        }

        public event EventHandler<ServerCertificateValidateEventArgs> ServerCertificateValidate;
        public SSLConfiguration SSLConfiguration { get; } = new SSLConfiguration();
        public ClientConfiguration Configuration { get; } = new ClientConfiguration();
        public TimeSpan SendTimeout { get; set; } = TimeSpan.FromMinutes(2);
        public TimeSpan ReceiveTimeout { get; set; } = TimeSpan.FromMinutes(2);
        public bool Connected => _client.IsConnected;

        public void Connect(string host, int port) => Open(host, port, SecureSocketOptions.None);

        public void ConnectSSL(string host, int port) => Open(host, port, SecureSocketOptions.SslOnConnect);

        /// <summary>Upgrades the plain connection to TLS: MailKit does STARTTLS only while connecting, so it reconnects with it.</summary>
        public void StartTLS()
        {
            if (!Connected) throw new InvalidOperationException("Non connesso");
            _client.Disconnect(true);
            Open(_host, _port, SecureSocketOptions.StartTls);
        }

        private void Open(string host, int port, SecureSocketOptions options)
        {
            _host = host;
            _port = port;
            // The two timeouts become one MailKit timeout, set to the larger of them. Mail.dll
            // keeps the send timeout and the receive timeout apart.
            _client.Timeout = (int)Math.Max(SendTimeout.TotalMilliseconds, ReceiveTimeout.TotalMilliseconds);
            _client.SslProtocols = SSLConfiguration.EnabledSslProtocols;
            _client.CheckCertificateRevocation = SSLConfiguration.CheckCertificateRevocation;
            Configuration.CustomHost = host;
            if (options != SecureSocketOptions.None) SSLConfiguration.TargetHost = host;
            _client.Connect(host, port, options);
        }

        public void Login(string user, string password) => _client.Authenticate(user, password);

        /// <summary>Sends the message; a refusal by the server comes back as Failure with its code and text.</summary>
        public ISendMessageResult SendMessage(IMail mail)
        {
            var result = new SendMessageResult();
            try
            {
                _client.Send(((MimeMail)mail).Message);
                result.Status = SendMessageStatus.Success;
            }
            catch (SmtpCommandException ex)
            {
                result.Status = SendMessageStatus.Failure;
                result.GeneralErrors.Add(new SmtpError((int)ex.StatusCode, ex.Message));
            }
            return result;
        }

        public void Close()
        {
            if (_client.IsConnected) _client.Disconnect(true);
        }

        public void Dispose() => _client.Dispose();
    }
}
