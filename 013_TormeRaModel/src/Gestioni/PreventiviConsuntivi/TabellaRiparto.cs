/*
 * Holds one allocation table of a Preventivo or Consuntivo and produces the per-holder share rows
 * it stores in Quote. RipristinaQuoteOriginali deletes every stored row and rebuilds the rows from
 * the source chosen by TipoRiparto. That source is a thousandths table (optionally prorated over a
 * Periodo), one share per holder or per Soggetto, household values, or a Lettura. It then adds
 * zero rows for holders of the Gestione that are still missing. VerificaMillesimi runs the same
 * derivations into RisultatoVerifica objects next to the stored rows and returns those not Ok.
 * CalcolaQuote spreads given amounts over one holder's percentage register by day fractions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;
using TormeRa.Common.Utils;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Letture;
using TormeRa.Model.Gestioni.Subentri;
using System.ComponentModel;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi
{
    [Validator(typeof(TabellaRipartoValidator))]
    public class TabellaRiparto : ConvertedEntity<Guid>
    {
        #region Constructors

        public TabellaRiparto() { }

        /// <summary>
        /// Session-bound constructor. Every QuotaIntestatario built below is created in this same
        /// Session so that it can join the Quote collection.
        /// </summary>
        public TabellaRiparto(Session session) : base(session) { }

        #endregion

        #region Public Method

        /// <summary>
        /// Two tables are equal when they point to the same TabellaMillesimale and Periodo by Id
        /// and share TipoRiparto. Descrizione, Lettura and the stored quotes are not compared. Two
        /// null references compare equal as null Guid? values, so two tables with no Periodo and
        /// the same table and type match. altraTabella must not be null.
        /// </summary>
        public bool SameAs(TabellaRiparto altraTabella)
        {
            var tMId = TabellaMillesimale?.Id;
            var pId = Periodo?.Id;

            var tMIdOrig = altraTabella.TabellaMillesimale?.Id;
            var pIdOrig = altraTabella.Periodo?.Id;

            if (tMId == tMIdOrig && pId == pIdOrig)
                return TipoRiparto == altraTabella.TipoRiparto;

            return false;
        }

        /// <summary>
        /// Uses one amount for all five share kinds. With quota 1000, Conduzione, Proprieta,
        /// Usufrutto, NudaProprieta and QuotaUnica are each weighted from the same 1000 by the
        /// holder's register.
        /// </summary>
        public QuoteTabellaRiparto CalcolaQuote(decimal quota, IntestatarioUnitaImmobiliare intestatario)
        {
            return CalcolaQuote(quota, quota, quota, quota, quota , intestatario);
        }

        /// <summary>
        /// Uses the full Gestione span as the window. The eight-argument overload clips the window
        /// to the Gestione again, so this equals passing Inizio and Fine directly.
        /// </summary>
        public QuoteTabellaRiparto CalcolaQuote(decimal qConduzione, decimal qProprieta, decimal qUsufrutto, decimal qNudaProprieta, decimal qUnica, IntestatarioUnitaImmobiliare intestatario)
        {
            var gestione = GetGestione();

            return CalcolaQuote(qConduzione, qProprieta, qUsufrutto, qNudaProprieta, qUnica, intestatario, gestione.Inizio, gestione.Fine);
        }

        /// <summary>
        /// Weights each amount by how long each row of the holder's RegistriPercentuali was in
        /// force inside the window. Rows are walked in date order, with NumeroRiga breaking ties.
        /// Each row applies from its DataRiferimento until the next row's date, and the last row
        /// until Gestione.Fine. Each span adds percentage × amount × (span days / window days) /
        /// 100. A holder with no register rows gets all zeros.
        /// </summary>
        public QuoteTabellaRiparto CalcolaQuote(decimal qConduzione, decimal qProprieta, decimal qUsufrutto, decimal qNudaProprieta, decimal qUnica, IntestatarioUnitaImmobiliare intestatario, DateTime inizioPeriodo, DateTime finePeriodo)
        {
            var gestione = GetGestione();

            // Clipping the requested window to the Gestione keeps dates outside Inizio..Fine from
            // adding days to the denominator.
            inizioPeriodo = DateUtils.GetMax(inizioPeriodo, gestione.Inizio);
            finePeriodo = DateUtils.GetMin(finePeriodo, gestione.Fine);

            // This is the denominator of every fraction. With a Periodo it counts only the days
            // the window shares with the Periodo; otherwise it is the window's own day count from
            // DateUtils.
            var giorniPeriodo = Periodo != null ? Periodo.GetGiorniIntersezione(inizioPeriodo, finePeriodo) : DateUtils.GetGiorniPeriodo(inizioPeriodo, finePeriodo, true);

            int giorniRegistro = 0;
            decimal indiceRegistro;
            var item0 = new QuoteTabellaRiparto();
            RegistroPercentuali precedente = null;

            // A row is applied only on the next iteration, when the following row's date closes
            // its span. precedente carries the row whose span is still open.
            foreach (var registroPercentuale in intestatario.RegistriPercentuali.OrderBy(x => (x.DataRiferimento)).ThenBy(x => x.NumeroRiga))
            {
                #region Calcolo quote intestatario
                if (precedente != null)
                {
                    // This is the span of the previous row, from its date to the current row's
                    // date, intersected with the Periodo or with the clipped window. When the
                    // intersection gives 0 days, the index is 0 and that row adds nothing.
                    giorniRegistro = Periodo != null
                        ? Periodo.GetGiorniIntersezione(precedente.DataRiferimento, registroPercentuale.DataRiferimento)
                        : DateUtils.GetGiorniIntersezione(inizioPeriodo, finePeriodo, precedente.DataRiferimento, registroPercentuale.DataRiferimento, false);

                    // The guarded division makes a zero-day window yield index 0 instead of a
                    // DivideByZeroException. Example: a 181-day span of a 365-day window gives
                    // index 0.49589. Proprieta 100 with qProprieta 1000 then adds 100 × 1000 ×
                    // 0.49589 / 100 = 495.89.
                    indiceRegistro = giorniPeriodo == 0 ? 0 : ((decimal)giorniRegistro / (decimal)giorniPeriodo);
                    if (indiceRegistro > 0)
                    {
                        item0.Conduzione += (precedente.Conduzione * qConduzione * indiceRegistro) / 100;
                        item0.Usufrutto += (precedente.Usufrutto * qUsufrutto * indiceRegistro) / 100;
                        item0.Proprieta += (precedente.Proprieta * qProprieta * indiceRegistro) / 100;
                        item0.NudaProprieta += (precedente.NudaProprieta * qNudaProprieta * indiceRegistro) / 100;
                        // QuotaUnica is weighted only by the span, not by any percentage of the
                        // register row. It is not divided by 100, since it has no percentage.
                        item0.QuotaUnica += qUnica * indiceRegistro;
                    }
                }
                precedente = registroPercentuale;

                #endregion
            }

            #region Calcolo quote intestatario
            // Closes the last open span, from the last row's date to Gestione.Fine; the DateUtils
            // path still intersects it with the clipped window. Continuing the example, a last row
            // with Proprieta 50 over 184 of 365 days adds 50 × 1000 × 0.50411 / 100 = 252.05, for
            // 747.95 in total.
            if (precedente != null)
            {
                giorniRegistro = Periodo != null
                    ? Periodo.GetGiorniIntersezione(precedente.DataRiferimento, gestione.Fine)
                    : DateUtils.GetGiorniIntersezione(inizioPeriodo, finePeriodo, precedente.DataRiferimento, gestione.Fine, true);

                indiceRegistro = giorniPeriodo == 0 ? 0 : ((decimal)giorniRegistro / (decimal)giorniPeriodo);
                if (indiceRegistro > 0)
                {
                    item0.Conduzione += (precedente.Conduzione * qConduzione * indiceRegistro) / 100;
                    item0.Usufrutto += (precedente.Usufrutto * qUsufrutto * indiceRegistro) / 100;
                    item0.Proprieta += (precedente.Proprieta * qProprieta * indiceRegistro) / 100;
                    item0.NudaProprieta += (precedente.NudaProprieta * qNudaProprieta * indiceRegistro) / 100;
                    item0.QuotaUnica += qUnica * indiceRegistro;
                }
            }
            #endregion

            // Rounding to four decimals happens only after all spans are summed, so per-span
            // rounding does not accumulate. Decimal Math.Round without a mode rounds midpoints to
            // even.
            item0.Conduzione = Math.Round(item0.Conduzione, 4);
            item0.Usufrutto = Math.Round(item0.Usufrutto, 4);
            item0.Proprieta = Math.Round(item0.Proprieta, 4);
            item0.NudaProprieta = Math.Round(item0.NudaProprieta, 4);
            item0.QuotaUnica = Math.Round(item0.QuotaUnica, 4);

            return item0;
        }

        /// <summary>
        /// Rebuilds Quote from scratch. Removing Quote[0] until the collection is empty deletes
        /// each old row, since Quote is marked DeleteOnRemove. The switch then regenerates rows for
        /// TipoRiparto. A TipoRiparto with no case, or a missing source (TabellaMillesimale,
        /// Periodo, Lettura or Gestione), produces no rows from the switch.
        /// </summary>
        public void RipristinaQuoteOriginali()
        {
            while (Quote.Count > 0)
            {
                Quote.Remove(Quote[0]);
            }

            switch (TipoRiparto)
            {
                case TipoTabellaRiparto.TabellaMillesimale:
                    RipristinaTabellaMillesimale();
                    break;
                case TipoTabellaRiparto.TabellaMillesimalePeriodo:
                    RipristinaTabellaMillesimalePeriodo();
                    break;
                case TipoTabellaRiparto.ProIntestatario:
                    RipristinaProIntestatario();
                    break;
                case TipoTabellaRiparto.ProSoggetto:
                    RipristinaProSoggetto();
                    break;
                case TipoTabellaRiparto.NucleiFamilairi:
                    RipristinaNucleoFamiliare();
                    break;
                case TipoTabellaRiparto.NucleiFamiliariPerPiano:
                    RipristinaNucleoFamiliarePerPiano();
                    break;
                case TipoTabellaRiparto.Lettura:
                    RipristinaLettura();
                    break;
            }

            // Runs after every type, so each holder of the Gestione gets a row even when the
            // chosen source omitted that holder. These padding rows are all zero.
            AggiungiIntestatariMancanti();
        }

        /// <summary>
        /// Replaces Quote with field-by-field copies of another table's rows. Adding each copy to
        /// Quote sets its TabellaRiparto through the association.
        /// </summary>
        public void CopiaQuote(TabellaRiparto tabellaRiparto)
        {
            while (Quote.Count > 0)
            {
                Quote.Remove(Quote[0]);
            }

            foreach (var quotaIntestatario in tabellaRiparto.Quote)
            {
                // Fetching the holder by Id through this Session makes each copy refer to objects
                // of this table's Session, even when the source table lives in another one.
                var quota = new QuotaIntestatario(Session)
                {
                    Intestatario = Session.GetObjectByKey<IntestatarioUnitaImmobiliare>(quotaIntestatario.Intestatario.Id),
                    QuotaConduzione = quotaIntestatario.QuotaConduzione,
                    QuotaNudaProprieta = quotaIntestatario.QuotaNudaProprieta,
                    QuotaProprieta = quotaIntestatario.QuotaProprieta,
                    QuotaUnica = quotaIntestatario.QuotaUnica,
                    QuotaUsufrutto = quotaIntestatario.QuotaUsufrutto
                };

                Quote.Add(quota);
            }
        }

        /// <summary>
        /// Adds an all-zero QuotaIntestatario for each IntestatarioUnitaImmobiliare of the Gestione
        /// that has no row yet, matched by Id. Rows already present are never changed. A second
        /// call adds nothing unless holders were added in between.
        /// </summary>
        public void AggiungiIntestatariMancanti()
        {
            var gestione = GetGestione();
            if (gestione == null)
                return;

            foreach (var ium in new XPQuery<IntestatarioUnitaImmobiliare>(Session).Where(i => i.Gestione.Id == gestione.Id))
            {
                // Scans Quote linearly for each holder, so the cost grows with holders × rows.
                if (Quote.All(x => x.Intestatario.Id != ium.Id))
                {
                    var newQuote = new QuotaIntestatario(Session)
                    {
                        Intestatario = ium,
                        QuotaConduzione = 0,
                        QuotaNudaProprieta = 0,
                        QuotaProprieta = 0,
                        QuotaUnica = 0,
                        QuotaUsufrutto = 0,
                        TabellaRiparto = this
                    };

                    Quote.Add(newQuote);
                }
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Prorates each unit's Millesimi among the holders of that unit, weighted by their
        /// register percentages and by the days of the Periodo each register row covers. Without
        /// TabellaMillesimale or Periodo it adds nothing, and QuotaUnica stays 0. Example: a unit
        /// with 120 Millesimi and one holder at Proprieta 100 over the whole Periodo gets 120 × 100
        /// × 1 / 100 = 120 in QuotaProprieta.
        /// </summary>
        private void RipristinaTabellaMillesimalePeriodo()
        {
            if (TabellaMillesimale == null)
                return;

            if (Periodo == null)
                return;

            // Reloads the table, both of its collections and the Periodo before reading, so the
            // figures come from the stored data rather than from in-memory state of this Session.
            TabellaMillesimale.Reload();
            TabellaMillesimale.MillesimiIntestatari.Reload();
            TabellaMillesimale.MillesimiUnita.Reload();
            Periodo.Reload();

            // This is the denominator for every span. When it is 0, indiceRegistro stays at its
            // initial 0 and no share is added.
            var giorniPeriodo = Periodo.GetGiorniPeriodo();

            foreach (var millesimiUnita in TabellaMillesimale.MillesimiUnita)
            {
                var millesimiUnitaMillesimi = millesimiUnita.Millesimi;
                // Only holders whose unit matches this MillesimiUnita row are weighted by its
                // Millesimi. The ordering fixes the order in which their rows are added to Quote.
                foreach (var mi in TabellaMillesimale.MillesimiIntestatari.Where(m => m.Intestatario.UnitaImmobiliare.Id == millesimiUnita.UnitaImmobiliare.Id)
                    .OrderBy(x => x.Intestatario.CodiceUnitaInGestione).ThenBy(x => x.Intestatario.Codice))
                {
                    var giorniRegistro = 0;
                    decimal indiceRegistro = 0;
                    var item0 = new QuotaIntestatario(Session)
                    {
                        Intestatario = mi.Intestatario,
                        QuotaUnica = 0,
                    };
                    RegistroPercentuali precedente = null;

                    foreach (var registroPercentuale in mi.Intestatario.RegistriPercentuali.OrderBy(x => (x.DataRiferimento)).ThenBy(x => x.NumeroRiga))
                    {
                        #region Calcolo quote intestatario
                        if (precedente != null)
                        {
                            // AddDays(-1) ends the span on the day before the next row's
                            // DataRiferimento, which leaves that date to the next row's span.
                            giorniRegistro = Periodo.GetGiorniIntersezione(precedente.DataRiferimento, registroPercentuale.DataRiferimento.AddDays(-1));
                            if (giorniPeriodo != 0)
                            {
                                indiceRegistro = (decimal)giorniRegistro / (decimal)giorniPeriodo;
                            }

                            // indiceRegistro is reassigned only when giorniPeriodo is nonzero.
                            // Since giorniPeriodo is fixed for the whole method, the index is
                            // either recomputed for every span or stays 0 throughout.
                            if (indiceRegistro > 0)
                            {
                                item0.QuotaConduzione += (precedente.Conduzione * millesimiUnitaMillesimi * indiceRegistro) / 100;
                                item0.QuotaUsufrutto += (precedente.Usufrutto * millesimiUnitaMillesimi * indiceRegistro) / 100;
                                item0.QuotaProprieta += (precedente.Proprieta * millesimiUnitaMillesimi * indiceRegistro) / 100;
                                item0.QuotaNudaProprieta += (precedente.NudaProprieta * millesimiUnitaMillesimi * indiceRegistro) / 100;
                            }
                        }
                        precedente = registroPercentuale;

                        #endregion
                    }

                    #region Calcolo quote intestatario
                    if (precedente != null)
                    {
                        // The last row runs to Gestione.Fine of the TabellaMillesimale, not of
                        // this table's Preventivo or Consuntivo, and is counted through
                        // Periodo.GetGiorniIntersezione.
                        giorniRegistro = Periodo.GetGiorniIntersezione(precedente.DataRiferimento, TabellaMillesimale.Gestione.Fine);
                        if (giorniPeriodo != 0)
                        {
                            indiceRegistro = (decimal)giorniRegistro / (decimal)giorniPeriodo;
                        }

                        if (indiceRegistro > 0)
                        {
                            item0.QuotaConduzione += (precedente.Conduzione * millesimiUnitaMillesimi * indiceRegistro) / 100;
                            item0.QuotaUsufrutto += (precedente.Usufrutto * millesimiUnitaMillesimi * indiceRegistro) / 100;
                            item0.QuotaProprieta += (precedente.Proprieta * millesimiUnitaMillesimi * indiceRegistro) / 100;
                            item0.QuotaNudaProprieta += (precedente.NudaProprieta * millesimiUnitaMillesimi * indiceRegistro) / 100;
                        }
                    }

                    // Each holder's four shares are rounded to four decimals once, after all of
                    // that holder's spans are summed.
                    item0.QuotaConduzione = Math.Round(item0.QuotaConduzione, 4);
                    item0.QuotaUsufrutto = Math.Round(item0.QuotaUsufrutto, 4);
                    item0.QuotaProprieta = Math.Round(item0.QuotaProprieta, 4);
                    item0.QuotaNudaProprieta = Math.Round(item0.QuotaNudaProprieta, 4);

                    Quote.Add(item0);
                    #endregion
                }
            }
        }

        /// <summary>
        /// Copies the stored per-holder values of TabellaMillesimale one to one, with QuotaUnica 0
        /// and no register or Periodo weighting. It does nothing without a TabellaMillesimale. Only
        /// the table itself is reloaded here, not its MillesimiIntestatari collection.
        /// </summary>
        private void RipristinaTabellaMillesimale()
        {
            if (TabellaMillesimale == null)
                return;

            TabellaMillesimale.Reload();

            foreach (var millesimiIntestatario in TabellaMillesimale.MillesimiIntestatari)
            {
                var item = new QuotaIntestatario(Session)
                {
                    Intestatario = millesimiIntestatario.Intestatario,
                    QuotaUnica = 0,
                    QuotaConduzione = millesimiIntestatario.QuotaConduzione,
                    QuotaProprieta = millesimiIntestatario.QuotaProprieta,
                    QuotaUsufrutto = millesimiIntestatario.QuotaUsufrutto,
                    QuotaNudaProprieta = millesimiIntestatario.QuotaNudaProprieta
                };

                Quote.Add(item);
            }
        }

        /// <summary>
        /// Gives one unit of QuotaUnica to each holder of the Gestione that HasSpeseInGestione and
        /// 0 to the rest; all ownership shares are 0. Example: four holders, three with expenses,
        /// get 1, 1, 1, 0.
        /// </summary>
        private void RipristinaProIntestatario()
        {
            var gestione = GetGestione();
            if (gestione == null)
                return;

            foreach (var intestatario in gestione.Intestatari)
            {
                var item = new QuotaIntestatario(Session)
                {
                    Intestatario = intestatario,
                    QuotaUnica = intestatario.HasSpeseInGestione() ? 1 : 0,
                    QuotaConduzione = 0,
                    QuotaNudaProprieta = 0,
                    QuotaProprieta = 0,
                    QuotaUsufrutto = 0
                };

                Quote.Add(item);
            }
        }

        /// <summary>
        /// Splits one unit per Soggetto. Holders are grouped by Soggetto, and a lone holder gets 1
        /// or 0 by HasSpeseInGestione. In larger groups, holders without expenses get 0 and those
        /// with expenses share 1.
        /// </summary>
        private void RipristinaProSoggetto()
        {
            var gestione = GetGestione();
            if (gestione == null)
                return;

            foreach (var iG in gestione.Intestatari.GroupBy(i => i.Soggetto).Select(iG => iG).ToList())
            {
                var lIntestatari = iG.ToList();
                if (lIntestatari.Count == 1)
                {
                    var item = new QuotaIntestatario(Session)
                    {
                        Intestatario = lIntestatari.First(),
                        QuotaNudaProprieta = 0,
                        QuotaConduzione = 0,
                        QuotaProprieta = 0,
                        QuotaUsufrutto = 0,
                        QuotaUnica = lIntestatari.First().HasSpeseInGestione() ? 1 : 0
                    };

                    Quote.Add(item);
                    continue;
                }

                var conSpeseInGestione = lIntestatari.Where(x => x.HasSpeseInGestione()).ToList();

                foreach (var intestatario in lIntestatari.Where(x => !x.HasSpeseInGestione()).ToList())
                {
                    var item = new QuotaIntestatario(Session)
                    {
                        Intestatario = intestatario,
                        QuotaConduzione = 0,
                        QuotaNudaProprieta = 0,
                        QuotaProprieta = 0,
                        QuotaUnica = 0,
                        QuotaUsufrutto = 0
                    };

                    Quote.Add(item);
                }

                // A group where nobody has expenses gets only the zero rows added above.
                if (conSpeseInGestione.Count <= 0)
                    continue;

                // Each share is rounded to four decimals, and the rounding difference goes to the
                // first holder by Codice, so the group sums to exactly 1. With 3 holders each gets
                // 0.3333, resto is 0.0001, and the first gets 0.3334. With 7 each gets 0.1429; 7 ×
                // 0.1429 = 1.0003, so resto is −0.0003 and the first gets 0.1426.
                var quotaIndividuale = Math.Round(decimal.One / conSpeseInGestione.Count, 4);
                var resto = decimal.One - (quotaIndividuale * conSpeseInGestione.Count);

                foreach (var intestatario in conSpeseInGestione.OrderBy(x => x.Codice))
                {
                    var item = new QuotaIntestatario(Session)
                    {
                        Intestatario = intestatario,
                        QuotaConduzione = 0,
                        QuotaNudaProprieta = 0,
                        QuotaProprieta = 0,
                        QuotaUnica = quotaIndividuale + resto,
                        QuotaUsufrutto = 0
                    };

                    Quote.Add(item);
                    // Clearing resto after the first row makes only the first holder absorb the
                    // difference.
                    resto = 0;
                }
            }
        }

        /// <summary>
        /// QuotaUnica is the value CalcolaQuotaNucleoFamiliare returns for each holder of the
        /// Gestione; all ownership shares are 0.
        /// </summary>
        private void RipristinaNucleoFamiliare()
        {
            var gestione = GetGestione();
            if (gestione == null)
                return;

            foreach (var intestatario in gestione.Intestatari)
            {
                var item = new QuotaIntestatario(Session)
                {
                    Intestatario = intestatario,
                    QuotaUnica = intestatario.CalcolaQuotaNucleoFamiliare(),
                    QuotaConduzione = 0,
                    QuotaNudaProprieta = 0,
                    QuotaProprieta = 0,
                    QuotaUsufrutto = 0
                };

                Quote.Add(item);
            }
        }

        /// <summary>
        /// Weights the household value by the unit's Piano. Math.Abs turns a negative product
        /// positive, so Piano −1 and Piano 1 give the same share, and Piano 0 gives 0. Example:
        /// value 3 on Piano −2 gives 6.
        /// </summary>
        private void RipristinaNucleoFamiliarePerPiano()
        {
            var gestione = GetGestione();
            if (gestione == null)
                return;

            foreach (var intestatario in gestione.Intestatari)
            {
                var item = new QuotaIntestatario(Session)
                {
                    Intestatario = intestatario,
                    QuotaUnica = Math.Abs(intestatario.CalcolaQuotaNucleoFamiliare() * intestatario.UnitaImmobiliare.Piano),
                    QuotaConduzione = 0,
                    QuotaNudaProprieta = 0,
                    QuotaProprieta = 0,
                    QuotaUsufrutto = 0
                };

                Quote.Add(item);
            }
        }

        /// <summary>
        /// Builds rows from the holders of the linked Lettura. QuotaUnica is the reading's Totale
        /// when LetturaCodiceVoce is blank or whitespace; otherwise it is the Valore of that voce,
        /// or 0 when the holder has no such voce. Holders missing from the reading get zero rows
        /// later, through AggiungiIntestatariMancanti in RipristinaQuoteOriginali.
        /// </summary>
        private void RipristinaLettura()
        {
            if (Lettura == null)
                return;

            Lettura.Reload();

            foreach (var lettura in Lettura.Intestatari)
            {
                var item = new QuotaIntestatario(Session)
                {
                    Intestatario = lettura.Intestatario,
                    QuotaConduzione = 0,
                    QuotaProprieta = 0,
                    QuotaUsufrutto = 0,
                    QuotaNudaProprieta = 0
                };

                if (string.IsNullOrWhiteSpace(LetturaCodiceVoce))
                {
                    item.QuotaUnica = lettura.Totale;
                }
                else
                {
                    var liv = lettura.GetLettura(LetturaCodiceVoce);
                    item.QuotaUnica = liv?.Valore ?? 0;
                }

                Quote.Add(item);
            }
        }

        /// <summary>
        /// Finds the stored row by holder Id. Returns null for a null holder or when no row
        /// matches; VerificaMillesimi uses it to read each holder's current value.
        /// </summary>
        public QuotaIntestatario GetQuoteIntestatario(IntestatarioUnitaImmobiliare intestatario)
        {
            if (intestatario == null)
                return null;

            return Quote.FirstOrDefault(m => m.Intestatario.Id == intestatario.Id);
        }

        /// <summary>
        /// Preventivo wins when both are set, and the result is null when neither is. Callers such
        /// as AggiungiIntestatariMancanti and VerificaMillesimi stop early on null.
        /// </summary>
        private Gestione GetGestione()
        {
            if (Preventivo != null)
                return Preventivo.Gestione;
            if (Consuntivo != null)
                return Consuntivo.Gestione;

            return null;
        }

        /// <summary>
        /// Compares the stored quotes with freshly derived ones without changing Quote. Each holder
        /// of the Gestione gets one RisultatoVerifica with the stored row as Corrente. The Verifica
        /// method for TipoRiparto then sets Originale by the rules of the matching Ripristina
        /// method, and may add entries for holders outside the Gestione. Returns an empty list
        /// without a Gestione.
        /// </summary>
        public List<RisultatoVerifica> VerificaMillesimi()
        {
            var ret = new List<RisultatoVerifica>();

            var gestione = GetGestione();
            if (gestione == null)
                return ret;

            foreach (var intestatario in gestione.Intestatari.ToList())
            {
                var vm = new RisultatoVerifica(this, intestatario);

                vm.Corrente = new QuoteTabellaRiparto(GetQuoteIntestatario(intestatario));

                ret.Add(vm);
            }

            switch (TipoRiparto)
            {
                case TipoTabellaRiparto.TabellaMillesimale:
                    VerificaTabellaMillesimale(ret);
                    break;
                case TipoTabellaRiparto.TabellaMillesimalePeriodo:
                    VerificaTabellaMillesimalePeriodo(ret);
                    break;
                case TipoTabellaRiparto.ProIntestatario:
                    VerificaProIntestatario(ret);
                    break;
                case TipoTabellaRiparto.ProSoggetto:
                    VerificaProSoggetto(ret);
                    break;
                case TipoTabellaRiparto.NucleiFamilairi:
                    VerificaNucleoFamiliare(ret);
                    break;
                case TipoTabellaRiparto.NucleiFamiliariPerPiano:
                    VerificaNucleoFamiliarePerPiano(ret);
                    break;
                case TipoTabellaRiparto.Lettura:
                    VerificaLettura(ret);
                    break;
            }

            // Only results whose Risultato is not Ok are returned, so an empty list means no
            // holder was flagged.
            return ret.Where(x => x.Risultato != TipoRusiltatoVerifica.Ok).ToList();
        }

        /// <summary>
        /// Originale follows RipristinaLettura. Holders present in the reading but not in the
        /// Gestione get a new entry, with no Corrente set here.
        /// </summary>
        private void VerificaLettura(List<RisultatoVerifica> ret)
        {
            if (Lettura == null)
                return;

            Lettura.Reload();

            foreach (var li in Lettura.Intestatari)
            {
                var vm = ret.FirstOrDefault(x => x.Intestatario.Id == li.Intestatario.Id);
                if (vm == null)
                {
                    vm = new RisultatoVerifica(this, li.Intestatario);
                    ret.Add(vm);
                }

                vm.Originale = new QuoteTabellaRiparto();
                if (string.IsNullOrWhiteSpace(LetturaCodiceVoce))
                {
                    vm.Originale.QuotaUnica = li.Totale;
                }
                else
                {
                    var liv = li.GetLettura(LetturaCodiceVoce);
                    vm.Originale.QuotaUnica = liv?.Valore ?? 0;
                }
            }
        }

        /// <summary>
        /// Applies the same Piano weighting as RipristinaNucleoFamiliarePerPiano. A holder without
        /// UnitaImmobiliare keeps a freshly created Originale with nothing assigned.
        /// </summary>
        private void VerificaNucleoFamiliarePerPiano(List<RisultatoVerifica> ret)
        {
            foreach (var vm in ret)
            {
                vm.Originale = new QuoteTabellaRiparto();
                if (vm.Intestatario.UnitaImmobiliare != null)
                {
                    vm.Originale.QuotaUnica = Math.Abs(vm.Intestatario.CalcolaQuotaNucleoFamiliare() * vm.Intestatario.UnitaImmobiliare.Piano);
                }
            }
        }

        /// <summary>
        /// Originale for each holder is CalcolaQuotaNucleoFamiliare, as in
        /// RipristinaNucleoFamiliare.
        /// </summary>
        private void VerificaNucleoFamiliare(List<RisultatoVerifica> ret)
        {
            foreach (var vm in ret)
            {
                vm.Originale = new QuoteTabellaRiparto();
                vm.Originale.QuotaUnica = vm.Intestatario.CalcolaQuotaNucleoFamiliare();
            }
        }

        /// <summary>
        /// The expected QuotaUnica is 1 when the holder has expenses in the Gestione and 0 when
        /// not, as in RipristinaProIntestatario.
        /// </summary>
        private void VerificaProIntestatario(List<RisultatoVerifica> ret)
        {
            foreach (var vm in ret)
            {
                vm.Originale = new QuoteTabellaRiparto();

                vm.Originale.QuotaUnica = vm.Intestatario.HasSpeseInGestione() ? 1 : 0;
            }
        }

        /// <summary>
        /// Repeats the RipristinaProSoggetto split on the results grouped by holder Soggetto,
        /// including the rounding remainder given to the lowest Codice, so the expected values
        /// equal the rebuilt ones.
        /// </summary>
        private void VerificaProSoggetto(List<RisultatoVerifica> ret)
        {
            foreach (var iG in ret.GroupBy(i => i.Intestatario.Soggetto).Select(iG => iG).ToList())
            {
                var lVMs = iG.ToList();
                if (lVMs.Count == 1)
                {
                    var unVM = lVMs.First();

                    unVM.Originale = new QuoteTabellaRiparto();
                    unVM.Originale.QuotaUnica = unVM.Intestatario.HasSpeseInGestione() ? 1 : 0;
                    continue;
                }

                var conSpeseInGestione = lVMs.Where(x => x.Intestatario.HasSpeseInGestione()).ToList();

                foreach (var vm in lVMs.Where(x => !x.Intestatario.HasSpeseInGestione()).ToList())
                {
                    vm.Originale = new QuoteTabellaRiparto();
                    vm.Originale.QuotaUnica = 0;
                }

                if (conSpeseInGestione.Count <= 0)
                    continue;

                var quotaIndividuale = Math.Round(decimal.One / conSpeseInGestione.Count, 4);
                var resto = decimal.One - (quotaIndividuale * conSpeseInGestione.Count);

                foreach (var vm in conSpeseInGestione.OrderBy(x => x.Intestatario.Codice))
                {
                    vm.Originale = new QuoteTabellaRiparto();
                    vm.Originale.QuotaUnica = quotaIndividuale + resto;
                    resto = 0;
                }
            }
        }

        /// <summary>
        /// Originale comes from GetMillesimiIntestatario for each holder. Without a
        /// TabellaMillesimale this method sets no Originale at all.
        /// </summary>
        private void VerificaTabellaMillesimale(List<RisultatoVerifica> ret)
        {
            if (TabellaMillesimale == null)
                return;

            TabellaMillesimale.Reload();

            foreach (var vm in ret)
            {
                vm.Originale = new QuoteTabellaRiparto(TabellaMillesimale.GetMillesimiIntestatario(vm.Intestatario));
            }
        }

        /// <summary>
        /// Repeats the prorating of RipristinaTabellaMillesimalePeriodo into QuoteTabellaRiparto
        /// objects, so Originale equals what a rebuild would store. The two loops must change
        /// together for the comparison to stay meaningful.
        /// </summary>
        private void VerificaTabellaMillesimalePeriodo(List<RisultatoVerifica> ret)
        {
            if (TabellaMillesimale == null)
                return;

            if (Periodo == null)
                return;

            TabellaMillesimale.Reload();
            TabellaMillesimale.MillesimiIntestatari.Reload();
            TabellaMillesimale.MillesimiUnita.Reload();
            Periodo.Reload();

            var giorniPeriodo = Periodo.GetGiorniPeriodo();

            foreach (var millesimiUnita in TabellaMillesimale.MillesimiUnita)
            {
                var millesimiUnitaMillesimi = millesimiUnita.Millesimi;
                foreach (var mi in TabellaMillesimale.MillesimiIntestatari.Where(m => m.Intestatario.UnitaImmobiliare.Id == millesimiUnita.UnitaImmobiliare.Id)
                    .OrderBy(x => x.Intestatario.CodiceUnitaInGestione).ThenBy(x => x.Intestatario.Codice))
                {
                    var giorniRegistro = 0;
                    decimal indiceRegistro = 0;
                    var item = new QuoteTabellaRiparto();
                    item.QuotaUnica = 0;
                    RegistroPercentuali precedente = null;

                    foreach (var registroPercentuale in mi.Intestatario.RegistriPercentuali.OrderBy(x => (x.DataRiferimento)).ThenBy(x => x.NumeroRiga))
                    {
                        #region Calcolo quote intestatario
                        if (precedente != null)
                        {
                            giorniRegistro = Periodo.GetGiorniIntersezione(precedente.DataRiferimento, registroPercentuale.DataRiferimento.AddDays(-1));
                            if (giorniPeriodo != 0)
                            {
                                indiceRegistro = (decimal)giorniRegistro / (decimal)giorniPeriodo;
                            }

                            if (indiceRegistro > 0)
                            {
                                item.Conduzione += (precedente.Conduzione * millesimiUnitaMillesimi * indiceRegistro) / 100;
                                item.Usufrutto += (precedente.Usufrutto * millesimiUnitaMillesimi * indiceRegistro) / 100;
                                item.Proprieta += (precedente.Proprieta * millesimiUnitaMillesimi * indiceRegistro) / 100;
                                item.NudaProprieta += (precedente.NudaProprieta * millesimiUnitaMillesimi * indiceRegistro) / 100;
                            }
                        }
                        precedente = registroPercentuale;

                        #endregion
                    }

                    #region Calcolo quote intestatario
                    if (precedente != null)
                    {
                        giorniRegistro = Periodo.GetGiorniIntersezione(precedente.DataRiferimento, TabellaMillesimale.Gestione.Fine);
                        if (giorniPeriodo != 0)
                        {
                            indiceRegistro = (decimal)giorniRegistro / (decimal)giorniPeriodo;
                        }

                        if (indiceRegistro > 0)
                        {
                            item.Conduzione += (precedente.Conduzione * millesimiUnitaMillesimi * indiceRegistro) / 100;
                            item.Usufrutto += (precedente.Usufrutto * millesimiUnitaMillesimi * indiceRegistro) / 100;
                            item.Proprieta += (precedente.Proprieta * millesimiUnitaMillesimi * indiceRegistro) / 100;
                            item.NudaProprieta += (precedente.NudaProprieta * millesimiUnitaMillesimi * indiceRegistro) / 100;
                        }
                    }

                    item.Conduzione = Math.Round(item.Conduzione, 4);
                    item.Usufrutto = Math.Round(item.Usufrutto, 4);
                    item.Proprieta = Math.Round(item.Proprieta, 4);
                    item.NudaProprieta = Math.Round(item.NudaProprieta, 4);

                    // Holders present in the table but absent from the Gestione get their own
                    // result entry. If the same holder is reached more than once, the last pass
                    // overwrites Originale.
                    var rt = ret.FirstOrDefault(x => x.Intestatario.Id == mi.Intestatario.Id);
                    if (rt == null)
                    {
                        rt = new RisultatoVerifica(this, mi.Intestatario);
                        ret.Add(rt);
                    }

                    rt.Originale = item;
                    #endregion
                }
            }
        }
        #endregion

        #region Public Properties

        [System.ComponentModel.DisplayName("Ordinamento")]
        public int Ordinamento
        {
            get => _ordinamento;
            set => SetPropertyValue(nameof(Ordinamento), ref _ordinamento, value);
        }

        /// <summary>
        /// Owner when the table belongs to a Preventivo; GetGestione checks it before Consuntivo.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Preventivo")]
        [Association("Preventivo-TabellaRiparto")]
        public Preventivo Preventivo
        {
            get => _preventivo;
            set => SetPropertyValue(nameof(Preventivo), ref _preventivo, value);
        }

        /// <summary>
        /// Owner when the table belongs to a Consuntivo; it is consulted only when Preventivo is
        /// null.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Consuntivo")]
        [Association("Consuntivo-TabellaRiparto")]
        public Consuntivo Consuntivo
        {
            get => _consuntivo;
            set => SetPropertyValue(nameof(Consuntivo), ref _consuntivo, value);
        }

        /// <summary>
        /// Selects which Ripristina and Verifica method runs. Values with no case in those switches
        /// produce no derived rows.
        /// </summary>
        [DevExpress.Xpo.DisplayName("TipoRiparto")]
        public TipoTabellaRiparto TipoRiparto
        {
            get => _tipoRiparto;
            set => SetPropertyValue(nameof(TipoRiparto), ref _tipoRiparto, value);
        }

        [DevExpress.Xpo.DisplayName("Descrizione")]
        [Size(800)]
        public string Descrizione
        {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }

        /// <summary>
        /// Stored per-holder rows. Aggregated makes them part of this object, and DeleteOnRemove
        /// deletes a row when it leaves the collection; RipristinaQuoteOriginali and CopiaQuote
        /// discard old rows this way.
        /// </summary>
        [Aggregated]
        [Association("TabellaRiparto-QuotaIntestatario")]
        [DeleteOnRemove]
        public XPCollection<QuotaIntestatario> Quote => GetCollection<QuotaIntestatario>(nameof(Quote));

        /// <summary>
        /// Source for both thousandths types. In the period variant, its Gestione.Fine ends the
        /// last register span.
        /// </summary>
        [DevExpress.Xpo.DisplayName("TabellaMillesimale")]
        [Association("TabellaMillesimale-TabellaRiparto")]
        public TabellaMillesimale TabellaMillesimale
        {
            get => _tabellaMillesimale;
            set => SetPropertyValue(nameof(TabellaMillesimale), ref _tabellaMillesimale, value);
        }

        [DevExpress.Xpo.DisplayName("Lettura")]
        [Association("Lettura-TabellaRiparto")]
        public Lettura Lettura
        {
            get => _lettura;
            set => SetPropertyValue(nameof(Lettura), ref _lettura, value);
        }

        /// <summary>
        /// Code of a single voce of the Lettura, at most 8 characters. A blank or whitespace value
        /// means each reading's Totale is used.
        /// </summary>
        [Size(8)]
        [System.ComponentModel.DisplayName("LetturaCodiceVoce")]
        public string LetturaCodiceVoce
        {
            get => _letturaCodiceVoce;
            set => SetPropertyValue(nameof(LetturaCodiceVoce), ref _letturaCodiceVoce, value);
        }

        /// <summary>
        /// Optional period. In CalcolaQuote it replaces the plain window for day counts, and the
        /// TabellaMillesimalePeriodo type needs it to produce rows.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Periodo")]
        public PeriodoGestione Periodo
        {
            get => _periodo;
            set => SetPropertyValue(nameof(Periodo), ref _periodo, value);
        }

        /// <summary>
        /// Linked QuotaSubentro rows. Unlike Quote, they are not aggregated, so they are not
        /// deleted together with this table.
        /// </summary>
        [Association("TabellaRiparto-QuotaSubentro")]
        public XPCollection<QuotaSubentro> QuoteSubentro => GetCollection<QuotaSubentro>(nameof(QuoteSubentro));

        #endregion

        #region Private Fields

        private string _descrizione;
        private PeriodoGestione _periodo;
        private Preventivo _preventivo;
        private TabellaMillesimale _tabellaMillesimale;
        private TipoTabellaRiparto _tipoRiparto;
        private int _ordinamento;
        private Consuntivo _consuntivo;
        private Lettura _lettura;
        private string _letturaCodiceVoce;

        #endregion
    }
}
