using System.Linq;
using Newtonsoft.Json;
using TormeRa.ConfigModel;
using TormeRa.Core.Mail;

namespace TormeRa.Reporting.InvioEmail
{
    public static class UtenteSmtpExtensions
    {
        /// <summary>Name of the user setting that holds the user's own SMTP account (JSON of SmtpConfig).</summary>
        public const string ImpostazioneSmtp = "SmtpConfig";

        /// <summary>The user's own SMTP account, or null when the user has none.</summary>
        public static SmtpConfig GetSmtpConfig(this Utente utente)
        {
            var valore = utente.Impostazioni.FirstOrDefault(i => i.PropValue == ImpostazioneSmtp)?.Value;
            return string.IsNullOrWhiteSpace(valore) ? null : JsonConvert.DeserializeObject<SmtpConfig>(valore);
        }
    }
}
