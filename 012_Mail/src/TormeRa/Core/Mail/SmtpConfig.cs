using TormeRa.Common.Enums;
using TormeRa.Model.CRM;

namespace TormeRa.Core.Mail
{
    /// <summary>
    /// One SMTP account (studio, interventi, PEC, relay or the user's own); the Username is also the sender address.
    /// </summary>
    public class SmtpConfig
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public SmtpSecurityModel Security { get; set; }
        public EmailAuthorizationType AuthorizationType { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string TenantId { get; set; }

        /// <summary>
        /// Same rules as StudioAmministratori.ConfigurazioneEmailValida: host, sender and password, or the
        /// four OAuth values for Microsoft.
        /// </summary>
        public bool ConfigurazioneEmailValida()
        {
            if (AuthorizationType == EmailAuthorizationType.OAuth_Microsoft)
                return !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(TenantId)
                       && !string.IsNullOrWhiteSpace(ClientSecret) && !string.IsNullOrWhiteSpace(ClientId);

            return !string.IsNullOrWhiteSpace(Host) && !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password);
        }
    }
}
