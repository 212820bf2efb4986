/*
 * Runs automatic reminder generation for every studio not excluded by name. Each studio not
 * explicitly deactivated sets the current user's email, then each active condominio with a due
 * configuration gets reminder rows from RateService. The generated reminders are printed with
 * archiving, plus optional statements, filed under a "Solleciti" category, and the sendable ones
 * are emailed through ProcessoStampaService. Each condominio then has its schedule advanced, an
 * activity record written and one commit. A failure rolls back and moves on. A non-empty
 * sollecitiDaRigenerare turns the run into a regeneration: no due-date check, no emails, no
 * schedule change.
 */
using TormeRa.ConfigModel;
using TormeRa.Forms.Input;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni.Rate.Utils;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Studi;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.Reporting.Stampe.Rate;
using DevExpress.Xpo;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ProcessoStampa.Services
{
    public class SollecitiService
    {
        /// <summary>
        /// Studios whose Denominazione equals an entry exactly are skipped.
        /// </summary>
        private readonly List<string> studiEsclusi = new List<string>()
        {
            "APP TESTER"
        };

        public SollecitiService()
        {

        }

        public void EseguiGenerazioneSolleciti(
            UnitOfWork uowConfig,
            Installazione installazione,
            UnitOfWork uowInstallazione,
            ILog log=null,
            List<Sollecito> sollecitiDaRigenerare=null
            )
        {
            // Null becomes empty, so the Any() checks below tell a scheduled run (empty) from a
            // regeneration.
            sollecitiDaRigenerare = sollecitiDaRigenerare ?? new List<Sollecito>();
            // Kept so a studio without EmailComunicazioni falls back to this address and not to
            // the previous studio's.
            var emailUtenteOriginale = SuiteApp.CurrentUtente.Email;
            List<StudioAmministratori> studi = uowInstallazione.Query<StudioAmministratori>()
                    .Where(sa => !studiEsclusi.Contains(sa.Denominazione)).ToList();
            foreach (StudioAmministratori studio in studi)
            {
                var configurazioneSollecitoStudio = studio.GetConfigurazioneSollecito();
                // Only an explicit false skips: with no configuration, null == false is false, so
                // the studio is processed.
                if (configurazioneSollecitoStudio?.Attiva == false)
                {
                    continue;
                }


                if (log != null)
                {
                    log.Info($"Inizio elaborazione studio {studio.Denominazione}");
                }


                if (!string.IsNullOrWhiteSpace(studio.EmailComunicazioni))
                {
                    SuiteApp.CurrentUtente.Email = studio.EmailComunicazioni;
                }
                else
                {
                    SuiteApp.CurrentUtente.Email = emailUtenteOriginale;
                }

                var configurazioneSollecito = studio.ConfigurazioniSolleciti.FirstOrDefault(confSol => confSol.Condominio == null);
                var condomini = uowInstallazione.Query<Condominio>()
                    .Where(x => !x.Disattivato && x.Studio.Id == studio.Id)
                    .ToList();

                foreach (Condominio condominio in condomini)
                {

                    try
                    {
                        // A null configuration skips the condominio without touching its schedule
                        // or writing an activity record.
                        var configurazioneSollecitoCondominio = condominio.GetConfigurazioneSollecito(true);

                        if (configurazioneSollecitoCondominio == null)
                        {
                            if (log != null)
                            {
                                log.Info($"Saltata elaborazione condominio {condominio.Denominazione}");
                            }

                            continue;
                        }

                        if (log != null)
                        {
                            log.Info($"Inizio elaborazione condominio {condominio.Denominazione}");
                        }



                        // Scheduled runs compare dates only: a next date of today or earlier is
                        // processed, a later one is skipped. Regeneration ignores the schedule.
                        if (!sollecitiDaRigenerare.Any())
                        {
                            if (configurazioneSollecitoCondominio.DataProssimaEsecuzione.Date > DateTime.Today)
                            {
                                if (log != null)
                                {
                                    log.Info($"Data prossima esecuzione {configurazioneSollecitoCondominio.DataProssimaEsecuzione.Date.ToShortDateString()} maggiore di oggi");
                                }

                                continue;
                            }
                        }

                        if (log != null)
                        {
                            log.Info($"Installazione { installazione.NomeDatabase} | Studio { studio.Denominazione} | Condominio { condominio.Denominazione}");
                        }


                        // A new service per condominio; this same instance is later asked for its
                        // Gestioni when statements are printed.
                        RateService rateService = new RateService(uowInstallazione);




                        var righeSolleciti = rateService.GetSollecitiBySoggetto(condominio, configurazioneSollecitoCondominio, studio.AttivaSollecitoUtenteSenzaContattoValido, sollecitiDaRigenerare);

                        // With no rows nothing is printed or sent, but the schedule still advances
                        // and the activity record is still written below.
                        if (righeSolleciti == null || righeSolleciti.Count()==0)
                        {
                            if (log != null)
                            {
                                log.Info($"Nessun sollecito trovato");
                            }
                        }
                        else
                        {
                            var listaSolleciti = rateService.GeneraSolleciti(righeSolleciti, configurazioneSollecitoCondominio, sollecitiDaRigenerare);

                            if (log != null)
                            {
                                log.Info($@"Generati {listaSolleciti.Count()} solleciti");
                            }

                            // Printed with archiving and no dialog; the returned containers are
                            // matched to sendable reminders further down.
                            var reportcontainer = AvvisiPrintUtils.StampaSolleciti(
                            listaSolleciti,
                            new AvvisiPrintUtils.AvvisiPrintUtilsConfiguration()
                            {
                                EnableDocumentArchive = true,
                                EnableDocumentDialog = false,
                                CheckGeneraDaModelliDocumento = false
                            },
                            configurazioneSollecitoCondominio.SogliaMinima);



                            // One statement run per distinct condominio among the reminders, each
                            // given only that condominio's reminders and gestioni, with today as
                            // both dates.
                            if (configurazioneSollecitoCondominio.AggiungiEstrattoConto)
                            {
                                foreach (var condominioSollecito in listaSolleciti.Select(x => x.Condominio).Distinct())
                                {
                                    AvvisiPrintUtils.StampaEstratticontoPerSolleciti(
                                    listaSolleciti.Where(x => x.Condominio.Id == condominioSollecito.Id).ToList(),
                                    condominioSollecito,
                                    rateService.Gestioni.Where(x => x.Condominio.Id == condominioSollecito.Id).ToList(),
                                    DateTime.Today,
                                    DateTime.Today,
                                    new AvvisiPrintUtils.AvvisiPrintUtilsConfiguration()
                                    {
                                        CheckGeneraDaModelliDocumento = false,
                                        EnableDocumentArchive = true,
                                        EnableDocumentDialog = false,
                                    });
                                }
                            }


                            CategoriaDocumenti catDoc = null;
                            CategoriaDocumentiService catDocService = new CategoriaDocumentiService(uowInstallazione);
                            // An existing "Solleciti" category is reused; otherwise it is created
                            // under a "11. COMUNICAZIONI" parent, which is itself created if
                            // absent.
                            if (catDocService.ExistCategoriaDocumento("Solleciti", condominio))
                            {
                                catDoc = catDocService.CreateIfNotExist("Solleciti", condominio, null);
                            }
                            else
                            {
                                var ParentCatDoc = catDocService.CreateIfNotExist("11. COMUNICAZIONI", condominio, null);
                                catDoc = catDocService.CreateIfNotExist("Solleciti", condominio, ParentCatDoc);
                            }



                            // Emails go out only on scheduled runs and only when reminders were
                            // generated.
                            if(listaSolleciti?.Count>0 && !sollecitiDaRigenerare.Any())
                            {

                                ProcessoStampaService ps = new ProcessoStampaService(uowConfig);

                                var solleciti = listaSolleciti.Where(x => x.SollecitoAutomaticoInviabile).ToList();
                                if (solleciti.Any())
                                {

                                    // Containers are matched to sendable reminders by Id;
                                    // containers without a reminder are dropped.
                                    List<RtfReportDestinatario> reportcontainerInviabili = reportcontainer.Where(rtfDoc => rtfDoc.Sollecito != null && solleciti.Any(s => s.Id == rtfDoc.Sollecito.Id)).ToList();



                                    // No replacement recipients are passed; ToList drives the
                                    // whole iterator, and each reminder's status is committed in
                                    // the sender's own unit of work.
                                    var inviati = ps.InviaMailSolleciti(
                                       reportcontainerInviabili,
                                       catDoc,
                                       null,
                                       installazione
                                       )?.ToList();

                                    if(log!=null)
                                    {
                                        // The result is already enumerated, so the emails have
                                        // been sent at this point.
                                        log.Info($@"Inviati {inviati?.Count()} solleciti");
                                    }
                                }
                            }

                        }
                        if (log != null)
                        {
                            log.Info($"Prossimo invio tra {configurazioneSollecitoCondominio.Periodo} giorni");
                        }

                        // The old next date becomes the last one and the new date counts Periodo
                        // days from today, not from the old date: with Periodo 7, a run three days
                        // late still schedules today + 7.
                        if (!sollecitiDaRigenerare.Any())
                        {
                            configurazioneSollecitoCondominio.DataUltimaEsecuzione = configurazioneSollecitoCondominio.DataProssimaEsecuzione;
                            configurazioneSollecitoCondominio.DataProssimaEsecuzione = DateTime.Today.AddDays(configurazioneSollecitoCondominio.Periodo);
                        }


                        configurazioneSollecitoCondominio.RestoreStudio();
                        // The record is created in the configuration's own session and holds the
                        // configuration serialized after the changes above.
                        ConfigurazioneSollecitoRegistroAttivita cra = new ConfigurazioneSollecitoRegistroAttivita(configurazioneSollecitoCondominio.Session);
                        cra.ConfigurazioneSollecito = configurazioneSollecitoCondominio.Id.ToString();
                        cra.Data = DateTime.Now;
                        cra.Descrizione = "Update record: " + configurazioneSollecitoCondominio.SerializeObject();
                        uowInstallazione.CommitChanges();
                    }
                    catch (Exception ex)
                    {
                        // The rollback covers uowInstallazione only; emails already sent, and
                        // statuses committed by the sender's unit of work, stay. Without a log the
                        // error is swallowed and the next condominio runs.
                        uowInstallazione.RollbackTransaction();
                        if (log != null)
                        {
                            log.Error($"Errore condominio {condominio.Denominazione}", ex);
                        }
                    }
                }
            }
        }
    }
}
