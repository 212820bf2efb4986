/*
 * Builds the per-subject report data: header objects, payment totals, a unit legend and an ordered
 * list of Mastri, each holding per-conto amounts. The consuntivo allocations passed in are kept
 * only for the prospetti's intestatari and grouped by Mastro and conto. Each conto row pairs its
 * consuntivo total with the sum of the preventivo's allocations for the same Mastro and conto,
 * counted only where the Mastro's Gestione is Straordinaria. A second pass adds conti and Mastri
 * found only in the preventivo, with a zero consuntivo amount, when that Straordinaria sum is
 * non-zero. Balances are then totalled from the prospetti, and each rate's paid amount is split
 * across Conguaglio, Importo and Arrotondamenti to fill TotaleSaldo and VersamentoPrev.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public partial class RipartizionePersonaleConsuntivo : CambiaDestinatarioDataSource
    {
        /// <summary>
        /// The prospetti select which intestatari count, and ripartizioni holds the consuntivo
        /// allocations; preventivo may be null, in which case the preventivo-only pass adds nothing
        /// and the preventivo balances come out zero.
        /// </summary>
        private RipartizionePersonaleConsuntivo(
             IElaborazionePreventivoConsuntivo elaborato,
             Preventivo preventivo,
             Soggetto soggetto,
             List<IProspettoIntestatario> prospetti,
             List<DettaglioRipartizione> ripartizioni)
        {
            // Flattens every allocation row of the preventivo across its Mastri and conti; a null
            // preventivo or null Mastri gives an empty list, so the later lookups simply find
            // nothing.
            List<DettaglioRipartizione> dettaglioRipartizioni = preventivo?.Mastri?.SelectMany(m => m.ContiPreventivo).SelectMany(x => x.Ripartizioni).ToList() ??
                                                                new List<DettaglioRipartizione>();

            // Groups preventivo rows by their elaboration Mastro; these groups are matched to
            // consuntivo Mastri later by the underlying Mastro Id, not by the group key itself.
            List<IGrouping<IMastroElaborazione, DettaglioRipartizione>> mastriPreventivo = dettaglioRipartizioni.GroupBy(z => z.ContoElaborazione.Mastro)
                                                                                                                    .Select(z => z)
                                                                                                                    .ToList() ?? new List<IGrouping<IMastroElaborazione, DettaglioRipartizione>>();

            Unita = new List<LegendaUnita>();
            Mastri = new List<RipartizionePersonaleMastroConsuntivo>();

            // Builds the legend from each prospetto's intestatario cast to
            // IntestatarioUnitaImmobiliare.
            Unita = LegendaUnita.GetElenco(prospetti.Select(x => x.Intestatario as IntestatarioUnitaImmobiliare));
            // More than 8 units drops the legend entirely rather than truncating it, so the report
            // shows either every unit or none.
            if (Unita.Count > 8)
            {
                Unita = new List<LegendaUnita>();
            }

            TipoRiepilogo = elaborato.Tipo.GetDescrizione().ToLower();
            Gestione = new Gestione(elaborato.Gestione);
            Condominio = new Condominio(elaborato.Gestione.Condominio);
            ContoCorrente = new ContoCorrente(elaborato.Gestione.ContoCorrentePredefinito);
            Soggetto = new DestinatarioComunicazione(soggetto);

            // Rates of this subject within this elaborato's Gestione, matched by Gestione Id and
            // Soggetto Id; the null checks exclude rates whose intestatario, Gestione or Soggetto
            // is missing.
            var query = new XPQuery<Rata>(elaborato.Session as UnitOfWork)
                                                                 .Where(r =>
                                                                        r.Intestatario != null &&
                                                                        r.Intestatario.Gestione != null &&
                                                                        r.Intestatario.Gestione.Id == elaborato.Gestione.Id &&
                                                                        r.Intestatario.Soggetto != null &&
                                                                        r.Intestatario.Soggetto.Id == soggetto.Id);

            // The query is materialised before summing, so TotaleVersato is read on loaded
            // objects; this covers every rate type.
            TotaleAnnoPrecedente = query.ToList().Sum(x => x.TotaleVersato);

            // Same filter narrowed to Straordinaria and Acconto rates, so this total is always a
            // part of the previous one.
            TotaleRateStraordinarieAcconto = query.Where(x => x.Tipo == TormeRa.Model.Gestioni.TipoRata.Straordinaria ||
                                                              x.Tipo == TormeRa.Model.Gestioni.TipoRata.Acconto).ToList().Sum(x => x.TotaleVersato);

            // Keeps only consuntivo rows whose intestatario Id matches one of the prospetti; rows
            // without an intestatario are dropped before the comparison.
            List<DettaglioRipartizione> ripartizioneIntestatario = ripartizioni.Where(x => x.Intestatario != null && prospetti.Any(p => p.Intestatario.Id == x.Intestatario.Id)).ToList();

            // Mastri are handled in Id order; their final order is set by Codice at the end.
            List<IGrouping<IMastroElaborazione, DettaglioRipartizione>> mastri = ripartizioneIntestatario.GroupBy(z => z.ContoElaborazione.Mastro)
                                                        .Select(z => z).OrderBy(x => x.Key.Id).ToList();

            foreach (IGrouping<IMastroElaborazione, DettaglioRipartizione> mastro in mastri.OrderBy(x => x.Key.Id))
            {
                // Finds the preventivo groups whose underlying Mastro Id matches this consuntivo
                // Mastro, so their conti can be added after the consuntivo ones.
                List<IGrouping<IMastroElaborazione, DettaglioRipartizione>> mastroPreventivo = mastriPreventivo.Where(x => x.Key.Mastro != null && x.Key.Mastro.Id == mastro.Key.Mastro.Id).ToList();

                // Splits the Mastro's rows per conto, in conto Id order.
                List<IGrouping<IContoElaborazione, DettaglioRipartizione>> conti = mastro.GroupBy(z => z.ContoElaborazione)
                                                                                         .Select(z => z).OrderBy(x => x.Key.Id).ToList();

                if (conti.Any(x => x.Any()))
                {
                    RipartizionePersonaleMastroConsuntivo ripartizioniPersonaleMastroConsuntivo = new RipartizionePersonaleMastroConsuntivo(mastro.Key.Mastro);
                    // Thousandths are the sum over all of the owner's statements of each one's quota
                    // in the ledger's allocation table.
                    ripartizioniPersonaleMastroConsuntivo.Millesimi = prospetti.Sum(x => UtilitaPreventivoConsuntivo.GetQuotaIntestatario(mastro.Key, UtilitaPreventivoConsuntivo.GetTabellaMastro(elaborato, mastro.Key), x.Intestatario));

                    foreach (IGrouping<IContoElaborazione, DettaglioRipartizione> conto in conti.OrderBy(x => x.Key.Id))
                    {
                        // A conto is added once per Codice and Descrizione pair, so two
                        // elaboration conti sharing both collapse into the first one met.
                        if (!ripartizioniPersonaleMastroConsuntivo.Conti.Any(x => x.Conto.Codice == conto.Key.Conto.Codice && x.Conto.Descrizione == conto.Key.Conto.Descrizione))
                        {
                            // ba is the preventivo amount for the same Mastro Id and conto Id,
                            // limited to the prospetti's intestatari and to Mastri whose Gestione
                            // is Straordinaria; any other Gestione type contributes nothing.
                            var ba = dettaglioRipartizioni.Where(x => x.ContoElaborazione.Mastro.Mastro.Id == conto.Key.Mastro.Mastro.Id && x.ContoElaborazione.Conto.Id == conto.Key.Conto.Id)
                                                           .Where(x => prospetti.Any(p => p.Intestatario.Id == x.Intestatario.Id))
                                                           .Where(x => x.ContoElaborazione.Mastro.Mastro.Gestione.Tipo == TipoGestione.Straordinaria)
                                                           .Sum(x => x.Importo);

                            // A conto appears only if either amount is non-zero, e.g. consuntivo
                            // 120.50 and ba 0 gives a row (120.50, 0), while 0 and 0 gives no row.
                            if (conto.Sum(x => x.Importo) != decimal.Zero || ba != decimal.Zero)
                            {
                                ripartizioniPersonaleMastroConsuntivo.Conti.Add(new RipartizionePersonaleContoConsuntivo(
                                                              conto.Key.Conto,
                                                               conto.Sum(x => x.Importo),
                                                               ba));
                            }
                        }
                    }
                    // Gathers the matching preventivo rows per conto so conti that exist only in
                    // the preventivo can be found.
                    List<IGrouping<IContoElaborazione, DettaglioRipartizione>> dettaglioRipartizioniConsuntivo = new List<IGrouping<IContoElaborazione, DettaglioRipartizione>>();
                    foreach (IGrouping<IMastroElaborazione, DettaglioRipartizione> mastroConsuntivo in mastroPreventivo)
                    {
                        dettaglioRipartizioniConsuntivo.AddRange((mastroConsuntivo?.ToList() ?? new List<DettaglioRipartizione>()).GroupBy(z => z.ContoElaborazione)
                                                             .Select(z => z).ToList());
                    }

                    // Keeps preventivo conti whose Id is not among this Mastro's consuntivo conti,
                    // in conto Id order.
                    foreach (IGrouping<IContoElaborazione, DettaglioRipartizione> contoPreventivo in dettaglioRipartizioniConsuntivo.Where(x => x != null && !conti.Any(z => z.Key.Id == x.Key.Id)).ToList().OrderBy(x => x.Key.Id))
                    {
                        if (!ripartizioniPersonaleMastroConsuntivo.Conti.Any(x => x.Conto.Codice == contoPreventivo.Key.Conto.Codice && x.Conto.Descrizione == contoPreventivo.Key.Conto.Descrizione))
                        {
                            List<DettaglioRipartizione> contoPreventivoDaStampareStraordinario = dettaglioRipartizioni.Where(x => x.ContoElaborazione.Mastro.Mastro.Id == contoPreventivo.Key.Mastro.Mastro.Id && x.ContoElaborazione.Conto.Id == contoPreventivo.Key.Conto.Id)
                                                                     .Where(x => prospetti.Any(p => p.Intestatario.Id == x.Intestatario.Id))
                                                                     .Where(x => x.ContoElaborazione.Mastro.Mastro.Gestione.Tipo == TipoGestione.Straordinaria).ToList();
                            // bb sums the Straordinaria preventivo rows of the prospetti's
                            // intestatari for this Mastro and conto.
                            decimal bb = contoPreventivoDaStampareStraordinario.Sum(x => x.Importo);

                            // Preventivo-only conti appear with a zero consuntivo amount, and only
                            // when bb is non-zero.
                            if (bb != decimal.Zero)
                            {
                                ripartizioniPersonaleMastroConsuntivo.Conti.Add(new RipartizionePersonaleContoConsuntivo(
                                                              contoPreventivo.Key.Conto,
                                                              decimal.Zero,
                                                              bb));
                            }
                        }
                    }
                    // A Mastro with no surviving conti is left out; the ones kept have their conti
                    // ordered by Codice.
                    if (ripartizioniPersonaleMastroConsuntivo.Conti.Count() > 0)
                    {
                        ripartizioniPersonaleMastroConsuntivo.Conti = ripartizioniPersonaleMastroConsuntivo.Conti.OrderBy(x => x.Conto.Codice).ToList();
                        Mastri.Add(ripartizioniPersonaleMastroConsuntivo);
                    }
                }
            }

            // Second pass over preventivo Mastri with no consuntivo Mastro sharing the underlying
            // Mastro Id, in that Id order.
            foreach (IGrouping<IMastroElaborazione, DettaglioRipartizione> mastroPreventivo in mastriPreventivo.Where(x => !mastri.Any(z => z.Key.Mastro.Id == x.Key.Mastro.Id)).OrderBy(x => x.Key.Mastro.Id).ToList())
            {
                // Groups keyed by a MastroConsuntivo are skipped here.
                if (!(mastroPreventivo.Key is MastroConsuntivo))
                {
                    List<IGrouping<IContoElaborazione, DettaglioRipartizione>> dettaglioCQ = mastroPreventivo.ToList().GroupBy(z => z.ContoElaborazione)
                                                                                                                    .Select(z => z).ToList();
                    if (dettaglioCQ.Any(x => x.Any()))
                    {
                        var ripartizioniPersonaleMastroConsuntivo = new RipartizionePersonaleMastroConsuntivo(mastroPreventivo.Key.Mastro);
                        // Same thousandths sum as the first pass, computed against this preventivo
                        // Mastro's table.
                        ripartizioniPersonaleMastroConsuntivo.Millesimi = prospetti.Sum(x => UtilitaPreventivoConsuntivo.GetQuotaIntestatario(mastroPreventivo.Key, UtilitaPreventivoConsuntivo.GetTabellaMastro(elaborato, mastroPreventivo.Key), x.Intestatario));

                        foreach (IGrouping<IContoElaborazione, DettaglioRipartizione> contoPreventivo in dettaglioCQ.OrderBy(x => x.Key.Id))
                        {
                            if (!ripartizioniPersonaleMastroConsuntivo.Conti.Any(x => x.Conto.Codice == contoPreventivo.Key.Conto.Codice && x.Conto.Descrizione == contoPreventivo.Key.Conto.Descrizione))
                            {

                                // d uses the same filter as ba and bb: same Mastro and conto Id,
                                // prospetti's intestatari, Straordinaria Gestione only.
                                var d = dettaglioRipartizioni.Where(x => x.ContoElaborazione.Mastro.Mastro.Id == contoPreventivo.Key.Mastro.Mastro.Id && x.ContoElaborazione.Conto.Id == contoPreventivo.Key.Conto.Id)
                                                       .Where(x => prospetti.Any(p => p.Intestatario.Id == x.Intestatario.Id))
                                                       .Where(x => x.ContoElaborazione.Mastro.Mastro.Gestione.Tipo == TipoGestione.Straordinaria)
                                                       .Sum(x => x.Importo);

                                // Every conto added in this pass has a zero consuntivo amount, so
                                // only a non-zero d justifies a row.
                                if (d != decimal.Zero)
                                {
                                    ripartizioniPersonaleMastroConsuntivo.Conti.Add(new RipartizionePersonaleContoConsuntivo(contoPreventivo.Key.Conto, decimal.Zero, d));
                                }
                            }
                        }

                        // Here conti keep their conto Id order, since they are not re-sorted by
                        // Codice as in the first pass.
                        if (ripartizioniPersonaleMastroConsuntivo.Conti.Count() > 0)
                        {
                            Mastri.Add(ripartizioniPersonaleMastroConsuntivo);
                        }
                    }
                }
            }

            // Merges both passes into a single list ordered by Mastro Codice.
            Mastri = Mastri.OrderBy(x => x.Mastro.Codice).ToList();

            // The consuntivo ordinary balance is the total previous balance minus its
            // Straordinaria part, e.g. 500 and 150 give 350.
            TotaleSaldoOrdinarioConsuntivo = prospetti.Sum(x => x.SaldoGestionePrecedente);
            TotaleSaldoStraordinarioConsuntivo = prospetti.Sum(x => x.SaldoStraordinario);
            TotaleSaldoOrdinarioConsuntivo = TotaleSaldoOrdinarioConsuntivo - TotaleSaldoStraordinarioConsuntivo;

            // Only prospetti whose intestatario is an active subject count toward the preventivo
            // balance.
            foreach (IProspettoIntestatario prospetto in preventivo?.Prospetti.Where(x => x.Intestatario.IsSoggettoIntestatarioAttivo) ?? Enumerable.Empty<IProspettoIntestatario>())
            {
                // A zero SaldoGestionePrecedente falls back to the intestatario's own balance,
                // e.g. prospetti of 0 and 80 with a fallback balance of 30 add 110.
                if (prospetto.SaldoGestionePrecedente != decimal.Zero)
                {
                    TotaleSaldoOrdinarioPreventivo += prospetto.SaldoGestionePrecedente;
                }
                else
                {
                    TotaleSaldoOrdinarioPreventivo += prospetto.Intestatario.GetSaldoIntestatario();
                }
            }

            // With a null preventivo this is zero, matching the loop above, which then adds
            // nothing.
            TotaleSaldoStraordinarioPreventivo = preventivo?.Prospetti.Where(x => x.Intestatario.IsSoggettoIntestatarioAttivo)?.Sum(x => x.SaldoStraordinario) ?? decimal.Zero;
            TotaleSaldoOrdinarioPreventivo = TotaleSaldoOrdinarioPreventivo - TotaleSaldoStraordinarioPreventivo;

            // Versamenti covers the consuntivo prospetti only.
            Versamenti = prospetti.Sum(x => x.TotaleVersamenti);

            // Distinct unit intestatari, so a unit appearing in several prospetti contributes its
            // rates once.
            List<IntestatarioUnitaImmobiliare> intestatari = prospetti.Select(x => x.Intestatario as IntestatarioUnitaImmobiliare).Distinct().ToList();

            // DistinctBy on Id also removes a rate reached through more than one intestatario, so
            // no rate is counted twice.
            List<Rata> rate = intestatari.SelectMany(x => x.Rate).DistinctBy(x => x.Id).ToList();

            // Each rate's paid amount is applied in order: first to Conguaglio, counted in
            // TotaleSaldo, then to Importo and Arrotondamenti, counted in VersamentoPrev.
            foreach (Rata rata in rate)
            {
                var importoVersato = rata.TotaleVersato;
                if (importoVersato != decimal.Zero)
                {
                    // E.g. TotaleVersato 300 and Conguaglio 50 add 50 to TotaleSaldo and leave
                    // 250; TotaleVersato 30 adds 30 and leaves nothing for the later steps.
                    if (importoVersato >= rata.Conguaglio)
                    {
                        TotaleSaldo += rata.Conguaglio;
                        importoVersato -= rata.Conguaglio;
                    }
                    else
                    {
                        TotaleSaldo += importoVersato;
                        importoVersato = decimal.Zero;
                    }

                    // Continuing the example, Importo 200 adds 200 to VersamentoPrev and leaves
                    // 50.
                    if (importoVersato != decimal.Zero)
                    {
                        if (importoVersato >= rata.Importo)
                        {
                            VersamentoPrev += rata.Importo;
                            importoVersato -= rata.Importo;
                        }
                        else
                        {
                            VersamentoPrev += importoVersato;
                            importoVersato = decimal.Zero;
                        }

                        // With Arrotondamenti 5, the 50 left adds 5 and leaves 45, which no total
                        // picks up.
                        if (importoVersato >= rata.Arrotondamenti)
                        {
                            VersamentoPrev += rata.Arrotondamenti;
                            importoVersato -= rata.Arrotondamenti;
                        }
                        else
                        {
                            VersamentoPrev += importoVersato;
                            importoVersato = decimal.Zero;
                        }
                    }
                }
            }
        }
    }
}
