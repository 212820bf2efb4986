/*
 * Carries the ActionConfigurazioneReport given at construction, plus the AggiornaStatoInvioMail
 * and EnableSolleciti flags, which stay false until set.
 */
using System;

namespace TormeRa.Reporting.ReportContainers
{
    public class ConfigurazioneReportSollecito : IConfigurazioneReport
    {

        public ConfigurazioneReportSollecito(ActionConfigurazioneReport action)
        {
            Action = action;
        }

        public ActionConfigurazioneReport Action { get; set; }

        public bool AggiornaStatoInvioMail { get; set; }

        public bool EnableSolleciti { get;  set; }
    }
}
