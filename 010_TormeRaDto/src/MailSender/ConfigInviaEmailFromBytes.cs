/*
 * Email sending options whose replacement-recipient list and name suffix start empty rather than
 * null, plus a SollecitoAutomatico flag.
 */
using TormeRa.Common.Enums;
using TormeRa.Model.Condomini;
using System.Collections.Generic;

namespace TormeRa.Dto.MailSender
{
    public class ConfigInviaEmailFromBytes
    {
        public List<string> EmailDestinatariSostitutive { get; set; } = new List<string>();
        public string DestinatarioDenominazioneSuffix { get; set; } = "";
        public bool SollecitoAutomatico { get; set; }
    }
}
