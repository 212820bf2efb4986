// Stand-in for WinSCP's SessionOptions and Protocol as 011 DrarotorFtpDownloader sets them.
using System.Collections.Generic;

namespace WinSCP
{
    public enum Protocol
    {
        Sftp
    }

    public sealed class SessionOptions
    {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        /// <summary>0 means the protocol's default port (22).</summary>
        public int PortNumber { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>"type bits hash" as WinSCP shows it; the hash is base64 SHA-256 or colon-separated MD5; several may be joined with ';'.</summary>
        public string SshHostKeyFingerprint { get; set; }

        internal readonly Dictionary<string, string> RawSettings = new Dictionary<string, string>();

        /// <summary>Kept as given. No proxy is ever used here, which is what the caller's "ProxyPort" "0" asks for.</summary>
        public void AddRawSettings(string setting, string value) => RawSettings[setting] = value;
    }
}
