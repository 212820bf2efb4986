/*
 * Produces personal studio communications for the subjects in the configuration and, optionally,
 * for each subject's linked recipients, then shows them as one report list grouped by the studio's
 * Id. A cancelled title dialog, or a null or empty subject list, ends the call. No picker fills
 * the list here. Every subject and every linked recipient gets its own merge, against a data
 * source built from the studio and that person.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TormeRa.Forms.Input;
using TormeRa.Model.Anagrafiche;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.BaseReports;

namespace TormeRa.Reporting.DocGen
{
    /// <summary>
    /// Comunicazione studio personale – destinatari come soggetti selezionati.
    /// </summary>
    public class DocGenStudioPersonaleSoggetto : IGeneratoreDocumenti
    {
        private readonly ConfigComunicazioneStudioSoggetto _config;

        public bool GeneraDestinatariAggiuntivi { get; set; }

        public DocGenStudioPersonaleSoggetto(ConfigComunicazioneStudioSoggetto config)
        {
            _config = config;
            // On by default; clearing it limits the output to the listed subjects.
            GeneraDestinatariAggiuntivi = true;
        }

        public void GeneraDocumenti(byte[] documentData, string titolo = "")
        {
            var dialog = new DescrizioneInputDialog(
                "Titolo della stampa",
                string.IsNullOrWhiteSpace(titolo) ? "Comunicazione personale studio" : titolo,
                0, 0);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            if (_config.Destinatari == null || _config.Destinatari.Count == 0)
                return;

            var destinatari = new List<RtfReportDestinatario>();
            foreach (var soggetto in _config.Destinatari)
            {
                var destinatario = new RtfReportDestinatario(
                    new SoggettoDestinatarioReport(soggetto),
                    ModelliUtils.GeneraDocumento(documentData, new ComunicazionePersonaleStudio(_config.Studio, soggetto)));
                destinatari.Add(destinatario);

                if (GeneraDestinatariAggiuntivi && soggetto.DestinatariAggiuntivi.Count > 0)
                {
                    foreach (var soggettoCollegato in soggetto.DestinatariAggiuntivi)
                    {
                        // Linked recipients are deduplicated by Id against everything already
                        // queued, main subjects included. So subjects A and B that both link C
                        // give A, C, B. Main subjects are added without this check.
                        if (!destinatari.Any(d => d.Destinatario.Id == soggettoCollegato.Destinazione.Id))
                        {
                            // The linked recipient's document is merged with its own data instead
                            // of sharing the subject's document.
                            destinatario = new RtfReportDestinatario(
                                new SoggettoDestinatarioReport(soggettoCollegato.Destinazione),
                                ModelliUtils.GeneraDocumento(documentData, new ComunicazionePersonaleStudio(_config.Studio, soggettoCollegato.Destinazione)));
                            destinatari.Add(destinatario);
                        }
                    }
                }
            }

            GenericReportManager.ShowReportList(
                GenericReportBundleType.Studio,
                _config.Studio.Id,
                destinatari,
                dialog.GetInputValue(),
                _config.ProcessoStampaDialog);
        }
    }
}
