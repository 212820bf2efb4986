/*
 * Builds a generic studio communication for each recipient listed in the configuration and shows
 * the documents as one report list grouped by the studio's Id. The title dialog comes first.
 * Cancelling it, or a null or empty recipient list, returns without output. Each recipient gets a
 * separate merge of the template, but the data source is built from the studio alone, so all
 * documents share the same merged fields.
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
    /// Comunicazione studio generica – destinatari dalla lista fornita in config.
    /// </summary>
    public class DocGenStudioGenericaDestinatario : IGeneratoreDocumenti
    {
        private readonly ConfigComunicazioneStudioDestinatario _config;

        public bool GeneraDestinatariAggiuntivi { get; set; }

        public DocGenStudioGenericaDestinatario(ConfigComunicazioneStudioDestinatario config)
        {
            _config = config;
        }

        public void GeneraDocumenti(byte[] documentData, string titolo = "")
        {
            // A blank titolo defaults to the generic studio title.
            var dialog = new DescrizioneInputDialog(
                "Titolo della stampa",
                string.IsNullOrWhiteSpace(titolo) ? "Comunicazione generica studio" : titolo,
                0, 0);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            if (_config.Destinatari == null || _config.Destinatari.Count == 0)
                return;

            var documenti = new List<RtfReportDestinatario>();
            foreach (var destinatario in _config.Destinatari)
            {
                var dataSource  = new ComunicazioneGenericaStudio(_config.Studio);
                var documento   = ModelliUtils.GeneraDocumento(documentData, dataSource);
                documenti.Add(new RtfReportDestinatario(destinatario, documento));
            }

            // The title passed on is the dialog's text, not the titolo argument.
            GenericReportManager.ShowReportList(
                GenericReportBundleType.Studio,
                _config.Studio.Id,
                documenti,
                dialog.GetInputValue(),
                _config.ProcessoStampaDialog);
        }
    }
}
