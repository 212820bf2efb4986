/*
 * Produces personal condominium communications for selected subjects and, optionally, for the
 * recipients linked to each of them, then shows all documents as one report list. After the title
 * dialog, a null recipient list is filled from a subject picker and stored back into the
 * configuration. Each subject and each linked recipient gets its own merge. Its data source is
 * built from the condominium and that person, so linked recipients receive their own personalised
 * text.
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
    /// Comunicazione personale – destinatari come soggetti, con opzione per includere destinatari associati.
    /// </summary>
    public class DocGenPersonaleSoggetto : IGeneratoreDocumenti
    {
        private readonly ConfigComunicazioneSoggetto _config;

        public bool GeneraDestinatariAggiuntivi { get; set; }

        public DocGenPersonaleSoggetto(ConfigComunicazioneSoggetto config)
        {
            _config = config;
            // On by default; set it to false to send only to the chosen subjects.
            GeneraDestinatariAggiuntivi = true;
        }

        public void GeneraDocumenti(byte[] documentData, string titolo = "")
        {
            var dialog = new DescrizioneInputDialog(
                "Titolo della stampa",
                string.IsNullOrWhiteSpace(titolo) ? "Comunicazione personale" : titolo,
                0, 0);

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            if (_config.Destinatari == null)
            {
                var pickerDialog = new SoggettiCondominioPickerDialog(_config.Condominio);
                if (pickerDialog.ShowDialog() == DialogResult.OK)
                    _config.Destinatari = pickerDialog.GetSoggettiSelezionati().ToList();
            }

            if (_config.Destinatari == null || _config.Destinatari.Count == 0)
                return;

            var documenti = new List<RtfReportDestinatario>();
            foreach (var soggetto in _config.Destinatari)
            {
                var destinatario = new RtfReportDestinatario(
                    new SoggettoDestinatarioReport(soggetto),
                    ModelliUtils.GeneraDocumento(documentData, new ComunicazionePersonaleCondominio(_config.Condominio, soggetto)));
                documenti.Add(destinatario);

                if (GeneraDestinatariAggiuntivi && soggetto.DestinatariAggiuntivi.Count > 0)
                {
                    foreach (var soggettoCollegato in soggetto.DestinatariAggiuntivi)
                    {
                        // Duplicates are found by Id against every document already queued, main
                        // subjects included. With subjects A and B that both link C, the list is
                        // A, C, B. Main subjects are added without this check.
                        if (!documenti.Any(d => d.Destinatario.Id == soggettoCollegato.Destinazione.Id))
                        {
                            destinatario = new RtfReportDestinatario(
                                new SoggettoDestinatarioReport(soggettoCollegato.Destinazione),
                                ModelliUtils.GeneraDocumento(documentData, new ComunicazionePersonaleCondominio(_config.Condominio, soggettoCollegato.Destinazione)));
                            documenti.Add(destinatario);
                        }
                    }
                }
            }

            GenericReportManager.ShowReportList(
                GenericReportBundleType.Condominio,
                _config.Condominio.Id,
                documenti,
                dialog.GetInputValue(),
                _config.ProcessoStampaDialog);
        }
    }
}
