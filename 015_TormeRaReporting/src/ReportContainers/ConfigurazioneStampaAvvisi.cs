/*
 * Carries the ActionConfigurazioneReport given at construction and an InvioAvvisi flag, which
 * stays false until set.
 */
using System;

namespace TormeRa.Reporting.ReportContainers
{
    public class ConfigurazioneStampaAvvisi: IConfigurazioneReport
    {

        public ConfigurazioneStampaAvvisi(ActionConfigurazioneReport action)
        {
            Action = action;
        }

        public ActionConfigurazioneReport Action { get; set; }

        public bool InvioAvvisi { get; set; }
    }
}
