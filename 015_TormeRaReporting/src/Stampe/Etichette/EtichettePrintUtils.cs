/*
 * Drives the printing of distinte and address labels from a selection of soggetti or of
 * intestatari. Each public entry returns at once on a null or empty list, asks for options through
 * a ConfiguraStampaDialog over a print config or through Msg confirmations, then builds the rows.
 * For distinte, ModelliUtils picks a model for the condominio's studio and, when one is returned,
 * merges it with a DistintaSoggetti or DistintaIntestatari and shows it. Every label path ends in
 * the private StampaEtichetteIndirizzo, which expands Etichetta objects into EtichettaDS records
 * for the IndirizzoBusta report.
 */
using TormeRa.Common.Enums;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Reporting.ModelloDataSources.DistintaAnagrafica;
using TormeRa.Reporting.MODELLI;
using TormeRa.StaticVar;
using TormeRa.Utils;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.Stampe.Etichette
{
    public static class EtichettePrintUtils
    {
        #region Methods

        public static void Distinta(List<IntestatarioUnitaImmobiliare> intestatari)
        {
            if (intestatari == null || intestatari.Count == 0)
                return;

            var cfg = new DistintaModelloPrintConfig();
            var dlg = new ConfiguraStampaDialog<DistintaModelloPrintConfig>(cfg);
            // The config instance given to the dialog is read after OK, so the choices come from
            // it; any other result prints nothing.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The condominio of the first intestatario serves the whole distinta and the
                // choice of its model.
                var condominio = intestatari.First().Gestione.Condominio;
                if (cfg.Raggruppamento == ModalitaGenerica.Soggetto)
                {
                    // Grouping by Soggetto leaves one entry per soggetto, even when that soggetto
                    // holds several units.
                    var soggettiList = intestatari.GroupBy(i => i.Soggetto).OrderBy(iG => iG.Key.Denominazione).Select(iG => iG.Key).ToList();
                    if (cfg.IncludiDestinatariAggiuntivi)
                    {
                        List<Soggetto> tmp = new List<Soggetto>();
                        foreach (Soggetto s in soggettiList)
                        {
                            tmp.Add(s);
                            foreach (SoggettoCollegato c in s.DestinatariAggiuntivi)
                            {
                                // A recipient already in tmp is not added again. For example, A
                                // and C that both name B give A, B, C.
                                if (tmp.Contains(c.Destinazione) == false)
                                    tmp.Add(c.Destinazione);
                            }
                        }
                        soggettiList = tmp;
                    }

                    // The final list, recipients included, is sorted again by Denominazione, so a
                    // recipient does not stay next to the soggetto that named it.
                    var distinta = new DistintaSoggetti(condominio, soggettiList.OrderBy(x => x.Denominazione).ToList());
                    var modelloDoc = ModelliUtils.SelezionaModello(condominio.Studio, DefinizioneModello.DistintaAnagrafica.SOGGETTI, false);
                    // When no model is returned, nothing is generated or shown.
                    if (modelloDoc != null)
                    {
                        var doc = ModelliUtils.GeneraDocumento(modelloDoc, distinta);
                        GenericReportManager.ShowMergableDocument(null, doc, false);
                    }
                }
                else
                {
                    // Here the whole intestatari list is passed on, and the recipient flag and the
                    // ordering are left to DistintaIntestatari.
                    var distinta = new DistintaIntestatari(condominio, intestatari, cfg.IncludiDestinatariAggiuntivi, cfg.Ordinamento);
                    var modelloDoc = ModelliUtils.SelezionaModello(condominio.Studio, DefinizioneModello.DistintaAnagrafica.INTESTATARI, false);
                    if (modelloDoc != null)
                    {
                        var doc = ModelliUtils.GeneraDocumento(modelloDoc, distinta);
                        GenericReportManager.ShowMergableDocument(null, doc, false);
                    }
                }
            }
        }

        public static void Distinta(Condominio condominio, List<Soggetto> soggetti)
        {
            if (soggetti == null || soggetti.Count == 0)
                return;

            // The && skips Msg.Confirm unless some soggetto has additional recipients, so the
            // question is asked only then.
            bool includi = soggetti.Any(x => x.DestinatariAggiuntivi.Count > 0) && Msg.Confirm("Includere i destinatari aggiuntivi dei soggetti selezionati nella distinta ?");
            List<Soggetto> soggettiList = new List<Soggetto>();
            foreach (Soggetto s in soggetti)
            {
                soggettiList.Add(s);
                if (includi)
                {
                    foreach (SoggettoCollegato c in s.DestinatariAggiuntivi)
                    {
                        // A recipient is appended right after its soggetto unless it is already
                        // present; the sort below then places it by Denominazione.
                        if (soggettiList.Contains(c.Destinazione) == false)
                            soggettiList.Add(c.Destinazione);
                    }
                }
            }

            var distinta = new DistintaSoggetti(condominio, soggettiList.OrderBy(x => x.Denominazione).ToList());
            var modelloDoc = ModelliUtils.SelezionaModello(condominio.Studio, DefinizioneModello.DistintaAnagrafica.SOGGETTI, false);
            if (modelloDoc != null)
            {
                var doc = ModelliUtils.GeneraDocumento(modelloDoc, distinta);
                GenericReportManager.ShowMergableDocument(null, doc, false);
            }
        }

        public static void StampaEtichetteIndirizzo(List<IIndirizzoEtichetta> list)
        {
            if (list == null || list.Count == 0)
                return;

            var cfg = new IndirizzoBustaPrintConfig();
            var dlg = new ConfiguraStampaDialog<IndirizzoBustaPrintConfig>(cfg);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Wrapping each item in an Etichetta lets this overload and the intestatari one
                // share the private printing path.
                StampaEtichetteIndirizzo(list.Select(x => new Etichetta(x)).ToList(), cfg);
            }
        }

        /// <summary>
        /// Builds the report rows: first SaltaEtichette empty records, then NumeroEtichette copies
        /// of each label in list order. For example, SaltaEtichette 2, NumeroEtichette 3 and two
        /// labels give 2 + 3 + 3 = 8 records, with the copies of one label next to each other. A
        /// NumeroEtichette of zero or less adds no labels.
        /// </summary>
        private static void StampaEtichetteIndirizzo(List<Etichetta> list, IndirizzoBustaPrintConfig cfg)
        {
            System.Collections.Generic.List<EtichettaDS> ds = new List<EtichettaDS>();
            if (cfg.SaltaEtichette > 0)
            {
                for (int i = 0; i < cfg.SaltaEtichette; i++)
                {
                    ds.Add(new EtichettaDS());
                }
            }
            foreach (var item in list)
            {
                for (int i = 0; i < cfg.NumeroEtichette; i++)
                {
                    ds.Add(new EtichettaDS()
                    {
                        Soggetto = item,
                        NoteRiga1 = cfg.NoteRiga1,
                        NoteRiga2 = cfg.NoteRiga2
                    });
                }
            }

            GenericReportManager.ShowReport(new IndirizzoBusta(ds));
        }

        public static void StampaEtichetteIndirizzo(List<IntestatarioUnitaImmobiliare> list)
        {
            if (list == null || list.Any() == false)
                return;

            Condominio condominio = null;
            var firstItem = list.FirstOrDefault();
            if (firstItem != null)
                condominio = firstItem.Gestione.Condominio;
            // The first item's condominio fills the first note line with its Denominazione, or
            // with an empty string when there is none.
            var cfg = new IndirizzoBustaIntestatariPrintConfig
            {
                Ordinamento = ModalitaGenerica.Soggetto,
                Raggruppamento = ModalitaGenerica.Soggetto,
                NoteRiga1 = condominio?.Denominazione ?? ""
            };

            // The recipient question comes before the dialog, and only when the soggetto of some
            // intestatario has additional recipients.
            var includi = list.Any(x => x.Soggetto.DestinatariAggiuntivi.Count > 0) && Msg.Confirm("Includere i destinatari aggiuntivi dei soggetti selezionati alla stampa delle etichette ?");
            var dlg = new ConfiguraStampaDialog<IndirizzoBustaIntestatariPrintConfig>(cfg);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                List<Soggetto> soggetti = null;
                // Sorting comes first because GroupBy below keeps groups in order of first
                // appearance, so grouped soggetti keep this order. Any value other than Soggetto
                // sorts by CodiceUnitaInGestione.
                switch (cfg.Ordinamento)
                {
                    case ModalitaGenerica.Soggetto:
                        list = list.OrderBy(x => x.Soggetto.Denominazione).ToList();
                        break;

                    case ModalitaGenerica.Unita:
                    default:
                        list = list.OrderBy(x => x.CodiceUnitaInGestione).ToList();
                        break;
                }
                switch (cfg.Raggruppamento)
                {
                    case ModalitaGenerica.Soggetto:
                        soggetti = list.GroupBy(x => x.Soggetto).Select(x => x.Key).ToList();
                        break;

                    // Without grouping, each intestatario row gives its own label, so a soggetto
                    // with three units gets three labels.
                    case ModalitaGenerica.Unita:
                    default:
                        soggetti = list.Select(x => x.Soggetto).ToList();
                        break;
                }
                List<Etichetta> etichette = new List<Etichetta>();
                foreach (var item in soggetti)
                {
                    etichette.Add(new Etichetta(item));
                    if (includi == true)
                    {
                        // Each recipient follows its soggetto directly and is not checked for
                        // duplicates here, unlike in the distinte.
                        foreach (var dest in item.DestinatariAggiuntivi)
                        {
                            etichette.Add(new Etichetta(dest.Destinazione));
                        }
                    }
                }
                // Yes picks three columns and No picks two. The choice is stored in the static
                // ClassStaticVar.ColonneEtichette before printing and stays set afterwards.
                if (Msg.Confirm("SI = stampa a 3 colonne -- NO = stampa a 2 colonne") == true)
                {
                    ClassStaticVar.ColonneEtichette = 3;
                }
                else
                {
                    ClassStaticVar.ColonneEtichette = 2;
                }
                // cfg is passed as an IndirizzoBustaPrintConfig, so the skip count, copies and
                // note lines all come from the same dialog.
                StampaEtichetteIndirizzo(etichette, cfg);
            }
        }

        #endregion Methods
    }
}
