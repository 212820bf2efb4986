/*
 * Builds and shows printouts for payment notices, reminders (solleciti) and statements of account
 * (estratticonto), and can archive reminder documents as PDF attachments. Each public entry point
 * takes an optional AvvisiPrintUtilsConfiguration that decides whether dialogs and the wait
 * indicator appear, whether the studio's "generate from document templates" flag is consulted, and
 * whether output is archived. For each condominio, reminders and statements follow one of two
 * paths: fixed report classes, or RTF templates from ConfigurazioneModelliSolleciti filled per
 * recipient by ModelliUtils. The template path also flags each document with its reminder and can
 * pass them to SalvaDocumentiReport, which converts each one to PDF, commits it as an
 * AllegatoSollecito and stores it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TormeRa.Core.Logging;
using TormeRa.DocumentStorage;
using TormeRa.Model;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Avvisi;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Reporting.MODELLI;
using DevExpress.XtraRichEdit;
using MoreLinq;
using TormeRa.Utils;
using TormeRa.Model.Anagrafiche;
using TormeRa.Reporting.ModelloDataSources.Rate;
using TormeRa.Reporting.ProcessoStampa;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.Rate.DataSources;

namespace TormeRa.Reporting.Stampe.Rate
{
    public class AvvisiPrintUtils
    {
        /// <summary>
        /// Shared by every static method here; errors caught in the print methods are logged
        /// through it before they return.
        /// </summary>
        private static ILog Log = LogProvider.GetCurrentClassLogger();
        #region Configurazione

        /// <summary>
        /// Options passed to the print methods; a null argument is replaced by a new instance, so
        /// these defaults apply: dialogs on, studio flag checked, archiving off, EnableSolleciti
        /// false.
        /// </summary>
        public class AvvisiPrintUtilsConfiguration
        {
            public AvvisiPrintUtilsConfiguration()
            {
                EnableDocumentDialog = true;
                // When true, the fixed report classes are used if the studio's
                // GeneraSollecitiDaModelliDocumento is false; when false, the template path is
                // taken whatever the studio flag says.
                CheckGeneraDaModelliDocumento = true;
                EnableDocumentArchive = false;
            }

            public bool EnableDocumentDialog { get; set; }

            public bool CheckGeneraDaModelliDocumento { get; set; }

            /// <summary>
            /// Only acted on in the template path; there the generated documents are converted and
            /// saved as attachments of their reminder.
            /// </summary>
            public bool EnableDocumentArchive { get; set; }
            /// <summary>
            /// Not read here; its value is handed to the reminder reports and to the
            /// ConfigurazioneReportSollecito added to each template document.
            /// </summary>
            public bool EnableSolleciti { get; set; }
        }

        #endregion

        #region FoglioRiscossioni

        /// <summary>
        /// Lets the user adjust a FoglioRiscossioniPrintConfig in a dialog, then shows one report
        /// built from all the given notices with it.
        /// </summary>
        public static void StampaFoglioRiscossioni(List<Model.Gestioni.Avvisi.AvvisoPagamento> avvisi)
        {
            FoglioRiscossioniPrintConfig printConfig = new FoglioRiscossioniPrintConfig();

            ConfiguraStampaDialog<FoglioRiscossioniPrintConfig> printDialog = new ConfiguraStampaDialog<FoglioRiscossioniPrintConfig>(printConfig);

            // Anything but OK, including closing the dialog, ends here with no report.
            if (printDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            FoglioRiscossioni foglioRiscossioni = new FoglioRiscossioni(avvisi, printConfig) { DisplayName = "Foglio Riscossioni" };

            GenericReportManager.ShowReport(foglioRiscossioni);
        }

        #endregion

        #region Solleciti

        /// <summary>
        /// Produces reminder documents grouped by condominio and returns the template-generated
        /// ones. Returns null when the list is empty or an exception is caught; documents from the
        /// fixed-report path are shown per condominio but never added to the returned list.
        /// sogliaMinima only filters owner copies, never the main reminder.
        /// </summary>
        public static List<RtfReportDestinatario> StampaSolleciti(
            List<TormeRa.Model.Gestioni.Solleciti.Sollecito> solleciti,
            AvvisiPrintUtilsConfiguration configuration = null,
            decimal sogliaMinima = 0)
        {
            if (configuration == null)
            {
                configuration = new AvvisiPrintUtilsConfiguration();
            }

            // Created only when dialogs are enabled; every later use is guarded by the same flag,
            // so with dialogs off it stays null and is never touched.
            WaitUtils waitingIndicator = null;

            if (configuration.EnableDocumentDialog)
            {
                waitingIndicator = new WaitUtils(null, "Stampa solleciti");
            }

            try
            {
                if (solleciti.Count == 0)
                {
                    if (configuration.EnableDocumentDialog)
                    {
                        Msg.Information("Nessun sollecito da stampare");
                    }

                    return null;
                }

                if (configuration.EnableDocumentDialog)
                {
                    waitingIndicator.Open();
                }

                // Distinct condominio ids, with null as its own group. The query is deferred, so
                // it is enumerated again by the loop and by Count() at the end.
                var condominiSollecito = solleciti.Select(x => x.Condominio?.Id).Distinct();

                List<RtfReportDestinatario> rtfList = new List<RtfReportDestinatario>();

                foreach (Guid? idCondominio in condominiSollecito)
                {
                    // Matches reminders to the current id, pairing null with null so reminders
                    // without a condominio form one group.
                    var solleciti1 = solleciti.Where(x => (x.Condominio == null && idCondominio == null) || (x.Condominio != null && x.Condominio.Id == idCondominio));
                    // Every reminder in the group shares this condominio, so the first one
                    // supplies the studio settings for the whole group.
                    Condominio condominio = solleciti1.FirstOrDefault().Condominio;

                    // Fixed-report path: one Solleciti.Sollecito report per reminder plus a
                    // SollecitoCopiaConoscenza per extra owner, shown for this condominio alone.
                    if (!condominio.Studio.GeneraSollecitiDaModelliDocumento && configuration.CheckGeneraDaModelliDocumento)
                    {
                        if (configuration.EnableDocumentDialog)
                        {
                            waitingIndicator.Open();
                        }

                        var rtfReportDestinatarioList = new List<SuiteReportDestinatario>();

                        // Ordered by recipient name so the printed bundle follows that order; the
                        // template path below uses the same order.
                        foreach (var s in solleciti1.OrderBy(s => s.Soggetto.Denominazione))
                        {
                            SollecitoSoggettoDS sds = new SollecitoSoggettoDS(s);
                            rtfReportDestinatarioList.Add(new Solleciti.Sollecito(sds, s, configuration.EnableSolleciti));

                            //copia al proprietario
                            if (s.InviaCopiaProprietario && s.Intestatari.Sum(i => i.Intestatario.GetAltriProprietari(s.DataProprietario ?? s.DataGenerazione).Count()) > 0)
                            {
                                // Other owners of every intestatario at DataProprietario, or at
                                // DataGenerazione when that is null; grouping by Soggetto keeps
                                // one copy per owner even when several intestatari share them.
                                var proprietari = s.Intestatari.SelectMany(i => i.Intestatario.GetAltriProprietari(s.DataProprietario ?? s.DataGenerazione)).GroupBy(i => i.Soggetto).Select(i => i.Key);

                                foreach (Soggetto proprietario in proprietari)
                                {
                                    if (configuration.EnableDocumentDialog)
                                    {
                                        waitingIndicator.Message($"Generazione copia conoscenza per {s.Soggetto} proprietario {proprietario.Denominazione}");
                                    }

                                    // The residual is the sum of TotaleRata minus TotaleVersato
                                    // over the reminder's rates, the same for every owner, so
                                    // falling short skips all copies. Example: rates of 100 (60
                                    // paid) and 50 (50 paid) leave 40; with sogliaMinima 50 no
                                    // copy is made.
                                    if (sogliaMinima > 0)
                                    {
                                        if (s.Rate.Sum(x => x.Rata.TotaleRata - x.Rata.TotaleVersato) < sogliaMinima)
                                        {
                                            continue;
                                        }
                                    }

                                    rtfReportDestinatarioList.Add(new SollecitoCopiaConoscenza(new SollecitoSoggettoDS(s, proprietario)));
                                }
                            }
                        }

                        if (configuration.EnableDocumentDialog)
                        {
                            waitingIndicator.Close();
                        }

                        if (configuration.EnableDocumentDialog)
                        {
                            // Shown here and not added to rtfList, so this group is left out of
                            // both the final bundle and the return value.
                            GenericReportManager.ShowReportList(
                                GenericReportBundleType.Condominio,
                                condominio.Id,
                                rtfReportDestinatarioList,
                                "Sollecito");
                        }
                    }
                    else
                    {
                        if (configuration.EnableDocumentDialog)
                        {
                            waitingIndicator.Open();
                        }

                        // Template path: each reminder is filled into a template chosen by its
                        // TipoSollecito and by whether legal action is in progress.
                        var modelliSollecito = new ConfigurazioneModelliSolleciti(condominio.Studio);
                        // Index where this condominio's documents start in rtfList, so archiving
                        // below handles only the ones added in this pass.
                        int primoDocumentoCondominio = rtfList.Count;

                        foreach (var s in solleciti1.OrderBy(s => s.Soggetto.Denominazione))
                        {
                            List<RtfReportDestinatario> rtfReportDestinatarioList = new List<RtfReportDestinatario>();

                            // Data source for the reminder template; ShowDownPayment defaults to
                            // false when the studio leaves it unset.
                            var sollecito = new TormeRa.Reporting.ModelloDataSources.Rate.Solleciti.Sollecito(s, condominio.Studio.ShowDownPayment ?? false);

                            ModelloDocumentoTmp modelloRtf = null;
                            ModelloDocumentoTmp modelloRtfProprietario = null;

                            // If any rate of the reminder has legal action in progress, the PL
                            // template variants are used for both the debtor and the owner copy.
                            if (s.Rate.Any(r => r.Rata.PraticaLegaleInCorso))
                            {
                                switch (sollecito.TipoSollecito)
                                {
                                    case TipoSollecito.Primo:
                                        modelloRtf = modelliSollecito.PrimoPL;
                                        modelloRtfProprietario = modelliSollecito.PrimoProprietarioPL;
                                        break;
                                    case TipoSollecito.Secondo:
                                        modelloRtf = modelliSollecito.SecondoPL;
                                        modelloRtfProprietario = modelliSollecito.SecondoProprietarioPL;
                                        break;
                                    case TipoSollecito.Successivi:
                                        modelloRtf = modelliSollecito.SuccessiviPL;
                                        modelloRtfProprietario = modelliSollecito.SuccessiviProprietarioPL;
                                        break;
                                }
                            }
                            else
                            {
                                switch (sollecito.TipoSollecito)
                                {
                                    case TipoSollecito.Primo:
                                        modelloRtf = modelliSollecito.Primo;
                                        modelloRtfProprietario = modelliSollecito.PrimoProprietario;
                                        break;
                                    case TipoSollecito.Secondo:
                                        modelloRtf = modelliSollecito.Secondo;
                                        modelloRtfProprietario = modelliSollecito.SecondoProprietario;
                                        break;
                                    case TipoSollecito.Successivi:
                                        modelloRtf = modelliSollecito.Successivi;
                                        modelloRtfProprietario = modelliSollecito.SuccessiviProprietario;
                                        break;
                                }
                            }

                            // ModelliUtils may return several documents for one subject, one per
                            // recipient it resolves, all added to this reminder's list.
                            rtfReportDestinatarioList.AddRange(ModelliUtils.GeneraDocumentiPerTuttiDestinatari(s.Soggetto, modelloRtf.DocumentData, sollecito));

                            //copia al proprietario
                            if (s.InviaCopiaProprietario && s.Intestatari.Sum(i => i.Intestatario.GetAltriProprietari(s.DataProprietario ?? s.DataGenerazione).Count()) > 0)
                            {
                                var proprietari = s.Intestatari.SelectMany(i => i.Intestatario.GetAltriProprietari(s.DataProprietario ?? s.DataGenerazione)).GroupBy(i => i.Soggetto).Select(i => i.Key);

                                foreach (Soggetto proprietario in proprietari)
                                {
                                    if (configuration.EnableDocumentDialog)
                                    {
                                        waitingIndicator.Message($"Generazione copia conoscenza per {s.Soggetto} proprietario {proprietario.Denominazione}");
                                    }

                                    // Same residual threshold as in the fixed-report path; a
                                    // shortfall skips every owner copy for this reminder.
                                    if (sogliaMinima > 0)
                                    {
                                        if (s.Rate.Sum(x => x.Rata.TotaleRata - x.Rata.TotaleVersato) < sogliaMinima)
                                        {
                                            continue;
                                        }
                                    }

                                    // Owner-specific data source; a copy is generated only when
                                    // both its total amount and its remaining balance are above
                                    // zero, so owners with nothing due get nothing.
                                    var sollecitoProprietario = new TormeRa.Reporting.ModelloDataSources.Rate.Solleciti.SollecitoProprietario(proprietario, s);

                                    if (sollecitoProprietario.TotaleImporto > 0 && sollecitoProprietario.TotaleResiduo > 0)
                                    {
                                        var documentiProprietarioPaganteRata = ModelliUtils.GeneraDocumentiPerTuttiDestinatari(proprietario, modelloRtfProprietario.DocumentData, sollecitoProprietario);
                                        foreach (RtfReportDestinatario rtfReportDestinatario in documentiProprietarioPaganteRata)
                                        {
                                            // Marks the documents as owner copies so later
                                            // handling can tell them apart from the debtor's.
                                            rtfReportDestinatario.CopiaProprietario = true;
                                        }

                                        rtfReportDestinatarioList.AddRange(documentiProprietarioPaganteRata);
                                    }
                                }
                            }

                            // Every document of this reminder, debtor and owner copies alike, is
                            // linked to it; SalvaDocumentiReport skips documents without this
                            // link. The added configuration asks for the mail send status to be
                            // updated.
                            rtfReportDestinatarioList.ForEach(x =>
                            {
                                x.Sollecito = s;

                                x.Configurazioni.Add(new ConfigurazioneReportSollecito(ActionConfigurazioneReport.CONFIGURAZIONE_SOLLECITO)
                                {
                                    AggiornaStatoInvioMail = true,
                                    EnableSolleciti = configuration.EnableSolleciti
                                });
                            });

                            rtfList.AddRange(rtfReportDestinatarioList);
                        }

                        if (configuration.EnableDocumentArchive)
                        {
                            // Only this condominio's slice is converted and committed, so groups
                            // already archived in earlier passes are not saved twice.
                            SalvaDocumentiReport(rtfList.Skip(primoDocumentoCondominio).ToList());
                        }

                        if (configuration.EnableDocumentDialog)
                        {
                            waitingIndicator.Close();
                        }
                    }
                }

                // One combined bundle of all template documents: grouped under the condominio when
                // exactly one distinct id was found, otherwise under the studio of the first
                // reminder's condominio.
                if (configuration.EnableDocumentDialog && rtfList != null && rtfList.Count() > 0)
                {
                    if (condominiSollecito != null && condominiSollecito.Count() == 1)
                    {
                        GenericReportManager.ShowReportList(GenericReportBundleType.Condominio, solleciti.FirstOrDefault().Condominio.Id, rtfList, "Sollecito", null);
                    }
                    else
                    {
                        GenericReportManager.ShowReportList(GenericReportBundleType.Studio, solleciti.FirstOrDefault().Condominio.Studio.Id, rtfList, "Sollecito", null);
                    }
                }

                return rtfList;
            }
            catch (Exception ex)
            {
                // The indicator exists only with dialogs on, so closing is guarded by the same
                // flag.
                if (configuration.EnableDocumentDialog)
                {
                    waitingIndicator.Close();
                }

                Log.ErrorException(nameof(StampaSolleciti), ex);

                // The error message appears only when both archiving and dialogs are enabled;
                // otherwise the failure is only logged and null is returned.
                if (configuration.EnableDocumentArchive && configuration.EnableDocumentDialog)
                {
                    Msg.Error("Errore durante la stampa dei solleciti");
                }

                return null;
            }
        }

        #region Salvataggio documenti report

        /// <summary>
        /// For every document linked to a reminder: reads its file as OpenXml, exports it to PDF in
        /// memory, and saves the bytes as a new AllegatoSollecito of that reminder.
        /// </summary>
        private static void SalvaDocumentiReport(List<RtfReportDestinatario> rtfList)
        {
            foreach (RtfReportDestinatario rL in rtfList.Where(rL => rL.Sollecito != null))
            {
                byte[] pdfBytes;

                // The whole file is read into memory first, so the file is not held open while the
                // rich-edit server parses it.
                using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(rL.FileName)))
                {
                    ms.Position = 0;

                    RichEditDocumentServer server = new RichEditDocumentServer();
                    server.LoadDocument(ms, DevExpress.XtraRichEdit.DocumentFormat.OpenXml);

                    using (MemoryStream pdfStream = new MemoryStream())
                    {
                        // Uses the shared default PDF options from PrintUtils so archived files
                        // match other PDF exports.
                        server.ExportToPdf(pdfStream, PrintUtils.DefaultPdfExportOptions);

                        pdfStream.Position = 0;
                        pdfBytes = pdfStream.ToArray();
                    }
                }

                // The attachment is created in the reminder's own session so it can be added to
                // its Allegati; a session that is not a UnitOfWork makes this cast throw.
                var uow = (DevExpress.Xpo.UnitOfWork)rL.Sollecito.Session;

                AllegatoSollecito allegatoSollecito = new AllegatoSollecito(uow)
                {
                    NomeFile = Path.GetFileNameWithoutExtension(rL.FileName),
                    Estensione = ".pdf",
                    Dimensione = pdfBytes.Length,
                    Contenuto = pdfBytes
                };

                rL.Sollecito.Allegati.Add(allegatoSollecito);

                uow.Save(allegatoSollecito);
                // Committed once per document, so attachments saved before a later failure stay in
                // the database.
                uow.CommitChanges();

                // Content goes to document storage only after the commit, and the attachment is
                // then also recorded on the report object.
                DocumentStorageManager.StoreDocument(allegatoSollecito, allegatoSollecito.Contenuto);

                rL.Allegati.Add(allegatoSollecito);
            }
        }

        #endregion

        #endregion

        #region Estratticonto

        /// <summary>
        /// Builds statements of account for the subjects of the given reminders over the given
        /// gestioni, with rates up to rateAl and payments up to versamentiAl, then shows them for
        /// the single condominio passed in. Returns nothing; errors are logged and, depending on
        /// the configuration, reported.
        /// </summary>
        public static void StampaEstratticontoPerSolleciti(
            List<TormeRa.Model.Gestioni.Solleciti.Sollecito> solleciti,
            Condominio condominio,
            List<Gestione> gestioni,
            DateTime rateAl,
            DateTime versamentiAl,
            AvvisiPrintUtilsConfiguration configuration = null)
        {
            if (configuration == null)
            {
                configuration = new AvvisiPrintUtilsConfiguration();
            }

            WaitUtils waitingIndicator = null;

            if (configuration.EnableDocumentDialog)
            {
                waitingIndicator = new WaitUtils(null, "Stampa estratticonto");
            }

            try
            {
                if (solleciti.Count == 0)
                {
                    if (configuration.EnableDocumentDialog)
                    {
                        Msg.Information("Nessun estrattoconto da stampare");
                    }

                    return;
                }

                if (configuration.EnableDocumentDialog)
                {
                    waitingIndicator.Open();
                }

                // One entry per subject holding the greatest TipoSollecito among its reminders,
                // which later picks the statement template. Example: a subject with a Primo and a
                // Secondo reminder gets whichever of the two has the greater enum value.
                var soggettoType = solleciti.GroupBy(x => x.Soggetto).Select(sG => new { Soggetto = sG.Key, TipoSollecito = sG.Max(s => s.TipoSollecito) }).ToList();

                // One statement per subject; units are merged and payments from other gestioni are
                // left out.
                var listaestrattoconto = EstrattocontoDS.CreaEstratticonto(
                    soggettoType.Select(x => x.Soggetto).ToList(),
                    condominio,
                    gestioni,
                    new EstrattocontoDSConfig
                    {
                        DataRate = rateAl,
                        DataVersamenti = versamentiAl,
                        AccorpaUnita = true,
                        EscludiVersamentiAltreGestioni = true
                    });

                // Fixed-report path: Estrattoconto reports with the studio logo header and no unit
                // legend at the foot of the page, ordered by subject name.
                if (!condominio.Studio.GeneraSollecitiDaModelliDocumento && configuration.CheckGeneraDaModelliDocumento)
                {
                    if (configuration.EnableDocumentDialog)
                    {
                        waitingIndicator.Open();
                    }

                    var estrattocontoConfig = new EstrattocontoConfig()
                    {
                        IntestazioneStudio = TormeRa.Reporting.PrintConfig.TipoIntestazioneStudio.Logo,
                        VisualizzaLegendaUnitaAPiePagina = false
                    };

                    // The empty second argument is passed unchanged to every report.
                    var estratticontoList1 = listaestrattoconto.OrderBy(x => x.Soggetto.Denominazione).Select(r => new Estrattoconto(r, "", estrattocontoConfig)).ToList();

                    if (configuration.EnableDocumentDialog)
                    {
                        GenericReportManager.ShowReportList(GenericReportBundleType.Condominio, condominio.Id, estratticontoList1, "Estrattoconto");
                    }
                }
                else
                {
                    if (configuration.EnableDocumentDialog)
                    {
                        waitingIndicator.Open();
                    }

                    // Template path: a template chosen by the subject's TipoSollecito, filled with
                    // an EstrattoConto data source for each statement.
                    var modelliSollecito = new ConfigurazioneModelliSolleciti(condominio.Studio);

                    List<RtfReportDestinatario> estratticontoList2 = new List<RtfReportDestinatario>();

                    foreach (EstrattocontoDS s in listaestrattoconto.OrderBy(s => s.Soggetto.Denominazione))
                    {
                        var estrattoconto = new TormeRa.Reporting.ModelloDataSources.Rate.EstrattoConto(s);

                        // Matched by subject Id against the grouping above; each statement subject
                        // comes from that grouping, so a match exists.
                        TipoSollecito tipoSollecito = soggettoType.First(x => x.Soggetto.Id == s.Soggetto.Id).TipoSollecito;
                        ModelloDocumentoTmp modelloRtf = null;

                        switch (tipoSollecito)
                        {
                            case TipoSollecito.Primo:
                                modelloRtf = modelliSollecito.EstrattocontoPrimo;
                                break;
                            case TipoSollecito.Secondo:
                                modelloRtf = modelliSollecito.EstrattocontoSecondo;
                                break;
                            case TipoSollecito.Successivi:
                                modelloRtf = modelliSollecito.EstrattocontoSuccessivi;
                                break;
                        }

                        estratticontoList2.AddRange(ModelliUtils.GeneraDocumentiPerTuttiDestinatari(s.Soggetto, modelloRtf.DocumentData, estrattoconto));
                    }

                    if (configuration.EnableDocumentDialog)
                    {
                        waitingIndicator.Close();
                    }

                    if (configuration.EnableDocumentDialog)
                    {
                        // Shown under the condominio and labelled "Sollecito", like the reminder
                        // bundles.
                        GenericReportManager.ShowReportList(GenericReportBundleType.Condominio, condominio.Id, estratticontoList2, "Sollecito", null);
                    }

                    if (configuration.EnableDocumentArchive)
                    {
                        // Links each reminder to the first document addressed to its subject; when
                        // a subject has several reminders, the last one processed is the one kept.
                        // Documents left unlinked are skipped by SalvaDocumentiReport.
                        foreach (TormeRa.Model.Gestioni.Solleciti.Sollecito sollecito in solleciti)
                        {
                            estratticontoList2.FirstOrDefault(x => x.Destinatario.Id == sollecito.Soggetto.Id).Sollecito = sollecito;
                        }

                        SalvaDocumentiReport(estratticontoList2);
                    }
                }
            }
            catch (Exception ex)
            {
                if (configuration.EnableDocumentDialog)
                {
                    waitingIndicator.Close();
                }

                Log.ErrorException(nameof(StampaEstratticontoPerSolleciti), ex);

                // As for reminders, the message needs both archiving and dialogs enabled;
                // otherwise the exception is only logged.
                if (configuration.EnableDocumentArchive && configuration.EnableDocumentDialog)
                {
                    Msg.Error("Errore durante la stampa degli estratticonto");
                }
            }
        }

        #endregion
    }
}
