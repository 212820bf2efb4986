/*
 * Builds and shows the prints of a budget (Preventivo). Most entry points follow the same path:
 * the user edits a print configuration in a dialog, the matching report is built, and it is passed
 * to GenericReportManager.ShowMergableReport together with merge information for the Gestione. The
 * wide riparto and rate tables are cut into column slices. One report is rendered per slice, and
 * the pages of all slices are interleaved into the first report. StampaCumulativa copies one
 * combined configuration into separate configurations for each report, builds the selected reports
 * in an order the user chooses, and joins their pages through Merge. StampaRipartizioni instead
 * fills a chosen template once for each recipient and shows the resulting RTF documents as a list.
 */
#region Usings
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.CoreUI;
using TormeRa.Forms.Input;
using TormeRa.Model;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Reporting;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ProcessoStampa;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.DataSources;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources;
using TormeRa.Utils;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.MergeHandlers;
#endregion

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    /// <summary>
    /// Holds only static methods and keeps no state, so every call builds its own configuration,
    /// data source and report.
    /// </summary>
    public class PreventivoPrintUtils
    {
        /// <summary>
        /// Prints the budget accounts. The report is built only after the dialog confirms the
        /// configuration the user edited.
        /// </summary>
        public static void StampaConti(Preventivo preventivo)
        {
            var cfg = new PreventivoContiPrintConfig() { Titolo = "Preventivo" };
            var dlg = new ConfiguraStampaDialog<PreventivoContiPrintConfig>(cfg);
            // Any dialog result other than OK ends the method before a report is created, so a
            // cancel has no side effects.
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            PreventivoConti report = new PreventivoConti(preventivo, cfg);
            report.DisplayName = "Preventivo";
            // The report is handed over without calling CreateDocument here, and it is tied to the
            // subject information of the budget's Gestione.
            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(preventivo.Gestione), report);
        }

        public static void StampaVersamenti(Preventivo preventivo)
        {
            var cfg = new PreventivoVersamentiPrintConfig() { Titolo = "Versamenti" };
            var dlg = new ConfiguraStampaDialog<PreventivoVersamentiPrintConfig>(cfg);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            // The VersamentiDettagliati flag set in the dialog picks one of two report classes.
            // Both are shown under the same display name.
            if (cfg.VersamentiDettagliati)
            {
                var report = new StampaVersamentiDettagliatoPreventivo(preventivo, cfg);
                report.DisplayName = "Versamenti";
                GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(preventivo.Gestione), report);
            }
            else
            {
                var report = new StampaVersamentiPreventivo(preventivo, cfg);
                report.DisplayName = "Versamenti";
                GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(preventivo.Gestione), report);
            }
        }

        public static void StampaContixTabella(Preventivo preventivo)
        {
            var cfg = new PreventivoContiPrintConfig() { Titolo = "Preventivo per Tabella" };
            var dlg = new ConfiguraStampaDialog<PreventivoContiPrintConfig>(cfg);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            // This check runs after the dialog is confirmed, so the user may finish configuring
            // and still get only the error message and no report.
            if (!preventivo.IsValidStampaTabellare())
            {
                Utils.Msg.Error("In caso di elaborazione di bilanci con criteri di riparto nucleo familiare o prointestatario\nnon è possibile effettuare stampa per tabella.");
                return;
            }
            PreventivoContixTabella report = new PreventivoContixTabella(preventivo, cfg);
            report.DisplayName = "Preventivo per Tabella";
            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(preventivo.Gestione), report);
        }

        public static void StampaProspettoRiparto(Preventivo preventivo)
        {
            // This column count is used only to estimate how many page slices to offer at first.
            // The real split is computed again from the data source in CreaReportRiparto.
            var dsRiparto = ReportRipartizioneDS.CalcolaNumerocolonne(preventivo);

            // The starting split assumes A4 portrait. For example, with 25 columns: (25 + 3) / 10
            // + 1 = 3 slices. Integer division means 0 to 6 columns always give 1 slice.
            var cfg = new RipartizionePrintConfig()
            {
                Titolo = "Prospetto di riparto del preventivo",
                AdattaNumeroPagine = (dsRiparto + 3) / 10 + 1,
                FormatoCarta = PrintConfig.FormatoCarta.A4,
                OrientamentoPagina = PrintConfig.OrientamentoPagina.Verticale
            };
            // Recomputes the suggested number of slices each time the paper format or orientation
            // changes in the dialog. A value the user typed earlier is overwritten. For example,
            // 25 columns on A3 landscape gives 28 / 30 + 1 = 1, and on A3 portrait it gives 28 /
            // 15 + 1 = 2.
            cfg.LayoutStampaChanged += (s, a) =>
            {
                // Only A3 and A4 are handled. Any other format leaves AdattaNumeroPagine at its
                // current value.
                if (a.FormatoCarta == PrintConfig.FormatoCarta.A3)
                {
                    if (a.OritamentoPagina == PrintConfig.OrientamentoPagina.Orizzontale)
                        cfg.AdattaNumeroPagine = (dsRiparto + 3) / 30 + 1;
                    else
                        cfg.AdattaNumeroPagine = (dsRiparto + 3) / 15 + 1;
                }
                if (a.FormatoCarta == PrintConfig.FormatoCarta.A4)
                {
                    if (a.OritamentoPagina == PrintConfig.OrientamentoPagina.Orizzontale)
                        cfg.AdattaNumeroPagine = (dsRiparto + 3) / 15 + 1;
                    else
                        cfg.AdattaNumeroPagine = (dsRiparto + 3) / 10 + 1;
                }
            };
            var dlg = new ConfiguraStampaDialog<RipartizionePrintConfig>(cfg);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            // Null means no filter on corpi. It is passed as is to the data source.
            List<Corpo> filtroCorpi = null;
            if (cfg.FiltroCorpi)
            {
                // Cancelling the corpi selection cancels the whole print, even though the main
                // dialog was already confirmed.
                var dlgCorpi = new LookupItemMultiPcikerDialog<Corpo>("Selezione corpi", preventivo.Gestione.Condominio.Corpi);
                if (dlgCorpi.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                filtroCorpi = dlgCorpi.GetElementiSelezionati();
            }

            var report = CreaReportRiparto(preventivo, cfg, filtroCorpi);
            // The builder returns null when AdattaNumeroPagine is zero or negative, because its
            // slice loop then never runs.
            if (report == null)
                return;

            report.DisplayName = "Prospetto Riparto";
            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(preventivo.Gestione), report);
        }

        /// <summary>
        /// Splits the riparto table into cfg.AdattaNumeroPagine column slices. It renders each
        /// slice as its own report and merges their pages into the first one, so the printed sheets
        /// for one set of rows end up next to each other.
        /// </summary>
        private static Ripartizione CreaReportRiparto(Preventivo preventivo, RipartizionePrintConfig cfg, List<Corpo> filtroCorpi)
        {
            var dataSource = new ReportRipartizioneDS(preventivo, cfg.AccorpaPosizioni, cfg.StampaPosizioniZero, cfg.ModalitaStampaSaldo, cfg.StampaColonneZero, cfg.TipoColonna, cfg.AccorpamentoPerRuolo, filtroCorpi);
            // The split counts the data columns, the balance columns and the extra columns from
            // the configuration. A slice can therefore end beyond the data columns by the value of
            // ColonneAggiuntive.
            int colonneTotali = dataSource.Colonne.Count + dataSource.ColonneSaldo.Count + cfg.ColonneAggiuntive;
            // Uses integer division, and a value of 0 for AdattaNumeroPagine throws
            // DivideByZeroException here. For example, 23 columns over 3 slices gives 7 columns
            // per slice.
            int numeroColonnePerPagina = colonneTotali / cfg.AdattaNumeroPagine;
            var carta3 = cfg.FormatoCarta == PrintConfig.FormatoCarta.A3;
            var landscape = cfg.OrientamentoPagina == PrintConfig.OrientamentoPagina.Orizzontale;

            Ripartizione mainReport = null;
            for (int i = 0; i < cfg.AdattaNumeroPagine; i++)
            {
                // Every slice except the last gets numeroColonnePerPagina columns, and the last
                // one takes the remainder. With 23 columns and 3 slices this gives 7, 7 and 23 −
                // 2·7 = 9, so no column is lost to rounding.
                int numeroColonne = i != cfg.AdattaNumeroPagine - 1 ? numeroColonnePerPagina : colonneTotali - i * numeroColonnePerPagina;
                // The starting column is 1-based. With 7 columns per slice, the slices start at
                // columns 1, 8 and 15.
                var report = new Ripartizione(dataSource, cfg, numeroColonne, i * numeroColonnePerPagina + 1, landscape, carta3, cfg.AccorpaPosizioni, "Preventivo", cfg.TogliSaldoFinale, false);
                // The document must be rendered before its Pages collection holds anything that
                // can be moved into the main report.
                report.CreateDocument();
                if (mainReport == null)
                    mainReport = report;
                else
                {
                    for (int pag = 0; pag < report.Pages.Count; pag++)
                    {
                        // Interleaves pages so that page pag of every slice follows page pag of
                        // the slices before it. For slice 1, pages go to positions 1, 3, 5 and so
                        // on. For slice 2 over [A0,B0,A1,B1], page 0 is inserted at 2 and page 1
                        // (index 5) is appended, which gives [A0,B0,C0,A1,B1,C1]. Pages past the
                        // end of the main report are appended.
                        int index = (i + 1) * pag + i;
                        if (index <= mainReport.Pages.Count - 1)
                            mainReport.Pages.Insert(index, report.Pages[pag]);
                        else
                            mainReport.Pages.Add(report.Pages[pag]);
                    }
                }
            }
            // The first slice's report now holds the pages of every slice. It is null only when no
            // slice was rendered.
            return mainReport;
        }

        public static void StampaProspettoRate(Preventivo preventivo)
        {
            // This data source is built with defaults and no corpi filter, only to count columns
            // for the first estimate of the split. The report itself uses a new data source built
            // from the confirmed configuration.
            var dsProspetto = new ReportProspettoRateDS(preventivo, false, false, PrintConfig.AccorpamentoPerRuolo.NessunFiltro, null);

            // Unlike the riparto, there is no +3 in this estimate. For example, 12 columns on A4
            // portrait gives 12 / 10 + 1 = 2 slices, and 9 columns gives 1.
            var cfg = new ProspettoRatePrintConfig()
            {
                Titolo = "Prospetto rate preventivo",
                AdattaNumeroPagine = dsProspetto.Colonne.Count / 10 + 1,
                FormatoCarta = PrintConfig.FormatoCarta.A4,
                OrientamentoPagina = PrintConfig.OrientamentoPagina.Verticale,
                AccorpamentoPerRuolo = PrintConfig.AccorpamentoPerRuolo.NessunFiltro
            };
            // Same logic as the riparto handler, but based on the raw column count. For example,
            // 12 columns on A4 landscape gives 12 / 15 + 1 = 1.
            cfg.LayoutStampaChanged += (s, a) =>
            {
                if (a.FormatoCarta == PrintConfig.FormatoCarta.A3)
                {
                    if (a.OritamentoPagina == PrintConfig.OrientamentoPagina.Orizzontale)
                        cfg.AdattaNumeroPagine = dsProspetto.Colonne.Count / 30 + 1;
                    else
                        cfg.AdattaNumeroPagine = dsProspetto.Colonne.Count / 15 + 1;
                }
                if (a.FormatoCarta == PrintConfig.FormatoCarta.A4)
                {
                    if (a.OritamentoPagina == PrintConfig.OrientamentoPagina.Orizzontale)
                        cfg.AdattaNumeroPagine = dsProspetto.Colonne.Count / 15 + 1;
                    else
                        cfg.AdattaNumeroPagine = dsProspetto.Colonne.Count / 10 + 1;
                }
            };
            var dlg = new ConfiguraStampaDialog<ProspettoRatePrintConfig>(cfg);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            // A null list prints all corpi. Cancelling the selection dialog ends the print.
            List<Corpo> filtroCorpi = null;
            if (cfg.FiltroCorpi)
            {
                var dlgCorpi = new LookupItemMultiPcikerDialog<Corpo>("Selezione corpi", preventivo.Gestione.Condominio.Corpi);
                if (dlgCorpi.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                filtroCorpi = dlgCorpi.GetElementiSelezionati();
            }

            var report = CreaReportProspettoRate(preventivo, cfg, filtroCorpi);
            if (report == null)
                return;

            report.DisplayName = "Prospetto Rate";
            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(preventivo.Gestione), report);
        }

        /// <summary>
        /// Builds the rate table split into column slices, like CreaReportRiparto, but it counts
        /// only the data source columns. It can first remove the grand total column.
        /// </summary>
        private static ProspettoRate CreaReportProspettoRate(Preventivo preventivo, ProspettoRatePrintConfig cfg, List<Corpo> filtroCorpi)
        {
            var dataSource = new ReportProspettoRateDS(preventivo, cfg.AccorpaPosizioni, cfg.StampaPosizioniZero, cfg.AccorpamentoPerRuolo, filtroCorpi);
            //rimozione colonna saldo totale generale
            if (cfg.TogliSaldoFinale)
            {
                // Looks up the grand total column by its type. Removing it changes the column
                // count used below for the split.
                var saldoFinale = dataSource.Colonne.Where(x => x.TipoColonna == TipoColonnaProspetto.TotaleGenerale).FirstOrDefault();
                dataSource.Colonne.Remove(saldoFinale);
                // Renumbers the remaining columns so that NumeroColonna again equals position + 1.
                // This matters because each slice is given a 1-based starting column. For example,
                // removing column 4 of 6 leaves columns numbered 1, 2, 3, 5, 6, which become 1 to
                // 5.
                for (int i = 0; i < dataSource.Colonne.Count; i++)
                {
                    if (dataSource.Colonne[i].NumeroColonna != i + 1)
                        dataSource.Colonne[i].NumeroColonna = i + 1;
                }
            }
            //inizio generazione della stampa
            int numeroColonnePerPagina = dataSource.Colonne.Count / cfg.AdattaNumeroPagine;
            var carta3 = cfg.FormatoCarta == PrintConfig.FormatoCarta.A3;
            var landscape = cfg.OrientamentoPagina == PrintConfig.OrientamentoPagina.Orizzontale;
            ProspettoRate mainReport = null;
            for (int i = 0; i < cfg.AdattaNumeroPagine; i++)
            {
                // The last slice takes the remainder. For example, 11 columns over 2 slices gives
                // 5 and 6 columns.
                int numeroColonne = i != cfg.AdattaNumeroPagine - 1 ? numeroColonnePerPagina : dataSource.Colonne.Count - i * numeroColonnePerPagina;
                // The flag built from i is true only for the last slice, so only that slice's
                // report knows it is the final one.
                var report = new ProspettoRate(dataSource, cfg, numeroColonne, i * numeroColonnePerPagina + 1, landscape, carta3, i == cfg.AdattaNumeroPagine - 1, cfg.TogliSaldoFinale);
                report.CreateDocument();
                if (mainReport == null)
                    mainReport = report;
                else
                {
                    for (int pag = 0; pag < report.Pages.Count; pag++)
                    {
                        // Same interleaving as the riparto: page pag of slice i goes to position
                        // (i + 1)·pag + i, or at the end when that position is past the current
                        // page count.
                        int index = (i + 1) * pag + i;
                        if (index <= mainReport.Pages.Count - 1)
                            mainReport.Pages.Insert(index, report.Pages[pag]);
                        else
                            mainReport.Pages.Add(report.Pages[pag]);
                    }
                }
            }
            return mainReport;
        }

        /// <summary>
        /// Runs several budget prints in one pass and joins them into one document. The user
        /// chooses which ones run and in what order in a single dialog. Each selected part is
        /// rendered and its pages are appended after those of the parts before it.
        /// </summary>
        public static void StampaCumulativa(Preventivo preventivo)
        {
            var cfg = new PreventivoPrintConfig();
            var dlg = new ConfiguraStampaDialog<PreventivoPrintConfig>(cfg);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            // The corpi filter is asked once and shared by all four riparto and rate variants, but
            // not by the other prints.
            List<Corpo> filtroCorpi = null;
            if (cfg.FiltroCorpi)
            {
                var dlgCorpi = new LookupItemMultiPcikerDialog<Corpo>("Selezione corpi", preventivo.Gestione.Condominio.Corpi);
                if (dlgCorpi.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                filtroCorpi = dlgCorpi.GetElementiSelezionati();
            }

            SuiteReport mainReport = null;
            // The wait window opens only after both dialogs are confirmed, so a cancel never
            // leaves it open. Its message changes for each part being built.
            WaitUtils wait = new WaitUtils(null, "Stampa preventivo");
            wait.Open();

            // The user-set order numbers are the keys, so the loop below visits the prints in
            // ascending order, and that order becomes the page order. Two equal order numbers make
            // Add throw ArgumentException.
            SortedDictionary<int, TipoStampaPreventivo> stampe = new SortedDictionary<int, TipoStampaPreventivo>();
            stampe.Add(cfg.PreventivoOrd, TipoStampaPreventivo.Preventivo);
            stampe.Add(cfg.RipartoNormaleOrd, TipoStampaPreventivo.ProspettoRiparto);
            stampe.Add(cfg.RipartoAccorpatoOrd, TipoStampaPreventivo.ProspettoRipartoAccorpato);
            stampe.Add(cfg.RateNormaleOrd, TipoStampaPreventivo.ProspettoRate);
            stampe.Add(cfg.RateAccorpatoOrd, TipoStampaPreventivo.ProspettoRateAccorpato);
            stampe.Add(cfg.PreventivoTabellaOrd, TipoStampaPreventivo.PreventivoTabella);
            stampe.Add(cfg.VersamentiOrd, TipoStampaPreventivo.RiepilogoVersamenti);

            // All seven print types are always visited, but each one runs only when its boolean
            // flag in the configuration is true.
            foreach (var item in stampe)
            {
                switch (item.Value)
                {
                    case TipoStampaPreventivo.Preventivo:
                        if (cfg.Preventivo == true)
                        {
                            //Preventivo
                            wait.Message("Elaborazione preventivo");
                            // Each helper receives the report built so far and returns the merged
                            // result. Threading mainReport through the calls keeps the pages in
                            // order.
                            mainReport = StampaPreventivo(preventivo, cfg, mainReport);
                        }
                        break;
                    case TipoStampaPreventivo.ProspettoRiparto:
                        if (cfg.RipartoNormale == true)
                        {
                            //Prospetto riparto
                            wait.Message("Elaborazione riparto normale");
                            mainReport = StampaProspettoRiparto(preventivo, cfg, filtroCorpi, mainReport);
                        }
                        break;
                    case TipoStampaPreventivo.ProspettoRipartoAccorpato:
                        if (cfg.RipartoAccorpato == true)
                        {
                            //Prospetto riparto accorpato
                            wait.Message("Elaborazione riparto accorpato");
                            // The same riparto builder with accorpaPosizioni set to true gives the
                            // accorpato variant.
                            mainReport = StampaProspettoRiparto(preventivo, cfg, filtroCorpi, mainReport, true);
                        }
                        break;
                    case TipoStampaPreventivo.ProspettoRate:
                        if (cfg.RateNormale == true)
                        {
                            //Prospetto rate normale
                            wait.Message("Elaborazione prospetto rate");
                            mainReport = StampaProspettoRate(preventivo, cfg, filtroCorpi, mainReport);
                        }
                        break;
                    case TipoStampaPreventivo.ProspettoRateAccorpato:
                        if (cfg.RateAccorpato == true)
                        {
                            //Prospetto rate accorpato
                            wait.Message("Elaborazione prospetto rate accorpato");
                            // With accorpaPosizioni set to true, the rate print also gets
                            // "(accorpato)" added to its title.
                            mainReport = StampaProspettoRate(preventivo, cfg, filtroCorpi, mainReport, true);
                        }
                        break;
                    case TipoStampaPreventivo.PreventivoTabella:
                        if (cfg.PreventivoTabella == true)
                        {
                            //Preventivo per tabella
                            wait.Message("Elaborazione preventivo");
                            mainReport = StampaPreventivoTabella(preventivo, cfg, mainReport);
                        }
                        break;
                    case TipoStampaPreventivo.RiepilogoVersamenti:
                        if (cfg.Versamenti == true)
                        {
                            //Versamenti
                            var cfg2 = new PreventivoVersamentiPrintConfig();
                            wait.Message("Elaborazione versamenti");
                            if (cfg.VersamentiDettagliati)
                            {
                                var report = new StampaVersamentiDettagliatoPreventivo(preventivo, cfg2);
                                report.DisplayName = "Versamenti";
                                // The report is rendered before merging because Merge copies its
                                // pages into the main report.
                                report.CreateDocument();
                                mainReport = Merge(mainReport, report);
                            }
                            else
                            {
                                var report = new StampaVersamentiPreventivo(preventivo, cfg2);
                                report.DisplayName = "Versamenti";
                                report.CreateDocument();
                                mainReport = Merge(mainReport, report);
                            }
                        }
                        break;
                }
            }

            wait.Close();
            // Nothing is shown when no part was selected or every part produced no pages report.
            if (mainReport == null)
                return;
            mainReport.DisplayName = "Preventivo";
            GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(preventivo.Gestione), mainReport);
        }

        /// <summary>
        /// Copies the rate settings (the fields with the Rate prefix) and the shared header
        /// settings from the cumulative configuration into a rate configuration. It then builds the
        /// sliced report and appends it to mainReport.
        /// </summary>
        private static SuiteReport StampaProspettoRate(Preventivo preventivo, PreventivoPrintConfig cfg, List<Corpo> filtroCorpi, SuiteReport mainReport, bool accorpaPosizioni = false)
        {
            var cfg4 = new ProspettoRatePrintConfig();
            cfg4.AccorpaPosizioni = accorpaPosizioni;
            cfg4.AdattaNumeroPagine = cfg.RateAdattaNumeroPagine;
            cfg4.DataOra = cfg.DataOra;
            cfg4.FormatoCarta = cfg.RateFormatoCarta;
            cfg4.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfg4.IntestazioneStudio = cfg.IntestazioneStudio;
            cfg4.NumerazionePagine = cfg.NumerazionePagine;
            cfg4.OrientamentoPagina = cfg.RateOrientamentoPagina;
            cfg4.StampaPosizioniZero = cfg.RateStampaPosizioniZero;
            // For example, a rate title of "Rate" becomes "Rate (accorpato)" for the accorpato
            // variant.
            cfg4.Titolo = accorpaPosizioni ? $"{cfg.RateTitolo} (accorpato)" : cfg.RateTitolo;
            cfg4.StampaArrotondamento = cfg.StampaArrotondamento;
            cfg4.ColoreTotale = cfg.ColoreTotale;
            cfg4.ColoreCredito = cfg.ColoreCredito;
            cfg4.ColoreRateSubentro = cfg.ColoreRateSubentro;
            cfg4.StampaConfigurazioneRate = cfg.StampaConfigurazioneRate;
            cfg4.AccorpamentoPerRuolo = cfg.AccorpamentoPerRuoloProspettoRate;
            cfg4.TogliSaldoFinale = cfg.TogliSaldoFinaleRate;
            cfg4.TogliTabellaTrasferimentoSaldi = cfg.ProspettoRate_TogliTabellaTrasferimentoSaldi;
            // This can be null when RateAdattaNumeroPagine is zero or less. Merge then returns
            // mainReport unchanged.
            var report = CreaReportProspettoRate(preventivo, cfg4, filtroCorpi);
            mainReport = Merge(mainReport, report);
            return mainReport;
        }

        /// <summary>
        /// Maps the fields with the Preventivo prefix and the shared header settings into an
        /// accounts configuration. It renders the accounts report and appends its pages.
        /// </summary>
        private static SuiteReport StampaPreventivo(Preventivo preventivo, PreventivoPrintConfig cfg, SuiteReport mainReport)
        {
            var cfg2 = new PreventivoContiPrintConfig();
            cfg2.ContiAZero = cfg.PreventivoContiAZero;
            cfg2.DataOra = cfg.DataOra;
            cfg2.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfg2.IntestazioneStudio = cfg.IntestazioneStudio;
            cfg2.MastriAZero = cfg.PreventivoMastriAZero;
            cfg2.NumerazionePagine = cfg.NumerazionePagine;
            cfg2.StampaConti = cfg.PreventivoStampaConti;
            cfg2.Titolo = cfg.PreventivoTitolo;
            cfg2.AccorpamentoPerRuolo = cfg.AccorpamentoPerRuoloConti;
            var report = new PreventivoConti(preventivo, cfg2);
            report.CreateDocument();
            mainReport = Merge(mainReport, report);
            return mainReport;
        }

        /// <summary>
        /// Builds the accounts-by-table part from the same Preventivo settings as StampaPreventivo,
        /// but with the table report class.
        /// </summary>
        private static SuiteReport StampaPreventivoTabella(Preventivo preventivo, PreventivoPrintConfig cfg, SuiteReport mainReport)
        {
            // When the budget cannot be printed by table, the error is shown and mainReport is
            // returned unchanged. The cumulative print then goes on with the other parts.
            if (!preventivo.IsValidStampaTabellare())
            {
                Utils.Msg.Error("In caso di elaborazione di bilanci con criteri di riparto nucleo familiare o prointestatario\nnon è possibile effettuare stampa per tabella.");
                return mainReport;
            }
            var cfg2 = new PreventivoContiPrintConfig();
            cfg2.ContiAZero = cfg.PreventivoContiAZero;
            cfg2.DataOra = cfg.DataOra;
            cfg2.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfg2.IntestazioneStudio = cfg.IntestazioneStudio;
            cfg2.MastriAZero = cfg.PreventivoMastriAZero;
            cfg2.NumerazionePagine = cfg.NumerazionePagine;
            cfg2.StampaConti = cfg.PreventivoStampaConti;
            cfg2.Titolo = cfg.PreventivoTitolo;
            cfg2.AccorpamentoPerRuolo = cfg.AccorpamentoPerRuoloConti;
            var report = new PreventivoContixTabella(preventivo, cfg2);
            report.CreateDocument();
            mainReport = Merge(mainReport, report);
            return mainReport;
        }

        /// <summary>
        /// Maps the fields with the Riparto prefix and the shared header settings into a riparto
        /// configuration. It builds the sliced riparto report and appends it to mainReport.
        /// </summary>
        private static SuiteReport StampaProspettoRiparto(Preventivo preventivo, PreventivoPrintConfig cfg, List<Corpo> filtroCorpi, SuiteReport mainReport, bool accorpaPosizioni = false)
        {
            var cfg3 = new RipartizionePrintConfig();
            cfg3.AccorpaPosizioni = accorpaPosizioni;
            // The slice count is taken directly from the cumulative configuration. No layout
            // handler recomputes it here, unlike StampaProspettoRiparto.
            cfg3.AdattaNumeroPagine = cfg.RipartoAdattaNumeroPagine;
            cfg3.DataOra = cfg.DataOra;
            cfg3.FormatoCarta = cfg.RipartoFormatoCarta;
            cfg3.IntestazioneCondominio = cfg.IntestazioneCondominio;
            cfg3.IntestazioneStudio = cfg.IntestazioneStudio;
            cfg3.ModalitaStampaSaldo = cfg.RipartoModalitaStampaSaldo;
            cfg3.NumerazionePagine = cfg.NumerazionePagine;
            cfg3.OrientamentoPagina = cfg.RipartoOrientamentoPagina;
            cfg3.StampaPosizioniZero = cfg.RipartoStampaPosizioniZero;
            cfg3.Titolo = cfg.RipartoTitolo;
            cfg3.StampaTotaleVersamenti = cfg.RipartoStampaVersamenti;
            cfg3.StampaColonneZero = cfg.RipartoStampaColonneZero;
            cfg3.TipoColonna = cfg.TipoColonna;
            cfg3.SeparaVersamentiSaldo = cfg.SeparaVersamentiSaldo;
            cfg3.AccorpamentoPerRuolo = cfg.AccorpamentoPerRuoloRiparto;
            cfg3.TogliSaldoFinale = cfg.TogliSaldoFinaleRiparto;
            cfg3.TogliTabellaTrasferimentoSaldi = cfg.TogliTabellaTrasferimentoSaldi;
            var report = CreaReportRiparto(preventivo, cfg3, filtroCorpi);
            mainReport = Merge(mainReport, report);
            return mainReport;
        }

        /// <summary>
        /// Joins two reports by moving B's pages onto the end of A. A is changed and returned. When
        /// only one report is not null, it is returned as is, and two nulls give null.
        /// </summary>
        private static SuiteReport Merge(SuiteReport reportA, SuiteReport reportB)
        {
            if (reportA == null && reportB == null)
                return null;
            else if (reportA != null && reportB != null)
            {
                reportA.Pages.AddRange(reportB.Pages);
                return reportA;
            }
            else
                return reportA ?? reportB;
        }

        /// <summary>
        /// Permette di stampare gli estratti di riparto personali
        /// </summary>
        /// <param name="currentPreventivo"></param>
        /// <param name="prospetti"></param>
        public static void StampaRipartizioni(Preventivo currentPreventivo, IList<ProspettoIntestatario> prospetti)
        {
            // Shows the configuration dialog, then builds one data source for each recipient of
            // the prospetti. Each one is merged with the selected template, and the documents are
            // listed in the chosen order.
            var cfg = new RipartizionePersonalePrintConfig();
            var dlg = new ConfiguraStampaDialog<RipartizionePersonalePrintConfig>(cfg);
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            // When no template is selected, the method ends without any message and produces no
            // documents.
            var template = ModelliUtils.SelezionaModello(currentPreventivo.Gestione.Condominio.Studio, DefinizioneModello.PreventiviConsuntivi.RIPARTIZIONE_PERSONALE, false);
            if (template != null)
            {
                var dsList = RipartizionePersonale.GeneraDataSource(currentPreventivo, prospetti.Cast<IProspettoIntestatario>().ToList(), cfg.AccorpaPosizioni);

                // Accorpated positions always sort by name, whatever Ordinamento says. Otherwise
                // an Ordinamento value of 0 also sorts by name, and any other value sorts by unit
                // code.
                int ordNum = cfg.AccorpaPosizioni ? 0 : (int)cfg.Ordinamento;

                var reports = new List<RtfReportDestinatario>();

                List<DataSourceSoggetto<RipartizionePersonale>> dsList2;
                if (ordNum == 0)
                    dsList2 = dsList.OrderBy(x => x.Soggetto.Denominazione).ToList();
                else
                    dsList2 = dsList.OrderBy(x => x.DataSource.Unita.MinOrDefault(u => u.Codice, string.Empty)).ToList();

                // The counter runs across all recipients, so documents stay numbered in order. For
                // example, if the first recipient yields 2 documents they get 1 and 2, and the
                // next recipient's first document gets 3.
                int sort = 1;
                foreach (var item in dsList2)
                {
                    var docList = ModelliUtils.GeneraDocumentiPerTuttiDestinatari(item.Soggetto, template, item.DataSource);
                    docList.ForEach(x => x.Ordinamento = sort++);
                    reports.AddRange(docList);
                }
                // Shows the documents as a list bound to the condominium's Id, rather than as one
                // merged report.
                GenericReportManager.ShowReportList(GenericReportBundleType.Condominio, currentPreventivo.Gestione.Condominio.Id, reports, "Ripartizioni Personali", null);
            }
        }
    }
}
