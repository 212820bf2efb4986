/*
 * Builds, for a single holder, a personal statement of the final accounts compared with the
 * budget. It collects the budget distribution rows and the holder's final rows, groups both by
 * ledger and by account, and fills Mastri with per-account final amounts and personally charged
 * adjustments. After that it works out the opening balances from the holder's sheets and splits
 * each instalment's payments between the balance and the budget quota. When no budget is given,
 * the budget-side steps have no rows to work on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.Xpo;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public partial class RipartizionePersonaleConsuntivo : CambiaDestinatarioDataSource
    {
        private RipartizionePersonaleConsuntivo(IElaborazionePreventivoConsuntivo elaborato, Preventivo preventivo, IProspettoIntestatario prospetto, List<DettaglioRipartizione> ripartizioni)
        {
            // Every budget distribution row across all ledgers and accounts, for every holder. A
            // null budget gives an empty list, so the budget-only loops below add nothing.
            var elencoDettaglioRipartizioni = preventivo?.Mastri?.SelectMany(m => m.ContiPreventivo).SelectMany(x => x.Ripartizioni).ToList() ?? new List<DettaglioRipartizione>();
            var mastriPreventivi = elencoDettaglioRipartizioni.GroupBy(x => x.ContoPreventivo.Mastro).Select(x => x).ToList();

            Unita = new List<LegendaUnita>();
            Mastri = new List<RipartizionePersonaleMastroConsuntivo>();
            TipoRiepilogo = elaborato.Tipo.GetDescrizione().ToLower();
            Gestione = new Gestione(elaborato.Gestione);
            Condominio = new Condominio(prospetto.Intestatario.Gestione.Condominio);
            Soggetto = new DestinatarioComunicazione(prospetto.Intestatario.Soggetto);
            ContoCorrente = new ContoCorrente(elaborato.Gestione.ContoCorrentePredefinito);
            Unita = LegendaUnita.GetElenco(prospetto.Intestatario);

            // The query runs in the elaboration's session and is not executed here: it matches
            // instalments by management id and person id. Each Where/ToList below runs its own
            // query, and the Sum is done in memory.
            var rate = new XPQuery<Rata>(elaborato.Session as UnitOfWork).Where(r => r.Intestatario != null && r.Intestatario.Gestione != null && r.Intestatario.Gestione.Id == elaborato.Gestione.Id && r.Intestatario.Soggetto != null && r.Intestatario.Soggetto.Id == prospetto.Intestatario.Soggetto.Id);

            // Ordinary instalments go into the previous-year total; every other instalment type
            // goes into the extraordinary/advance total.
            TotaleAnnoPrecedente = rate.Where(x => x.Tipo == TipoRata.Ordinaria).ToList().Sum(x => x.Importo);
            TotaleRateStraordinarieAcconto = rate.Where(x => x.Tipo != TipoRata.Ordinaria).ToList().Sum(x => x.Importo);


            //voci stato di ripartizione personali

            List<DettaglioRipartizione> elencoDettaglioCorrente = ripartizioni.Where(x => x.Intestatario.Id == prospetto.Intestatario.Id).ToList();

            // Final rows for this holder, grouped by their elaboration ledger and walked in
            // ledger-code order.
            var mastri = elencoDettaglioCorrente.GroupBy(x => x.ContoElaborazione.Mastro).Select(x => x).ToList();
            foreach (var mastro in mastri.OrderBy(x => x.Key.Mastro.Codice))
            {
                // Budget ledger groups that refer to the same ledger id. They supply budget-only
                // accounts for this ledger in the second inner loop.
                var mastriPreventivoCorrenti = mastriPreventivi.Where(x => x.Key.Mastro.Id == mastro.Key.Mastro.Id).ToList();
                var conti = mastro.ToList().GroupBy(x => x.ContoElaborazione).Select(x => x).ToList();
                if (conti.Any(x => x.Any()))
                {
                    // Millesimi is the holder's quota in the ledger's distribution table, resolved
                    // through the elaboration.
                    var nuovoMastroPersonale = new RipartizionePersonaleMastroConsuntivo(mastro.Key.Mastro)
                    {
                        Millesimi = UtilitaPreventivoConsuntivo.GetQuotaIntestatario(mastro.Key, UtilitaPreventivoConsuntivo.GetTabellaMastro(elaborato, mastro.Key), prospetto.Intestatario)
                    };

                    foreach (var conto in conti
                    .OrderBy(c => c.Key.Conto.Codice))
                    {
                        // Several elaboration accounts can point at the same Conto. Only the first
                        // one in code order is added, and the amounts of the later ones are not
                        // merged into it.
                        if (!nuovoMastroPersonale.Conti.Any(n => n.Conto.Id == conto.Key.Conto.Id))
                        {
                            // The adjustment is taken from the budget rows for the same account
                            // and holder, not from the final rows.
                            var voci = elencoDettaglioRipartizioni
                                    .Where(x => x.ContoPreventivo.Conto.Id == conto.Key.Conto.Id)
                                    .ToList()
                                    .Where(x => x.Intestatario.Id == prospetto.Intestatario.Id)
                                    .ToList()
                                    ;

                            // Only budget rows whose elaboration ledger is distributed ad personam
                            // count as personal adjustment expenses.
                            var speseConguaglio = voci
                                    .Where(x => x.ContoElaborazione.Mastro.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam)
                                    .ToList()
                                    .Sum(x => x.Importo)
                                    ;

                            // An account is kept when either figure is non-zero. For example, a
                            // final sum of 0 with an adjustment of 25 is kept, while 0 and 0 is
                            // dropped.
                            if (conto.Sum(x => x.Importo) != decimal.Zero
                                || speseConguaglio != decimal.Zero)
                            {
                                nuovoMastroPersonale.Conti.Add(new RipartizionePersonaleContoConsuntivo(conto.Key.Conto, conto.Sum(x => x.Importo), speseConguaglio));
                            }

                        }
                    }

                    // Budget accounts from the matching budget ledgers, grouped by budget account.
                    // They are used to show accounts that have no final rows for this holder.
                    var contiPreventivo = new List<IGrouping<IContoElaborazione, DettaglioRipartizione>>();
                    foreach (var mastroPreventivo in mastriPreventivoCorrenti)
                    {
                        var dettagliPreventivo = mastroPreventivo?.ToList() ?? new List<DettaglioRipartizione>();
                        contiPreventivo.AddRange(dettagliPreventivo.GroupBy(x => x.ContoPreventivo).Select(x => x).ToList());
                    }

                    // Skips accounts already present among the final accounts, compared by Conto
                    // id.
                    foreach (var contoPreventivo in contiPreventivo.Where(x => !conti.Any(k => k.Key.Conto.Id == x.Key.Conto.Id)).ToList().OrderBy(x => x.Key.Conto.Codice))
                    {
                        if (!nuovoMastroPersonale.Conti.Any(n => n.Conto.Id == contoPreventivo.Key.Conto.Id))
                        {
                            var voci = elencoDettaglioRipartizioni.Where(x => x.ContoPreventivo.Conto.Id == contoPreventivo.Key.Conto.Id)
                                    .ToList()
                                    .Where(x => x.Intestatario.Id == prospetto.Intestatario.Id)
                                    .ToList();

                            var speseConguaglio = voci
                                    .Where(x => x.ContoElaborazione.Mastro.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam)
                                    .ToList()
                                    .Sum(x => x.Importo)
                                    ;

                            // A budget-only account has no final amount, so it appears only when
                            // it carries a personal adjustment.
                            if (speseConguaglio != decimal.Zero)
                            {
                                nuovoMastroPersonale.Conti.Add(new RipartizionePersonaleContoConsuntivo(contoPreventivo.Key.Conto, decimal.Zero, speseConguaglio));
                            }
                        }
                    }
                    // Accounts were added in code order, but the ledger lists them by description.
                    nuovoMastroPersonale.Conti = nuovoMastroPersonale.Conti.OrderBy(x => x.Conto.Descrizione).ToList();

                    // Ledgers where no account passed the non-zero checks are left out.
                    if (nuovoMastroPersonale.Conti.Count() > 0)
                    {
                        Mastri.Add(nuovoMastroPersonale);
                    }
                }
            }

            // Budget ledgers with no final counterpart for this holder, compared by ledger id.
            // They can still carry personal adjustments.
            foreach (var mastroPreventivo in mastriPreventivi.Where(x => !mastri.Any(k => k.Key.Mastro.Id == x.Key.Mastro.Id)).OrderBy(x => x.Key.Mastro.Codice).ToList())
            {
                // Keys that are final-account ledgers are skipped, so only plain budget ledgers
                // are added here.
                if (!(mastroPreventivo.Key is MastroConsuntivo))
                {
                    // Every account in these ledgers is budget-only, so each one is added with a
                    // final amount of zero and only when its adjustment is non-zero.
                    var conti = mastroPreventivo.ToList().GroupBy(x => x.ContoPreventivo).Select(x => x).ToList();
                    if (conti.Any(x => x.Any()))
                    {
                        var nuovoMastroPersonale = new RipartizionePersonaleMastroConsuntivo(mastroPreventivo.Key.Mastro)
                        {
                            Millesimi = UtilitaPreventivoConsuntivo.GetQuotaIntestatario(mastroPreventivo.Key, UtilitaPreventivoConsuntivo.GetTabellaMastro(elaborato, mastroPreventivo.Key), prospetto.Intestatario)
                        };

                        foreach (var contoPreventivo in conti.OrderBy(x => x.Key.Conto.Codice))
                        {
                            if (!nuovoMastroPersonale.Conti.Any(n => n.Conto.Id == contoPreventivo.Key.Conto.Id))
                            {
                                var voci = elencoDettaglioRipartizioni.Where(x => x.ContoPreventivo.Conto.Id == contoPreventivo.Key.Conto.Id)
                                        .ToList()
                                        .Where(x => x.Intestatario.Id == prospetto.Intestatario.Id)
                                        .ToList();

                                var speseConguaglio = voci
                                        .Where(x => x.ContoElaborazione.Mastro.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam)
                                        .ToList()
                                        .Sum(x => x.Importo)
                                        ;

                                if (speseConguaglio != decimal.Zero)
                                {
                                    nuovoMastroPersonale.Conti.Add(new RipartizionePersonaleContoConsuntivo(contoPreventivo.Key.Conto, decimal.Zero, speseConguaglio));
                                }
                            }
                        }

                        if (nuovoMastroPersonale.Conti.Count() > 0)
                        {
                            Mastri.Add(nuovoMastroPersonale);
                        }
                    }
                }
            }
            // Ledgers from both passes are merged into a single list ordered by ledger code.
            Mastri = Mastri.OrderBy(x => x.Mastro.Codice).ToList();


            // Balances carried into the final statement come straight from the holder's final
            // sheet.
            TotaleSaldoOrdinarioConsuntivo = prospetto.SaldoGestionePrecedente;
            TotaleSaldoStraordinarioConsuntivo = prospetto.SaldoStraordinario;

            // With no budget there is no budget sheet, as when the budget rows
            // are collected above.
            var prospettoIntestatarioPreventivo = preventivo?.Prospetti?.FirstOrDefault(x => x.Intestatario.Id == prospetto.Intestatario.Id);

            if (prospettoIntestatarioPreventivo != null)
            {
                TotaleSaldoStraordinarioPreventivo = prospettoIntestatarioPreventivo.SaldoStraordinario;

                // A non-zero previous-management balance on the budget sheet is used as is. When
                // it is zero, the balance is read from the budget holder instead.
                if (prospettoIntestatarioPreventivo.SaldoGestionePrecedente != decimal.Zero)
                {
                    TotaleSaldoOrdinarioPreventivo += prospettoIntestatarioPreventivo.SaldoGestionePrecedente;
                }
                else
                {
                    TotaleSaldoOrdinarioPreventivo += prospettoIntestatarioPreventivo.Intestatario.GetSaldoIntestatario();
                }
            }

            // Instalments of the holder on the budget sheet. The list is empty when there is no
            // such sheet, so the split below adds nothing.
            var rataPreventivo = prospettoIntestatarioPreventivo?.Intestatario.Rate
            .ToList() 
            ?? new List<Rata>();
            
            foreach (Rata item in rataPreventivo)
            {
                decimal importoVersato = item.TotaleVersato;
                // The amount paid on each instalment goes first to the adjustment and then to the
                // instalment amount. For example, paid 150, adjustment 100, amount 80: TotaleSaldo
                // gets 100, leaving 50, and VersamentoPrev gets 50.
                if (importoVersato >= item.Conguaglio)
                {
                    TotaleSaldo += item.Conguaglio;
                    importoVersato -= item.Conguaglio;
                }
                else
                {
                    TotaleSaldo += importoVersato;
                    importoVersato = 0;
                }
                // Whatever is left after the adjustment counts toward the budget instalment,
                // capped at its amount. Any excess over both is not added to either total.
                if (importoVersato >= item.Importo)
                {
                    VersamentoPrev += item.Importo;
                    importoVersato -= item.Importo;
                }
                else
                {
                    VersamentoPrev += importoVersato;
                    importoVersato = 0;
                }
            }


        }


    }
}
