/*
 * Builds tax-deduction shares for property holders whose shares are not yet compiled. Each holder
 * is reloaded in the service's unit of work, and its real-right shares are copied as deduction
 * shares for the year its management period starts. The total is forced to 100, and repeated
 * person/year pairs are reported as warnings. A holder with no real-right shares gets one 100%
 * share for its own subject. All changes are committed together, and the warnings are returned.
 */
using TormeRa.Common.Segnalazioni;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.Intestatari;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;

namespace TormeRa.Services.DetrazioniFiscali
{
    public class DetrazioniFiscaliService
    {
        private UnitOfWork uow;

        /// <summary>
        /// Without an argument the service creates its own unit of work. When one is passed, the
        /// lookups and new share objects below use the caller's session.
        /// </summary>
        public DetrazioniFiscaliService(UnitOfWork uow = null)
        {
            if (uow is null)
                this.uow = new UnitOfWork();
            else
                this.uow = uow;
        }   

        public List<Segnalazione> CompilaQuoteIntestatari(List<IntestatarioUnitaImmobiliare> intestatari)
        {
            List<Segnalazione> segnalazioni = new List<Segnalazione>();

            foreach (var intestatario in intestatari.Where(x => !x.IsQuoteDetrazioneCompiled))
            {
                // The holder is looked up again by Id so the holder and its new share objects
                // belong to this unit of work. Holders not found are skipped with no warning.
                var localIntestatario = uow.GetObjectByKey<IntestatarioUnitaImmobiliare>(intestatario.Id);

                if (localIntestatario != null)
                {
                    if (localIntestatario.QuoteSoggettiReali.Any())
                    {
                        foreach (var su in localIntestatario.QuoteSoggettiReali)
                        {
                            localIntestatario.QuoteDetrazioneSoggetti.Add(new SoggettoIntestatarioQuotaDetrazione(uow)
                            {
                                Soggetto = su.Soggetto,
                                Quota = su.Quota.Round(2),
                                AnnoRiferimento = localIntestatario.Gestione.Inizio.Year
                            });
                        }

                        // The sum covers every entry in the collection, including any present
                        // before this call. Rounding can leave a gap: three shares of 33.33 sum to
                        // 99.99, so the last entry gets 100 - 99.99 = 0.01 more and becomes 33.34.
                        var totaleQuote = localIntestatario.QuoteDetrazioneSoggetti.Sum(x => x.Quota);
                        if(totaleQuote != 100)
                        {
                            // Not null here, because the Any branch has just added at least one
                            // entry.
                            var lastQuota = localIntestatario.QuoteDetrazioneSoggetti.LastOrDefault();
                            lastQuota.Quota = lastQuota.Quota + (100 - totaleQuote);
                        }

                        // A duplicate arises when a subject appears in more than one real share,
                        // or when older entries for the same year were already present. Duplicates
                        // are only reported, not merged.
                        var duplicati = localIntestatario.QuoteDetrazioneSoggetti
                                                    .GroupBy(qds => new { qds.Soggetto, qds.AnnoRiferimento })
                                                    .Where(g => g.Count() > 1);
                        if (duplicati.Any())
                        {
                            segnalazioni.Add(new Segnalazione(
                                LivelloSegnalazione.Warning,
                                "Dati da rivedere",
                                $"Controllare le quote detrazione dell'intestatario {localIntestatario.Descrizione}"));
                        }
                    }
                    else
                    {
                        localIntestatario.QuoteDetrazioneSoggetti.Add(new SoggettoIntestatarioQuotaDetrazione(uow)
                        {
                            Soggetto = localIntestatario.Soggetto,
                            Quota = 100,
                            AnnoRiferimento = localIntestatario.Gestione.Inizio.Year
                        });
                    }
                }
            }

            // One commit covers every holder processed, and it runs even when nothing was added.
            uow.CommitChanges();

            return segnalazioni;
        }
    }
}
