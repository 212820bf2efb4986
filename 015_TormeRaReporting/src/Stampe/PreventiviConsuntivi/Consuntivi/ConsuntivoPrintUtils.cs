/*
 * Builds and shows the print-outs of a Consuntivo. Most public entry points fill a print config
 * with a default title, let the user edit it in ConfiguraStampaDialog, build a single report from
 * it and show it with GenericReportManager.ShowMergableReport, using the Gestione as merge
 * subject. StampaCumulativa instead copies one combined ConsuntivoPrintConfig into per-section
 * configs, renders each enabled section with CreateDocument in the order of its Ord value, and
 * chains the pages into one report through the Merge overloads. CreaReportRiparto splits wide
 * allocation sheets into column slices and interleaves their pages. StampaRipartizioni and
 * StampaRipartizioniConguaglio fill a chosen template once per recipient and show the documents as
 * a list.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Forms.Input;
using TormeRa.Model;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.MergeHandlers;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi;
using TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.PrintConfig;
using TormeRa.Reporting.ProcessoStampa;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources;
using TormeRa.Utils;
using TormeRa.CoreUI.Logging;
using DevExpress.Xpo;
using NGS.Templater;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TormeRa.Core.Logging;
using System.Windows.Forms;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    /// <summary>
    /// Stateless helper: all members are static, and the only shared field is the logger, so calls
    /// can happen in any order.
    /// </summary>
    public class ConsuntivoPrintUtils
    {
        /// <summary>
        /// Class-level logger, written to only by CreaReportRiparto around the data source build.
        /// </summary>
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Prints the balance sheet alone. The dialog edits cfg in place, so the values read after
        /// OK, such as StampaFormatoTabella, are the user's choices.
        /// </summary>
        public static void StampaStatoPatrimoniale(Consuntivo consuntivo)
        {
            var cfg = new PatrimonialePrintConfig
            {
                Titolo = "Stato Patrimoniale",
            };
            var dialog = new ConfiguraStampaDialog<PatrimonialePrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;

            SuiteReport report;
            // StampaFormatoTabella picks between two report classes for the same data: false gives
            // Patrimoniale, true gives PatrimonialeTable.
            if (cfg.StampaFormatoTabella == false)
            {
                report = new Patrimoniale(consuntivo, cfg);
            }
            else
            {
                report = new PatrimonialeTable(consuntivo, cfg);
            }

            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(consuntivo.Gestione), report);
        }

        /// <summary>
        /// The Tabella argument is not shown in the dialog. It goes straight to the
        /// RiepilogoConsuntivo constructor, and no IsValidStampaTabellare check is made here.
        /// </summary>
        public static void StampaRiepilogoConsuntivo(Consuntivo consuntivo, bool Tabella = false)
        {
            var cfg = new RiepilogoConsuntivoPrintConfig
            {
                Titolo = "Riepilogo Consuntivo",

            };
            var dialog = new ConfiguraStampaDialog<RiepilogoConsuntivoPrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;
            bool tabella = Tabella;
            RiepilogoConsuntivo report = new RiepilogoConsuntivo(consuntivo, cfg, tabella);

            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(consuntivo.Gestione), report);
        }
        /// <summary>
        /// Summary per table. When tabella is true, the eligibility check runs only after the user
        /// confirms the dialog, so a refused print shows its error after configuration.
        /// </summary>
        public static void StampaRiepilogoConsuntivoTABELLA(Consuntivo consuntivo, bool tabella = false)
        {
            var cfg = new RiepilogoConsuntivoTabellaPrintConfig
            {
                Titolo = "Riepilogo Consuntivo per Tabella",

            };
            var dialog = new ConfiguraStampaDialog<RiepilogoConsuntivoTabellaPrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;
            if (tabella)
            {
                // IsValidStampaTabellare decides whether a per-table layout is allowed. On false
                // the user gets an error and nothing is printed.
                if (!consuntivo.IsValidStampaTabellare())
                {
                    Msg.Error("In caso di elaborazione di bilanci con criteri di riparto nucleo familiare o prointestatario\nnon è possibile effettuare stampa per tabella.");
                    return;
                }
            }
            RiepilogoConsuntivoTABELLA report = new RiepilogoConsuntivoTABELLA(consuntivo, cfg, tabella);

            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(consuntivo.Gestione), report);
        }
        /// <summary>
        /// Same flow as StampaRiepilogoConsuntivoTABELLA but for the detail report. Both title
        /// branches give a per-table title, differing only in capitalisation.
        /// </summary>
        public static void StampaDettaglioConsuntivoTABELLA(Consuntivo consuntivo, bool tabella = false)
        {
            var cfg = new DettaglioConsuntivoPrintConfig
            {
                Titolo = "Consuntivo per Tabella",

            };
            // The title is changed before the dialog opens, so the user sees it and can still edit
            // it.
            if (tabella)
            {
                cfg.Titolo = "Consuntivo Per Tabella";
            }
            var dialog = new ConfiguraStampaDialog<DettaglioConsuntivoPrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;
            if (tabella)
            {
                if (!consuntivo.IsValidStampaTabellare())
                {
                    Msg.Error("In caso di elaborazione di bilanci con criteri di riparto nucleo familiare o prointestatario\nnon è possibile effettuare stampa per tabella.");
                    return;
                }
            }
            DettaglioConsuntivoTABELLA report = new DettaglioConsuntivoTABELLA(consuntivo, cfg, tabella);

            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(consuntivo.Gestione), report);
        }
        /// <summary>
        /// Detail report without an eligibility check. Tabella only changes the default title and
        /// is passed through to DettaglioConsuntivo.
        /// </summary>
        public static void StampaDettaglioConsuntivo(Consuntivo consuntivo, bool Tabella = false)
        {
            var cfg = new DettaglioConsuntivoPrintConfig
            {
                Titolo = "Consuntivo",

            };
            if (Tabella)
            {
                cfg.Titolo = "Consuntivo Per Tabella";
            }
            var dialog = new ConfiguraStampaDialog<DettaglioConsuntivoPrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;

            DettaglioConsuntivo report = new DettaglioConsuntivo(consuntivo, cfg, Tabella);

            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(consuntivo.Gestione), report);
        }
        /// <summary>
        /// Grid variant of the detail report. Its flow matches StampaDettaglioConsuntivo, with a
        /// DettaglioConsuntivoGrigliaPrintConfig.
        /// </summary>
        public static void StampaDettaglioConsuntivoGriglia(Consuntivo consuntivo, bool Tabella = false)
        {
            var cfg = new DettaglioConsuntivoGrigliaPrintConfig
            {
                Titolo = "Consuntivo",

            };
            if (Tabella)
            {
                cfg.Titolo = "Consuntivo Per Tabella";
            }
            var dialog = new ConfiguraStampaDialog<DettaglioConsuntivoGrigliaPrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;

            DettaglioConsuntivoGriglia report = new DettaglioConsuntivoGriglia(consuntivo, cfg, Tabella);

            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(consuntivo.Gestione), report);
        }
        /// <summary>
        /// Prints the balance-transfer summary with a plain GenericPrintConfig, so the dialog
        /// offers only the generic header options.
        /// </summary>
        public static void StampaRiepilogoTrasferimentoSaldi(Consuntivo consuntivo)
        {
            var cfg = new GenericPrintConfig
            {
                Titolo = "Accorpamento saldi",
            };
            var dialog = new ConfiguraStampaDialog<GenericPrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;

            var report = new RiepilogoTrasferimentoSaldi(consuntivo, cfg);
            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(consuntivo.Gestione), report);
        }

        /// <summary>
        /// Prints the allocation sheet. The page count is precomputed from the column count,
        /// recomputed when the user changes paper size or orientation, and then passed to
        /// CreaReportRiparto, which splits the columns across that many horizontal slices.
        /// </summary>
        public static void StampaProspettoRiparto(Consuntivo consuntivo)
        {
            // The column count is taken once, before the dialog, and captured by the handler
            // below. Later edits to ColonneAggiuntive are added to it on each recalculation.
            int numeroColonne = ReportRipartizioneDS.CalcolaNumerocolonne(consuntivo);
            // Default is A4 portrait with 10 columns per slice plus a 4-column allowance. For
            // example, 25 columns gives (25 + 4) / 10 + 1 = 3 slices.
            var cfg = new RipartizionePrintConfig()
            {
                Titolo = "Prospetto di riparto del consuntivo",
                AdattaNumeroPagine = ((numeroColonne + 4) / 10) + 1,
                FormatoCarta = FormatoCarta.A4,
                OrientamentoPagina = OrientamentoPagina.Verticale,
                StampaTotaleVersamenti = true
            };

            // Runs whenever the dialog reports a layout change. The divisor is the number of
            // columns a slice fits: A3 landscape 30, A3 portrait 15, A4 landscape 15, A4 portrait
            // 10. Any other paper size leaves AdattaNumeroPagine as it was.
            cfg.LayoutStampaChanged += (s, a) =>
            {
                if (a.FormatoCarta == FormatoCarta.A3)
                {
                    if (a.OritamentoPagina == OrientamentoPagina.Orizzontale)
                    {
                        // Integer division plus one always yields at least one slice. For example,
                        // 25 columns plus 2 extra on A3 landscape gives 27 / 30 + 1 = 1.
                        cfg.AdattaNumeroPagine = (numeroColonne + cfg.ColonneAggiuntive) / 30 + 1;
                    }
                    else
                    {
                        cfg.AdattaNumeroPagine = (numeroColonne + cfg.ColonneAggiuntive) / 15 + 1;
                    }
                }
                if (a.FormatoCarta == FormatoCarta.A4)
                {
                    if (a.OritamentoPagina == OrientamentoPagina.Orizzontale)
                    {
                        cfg.AdattaNumeroPagine = (numeroColonne + cfg.ColonneAggiuntive) / 15 + 1;
                    }
                    else
                    {
                        // For example, 25 columns plus 2 extra on A4 portrait gives 27 / 10 + 1 =
                        // 3 slices.
                        cfg.AdattaNumeroPagine = (numeroColonne + cfg.ColonneAggiuntive) / 10 + 1;
                    }
                }
            };

            var dialog = new ConfiguraStampaDialog<RipartizionePrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;

            // Stays null unless the user asks for a filter. Cancelling the picker aborts the whole
            // print, not just the filter.
            List<Corpo> filtroCorpi = null;
            if (cfg.FiltroCorpi)
            {
                var dialogCorpi = new LookupItemMultiPcikerDialog<Corpo>("Selezione corpi", consuntivo.Gestione.Condominio.Corpi, true);
                if (dialogCorpi.ShowDialog() != DialogResult.OK) return;
                filtroCorpi = dialogCorpi.GetElementiSelezionati();
            }
            Ripartizione report = CreaReportRiparto(consuntivo, cfg, filtroCorpi);
            // CreaReportRiparto returns null only when its slice loop makes no pass.
            if (report == null) return;
            report.DisplayName = "Riparto Consuntivo";

            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(consuntivo.Gestione), report);
        }

        /// <summary>
        /// Builds the allocation report as AdattaNumeroPagine column slices over a single data
        /// source. Each slice is rendered separately, and its pages are woven into the first
        /// slice's pages so each row page is followed by its column continuations.
        /// AdattaNumeroPagine must be at least 1, because zero makes the integer division throw.
        /// The result is null when the loop does not run.
        /// </summary>
        private static Ripartizione CreaReportRiparto(Consuntivo consuntivo, RipartizionePrintConfig cfg, List<Corpo> filtroCorpi)
        {
            Log.InfoFormat("Creazione datasource per report");
            // The data source is built once and shared by every slice, so rows and columns are the
            // same in each slice. Only the column window differs.
            ReportRipartizioneDS dataSource = new ReportRipartizioneDS(consuntivo, cfg.AccorpaPosizioni, cfg.StampaPosizioniZero, cfg.ModalitaStampaSaldo, cfg.StampaColonneZero, cfg.TipoColonna, cfg.AccorpamentoPerRuolo, filtroCorpi);
            Log.InfoFormat("Creazione datasource per report completata");
            // The total counts regular columns, balance columns and the extra columns requested in
            // the config.
            int numeroColone = dataSource.Colonne.Count + dataSource.ColonneSaldo.Count + cfg.ColonneAggiuntive;
            // Integer division: slices before the last get floor(total / pages) columns, and the
            // last also takes the remainder.
            int colonnePerPagina = numeroColone / cfg.AdattaNumeroPagine;
            bool isA3 = cfg.FormatoCarta == FormatoCarta.A3;
            bool isOrizzontale = cfg.OrientamentoPagina == OrientamentoPagina.Orizzontale;
            Ripartizione reportCompleto = null;

            for (int i = 0; i < cfg.AdattaNumeroPagine; i++)
            {
                // This flag depends only on the data source, so it has the same value in every
                // slice.
                bool stampaTabellaTrasfsaldi = false;
                if (dataSource.TrasferimentoSaldo.Count != 0)
                {
                    stampaTabellaTrasfsaldi = true;
                }

                // For example, 23 columns over 3 slices gives 7 per slice. Slices 0 and 1 take 7
                // columns, and slice 2 takes 7 + (23 - 21) = 9.
                var colonneReport = i != (cfg.AdattaNumeroPagine - 1) ? colonnePerPagina : colonnePerPagina + (numeroColone - ((i + 1) * colonnePerPagina));
                // The start column is 1-based: the example slices begin at columns 1, 8 and 15.
                var reportSplit = new Ripartizione(dataSource, cfg, colonneReport, (i * colonnePerPagina) + 1, isOrizzontale, isA3, cfg.AccorpaPosizioni, "Consuntivo", cfg.TogliSaldoFinale, stampaTabellaTrasfsaldi);
                // CreateDocument must run before Pages is read. Otherwise the slice has no
                // rendered pages to move.
                reportSplit.CreateDocument();

                if (reportCompleto == null)
                {
                    reportCompleto = reportSplit;
                }
                else
                {
                    for (int j = 0; j < reportSplit.Pages.Count; j++)
                    {
                        // Interleaves slice i's page j after the matching page of each earlier
                        // slice. With slices A, B, C of three pages each, B goes to 1, 3, 5,
                        // giving A0 B0 A1 B1 A2 B2. C goes to 2, 5, 8, giving A0 B0 C0 A1 B1 C1 A2
                        // B2 C2.
                        var index = ((i + 1) * j) + (i);
                        // When the computed position is past the end, as for C2 at index 8 in a
                        // list of 8, the page is appended instead.
                        if (index <= reportCompleto.Pages.Count - 1)
                        {
                            reportCompleto.Pages.Insert(index, reportSplit.Pages[j]);

                        }
                        else
                        {
                            reportCompleto.Pages.Add(reportSplit.Pages[j]);
                        }
                    }
                }
            }
            return reportCompleto;
        }

        /// <summary>
        /// Combined print. After one configuration dialog and an optional building filter, it
        /// renders each enabled section in the user's chosen order into one merged report under a
        /// wait indicator.
        /// </summary>
        public static void StampaCumulativa(Consuntivo consuntivo)
        {
            var cfg = new ConsuntivoPrintConfig();
            byte[] elencoVersamentiModello = null;
            // Enabling ElencoVersamenti immediately asks for the template, while the dialog is
            // still open. If no template is chosen, the flag is switched back off. The chosen
            // bytes are captured in elencoVersamentiModello for the section loop.
            cfg.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "ElencoVersamenti")
                {
                    if (cfg.ElencoVersamenti)
                    {
                        byte[] modello = ModelliUtils.SelezionaModello(consuntivo.Gestione.Condominio.Studio, DefinizioneModello.Consuntivo.ELENCO_VERSAMENTI, false);
                        elencoVersamentiModello = modello;
                        if (modello == null)
                        {
                            cfg.ElencoVersamenti = false;
                            Msg.Information("Selezionare il modello da utilizzare");
                        }
                    }
                }
            };
            var dialog = new ConfiguraStampaDialog<ConsuntivoPrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;

            // Same building filter as in StampaProspettoRiparto, shared by both allocation
            // sections. Cancelling the picker aborts the whole print.
            List<Corpo> filtroCorpi = null;
            if (cfg.FiltroCorpi)
            {
                var dialogCorpi = new LookupItemMultiPcikerDialog<Corpo>("Selezione corpi", consuntivo.Gestione.Condominio.Corpi, true);
                if (dialogCorpi.ShowDialog() != DialogResult.OK) return;
                filtroCorpi = dialogCorpi.GetElementiSelezionati();
            }

            // Orders sections by their Ord values, lowest first. SortedDictionary.Add throws
            // ArgumentException if two sections share the same Ord value, so the Ord values must
            // be distinct.
            SortedDictionary<int, TipoStampaConsuntivo> sortedDictionary = new SortedDictionary<int, TipoStampaConsuntivo>();
            sortedDictionary.Add(cfg.StatoPatrimonialeOrd, TipoStampaConsuntivo.StatoPatrimoniale);
            sortedDictionary.Add(cfg.RiepilogoConsuntivoOrd, TipoStampaConsuntivo.RiepilogoConsuntivo);
            sortedDictionary.Add(cfg.ConsuntivoDettagliatoOrd, TipoStampaConsuntivo.ConsuntivoDettagliato);
            sortedDictionary.Add(cfg.RipartoNormaleOrd, TipoStampaConsuntivo.Riparto);
            sortedDictionary.Add(cfg.RipartoAccorpatoOrd, TipoStampaConsuntivo.RipartoAccorpato);
            sortedDictionary.Add(cfg.ConsuntivoDettagliatoGrigliaOrd, TipoStampaConsuntivo.ConsuntivoDettagliatoGriglia);
            sortedDictionary.Add(cfg.NotaSinteticaOrd, TipoStampaConsuntivo.NotaSintetica);
            sortedDictionary.Add(cfg.ElencoVersamentiOrd, TipoStampaConsuntivo.ElencoVersamenti);
            sortedDictionary.Add(cfg.StampaComparativaOrd, TipoStampaConsuntivo.StampaComparativa);

            // Starts null. Each section helper returns the running report, and the first non-null
            // section becomes the base that later sections append to.
            SuiteReport completeReport = null;
            var wait = new WaitUtils(null, "Stampa consuntivo");
            wait.Open();
            foreach (var item in sortedDictionary)
            {
                switch (item.Value)
                {
                    case TipoStampaConsuntivo.StatoPatrimoniale:
                        if (cfg.StatoPatrimoniale)
                        {
                            wait.Message("Elaborazione stato patrimoniale");
                            completeReport = StampaStatoPatrimoniale(consuntivo, cfg, completeReport);
                        }
                        break;
                    case TipoStampaConsuntivo.RiepilogoConsuntivo:
                        if (cfg.RiepilogoConsuntivo)
                        {
                            wait.Message("Elaborazione riepilogo consuntivo");
                            // StampoPerTabella only switches between the plain and the per-table
                            // summary. The per-table helper can refuse and leave the report
                            // unchanged.
                            if (cfg.StampoPerTabella)
                            {
                                completeReport = StampaRiepilogoConsuntivoTabellare(consuntivo, cfg, completeReport);
                            }
                            else
                            {
                                completeReport = StampaRiepilogoConsuntivo(consuntivo, cfg, completeReport);
                            }
                        }
                        break;
                    case TipoStampaConsuntivo.ConsuntivoDettagliato:
                        if (cfg.ConsuntivoDettagliato)
                        {
                            wait.Message("Elaborazione dettaglio consuntivo");
                            completeReport = StampaDettaglioConsuntivo(consuntivo, cfg, completeReport);
                        }
                        break;
                    case TipoStampaConsuntivo.Riparto:
                        if (cfg.RipartoNormale)
                        {
                            wait.Message("Elaborazione riparto normale");
                            completeReport = StampaRipartizioneNormale(consuntivo, cfg, filtroCorpi, completeReport);
                        }
                        break;
                    case TipoStampaConsuntivo.RipartoAccorpato:
                        if (cfg.RipartoAccorpato)
                        {
                            wait.Message("Elaborazione riparto accorpato");
                            completeReport = StampaRipartizioneAccorpato(consuntivo, cfg, filtroCorpi, completeReport);
                        }
                        break;
                    case TipoStampaConsuntivo.ConsuntivoDettagliatoGriglia:
                        if (cfg.ConsuntivoDettagliatoGriglia)
                        {
                            wait.Message("Elaborazione Consuntivo Dettagliato Griglia");
                            completeReport = StampaDettaglioConsuntivoGriglia(consuntivo, cfg, completeReport);
                        }
                        break;
                    case TipoStampaConsuntivo.NotaSintetica:
                        if (cfg.NotaSintetica)
                        {
                            wait.Message("Elaborazione Nota Sintetica");
                            // A failure in this section is reported and swallowed, so the
                            // remaining sections still print.
                            try
                            {
                                completeReport = StampaNotaSintetica(consuntivo, cfg, completeReport);

                            }
                            catch (Exception ex)
                            {
                                LogUI.ReportException(ex, "NOTA SINTENTICA");
                            }
                        }
                        break;
                    case TipoStampaConsuntivo.ElencoVersamenti:
                        if (cfg.ElencoVersamenti)
                        {
                            wait.Message("Elaborazione Elenco Versamenti");
                            try
                            {
                                // elencoVersamentiModello is set only by the PropertyChanged
                                // handler. If the flag was true without the handler choosing a
                                // template, this error is shown and the section is skipped.
                                if (elencoVersamentiModello == null)
                                {
                                    Msg.Error("Non è stato selezionato nessun modello");
                                }
                                else
                                {
                                    completeReport = StampaElencoVersamenti(consuntivo, cfg, elencoVersamentiModello, completeReport);
                                }
                            }
                            catch (Exception ex)
                            {
                                LogUI.ReportException(ex, "NOTA SINTENTICA");
                            }
                        }
                        break;
                    case TipoStampaConsuntivo.StampaComparativa:
                        if (cfg.StampaComparativa)
                        {
                            wait.Message("Elaborazione stampa comparativa");
                            completeReport = StampaComparativa(consuntivo, cfg, completeReport);
                        }
                        break;
                }
            }
            wait.Close();
            // Null when no section produced pages, for example when every section was disabled,
            // and then nothing is shown.
            if (completeReport == null) return;
            completeReport.DisplayName = "Consuntivo";

            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(consuntivo.Gestione), completeReport);
        }

        /// <summary>
        /// Fills the chosen template with the Gestione's payments (VersamentiGestione), turns the
        /// generated text into a mergeable RTF body, and wraps it in an RtfInjectReport with header
        /// settings copied from cfg.
        /// </summary>
        private static SuiteReport StampaElencoVersamenti(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, byte[] elencoVersamentiModello, SuiteReport mainReport)
        {
            var filePath = FileUtils.GetTempFile(".rtf");

            var dataSource = new VersamentiGestione(consuntivo.Gestione);
            string reportNotificaFirmata = ModelliUtils.GeneraDocumento(elencoVersamentiModello, dataSource);
            var destinatario = new SoggettoMergingInformation(consuntivo.Gestione);

            File.WriteAllText(filePath, consuntivo.NotaSintentica);
            var printConfigNote = new GenericPrintConfig
            {
                DataOra = cfg.DataOra,
                IntestazioneCondominio = cfg.IntestazioneCondominio,
                IntestazioneStudio = cfg.IntestazioneStudio,
                NumerazionePagine = cfg.NumerazionePagine,
                Titolo = cfg.ElencoVersamentiTitolo,
            };
            var reportNote = new RtfInjectReport(GenericReportManager.GetMergiableDocumentRtf(destinatario, reportNotificaFirmata).Body, consuntivo, printConfigNote);
            reportNote.CreateDocument();

            mainReport = Merge(mainReport, reportNote);
            return mainReport;
        }
        /// <summary>
        /// Writes the note text of the Consuntivo to a temporary .rtf file, then passes that file
        /// path to GetMergiableDocumentRtf and wraps the resulting Body in an RtfInjectReport under
        /// the NotaSintetica title.
        /// </summary>
        private static SuiteReport StampaNotaSintetica(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, SuiteReport mainReport)
        {
            var filePath = FileUtils.GetTempFile(".rtf");

            var destinatario = new SoggettoMergingInformation(consuntivo.Gestione);

            File.WriteAllText(filePath, consuntivo.NotaSintentica);
            var printConfigNote = new GenericPrintConfig
            {
                DataOra = cfg.DataOra,
                IntestazioneCondominio = cfg.IntestazioneCondominio,
                IntestazioneStudio = cfg.IntestazioneStudio,
                NumerazionePagine = cfg.NumerazionePagine,
                Titolo = cfg.NotaSinteticaTitolo,
            };
            var reportNote = new RtfInjectReport(GenericReportManager.GetMergiableDocumentRtf(destinatario, filePath).Body, consuntivo, printConfigNote);
            reportNote.CreateDocument();

            mainReport = Merge(mainReport, reportNote);
            return mainReport;
        }

        /// <summary>
        /// Preventivo/Consuntivo comparison section. It copies the shared header options and the
        /// comparison flag for personal expenses from cfg.
        /// </summary>
        private static SuiteReport StampaComparativa(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, SuiteReport mainReport)
        {
            var cfgPreventivo = new ComparazionePreventivoConsuntivoPrintConfig();
            cfgPreventivo.DataOra = cfg.DataOra;
            cfgPreventivo.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfgPreventivo.IntestazioneStudio = cfg.IntestazioneStudio;
            cfgPreventivo.NumerazionePagine = cfg.NumerazionePagine;
            cfgPreventivo.Titolo = cfg.StampaComparativaTitolo;
            cfgPreventivo.IncludiPersonali = cfg.StampaComparativaIncludiSpesePersonali;
            var reportComparazione = new ComparazionePreventivoConsuntivo(consuntivo, cfgPreventivo);
            reportComparazione.DisplayName = "Preventivo / Consuntivo";
            reportComparazione.CreateDocument();

            mainReport = Merge(mainReport, reportComparazione);
            return mainReport;
        }

        /// <summary>
        /// Grid detail section. The third constructor argument is fixed to false.
        /// </summary>
        private static SuiteReport StampaDettaglioConsuntivoGriglia(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, SuiteReport mainReport)
        {
            var cfgDettaglioGriglia = new DettaglioConsuntivoGrigliaPrintConfig();
            cfgDettaglioGriglia.DataOra = cfg.DataOra;
            cfgDettaglioGriglia.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfgDettaglioGriglia.IntestazioneStudio = cfg.IntestazioneStudio;
            cfgDettaglioGriglia.NumerazionePagine = cfg.NumerazionePagine;
            cfgDettaglioGriglia.Titolo = cfg.DettaglioTitolo;
            cfgDettaglioGriglia.OrdinamentoIndividuali = cfg.DettaglioOrdinamentoIndividuali;
            cfgDettaglioGriglia.OrdinamentoSpese = cfg.DettaglioOrdinamentoSpese;
            cfgDettaglioGriglia.OmettiDataPagamento = cfg.OmettiDataPagamento;
            cfgDettaglioGriglia.TestoAlternativoDataPagamento = cfg.TestoAlternativoDataPagamento;
            cfgDettaglioGriglia.EvidenziaMastri = cfg.EvidenziaMastri;
            cfgDettaglioGriglia.IgnoraRaggruppamenti = cfg.IgnoraRaggruppamenti;
            cfgDettaglioGriglia.MostraPagamentoRitenuta = cfg.MostraPagamentoRitenuta;
            cfgDettaglioGriglia.DettaglioCaseOptions = cfg.DettaglioCaseOptions;
            DettaglioConsuntivoGriglia subReport = new DettaglioConsuntivoGriglia(consuntivo, cfgDettaglioGriglia, false);
            subReport.CreateDocument();

            mainReport = Merge(mainReport, subReport);
            return mainReport;
        }

        /// <summary>
        /// Allocation section with positions grouped. It differs from StampaRipartizioneNormale
        /// only in AccorpaPosizioni = true and the " (accorpato)" title suffix.
        /// </summary>
        private static SuiteReport StampaRipartizioneAccorpato(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, List<Corpo> filtroCorpi, SuiteReport mainReport)
        {
            var cfgRiparto = new RipartizionePrintConfig();
            cfgRiparto.DataOra = cfg.DataOra;
            cfgRiparto.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfgRiparto.IntestazioneStudio = cfg.IntestazioneStudio;
            cfgRiparto.NumerazionePagine = cfg.NumerazionePagine;
            cfgRiparto.Titolo = $"{cfg.RipartoTitolo} (accorpato)";
            cfgRiparto.AccorpaPosizioni = true;
            // Taken as set in cfg. The layout-based recalculation of StampaProspettoRiparto is not
            // applied on this path.
            cfgRiparto.AdattaNumeroPagine = cfg.RipartoAdattaNumeroPagine;
            cfgRiparto.FormatoCarta = cfg.RipartoFormatoCarta;
            cfgRiparto.ModalitaStampaSaldo = cfg.RipartoModalitaStampaSaldo;
            cfgRiparto.OrientamentoPagina = cfg.RipartoOrientamentoPagina;
            cfgRiparto.StampaPosizioniZero = cfg.RipartoStampaPosizioniZero;
            cfgRiparto.StampaTotaleVersamenti = cfg.RipartoStampaVersamenti;
            cfgRiparto.StampaColonneZero = cfg.RipartoStampaColonneZero;
            cfgRiparto.TipoColonna = cfg.TipoColonna;
            cfgRiparto.SeparaVersamentiSaldo = cfg.SeparaVersamentiSaldo;
            cfgRiparto.AccorpamentoPerRuolo = cfg.AccorpamentoPerRuoloRiparto;
            cfgRiparto.TogliTabellaTrasferimentoSaldi = cfg.TogliTabellaTrasferimentoSaldi;
            // This can return null. Merge then leaves mainReport unchanged.
            var subReport = CreaReportRiparto(consuntivo, cfgRiparto, filtroCorpi);
            mainReport = Merge(mainReport, subReport);
            return mainReport;
        }

        /// <summary>
        /// Allocation section without grouping, built with the same slicing and interleaving as the
        /// standalone allocation print.
        /// </summary>
        private static SuiteReport StampaRipartizioneNormale(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, List<Corpo> filtroCorpi, SuiteReport mainReport)
        {
            var cfgRiparto = new RipartizionePrintConfig();
            cfgRiparto.DataOra = cfg.DataOra;
            cfgRiparto.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfgRiparto.IntestazioneStudio = cfg.IntestazioneStudio;
            cfgRiparto.NumerazionePagine = cfg.NumerazionePagine;
            cfgRiparto.Titolo = cfg.RipartoTitolo;
            cfgRiparto.AccorpaPosizioni = false;
            cfgRiparto.AdattaNumeroPagine = cfg.RipartoAdattaNumeroPagine;
            cfgRiparto.FormatoCarta = cfg.RipartoFormatoCarta;
            cfgRiparto.ModalitaStampaSaldo = cfg.RipartoModalitaStampaSaldo;
            cfgRiparto.OrientamentoPagina = cfg.RipartoOrientamentoPagina;
            cfgRiparto.StampaPosizioniZero = cfg.RipartoStampaPosizioniZero;
            cfgRiparto.StampaTotaleVersamenti = cfg.RipartoStampaVersamenti;
            cfgRiparto.StampaColonneZero = cfg.RipartoStampaColonneZero;
            cfgRiparto.TipoColonna = cfg.TipoColonna;
            cfgRiparto.SeparaVersamentiSaldo = cfg.SeparaVersamentiSaldo;
            cfgRiparto.AccorpamentoPerRuolo = cfg.AccorpamentoPerRuoloRiparto;
            cfgRiparto.TogliTabellaTrasferimentoSaldi = cfg.TogliTabellaTrasferimentoSaldi;
            var subReport = CreaReportRiparto(consuntivo, cfgRiparto, filtroCorpi);
            mainReport = Merge(mainReport, subReport);
            return mainReport;
        }

        /// <summary>
        /// Detail section. With StampoPerTabellaDettaglio set, it first checks
        /// IsValidStampaTabellare. On refusal it shows an error and returns mainReport unchanged,
        /// so later sections still print. Both branches copy the same settings and differ only in
        /// the report class and its flag.
        /// </summary>
        private static SuiteReport StampaDettaglioConsuntivo(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, SuiteReport mainReport)
        {
            if (cfg.StampoPerTabellaDettaglio)
            {
                if (!consuntivo.IsValidStampaTabellare())
                {
                    Msg.Error("In caso di elaborazione di bilanci con criteri di riparto nucleo familiare o prointestatario\nnon è possibile effettuare stampa per tabella.");
                    return mainReport;
                }
                var cfgDettaglio = new DettaglioConsuntivoPrintConfig();
                cfgDettaglio.DataOra = cfg.DataOra;
                cfgDettaglio.IntestazioneCondominio = cfg.IntestazioneCondominio;
                cfgDettaglio.IntestazioneStudio = cfg.IntestazioneStudio;
                cfgDettaglio.NumerazionePagine = cfg.NumerazionePagine;
                cfgDettaglio.Titolo = cfg.DettaglioTitolo;
                cfgDettaglio.OrdinamentoIndividuali = cfg.DettaglioOrdinamentoIndividuali;
                cfgDettaglio.OrdinamentoSpese = cfg.DettaglioOrdinamentoSpese;
                cfgDettaglio.OmettiFornitore = cfg.OmettiFornitore;
                cfgDettaglio.OmettiDataPagamento = cfg.OmettiDataPagamento;
                cfgDettaglio.TestoAlternativoDataPagamento = cfg.TestoAlternativoDataPagamento;
                cfgDettaglio.EvidenziaMastri = cfg.EvidenziaMastri;
                cfgDettaglio.IgnoraRaggruppamenti = cfg.IgnoraRaggruppamenti;
                cfgDettaglio.MostraPagamentoRitenuta = cfg.MostraPagamentoRitenuta;
                cfgDettaglio.DettaglioCaseOptions = cfg.DettaglioCaseOptions;
                var subReport = new DettaglioConsuntivoTABELLA(consuntivo, cfgDettaglio, true);
                subReport.CreateDocument();
                mainReport = Merge(mainReport, subReport);
            }
            else
            {
                var cfgDettaglio = new DettaglioConsuntivoPrintConfig();
                cfgDettaglio.DataOra = cfg.DataOra;
                cfgDettaglio.IntestazioneCondominio = cfg.IntestazioneCondominio;
                cfgDettaglio.IntestazioneStudio = cfg.IntestazioneStudio;
                cfgDettaglio.NumerazionePagine = cfg.NumerazionePagine;
                cfgDettaglio.Titolo = cfg.DettaglioTitolo;
                cfgDettaglio.OrdinamentoIndividuali = cfg.DettaglioOrdinamentoIndividuali;
                cfgDettaglio.OrdinamentoSpese = cfg.DettaglioOrdinamentoSpese;
                cfgDettaglio.OmettiFornitore = cfg.OmettiFornitore;
                cfgDettaglio.OmettiDataPagamento = cfg.OmettiDataPagamento;
                cfgDettaglio.TestoAlternativoDataPagamento = cfg.TestoAlternativoDataPagamento;
                cfgDettaglio.EvidenziaMastri = cfg.EvidenziaMastri;
                cfgDettaglio.IgnoraRaggruppamenti = cfg.IgnoraRaggruppamenti;
                cfgDettaglio.MostraPagamentoRitenuta = cfg.MostraPagamentoRitenuta;
                cfgDettaglio.DettaglioCaseOptions = cfg.DettaglioCaseOptions;
                var subReport = new DettaglioConsuntivo(consuntivo, cfgDettaglio, false);
                subReport.CreateDocument();
                mainReport = Merge(mainReport, subReport);
            }

            return mainReport;
        }

        /// <summary>
        /// Plain summary section. The third constructor argument is fixed to false.
        /// </summary>
        private static SuiteReport StampaRiepilogoConsuntivo(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, SuiteReport mainReport)
        {
            var cfgRiepilogo = new RiepilogoConsuntivoPrintConfig();
            cfgRiepilogo.DataOra = cfg.DataOra;
            cfgRiepilogo.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfgRiepilogo.IntestazioneStudio = cfg.IntestazioneStudio;
            cfgRiepilogo.MastriAZero = cfg.RiepilogoMastriZero;
            cfgRiepilogo.ContiAZero = cfg.RiepilogoContiZero;
            cfgRiepilogo.NumerazionePagine = cfg.NumerazionePagine;
            cfgRiepilogo.Titolo = cfg.RiepilogoTitolo;
            cfgRiepilogo.AccorpamentoPerRuolo = cfg.AccorpamentoPerRuoloRiepilogo;
            var subReport = new RiepilogoConsuntivo(consuntivo, cfgRiepilogo, false);
            subReport.CreateDocument();
            mainReport = Merge(mainReport, subReport);
            return mainReport;
        }

        /// <summary>
        /// Per-table summary section. An ineligible Consuntivo gets an error and leaves the running
        /// report unchanged.
        /// </summary>
        private static SuiteReport StampaRiepilogoConsuntivoTabellare(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, SuiteReport mainReport)
        {
            if (!consuntivo.IsValidStampaTabellare())
            {
                Msg.Error("In caso di elaborazione di bilanci con criteri di riparto nucleo familiare o prointestatario\nnon è possibile effettuare stampa per tabella.");
                return mainReport;
            }
            var cfgRiepilogo = new RiepilogoConsuntivoTabellaPrintConfig();
            cfgRiepilogo.DataOra = cfg.DataOra;
            cfgRiepilogo.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfgRiepilogo.IntestazioneStudio = cfg.IntestazioneStudio;
            cfgRiepilogo.MastriAZero = cfg.RiepilogoMastriZero;
            cfgRiepilogo.ContiAZero = cfg.RiepilogoContiZero;
            cfgRiepilogo.NumerazionePagine = cfg.NumerazionePagine;
            cfgRiepilogo.Titolo = cfg.RiepilogoTitolo;
            cfgRiepilogo.AccorpamentoPerRuolo = cfg.AccorpamentoPerRuoloRiepilogo;
            var subReport = new RiepilogoConsuntivoTABELLA(consuntivo, cfgRiepilogo, false);
            subReport.CreateDocument();
            mainReport = Merge(mainReport, subReport);
            return mainReport;
        }

        /// <summary>
        /// Balance-sheet section. StampaStatoPatrimonialeFormatoTabella chooses the report class,
        /// as in the standalone print.
        /// </summary>
        private static SuiteReport StampaStatoPatrimoniale(Consuntivo consuntivo, ConsuntivoPrintConfig cfg, SuiteReport mainReport)
        {
            var cfgPatrimoniale = new PatrimonialePrintConfig()
            {
                DataOra = cfg.DataOra,
                IntestazioneCondominio = cfg.IntestazioneCondominio,
                IntestazioneStudio = cfg.IntestazioneStudio,
                MastriAZero = cfg.PatrimonialeMastriZero,
                NumerazionePagine = cfg.NumerazionePagine,
                EscludiContoEconomico = cfg.EscludiContoEconomico,
                EscludiVersamentiOltreGestione = cfg.EscludiVersamentiOltreGestione,
                Titolo = cfg.PatrimonialeTitolo,
                FondiNonMovimentati = cfg.PatrimonialeFondiNonMovimentati,
                EscludiRigheZero = cfg.PatrimonialeEscludiRigheZero,
                StampaFormatoTabella = cfg.StampaStatoPatrimonialeFormatoTabella,
                EscludiRiepiloghi = cfg.EscludiRiepiloghi,
            };
            SuiteReport subReport = null;
            if (!cfgPatrimoniale.StampaFormatoTabella)
            {
                subReport = new Patrimoniale(consuntivo, cfgPatrimoniale);
            }
            else
            {
                subReport = new PatrimonialeTable(consuntivo, cfgPatrimoniale);
            }
            subReport.CreateDocument();
            mainReport = Merge(mainReport, subReport);
            return mainReport;
        }

        /// <summary>
        /// Chosen by overload resolution when the second argument's static type is not SuiteReport.
        /// It appends only when both are non-null. Otherwise it returns reportA as it is, even when
        /// that is null.
        /// </summary>
        private static SuiteReport Merge(SuiteReport reportA, DevExpress.XtraReports.UI.XtraReport reportB)
        {
            if ((reportA != null) && (reportB != null))
            {
                reportA.Pages.AddRange(reportB.Pages);
            }
            return reportA;
        }

        /// <summary>
        /// Appends B's pages to A when both exist. With one null, it returns the other: Merge(null,
        /// X) gives X, Merge(X, null) gives X, and two nulls give null.
        /// </summary>
        private static SuiteReport Merge(SuiteReport reportA, SuiteReport reportB)
        {
            if ((reportA == null) && (reportB == null))
            {
                return null;
            }
            else if ((reportA != null) && (reportB != null))
            {
                reportA.Pages.AddRange(reportB.Pages);
                return reportA;
            }
            else
            {
                return reportA ?? reportB;
            }
        }

        /// <summary>
        /// Personal allocation letters. After the dialog and template choice, it builds one data
        /// source per prospetto, sorts them, and expands each into documents for all of that
        /// subject's recipients. Cancelling either step prints nothing.
        /// </summary>
        public static void StampaRipartizioni(Consuntivo currentConsuntivo, IList<ProspettoIntestatarioConsuntivo> prospetti)
        {
            var cfg = new RipartizionePersonalePrintConfig();
            var dialog = new ConfiguraStampaDialog<RipartizionePersonalePrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;
            byte[] modello = ModelliUtils.SelezionaModello(currentConsuntivo.Gestione.Condominio.Studio, DefinizioneModello.PreventiviConsuntivi.RIPARTIZIONE_PERSONALE);
            if (modello == null) return;

            var docs = new List<RtfReportDestinatario>();
            var datasources = RipartizionePersonale.GeneraDataSource(currentConsuntivo, prospetti.Cast<IProspettoIntestatario>().ToList(), cfg.AccorpaPosizioni);

            // Because == binds tighter than ||, this is AccorpaPosizioni or Ordinamento not Unita,
            // which sorts by subject name. Only ungrouped output ordered by Unita sorts by the
            // smallest unit Codice, with string.Empty passed as the MinOrDefault default.
            var sortedDatasources = cfg.AccorpaPosizioni || (cfg.Ordinamento == Common.Enums.ModalitaGenerica.Unita) == false ?
                datasources.OrderBy(x => x.Soggetto.Denominazione).ToList() :
                datasources.OrderBy(x => x.DataSource.Unita.MinOrDefault(u => u.Codice, string.Empty)).ToList();

            // A single counter across all subjects, so Ordinamento runs 1, 2, 3… over every
            // generated document in sorted order, even when one subject yields several.
            int sort = 1;

            foreach (var item in sortedDatasources)
            {
                var destinatari = ModelliUtils.GeneraDocumentiPerTuttiDestinatari(item.Soggetto, modello, item.DataSource);
                destinatari.ForEach(x => x.Ordinamento = sort++);
                docs.AddRange(destinatari);
            }

            GenericReportManager.ShowReportList(GenericReportBundleType.Condominio, currentConsuntivo.Gestione.Condominio.Id, docs, "Ripartizioni Personali", null);
        }

        /// <summary>
        /// Adjustment letters with the CONGUAGLIO template. With a Preventivo selected, data comes
        /// from RipartizionePersonaleConsuntivo, which also receives it. Without one, it falls back
        /// to the same data source, sorting and numbering as StampaRipartizioni.
        /// </summary>
        public static void StampaRipartizioniConguaglio(Consuntivo currentConsuntivo, TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi.Preventivo selectedPreventivo, IList<ProspettoIntestatarioConsuntivo> prospetti)
        {
            var cfg = new RipartizionePersonalePrintConfig();
            var dialog = new ConfiguraStampaDialog<RipartizionePersonalePrintConfig>(cfg);
            if (dialog.ShowDialog() != DialogResult.OK) return;
            byte[] modello = ModelliUtils.SelezionaModello(currentConsuntivo.Gestione.Condominio.Studio, DefinizioneModello.PreventiviConsuntivi.CONGUAGLIO);
            if (modello == null) return;
            var docs = new List<RtfReportDestinatario>();
            if (selectedPreventivo != null)
            {
                var datasources = RipartizionePersonaleConsuntivo.GeneraDataSource(currentConsuntivo, selectedPreventivo, prospetti.Cast<IProspettoIntestatario>().ToList(), cfg.AccorpaPosizioni);
                var sortedDatasources = cfg.AccorpaPosizioni || (cfg.Ordinamento == Common.Enums.ModalitaGenerica.Unita) == false ?
                    datasources.OrderBy(x => x.Soggetto.Denominazione).ToList() :
                    datasources.OrderBy(x => x.DataSource.Unita.MinOrDefault(u => u.Codice, string.Empty)).ToList();
                int sort = 1;
                foreach (var item in sortedDatasources)
                {
                    var destinatari = ModelliUtils.GeneraDocumentiPerTuttiDestinatari(item.Soggetto, modello, item.DataSource);
                    destinatari.ForEach(x => x.Ordinamento = sort++);
                    docs.AddRange(destinatari);
                }
            }
            else
            {
                var datasources = RipartizionePersonale.GeneraDataSource(currentConsuntivo, prospetti.Cast<IProspettoIntestatario>().ToList(), cfg.AccorpaPosizioni);

                var sortedDatasources = cfg.AccorpaPosizioni || (cfg.Ordinamento == Common.Enums.ModalitaGenerica.Unita) == false ?
                    datasources.OrderBy(x => x.Soggetto.Denominazione).ToList() :
                    datasources.OrderBy(x => x.DataSource.Unita.MinOrDefault(u => u.Codice, string.Empty)).ToList();

                int sort = 1;

                foreach (var item in sortedDatasources)
                {
                    var destinatari = ModelliUtils.GeneraDocumentiPerTuttiDestinatari(item.Soggetto, modello, item.DataSource);
                    destinatari.ForEach(x => x.Ordinamento = sort++);
                    docs.AddRange(destinatari);
                }
            }

            GenericReportManager.ShowReportList(GenericReportBundleType.Condominio, currentConsuntivo.Gestione.Condominio.Id, docs, "Ripartizioni Personali", null);
        }
    }
}
