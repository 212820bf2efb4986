/*
 * Produces a generic studio communication for the subjects in the configuration, optionally adding
 * the recipients linked to each subject, and shows the documents as a report list grouped by
 * studio. No picker is shown here. A null or empty subject list, or a cancelled title dialog, ends
 * the call with nothing shown. Each subject's document merges against a data source built only
 * from the studio, and its linked recipients reuse that same document object.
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
    /// Comunicazione studio generica – destinatari come soggetti selezionati.
    /// </summary>
    public class DocGenStudioGenericaSoggetto : IGeneratoreDocumenti
    {
        private readonly ConfigComunicazioneStudioSoggetto _config;

        public bool GeneraDestinatariAggiuntivi { get; set; }

        public DocGenStudioGenericaSoggetto(ConfigComunicazioneStudioSoggetto config)
        {
            _config = config;
            // Linked recipients are added unless a caller clears this first.
            GeneraDestinatariAggiuntivi = true;
        }

        public void GeneraDocumenti(byte[] documentData, string titolo = "")
        {
            var dialog = new DescrizioneInputDialog(
                "Titolo della stampa",
                string.IsNullOrWhiteSpace(titolo) ? "Comunicazione generica studio" : titolo,
                0, 0);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            if (_config.Destinatari == null || _config.Destinatari.Count == 0)
                return;

            var destinatari = new List<RtfReportDestinatario>();
            foreach (var soggetto in _config.Destinatari)
            {
                // The data source is rebuilt for each subject, but it depends only on the studio.
                var dataSource    = new ComunicazioneGenericaStudio(_config.Studio);
                var documento     = ModelliUtils.GeneraDocumento(documentData, dataSource);
                var destinatario  = new RtfReportDestinatario(new SoggettoDestinatarioReport(soggetto), documento);
                destinatari.Add(destinatario);

                if (GeneraDestinatariAggiuntivi && soggetto.DestinatariAggiuntivi.Count > 0)
                {
                    foreach (var soggettoCollegato in soggetto.DestinatariAggiuntivi)
                    {
                        // The Id check against all entries queued so far keeps a person who is
                        // linked from several subjects to one entry. For example, A and B that
                        // both link C give A, C, B. Main subjects skip this check.
                        if (!destinatari.Any(d => d.Destinatario.Id == soggettoCollegato.Destinazione.Id))
                        {
                            destinatario = new RtfReportDestinatario(
                                new SoggettoDestinatarioReport(soggettoCollegato.Destinazione), documento);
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
