// Stand-in for Limilabs Mail.dll: TLS settings and certificate check event shared by the SMTP and FTP clients.
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace Limilabs.Client
{
    public class SSLConfiguration
    {
        public SslProtocols EnabledSslProtocols { get; set; } = SslProtocols.Tls12;
        public bool CheckCertificateRevocation { get; set; } = true;
        /// <summary>The host name the TLS connection was made to.</summary>
        public string TargetHost { get; set; }
    }

    public class ClientConfiguration
    {
        /// <summary>The host name the client connected to.</summary>
        public string CustomHost { get; set; }
    }

    public class ServerCertificateValidateEventArgs : EventArgs
    {
        public ServerCertificateValidateEventArgs(X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            Certificate = certificate;
            Chain = chain;
            SslPolicyErrors = sslPolicyErrors;
            IsValid = sslPolicyErrors == SslPolicyErrors.None;
        }

        public X509Certificate Certificate { get; }
        public X509Chain Chain { get; }
        public SslPolicyErrors SslPolicyErrors { get; }
        public bool IsValid { get; set; }
    }
}
