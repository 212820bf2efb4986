/*
 * Produces a generic condominium communication for a set of subjects, optionally adding the
 * recipients linked to each subject, and shows the documents as a report list. After the title
 * dialog, a null recipient list is filled from a subject picker and written back into the
 * configuration. Later calls on the same configuration therefore skip the picker. Cancelling
 * either dialog, or an empty selection, ends the call without output. Every document merges
 * against a data source built only from the condominium.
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
    /// Destinatari come soggetti, con opzione per inserire anche i destinatari associati ai soggetti scelti.
    /// </summary>
    public class DocGenGenericaSoggetto : IGeneratoreDocumenti
    {
        private readonly ConfigComunicazioneSoggetto _config;

        public bool GeneraDestinatariAggiuntivi { get; set; }

        public DocGenGenericaSoggetto(ConfigComunicazioneSoggetto config)
        {
            _config = config;
            // Linked recipients are included unless the caller sets this to false before calling
            // GeneraDocumenti.
            GeneraDestinatariAggiuntivi = true;
        }

        public void GeneraDocumenti(byte[] documentData, string titolo = "")
        {
            var dialog = new DescrizioneInputDialog(
                "Titolo della stampa",
                string.IsNullOrWhiteSpace(titolo) ? "Comunicazione generica" : titolo,
                0, 0);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            if (_config.Destinatari == null)
            {
                var pickerDialog = new SoggettiCondominioPickerDialog(_config.Condominio);
                if (pickerDialog.ShowDialog() == DialogResult.OK)
                    _config.Destinatari = pickerDialog.GetSoggettiSelezionati();
            }

            if (_config.Destinatari == null || _config.Destinatari.Count == 0)
                return;

            var destinatari = new List<RtfReportDestinatario>();
            foreach (var soggetto in _config.Destinatari)
            {
                var documento   = ModelliUtils.GeneraDocumento(documentData, new ComunicazioneGenericaCondominio(_config.Condominio));
                var destinatario = new RtfReportDestinatario(new SoggettoDestinatarioReport(soggetto), documento);
                destinatari.Add(destinatario);

                if (GeneraDestinatariAggiuntivi && soggetto.DestinatariAggiuntivi.Count > 0)
                {
                    foreach (var soggettoCollegato in soggetto.DestinatariAggiuntivi)
                    {
                        // The Id check runs against every entry queued so far, main subjects
                        // included, so a person linked from several subjects is listed once. For
                        // example, subjects A and B that both link C give the list A, C, B. Main
                        // subjects are added without this check.
                        if (!destinatari.Any(d => d.Destinatario.Id == soggettoCollegato.Destinazione.Id))
                        {
                            // The linked recipient reuses the document object merged for the
                            // subject that lists it; no new merge is done.
                            destinatario = new RtfReportDestinatario(
                                new SoggettoDestinatarioReport(soggettoCollegato.Destinazione), documento);
                            destinatari.Add(destinatario);
                        }
                    }
                }
            }

            GenericReportManager.ShowReportList(
                GenericReportBundleType.Condominio,
                _config.Condominio.Id,
                destinatari,
                dialog.GetInputValue(),
                _config.ProcessoStampaDialog);
        }
    }
}
