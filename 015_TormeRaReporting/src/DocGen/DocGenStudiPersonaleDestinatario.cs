/*
 * Builds a personal studio communication for each recipient already listed in the configuration
 * and shows the documents as one report list filed under the studio. Each merge uses a data source
 * built from the studio and that recipient's DestinatarioComunicazione, so the personalised fields
 * differ per recipient. Cancelling the title dialog, or a null or empty recipient list, ends the
 * call with nothing shown.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TormeRa.Forms.Input;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.BaseReports;

namespace TormeRa.Reporting.DocGen
{
    /// <summary>
    /// Comunicazione studio personale – destinatari dalla lista fornita in config.
    /// </summary>
    public class DocGenStudiPersonaleDestinatario : IGeneratoreDocumenti
    {
        private readonly ConfigComunicazioneStudioDestinatario _config;

        public bool GeneraDestinatariAggiuntivi { get; set; }

        public DocGenStudiPersonaleDestinatario(ConfigComunicazioneStudioDestinatario config)
        {
            _config = config;
            GeneraDestinatariAggiuntivi = true;
        }

        public void GeneraDocumenti(byte[] documentData, string titolo = "")
        {
            // A null, empty or whitespace titolo falls back to the studio personal default.
            var dialog = new DescrizioneInputDialog(
                "Titolo della stampa",
                string.IsNullOrWhiteSpace(titolo) ? "Comunicazione personale studio" : titolo,
                0, 0);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            if (_config.Destinatari == null || _config.Destinatari.Count == 0)
                return;

            var documenti = new List<RtfReportDestinatario>();
            foreach (var destinatario in _config.Destinatari)
            {
                var dataSource = new ComunicazionePersonaleStudio(_config.Studio,
                    destinatario.DestinatarioComunicazione);
                var documento = ModelliUtils.GeneraDocumento(documentData, dataSource);
                documenti.Add(new RtfReportDestinatario(destinatario, documento));
            }

            // The Studio bundle type and the studio's Id group the list. The title is whatever the
            // user left in the dialog.
            GenericReportManager.ShowReportList(
                GenericReportBundleType.Studio,
                _config.Studio.Id,
                documenti,
                dialog.GetInputValue(),
                _config.ProcessoStampaDialog);
        }
    }
}
