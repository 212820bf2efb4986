using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Gestioni.Rate.Utils
{
    public class RateService
    {
        UnitOfWork uow;
        private List<Gestione> gestioni;

        public List<Gestione> Gestioni
        {
            get { return gestioni; }
        }


        /// <summary>
        /// Without a unit of work passed in, the service creates its own, and GeneraSolleciti
        /// commits through it.
        /// </summary>
        public RateService(UnitOfWork uow = null)
        {
            if (uow == null)
            {
                this.uow = new UnitOfWork();
            }
            else
            {
                this.uow = uow;
            }
            gestioni = new List<Gestione>();
        }
         

        /// <summary>
        /// Recupero Solleciti da Generare
        /// </summary>
        /// <returns></returns>
        public List<RigaRiepilogoRateVersamenti> GetSollecitiBySoggetto(Condominio condominio, ConfigurazioneSollecito configurazione, bool attivaSollecitoUtenteSenzaContattoValido, List<Sollecito> sollecitiDaRigenerare = null)
        {
            // Only gestioni with automatic reminders enabled are considered; the list is kept for
            // the Gestioni property.
            gestioni = GetGestioni(condominio, null).Where(x => x.InviaSollecitiAutomatici == true).ToList();

            var xpstratificazioneIntestatari = GetQueryIntestatari(gestioni).ToList();
            if (sollecitiDaRigenerare != null && sollecitiDaRigenerare.Any())
            {
                //Prendo solo i soggetti passati
                var intestatariDaRigenerare = sollecitiDaRigenerare.SelectMany(x => x.Intestatari).Select(x => x.Intestatario).DistinctBy(x => x.Id).ToList();
                // When regenerating, only the units that appear in the given reminders are
                // reconsidered.
                xpstratificazioneIntestatari = xpstratificazioneIntestatari.Where(x => intestatariDaRigenerare.Contains(x)).ToList();
            }
            // Without the option, a unit is kept only when its person has a contact flagged for
            // automatic reminders of type Telefono (fixed line, home or office).
            if (!attivaSollecitoUtenteSenzaContattoValido)
            {
                //Prendo solo gli utenti che possiedono un contatto valido
                xpstratificazioneIntestatari = xpstratificazioneIntestatari.Where(x => x.Soggetto.Contatti.Any(xContatto => xContatto.SollecitoAutomatico && xContatto.Tipologia == TormeRa.Common.Enums.TipoContatto.Telefono)).ToList();
            }
            var rate = GetQueryRate(gestioni).ToList();
            // Payments are counted up to today, including those dated today.
            var versamenti = GetQueryVersamenti(gestioni, DateTime.Today).ToList();
            List<RigaRiepilogoRateVersamenti> sollecitiRaggruppatiUtente = new List<RigaRiepilogoRateVersamenti> { };
            var dataControllo = DateTime.Today;

            var soggettiInMora = new List<Guid>();
            var soggettiConDecreto = new List<Guid>();
            foreach (var stratificazioneIntestatario in xpstratificazioneIntestatari.OrderBy(x=>x.Codice))
            {
                if (!stratificazioneIntestatario.EsoneraDaSolleciti)
                {
                    var xpRateIntestatario = rate.Where(x => x.Intestatario.Id == stratificazioneIntestatario.Id).ToList();
                    if (xpRateIntestatario.Any())
                    {
                        // An open MessaInMora pratica takes precedence over an open Decreto: such
                        // a person is only recorded in soggettiInMora and gets no row here.
                        if (xpRateIntestatario.Any(x => x.Pratiche.Any(p => p.Pratica.DataChiusuraPratica == null && p.Pratica.TipoPratica == TipoPratica.MessaInMora)))
                        {
                            soggettiInMora.Add(stratificazioneIntestatario.Soggetto.Id);
                        }
                        else if (xpRateIntestatario.Any(x => x.Pratiche.Any(p => p.Pratica.DataChiusuraPratica == null && p.Pratica.TipoPratica == TipoPratica.Decreto)))
                        {
                            soggettiConDecreto.Add(stratificazioneIntestatario.Soggetto.Id);                          
                        }
                        else
                        {
                            // A rata is due for a reminder when its grace period (DataScadenza
                            // plus GiorniScadenza) has passed, or, while still inside the grace
                            // period, when Residuo is negative. Example: due on the 1st with 10
                            // grace days, checked on the 5th, it is kept only if Residuo < 0;
                            // checked on the 11th, it is always kept.
                            var xpRateSollecito = xpRateIntestatario.Where(x => ((x.DataScadenza.AddDays(configurazione.GiorniScadenza) > dataControllo) && (x.Residuo < (decimal)0.00)) || (x.DataScadenza.AddDays(configurazione.GiorniScadenza) <= dataControllo)).ToList();
                            var rigaSollecito = new RigaRiepilogoRateVersamenti();
                            rigaSollecito.IdSoggetto = stratificazioneIntestatario.Soggetto.Id;
                            rigaSollecito.IdIntestatario = stratificazioneIntestatario.Id;
                            rigaSollecito.IdIntestatari.Add(stratificazioneIntestatario.Id);
                            rigaSollecito.Codice = stratificazioneIntestatario.Codice;
                            rigaSollecito.Corpo = stratificazioneIntestatario.UnitaImmobiliare.Corpo != null ? stratificazioneIntestatario.UnitaImmobiliare.Corpo.Codice : string.Empty;
                            rigaSollecito.CodiceUnita = stratificazioneIntestatario.CodiceUnitaInGestione;
                            rigaSollecito.Condominio = stratificazioneIntestatario.UnitaImmobiliare?.Condominio;
                            rigaSollecito.Nominativo = stratificazioneIntestatario.Soggetto.Denominazione;
                            rigaSollecito.Ruolo = stratificazioneIntestatario.GetRuoloAl(dataControllo);
                            rigaSollecito.DataIngresso = stratificazioneIntestatario.GetDataIngresso();
                            rigaSollecito.DataUscita = stratificazioneIntestatario.GetDataUscita();
                            rigaSollecito.Gestione = stratificazioneIntestatario.Gestione.DescrizioneLookup;
                            if(rigaSollecito.Note != stratificazioneIntestatario.Note && stratificazioneIntestatario.Note != null)
                            {
                                rigaSollecito.Note = stratificazioneIntestatario.Note;
                            }
                            else if(stratificazioneIntestatario.Note == null)
                            {
                                rigaSollecito.Note = stratificazioneIntestatario.Note;
                            }
                            

                            rigaSollecito.TotaleRate = xpRateIntestatario.Sum(x => x.TotaleRata);
                            rigaSollecito.TotaleRateScadute = xpRateSollecito.Sum(x => x.TotaleRata);
                            rigaSollecito.TotaleVersamentiSuRate = xpRateSollecito.Sum(x => x.TotaleVersato);

                            var ripartizioniIntestatario = versamenti.Where(x => x.Intestatario.Id == stratificazioneIntestatario.Id).ToList();
                            rigaSollecito.TotaleVersamenti = ripartizioniIntestatario.Sum(x => x.Importo);

                            // Cancelled reminders are ignored, so UltimoSollecito is the latest
                            // generation date among the remaining ones, or null.
                            if (xpRateIntestatario.Any(x => x.Solleciti.Any(s => s.Sollecito.Stato != StatoSollecito.Annullato)))
                            {
                                rigaSollecito.UltimoSollecito = xpRateIntestatario.Where(x => x.Solleciti.Any(s => s.Sollecito.Stato != StatoSollecito.Annullato)).Max(x => x.Solleciti.Where(s => s.Sollecito.Stato != StatoSollecito.Annullato).Max(s => s.Sollecito.DataGenerazione));
                            }
                            else
                            {
                                rigaSollecito.UltimoSollecito = null;
                            }

                            rigaSollecito.RipartizioniVersamenti.AddRange(ripartizioniIntestatario);
                            rigaSollecito.Rate.AddRange(xpRateIntestatario);
                            rigaSollecito.RateDaSollecitare.AddRange(xpRateSollecito);

                            if (stratificazioneIntestatario.Soggetto.Contatti.Any())
                            {
                                stratificazioneIntestatario.Soggetto.Contatti.ToList().ForEach(x =>
                                {
                                    rigaSollecito.AddContatto(x);
                                });
                            }

                            sollecitiRaggruppatiUtente.Add(rigaSollecito);
                        }
                    }
                }
            }

            // Rows are grouped by person, so the same person holding several units or gestioni is
            // reminded once with summed totals.
            var sollecitiRaggruppati = sollecitiRaggruppatiUtente.GroupBy(r => new { r.IdSoggetto }).Select(rG => rG).ToList();

            // The instalment count and the threshold are alternatives: a group is kept if either
            // enabled check passes. When both settings are zero, every group is kept.
            if (configurazione.NumeroRate > 0 || configurazione.SogliaMinima > 0)
            {
                var sottogruppoDaTenere = new List<Guid>();
                foreach (var rG in sollecitiRaggruppati)
                {
                    // Instalments are counted by distinct due date, so rate of several units that
                    // fall due on the same day count as one instalment against NumeroRate.
                    var rateGruppo = rG.SelectMany(x => x.RateDaSollecitare).GroupBy(x => x.DataScadenza);

                    var check1 = false;
                    if (configurazione.NumeroRate > 0)
                    {
                        check1 = rateGruppo.Count() >= configurazione.NumeroRate;
                    }
                    var check2 = false;
                    if (configurazione.SogliaMinima > 0)
                    {
                        // The threshold is compared with due minus paid on the overdue rate, the
                        // outstanding amount, so the check passes only when the sum reaches
                        // SogliaMinima.
                        check2 = rG.Sum(x => (((Nullable<decimal>)x?.TotaleRateScadute ?? 0) - (x?.TotaleVersamentiSuRate ?? 0))) >= configurazione.SogliaMinima;
                    }
                    if (check2 || check1)
                    {
                        sottogruppoDaTenere.AddRange(rG.Select(x => x.Id).ToList());
                    }
                }
                //rimuove rate
                sollecitiRaggruppati = sollecitiRaggruppati.SelectMany(x => x.ToList().Where(xRiga => sottogruppoDaTenere.Contains(xRiga.Id))).GroupBy(x => new { x.IdSoggetto }).ToList();
            }

            // The merged row has no single unit, so its per-unit fields are blanked; IdIntestatari
            // keeps every unit it covers. ElencoContatti and Condominio come from the first row of
            // the group only.
            var sollecitiRaggruppatiFinal = sollecitiRaggruppati.Select(rG => new RigaRiepilogoRateVersamenti
            {
                IdIntestatario = Guid.Empty,
                IdIntestatari = rG.SelectMany(x => x.IdIntestatari).Distinct().ToList(),
                IdSoggetto = rG.Key.IdSoggetto,
                Codice = 0,
                Corpo = string.Empty,
                CodiceUnita = string.Empty,
                Nominativo = rG.Max(x => x.Nominativo),
                Ruolo = RuoloIntestatarioUtils.GetMaxRuolo(rG.Select(x => x.Ruolo).ToList()),
                DataIngresso = null,
                DataUscita = null,
                StatoSollecito = rG.Max(x => x.StatoSollecito),
                Gestione = string.Empty,
                TotaleRate = rG.Sum(x => x.TotaleRate),
                TotaleRateScadute = rG.Sum(x => x.TotaleRateScadute),
                TotaleVersamentiSuRate = rG.Sum(x => x.TotaleVersamentiSuRate),
                TotaleVersamenti = rG.Sum(x => x.TotaleVersamenti),
                Personali = rG.Sum(x => x.Personali),
                Rate = rG.SelectMany(x => x.Rate).ToList(),
                RipartizioniVersamenti = rG.SelectMany(x => x.RipartizioniVersamenti).ToList(),
                RateDaSollecitare = rG.SelectMany(x => x.RateDaSollecitare).ToList(),
                UltimoSollecito = rG.Max(x => x.UltimoSollecito),
                Note = rG.Select(x => x.Note).Distinct().Aggregate((cur, next) => cur + "\r\n" + "\r\n" + next),
                ElencoContatti = rG.First().ElencoContatti,
                Condominio = rG.First().Condominio
            }).ToList();

            //Rimuove quelli che non hanno importo minimo di sollecito, proviene dalla rata minima di sollecito
            sollecitiRaggruppatiFinal = sollecitiRaggruppatiFinal.Where(x => x.TotaleRateScadute > 0).ToList();

            // With Nessuna, reminders already sent are not checked and the in-mora and decreto
            // states are never assigned.
            if (configurazione.ModalitaInclusioneSollecito != TormeRa.Common.Enums.ModalitaInclusioneSollecito.SEMPRE)
            {
                //Verifica se ci sono soggetti che hanno avuto sollecito spediti da escludere
                var soggettiDaEscludere = new List<Guid>();

                foreach (var soggettiDaVerificare in sollecitiRaggruppatiFinal)
                {
                    // This call may trim RateDaSollecitare and the totals of the row in place when
                    // the mode is SoloNuoveRate.
                    if (VerificaSoggettoSollecitiSpediti(soggettiDaVerificare, configurazione))
                    {
                        // In SoloNuoveRate mode a person is dropped only when every rata was
                        // already reminded; in EscludiSoggetto mode any earlier reminder drops the
                        // person.
                        if ((!soggettiDaVerificare.RateDaSollecitare.Any() || configurazione.ModalitaInclusioneSollecito == TormeRa.Common.Enums.ModalitaInclusioneSollecito.ESCLUDI_SOGGETTO_INTERO))
                        {
                            soggettiDaEscludere.Add(soggettiDaVerificare.IdSoggetto);
                        }                        
                    }
                    else
                    {
                        var soggettoId = soggettiDaVerificare.IdSoggetto;
                        if(soggettiInMora.Contains(soggettoId))
                        {
                            soggettiDaVerificare.StatoSollecito = StatoSollecitoRigariepilogoRateVersamenti.MessaInMora;
                        }
                        else if(soggettiConDecreto.Contains(soggettoId))
                        {
                            soggettiDaVerificare.StatoSollecito = StatoSollecitoRigariepilogoRateVersamenti.Decreto;
                        }                        
                    }
                }

                //Rimuovo
                if (soggettiDaEscludere.Any())
                {
                    sollecitiRaggruppatiFinal = sollecitiRaggruppatiFinal.Where(x => !soggettiDaEscludere.Contains(x.IdSoggetto)).ToList();
                }
            }


            return sollecitiRaggruppatiFinal;
        }

        private bool VerificaSoggettoSollecitiSpediti(RigaRiepilogoRateVersamenti riga, ConfigurazioneSollecito configurazione)
        {
            List<Sollecito> sollecitiUtente = null;
            var ultimaDataEsecuzione = configurazione.GetDataUltimaEsecuzione();
            
            var rateRiga = riga.RateDaSollecitare.Select(y => y.Id);
            // Rata ids are sent to the database in chunks of 2000, to keep the IN list of each
            // query bounded.
            if (rateRiga.Count() > 2000)
            {
                for (var i = 0; i <= Math.Truncate((decimal)rateRiga.Count() / 2000); i++)
                {
                    // Example with 4500 ids: the loop runs for i = 0, 1, 2, taking 2000, 2000,
                    // then 4500 % 2000 = 500. With exactly 4000 ids the last chunk is empty and
                    // the Any check skips it.
                    var rateCiclo = rateRiga.Skip(i * 2000).Take(i < Math.Truncate((decimal)rateRiga.Count() / 2000) ? 2000 : rateRiga.Count() % 2000);
                    if (rateCiclo.Any())
                    {
                        if (sollecitiUtente == null)
                        {
                            //imposto una variabile fin dove è possibile
                            sollecitiUtente = uow.Query<Sollecito>().Where(x => x.Soggetto.Id == riga.IdSoggetto && x.DataGenerazione > ultimaDataEsecuzione && x.Rate.Any(xRataSollecito => rateCiclo.Contains(xRataSollecito.Rata.Id))).ToList();
                        }
                        else
                        {
                            sollecitiUtente.AddRange(uow.Query<Sollecito>().Where(x => x.Soggetto.Id == riga.IdSoggetto && x.DataGenerazione > ultimaDataEsecuzione && x.Rate.Any(xRataSollecito => rateCiclo.Contains(xRataSollecito.Rata.Id))).ToList());
                        }
                    }
                }

            }
            else
            {
                sollecitiUtente = uow.Query<Sollecito>().Where(x => x.Soggetto.Id == riga.IdSoggetto && x.DataGenerazione > ultimaDataEsecuzione && x.Rate.Any(xRataSollecito => rateRiga.Contains(xRataSollecito.Rata.Id))).ToList();
            }

            //Verifico che delle rate sollecitate ne sia rimasta qualcuna
            if (sollecitiUtente != null && sollecitiUtente.Any() && configurazione.ModalitaInclusioneSollecito == TormeRa.Common.Enums.ModalitaInclusioneSollecito.ESCLUDI_RATA_SINGOLA)
            {
                //raccolgo tutte le rate dei solleciti in base a questo soggetto, se non ci entra nessuna delle rate di partenza allora non faccio alcuna modifica
                var rateDaEscludere = sollecitiUtente.SelectMany(s => s.Rate.Select(r => r.Rata.Id));

                // Removes every rata already included in a counted reminder; RateDaSollecitare is
                // replaced with a new list.
                riga.RateDaSollecitare = riga.RateDaSollecitare.Where(r => rateDaEscludere.All(r1 => r1 != r.Id)).ToList();

                // If nothing is left, the totals keep their earlier values; the caller then
                // excludes the person because the list is empty.
                if (riga.RateDaSollecitare.Any())
                {
                    riga.TotaleRateScadute = riga.RateDaSollecitare.Sum(x => x.TotaleRata);
                    riga.TotaleVersamentiSuRate = riga.RateDaSollecitare.Sum(x => x.TotaleVersato);
                }
            }
            
            if(sollecitiUtente == null)
            {
                return false;
            }
            // True when at least one matching reminder was found, whatever the mode.
            return sollecitiUtente.Any();
        }

        /// <summary>
        /// Generates and saves reminders for all rate in the given rows, then commits the unit of
        /// work. Every reminder is marked RicreatoDaELRATIA when existing reminders are regenerated.
        /// </summary>
        public List<Sollecito> GeneraSolleciti(List<RigaRiepilogoRateVersamenti> solleciti, ConfigurazioneSollecito configurazione, List<Sollecito> sollecitiDaRigenerare = null)
        {  
            var sollecitiGenerati = new GenerazioneSolleciti(uow)
            {
                DataVersamenti = DateTime.Today,
                CopiaProprietario = configurazione.InviaCopiaProprietario,
                DataGenerazione = DateTime.Today,
                DataRate = DateTime.Today,
                ModalitaGenerazione = 0,
                Note = "",
                SogliaAttiva = configurazione.SogliaMinima > 0,
                SogliaImporto = configurazione.SogliaMinima
            }.Genera(solleciti.SelectMany(x => x.RateDaSollecitare).ToList(), null, sollecitiDaRigenerare);
            foreach (var sollecitoGenerato in sollecitiGenerati)
            {
                if (sollecitiDaRigenerare != null && sollecitiDaRigenerare.Any())
                {
                    sollecitoGenerato.RicreatoDaELRATIA = true;
                }
                // The reminder is linked back to its row by person, and the state of that row (in
                // mora, decreto or none) is stored as RagioneMancatoInvioAutomatico.
                var dstRigaPossibiliSolleciti = solleciti.FirstOrDefault(x => x.IdSoggetto == sollecitoGenerato.Soggetto.Id);
                if (dstRigaPossibiliSolleciti != null)
                {
                    sollecitoGenerato.RagioneMancatoInvioAutomatico = dstRigaPossibiliSolleciti.StatoSollecito;
                }
            }
            uow.CommitChanges();
            return sollecitiGenerati;
        }

        /// <summary>
        /// A given condominio takes precedence over the studio; FiltroStudio is used only when
        /// FiltroCondominio is null and then must not be null. Gestioni with Stato 1 or marked
        /// Iniziale are left out.
        /// </summary>
        public List<Gestione> GetGestioni(Condominio FiltroCondominio, StudioAmministratori FiltroStudio, bool nascondiCondominiDisattivati = true)
        {
            if (FiltroCondominio != null)
            {
                
                return new XPQuery<Gestione>(uow).Where(g => g.Stato != StatoGestione.Chiusa && g.Iniziale!=true &&  g.Condominio.Id == FiltroCondominio.Id ).OrderBy(g => g.Descrizione).ToList();
            }
            else
            {

                var elenco = new List<Guid>();
                if(nascondiCondominiDisattivati==true)
                {
                    elenco = FiltroStudio.Condomini.Where(x => x.Disattivato==false).Select(x => x.Id).ToList();
                }
                else
                {
                    elenco = FiltroStudio.Condomini.Select(x => x.Id).ToList();
                }
                return new XPQuery<Gestione>(uow).Where(g => g.Stato != StatoGestione.Chiusa && g.Iniziale != true && elenco.Contains(g.Condominio.Id)).OrderBy(g => g.Descrizione).ToList();
            }
        }

        public IEnumerable<IntestatarioUnitaImmobiliare> GetQueryIntestatari(List<Gestione> gestioni)
        {
            return new XPQuery<IntestatarioUnitaImmobiliare>(uow).Where(i => gestioni.Contains(i.Gestione));
        }

        public IEnumerable<Rata> GetQueryRate(List<Gestione> gestioni)
        {
            return new XPQuery<Rata>(uow).Where(r => gestioni.Contains(r.Intestatario.Gestione));
        }

        public IEnumerable<RipartizioneVersamento> GetQueryVersamenti(List<Gestione> gestioni, DateTime DataVersamenti)
        {
            return new XPQuery<RipartizioneVersamento>(uow).Where(v => v.Versamento.Data <= DataVersamenti && gestioni.Contains(v.Intestatario.Gestione));
        }

    }
}
