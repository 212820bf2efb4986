/*
 * Emails reminders (solleciti) and archives them. InviaMailSolleciti first records a reason on
 * each reminder whose recipient lacks email addresses. Then, for each container whose recipient
 * has an address from GetIndirizziEmail(true), it builds the message from the studio settings,
 * sends the attachments with archiving, and marks the reminder Inviato. It is an iterator: nothing
 * runs until the caller enumerates, and each sent container is committed before it is yielded.
 * Sending is paced by a DELAY pause after every tenth attempt.
 */
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.ConfigModel;
using TormeRa.Forms.Input;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Rate.Utils;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Studi;
using TormeRa.Reporting.InvioEmail;
using TormeRa.Reporting.ReportContainers;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.Rate;
using TormeRa.Services;
using DevExpress.Xpo;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TormeRa.Dto.MailSender;
using TormeRa.Reporting.Destinatari;

namespace TormeRa.Reporting.ProcessoStampa.Services
{
    public class ProcessoStampaService
    {




        private UnitOfWork uowConfig;
        /// <summary>
        /// Without an argument a new unit of work over SuiteApp.ConfigDataLayer is created;
        /// uowConfig supplies the EMAIL settings and is passed to every send.
        /// </summary>
        public ProcessoStampaService(UnitOfWork uowConfigVar = null)
        {
            if (uowConfigVar == null)
            {
                uowConfigVar = new UnitOfWork(SuiteApp.ConfigDataLayer);
            }
            this.uowConfig = uowConfigVar;
        }
        public IEnumerable<GenericReportContainer> InviaMailSolleciti(
        List<RtfReportDestinatario> reportContainers,
        CategoriaDocumenti categoria,
        List<string> emailDestinatariSostitutive,
        Installazione installazione)
        {
            // Distinct collapses containers that reference the same reminder, so each reason is
            // set once.
            List<Sollecito> solleciti = reportContainers.Select(x => x.Sollecito).Distinct().ToList();
            foreach ( Sollecito sollecito  in solleciti.Where(x=>!x.Soggetto.GetIndirizziEmail(true).Any()) )
            {
                sollecito.RagioneMancatoInvioAutomatico = Model.Gestioni.Rate.Utils.StatoSollecitoRigariepilogoRateVersamenti.NessunaMailAbilitataAiSolleciti;
            }
            // Runs after the first loop, so a reminder matching both conditions ends with
            // NessunaMailPresente; the reasons are then committed through the first reminder's
            // session, and nothing is committed for an empty list.
            foreach (Sollecito sollecito in solleciti.Where(x => !x.Soggetto.GetIndirizziEmail(false).Any()))
            {
                sollecito.RagioneMancatoInvioAutomatico = Model.Gestioni.Rate.Utils.StatoSollecitoRigariepilogoRateVersamenti.NessunaMailPresente;
            }

            ((UnitOfWork)solleciti.FirstOrDefault()?.Session)?.CommitChanges();


            List<RtfReportDestinatario> rtfReports = new List<RtfReportDestinatario>();
            // Only these containers go on to sending; the others keep just the reason set above.
            rtfReports.AddRange(reportContainers.Where(x => x.Sollecito.Soggetto.GetIndirizziEmail(true).Count > 0 ).ToList());

            TechnicalConfigurationsService configService = new TechnicalConfigurationsService();
            // Loaded once and reused for every DELAY lookup in the loop.
            List<TechnicalConfigurations> emailConfigs = configService.GetConfigs(CategoryTC.EMAIL, uowConfig);
            StudioAmministratori studio = null;
            // Condominio and reminder are reloaded into this separate unit of work, so status
            // commits happen here, independent of the session the containers came from.
            using (UnitOfWork localUow = new UnitOfWork())
            {
                // Counts attempts that reached sending, successful or not, and drives the pacing
                // below.
                int counter = 0;


                foreach (RtfReportDestinatario rtfReportContainer in rtfReports)
                {
                    string oggettoDoc = string.Empty;
                    Condominio condominio = localUow.GetObjectByKey<Condominio>(rtfReportContainer.Sollecito.Condominio.Id);
                    oggettoDoc = condominio.DescrizioneEstesa;
                    MailSenderConArchiviazione mailSender = new MailSenderConArchiviazione(condominio);
                    studio = condominio.Studio;
                    // When InvioOk is false the container is skipped: nothing is yielded and the
                    // counter does not advance.
                    if (mailSender.InvioOk)
                    {
                        List<TipoContatto> tipoContatto = new List<TipoContatto>();
                        if (mailSender.StandardInvia)
                        {
                            tipoContatto.Add(TipoContatto.Email);
                        }
                        if (mailSender.PecInvia)
                        {
                            tipoContatto.Add(TipoContatto.EmailPec);
                        }


                        ComposizioneEmailDialog cmp = new ComposizioneEmailDialog();
                        cmp.Oggetto = string.Format("{0} - Solleciti", oggettoDoc);
                        if (!string.IsNullOrWhiteSpace(studio.FirmaEmailRtf))
                        {
                            cmp.LoadRtfTemplate(studio.FirmaEmailRtf);
                        }
                        // The body starts with the studio's initial text; the portal link is added
                        // only when the flag is true and the URL is not blank, and a null flag
                        // counts as false.
                        var testoMailSollecito = studio.StampaTestoIniziale + "\n\r";
                        if (studio.SollecitiAggiungiUrlPortaleCondomini.GetValueOrDefault() && !string.IsNullOrWhiteSpace(studio.WebUrlAccessoAlternativo))
                        {
                            testoMailSollecito = testoMailSollecito + "\n\rPer accedere all'area condomini: <a href='" + studio.WebUrlAccessoAlternativo + "'>Link</a><br />\n\r";
                        }

                        cmp.SetBodyText(testoMailSollecito);
                        mailSender.Oggetto = cmp.Oggetto;
                        mailSender.TitoloArchiviazione = cmp.Oggetto;
                        // The two trims strip the condominio description and then the dash from
                        // the subject's front; with "Via Roma 1 - Solleciti", "Via Roma 1" goes
                        // first, then "-", leaving "Solleciti" as the archive title.
                        mailSender.TitoloArchiviazione = mailSender.TitoloArchiviazione.TrimStart(oggettoDoc).SafeTrim();
                        mailSender.TitoloArchiviazione = mailSender.TitoloArchiviazione.TrimStart("-").SafeTrim();
                        mailSender.Messaggio = cmp.GetMailMessage();
                        // If archiving cannot be configured for the category, nothing is sent or
                        // counted.
                        if (mailSender.ConfiguraArchiviazione(true, categoria))
                        {
                            List<GenericReportContainer> reportsInviati = new List<GenericReportContainer>();
                            List<GenericReportContainer> reportsDaRiprovare = new List<GenericReportContainer>();
                            GenericReportContainer report = new GenericReportContainer(new SoggettoDestinatarioReport(rtfReportContainer.Sollecito.Soggetto));
                            // With CopiaProprietario the mail goes to the container's own
                            // Destinatario and the recipient name gets the " epc proprietario"
                            // suffix; otherwise it goes to the reminder's soggetto.
                            if (mailSender.InviaEmailFromBytes(report, null, rtfReportContainer.Allegati.ToList(), uowConfig, installazione, new ConfigInviaEmailFromBytes()
                            {
                                SollecitoAutomatico = true,
                                EmailDestinatariSostitutive = emailDestinatariSostitutive,
                                DestinatarioDenominazioneSuffix= rtfReportContainer.CopiaProprietario ? " epc proprietario" : ""

                            }, rtfReportContainer.CopiaProprietario ? rtfReportContainer.Destinatario : new SoggettoDestinatarioReport(rtfReportContainer.Sollecito.Soggetto), studio.Id))

                            {
                                reportsInviati.Add(report);

                                // Status is saved per item, so reminders already sent stay Inviato
                                // even if a later send throws or the caller stops enumerating.
                                Sollecito sollecitoLocale = localUow.GetObjectByKey<Sollecito>(rtfReportContainer.Sollecito.Id);
                                sollecitoLocale.Stato = StatoSollecito.Inviato;
                                sollecitoLocale.ModalitaInvio = SollecitoModalitaInvio.ConsegnaManuale;

                                localUow.CommitChanges();

                                // The caller receives each report only after its commit.
                                yield return report;
                            }
                            else
                            {
                                // A failed send is not yielded and leaves the reminder's status
                                // unchanged.
                                reportsDaRiprovare.Add(report);
                            }


                            counter++;

                            // Attempts 10, 20, 30 and so on trigger the pause; a null host skips
                            // it.
                            if (counter % 10 == 0)
                            {
                                string host = mailSender.GetHost();
                                if (host != null)
                                {
                                    // A host-specific DELAY entry, matched by its last parameter
                                    // appearing in the host name, takes priority over the plain
                                    // "DELAY" entry. If neither exists, conf is null and the pause
                                    // is skipped.
                                    var ecs = emailConfigs.Where(ec => ec.Parametro.StartsWith("DELAY"));
                                    // Only entries with more than one parameter qualify, and
                                    // Contains is case-sensitive: host "mail.abc.it" matches a
                                    // last parameter "abc" but not "ABC".
                                    var conf = ecs.FirstOrDefault(d => d.GetParametri().Count > 1 && host.Contains(d.GetParametri().LastOrDefault()));
                                    if (conf == null)
                                    {
                                        conf = ecs.FirstOrDefault(d => d.Parametro == "DELAY");
                                    }
                                    if (conf != null)
                                    {
                                        // The integer value is taken as milliseconds and blocks
                                        // the thread enumerating the results.
                                        System.Threading.Thread.Sleep(conf.GetValoreInt());
                                    }
                                }
                            }
                        }
                    }
                }
            }


        }

    }
}
