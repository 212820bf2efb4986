/*
 * Carries one Condominio, its IDestinatarioReport recipients and a ProcessoStampaDialog together
 * as the settings of a communication for that condominium.
 */
using System.Collections.Generic;
using TormeRa.Model.Condomini;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ProcessoStampa;

namespace TormeRa.Reporting.MODELLI
{
    public class ConfigComunicazioneCondominioDestinatario
    {
        public Condominio Condominio { get; set; }
        public List<IDestinatarioReport> Destinatari { get; set; }

        public ProcessoStampaDialog ProcessoStampaDialog { get; set; }
    }
}
