/*
 * Builds a generic condominium communication for each recipient already listed in the
 * configuration and shows the documents as one report list. The user first confirms or edits the
 * print title. Cancelling that dialog, or a null or empty recipient list, ends the call with
 * nothing shown. Each recipient gets its own merge of the template bytes, but the data source is
 * built from the condominium alone, so the merged fields are the same for every recipient.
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
    /// Destinatari dalla lista fornita in config.
    /// </summary>
    public class DocGenGenericaDestinatario : IGeneratoreDocumenti
    {
        private readonly ConfigComunicazioneCondominioDestinatario _config;

        public bool GeneraDestinatariAggiuntivi { get; set; }

        public DocGenGenericaDestinatario(ConfigComunicazioneCondominioDestinatario config)
        {
            _config = config;
        }

        public void GeneraDocumenti(byte[] documentData, string titolo = "")
        {
            // A null, empty or whitespace titolo falls back to the generic default text that the
            // dialog shows.
            var dialog = new DescrizioneInputDialog(
                "Titolo della stampa",
                string.IsNullOrWhiteSpace(titolo) ? "Comunicazione generica" : titolo,
                0, 0);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            if (_config.Destinatari == null || _config.Destinatari.Count == 0)
                return;

            var docs = new List<RtfReportDestinatario>();
            foreach (var dest in _config.Destinatari)
            {
                var dataSource = new ComunicazioneGenericaCondominio(_config.Condominio);
                var documento  = ModelliUtils.GeneraDocumento(documentData, dataSource);
                docs.Add(new RtfReportDestinatario(dest, documento));
            }

            // The list is titled with the text left in the dialog, not with the titolo argument,
            // and grouped under the condominium's Id.
            GenericReportManager.ShowReportList(
                GenericReportBundleType.Condominio,
                _config.Condominio.Id,
                docs,
                dialog.GetInputValue(),
                _config.ProcessoStampaDialog);
        }
    }
}
