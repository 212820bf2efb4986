/*
 * Builds a personal condominium communication for each recipient already listed in the
 * configuration and shows the documents as one report list. Each merge uses a data source built
 * from the condominium and that recipient's DestinatarioComunicazione, so the merged fields can
 * differ per recipient. Cancelling the title dialog, or a null or empty recipient list, returns
 * with nothing shown. No picker is offered to fill an empty list.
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
    /// Comunicazione personale – destinatari dalla lista fornita in config.
    /// </summary>
    public class DocGenPersonaleDestinatario : IGeneratoreDocumenti
    {
        private readonly ConfigComunicazioneCondominioDestinatario _config;

        public bool GeneraDestinatariAggiuntivi { get; set; }

        public DocGenPersonaleDestinatario(ConfigComunicazioneCondominioDestinatario config)
        {
            _config = config;
            GeneraDestinatariAggiuntivi = true;
        }

        public void GeneraDocumenti(byte[] documentData, string titolo = "")
        {
            // A blank titolo falls back to the personal-communication default in the dialog.
            var dialog = new DescrizioneInputDialog(
                "Titolo della stampa",
                string.IsNullOrWhiteSpace(titolo) ? "Comunicazione personale" : titolo,
                0, 0);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            if (_config.Destinatari == null || _config.Destinatari.Count == 0)
                return;

            var documenti = new List<RtfReportDestinatario>();
            foreach (var destinatario in _config.Destinatari)
            {
                var dataSource = new ComunicazionePersonaleCondominio(_config.Condominio,
                    destinatario.DestinatarioComunicazione);
                var documento = ModelliUtils.GeneraDocumento(documentData, dataSource);
                documenti.Add(new RtfReportDestinatario(destinatario, documento));
            }

            // The title is the dialog's final text, and the list is grouped under the
            // condominium's Id.
            GenericReportManager.ShowReportList(
                GenericReportBundleType.Condominio,
                _config.Condominio.Id,
                documenti,
                dialog.GetInputValue(),
                _config.ProcessoStampaDialog);
        }
    }
}
