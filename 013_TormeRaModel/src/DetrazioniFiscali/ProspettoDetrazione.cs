/*
 * Models a tax-deduction statement for one subject and one property unit within a deduction year,
 * stored through DevExpress XPO. The calculations walk from Anno to its Mastri, then to
 * ContiDetrazione, then to the expense rows (Ripartizioni), and weight each row by the subject's
 * percentage quota. Spese, sconto and cessione totals are written into persisted fields and into
 * an aggregated child collection that holds one entry per intestatario. AggiornaQuotaDeducibile
 * reads TotaleSpese, the child discounts and the child cession amounts. AggiornaTotaleSpese,
 * AggiornaSconto and AggiornaCessione produce those values, so they need to run first for the
 * deductible quota to be current.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using System.ComponentModel;
using System.Collections.Generic;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;
using TormeRa.Common.Enums;
using TormeRa.Common.ValueConverters;
using FluentValidation.Attributes;
using TormeRa.Model.Spese;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// Prospetto di Detrazione generale
    /// </summary>
    [Validator(typeof(ProspettoDetrazioneValidator))]
    public class ProspettoDetrazione : TrackedEntity<Guid>, ILookupItem
    {
        #region Constructors

        public ProspettoDetrazione()
            : base() { }

        /// <summary>
        /// Binds the entity to an XPO session. AggiornaSconto and AggiornaCessione create child
        /// ripartizioni in this.Session, so any children they add share this statement's session.
        /// </summary>
        public ProspettoDetrazione(Session session)
            : base(session) { }

        #endregion

        #region Fields

        private AnnoDetrazione _anno;
        private Soggetto _soggetto;
        private Soggetto _beneficiario;
        private Condomini.UnitaImmobiliare _unita;
        private decimal _importoFondo;
        private decimal _importoVersamenti;
        private decimal _totaleVersamenti;
        private decimal _totaleSpese;
        private decimal _quotaDeducibile;
        private DateTime _dataLimiteVersamenti;
        private decimal _massimoDeducibile;
        /// <summary>
        /// Nullable on purpose. When it has a value, each deduction recalculation restarts
        /// MassimoDeducibile from it before subtracting the discount.
        /// </summary>
        private decimal? _massimoDeducibileOrigin;
        private decimal _saldoConteggiato;
        private ProspettoDetrazione _prospettoDestinazione;
        private bool _situazioniParticolari;
        private bool _cessioneCredito;
        private string _codiceFiscaleCessionario;
        private string _denominazioneCessionario;
        private bool _creditoAccettato;
        private TipoFatturazione _statoFatturazione;
        private string _numeroFattura;
        private bool _sconto;
        private string _cessioneA;
        private decimal _totaleSconto;
        private TipologiaInterventoDetrazione? _tipoIntervento;
        private DateTime _dataAccettato;
        private TipologiaSoggettoDetrazione _tipologiaSoggetto;
        private decimal? _contributoCessioneImporto;
        private decimal? _importoNonCeduto;
        /// <summary>
        /// Parent-level cap on the ceded amount. AggiornaCessione rebuilds it from the children,
        /// and AggiornaQuotaDeducibile compares the children's total against it.
        /// </summary>
        private decimal? _contributoCessioneImportoOrigin;
        private TipologiaCessionario? _tipologiaCessionario;
        private DateTime? _dataEsercizioOpzione;
        private string _codiceRiferimento;
        private decimal? _importoRipartitoUsato;
        private DateTime? _dataAccreditoImportoRipartitoUsato;
        /// <summary>
        /// Read directly, not through the property, by IsBonificoRimborsoCessioneEseguito.
        /// </summary>
        private Pagamenti.Bonifici.DistintaBonificoSoggetto _distintaBonificoRimborsoCessione;


        #endregion

        #region Override

        protected override void OnDeleting()
        {
            // ProspettiOrigine holds the statements whose ProspettoDestinazione points here,
            // because both sides share one association name. They are passed to RimuoviRelazione
            // before the base deletion logic runs.
            this.RimuoviRelazione(this.ProspettiOrigine);
            base.OnDeleting();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Metodo che calcola al momento il TotaleSconfto sommando tutti i totali delle singole ratizzazioni per intestatario
        /// </summary>
        public decimal TotaleScontoCalc
        {
            // Recomputed from the child ripartizioni on every read. It neither reads nor updates
            // the persisted TotaleSconto field.
            get
            {
                return this.GetTotaleSconto();
            }
        }

        /// <summary>
        /// Sums TotaleSconto over the per-intestatario children. It returns zero when the
        /// collection is null, and also when it is empty, because a Sum over no decimals is 0.
        /// TotaleVersamentiCalcolato, AggiornaQuotaDeducibile and Sbilanciato all call it, so each
        /// of them sees the current child values.
        /// </summary>
        public decimal GetTotaleSconto()
        {
            var xpQuery = this.Ripartizioni;
            if (xpQuery == null) return Decimal.Zero;
            return xpQuery.Sum(x => x.TotaleSconto);
        }

        /// <summary>
        /// reset sconto per ripartizioni
        /// </summary>
        public void ResetTotaleSconto()
        {
            // AggiornaSconto calls this before re-accumulating, so discounts start again from zero
            // instead of piling onto the totals from a previous run.
            foreach (var r in Ripartizioni)
                r.TotaleSconto = Decimal.Zero;
        }

        /// <summary>
        /// Metodo che calcola al momento il ContributoCessioneImporto sommando tutti i totali delle singole ratizzazioni per intestatario
        /// </summary>
        public decimal? ContributoCessioneImportoCalc
        {
            get
            {
                return this.GetContributoCessioneImporto();
            }
        }

        /// <summary>
        /// Sums the nullable child amounts. LINQ Sum over decimal? skips nulls and returns 0 for no
        /// elements, so null comes back only when the collection itself is null. For example,
        /// children holding 100, null and 50 give 150.
        /// </summary>
        public decimal? GetContributoCessioneImporto()
        {
            var xpQuery = this.Ripartizioni;
            if (xpQuery == null) return null;
            return xpQuery.Sum(x => x.ContributoCessioneImporto);
        }

        /// <summary>
        /// Same total, limited to children whose Intestatario has the given Id. A child with no
        /// Intestatario would be dereferenced here.
        /// </summary>
        public decimal? GetContributoCessioneImporto(Guid intestatario)
        {
            var xpQuery = this.Ripartizioni;
            if (xpQuery == null) return null;
            return xpQuery.Where(x => x.Intestatario.Id == intestatario).Sum(x => x.ContributoCessioneImporto);
        }

        /// <summary>
        /// Same total, limited to children whose own CessioneCredito flag equals the argument.
        /// </summary>
        public decimal? GetContributoCessioneImporto(bool cessioneCredito)
        {
            var xpQuery = this.Ripartizioni;
            if (xpQuery == null) return null;
            return xpQuery.Where(x => x.CessioneCredito == cessioneCredito).Sum(x => x.ContributoCessioneImporto);
        }

        /// <summary>
        /// Rescales every child's ceded amount so that together they add up to importoRipartibile.
        /// If the current total is null or zero, each child gets an equal share. Setting
        /// azzeraContributoCessioneImporto zeroes every child first, which forces the equal split
        /// and throws away the earlier proportions. With no children the loop never runs, so
        /// nothing is divided.
        /// </summary>
        public void RipartisciImportoSuContributoCessioneImporto(decimal importoRipartibile, bool azzeraContributoCessioneImporto = false)
        {
            if (azzeraContributoCessioneImporto)
            {
                foreach (var r in Ripartizioni)
                    r.ContributoCessioneImporto = Decimal.Zero;
            }

            // The total is taken once, before the loop. The updates made inside the loop therefore
            // do not shift the divisor used for later children.
            var contributoCessioneImporto = this.GetContributoCessioneImporto();

            foreach (var r in Ripartizioni)
            {
                // Proportional case: children with 30 and 70 (total 100) and importoRipartibile 50
                // become 15 and 35. Equal case: three children and 100 give 33.333… each, with no
                // rounding. A child whose amount is null stays null in the proportional branch,
                // because null times a number is null.
                r.ContributoCessioneImporto = (contributoCessioneImporto == null || contributoCessioneImporto == 0) ? importoRipartibile / Ripartizioni.Count : r.ContributoCessioneImporto *
                                              importoRipartibile / contributoCessioneImporto.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Copies each child's saved origin back into its current amount. This undoes any rescaling
        /// done since the origins were last written.
        /// </summary>
        public void RestoreContributoCessioneImporto()
        {
            foreach (var r in Ripartizioni)
                r.ContributoCessioneImporto = r.ContributoCessioneImportoOrigin;
        }

        /// <summary>
        /// Zeroes the current amounts only, unless azzeraOrigin is set. AggiornaCessione passes
        /// true so that it can rebuild both from scratch. AggiornaQuotaDeducibile passes nothing,
        /// which keeps the origins available for a later restore.
        /// </summary>
        public void ResetContributoCessioneImporto(bool azzeraOrigin = false)
        {
            foreach (var r in Ripartizioni)
                r.ContributoCessioneImporto = Decimal.Zero;

            if (azzeraOrigin)
            {
                foreach (var r in Ripartizioni)
                    r.ContributoCessioneImportoOrigin = Decimal.Zero;
            }
        }

        /// <summary>
        /// Total of the child origin values. Like the current-amount total, it is null only when
        /// the collection is null.
        /// </summary>
        public decimal? GetContributoCessioneImportoOrigin()
        {
            var xpQuery = this.Ripartizioni;
            if (xpQuery == null) return null;
            return xpQuery.Sum(x => x.ContributoCessioneImportoOrigin);
        }

        /// <summary>
        /// Same proportional or equal rescaling, applied to the origin values. For example, origins
        /// 600 and 400 with importoRipartibile 800 become 480 and 320.
        /// </summary>
        public void RipartisciImportoSuContributoCessioneImportoOrigin(decimal importoRipartibile)
        {
            var contributoCessioneImporto = this.GetContributoCessioneImportoOrigin();

            foreach (var r in Ripartizioni)
            {
                r.ContributoCessioneImportoOrigin = (contributoCessioneImporto == null || contributoCessioneImporto == 0) ? importoRipartibile / Ripartizioni.Count : r.ContributoCessioneImportoOrigin *
                                                    importoRipartibile / contributoCessioneImporto.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Averages, across the given mastri, this subject's percentage of the unit's
        /// quota-weighted expenses. A mastro counts only when the unit total for it is non-zero. It
        /// returns 0 when Unita is null or mastri is null or empty. Soggetto and Anno must be set,
        /// because Soggetto.Id and Anno.Anno are read without null checks.
        /// </summary>
        public decimal GetTotaleMastroQuota(List<MastroAnnoDetrazione> mastri)
        {
            if (Unita == null || mastri == null || mastri.Count() == 0) return 0;

            var idSoggetto = this.Soggetto?.Id ?? Guid.Empty;
            var totale = Decimal.Zero;

            var count = 0;

            foreach (var m in mastri)
            {
                // Takes every expense row, across all conti of the mastro, whose intestatario
                // belongs to this unit and has a quota entry for this subject in this year.
                // Without a subject the lookup uses Guid.Empty.
                var righeMastro = m?.ContiDetrazione?.SelectMany(c => c.Ripartizioni.Where(d => d.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, idSoggetto).Any() && d.Intestatario.UnitaImmobiliare.Id == this.Unita.Id));

                var totaleRipartizioneSoggetto = Decimal.Zero;

                foreach (var r in righeMastro)
                    totaleRipartizioneSoggetto += r.Importo * r.Intestatario.GetQuotaSoggetto(this.Anno, this.Soggetto.Id) / 100;

                // Takes the statements of the mastro's own year for the same unit, this one
                // included. Their subjects' weighted totals form the denominator.
                var ripartizioniUnita = m?.Anno?.Prospetti.Where(x => x.Unita.Id == this.Unita.Id);

                if (ripartizioniUnita != null)
                {
                    Decimal totaleRipartizioniUnita = Decimal.Zero;

                    // Adds up the weighted expenses of every subject that has a statement on the
                    // unit, using the same row filter as above but for each subject in turn.
                    foreach (var r in ripartizioniUnita)
                    {
                        var idSoggettoUnita = r.Soggetto?.Id ?? Guid.Empty;
                        var righeMastroUnita = m?.ContiDetrazione?.SelectMany(c => c.Ripartizioni.Where(d => d.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, idSoggettoUnita).Any() && d.Intestatario.UnitaImmobiliare.Id == this.Unita.Id));

                        foreach (var ru in righeMastroUnita)
                            totaleRipartizioniUnita += ru.Importo * ru.Intestatario.GetQuotaSoggetto(this.Anno, idSoggettoUnita) / 100;
                    }

                    // A mastro with no weighted unit expenses is left out of both the sum and the
                    // count, so it cannot cause a division by zero.
                    if (totaleRipartizioniUnita != 0)
                    {
                        count += 1;
                        // For example, 300 for this subject out of 1000 for the unit gives 30.00.
                        // The value is rounded to two decimals, with midpoints rounded away from
                        // zero.
                        totale += Math.Round(totaleRipartizioneSoggetto * 100 / totaleRipartizioniUnita, 2, MidpointRounding.AwayFromZero);
                    }
                }
            }

            // The average divides by how many mastri contributed. If nothing was added, count is 0
            // and totale stays 0, so this branch returns zero and never divides. Mastri giving 30
            // and 50 average to 40.
            return totale != Decimal.Zero ? totale / count : Decimal.Zero;
        }

        /// <summary>
        /// Tells whether any statement on this unit has non-zero weighted expenses in the given
        /// mastro. It stops scanning at the first positive running total, and returns true when
        /// Unita is null.
        /// </summary>
        public bool IsTotaleMastroUnitaValid(MastroAnnoDetrazione mastro)
        {
            if (Unita != null)
            {
                var prospetti = mastro?.Anno.Prospetti.Where(x => x.Unita.Id == this.Unita.Id);
                var totaleRipartizioniUnita = Decimal.Zero;

                foreach (var p in prospetti)
                {
                    var idSoggettoUnita = p.Soggetto?.Id ?? Guid.Empty;
                    var righeMastroUnita = mastro?.ContiDetrazione?.SelectMany(c => c.Ripartizioni.Where(d => d.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, idSoggettoUnita).Any() && d.Intestatario.UnitaImmobiliare.Id == this.Unita.Id));

                    foreach (var ru in righeMastroUnita)
                    {
                        totaleRipartizioniUnita += ru.Importo * ru.Intestatario.GetQuotaSoggetto(this.Anno, idSoggettoUnita) / 100;

                        if (totaleRipartizioniUnita > 0)
                            break;
                    }

                    if (totaleRipartizioniUnita > 0)
                        break;
                }

                return totaleRipartizioniUnita != 0;

            }

            return true;
        }

        /// <summary>
        /// Older total: the plain sum of Importo for rows whose intestatario's own Soggetto is this
        /// subject, with no quota weighting. It yields 0 when mastro or its ContiDetrazione is
        /// null, thanks to the null-conditional chain and ?? 0.
        /// </summary>
        public decimal GetTotaleMastroObsoleto(MastroAnnoDetrazione mastro)
        {
            if (Unita != null)
            {
                return mastro?.ContiDetrazione?.Sum(c => c.Ripartizioni.Where(x => x.Intestatario.Soggetto.Id == this.Soggetto?.Id && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id).Sum(x => x.Importo)) ?? 0;
            }

            return Decimal.Zero;
        }

        /// <summary>
        /// This subject's quota-weighted share of the mastro's expenses for the unit. It is the
        /// same figure used as the numerator in GetTotaleMastroQuota, and it is 0 when Unita is
        /// null.
        /// </summary>
        public decimal GetTotaleMastro(MastroAnnoDetrazione mastro)
        {
            if (Unita != null)
            {
                var idSoggetto = this.Soggetto?.Id ?? Guid.Empty;
                var righeMastro = mastro?.ContiDetrazione?.SelectMany(c => c.Ripartizioni.Where(d => d.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, idSoggetto).Any() && d.Intestatario.UnitaImmobiliare.Id == this.Unita.Id));

                var totaleRipartizioneSoggetto = Decimal.Zero;

                foreach (var r in righeMastro)
                    totaleRipartizioneSoggetto += r.Importo * r.Intestatario.GetQuotaSoggetto(this.Anno, idSoggetto) / 100;

                return totaleRipartizioneSoggetto;
            }

            return Decimal.Zero;
        }

        /// <summary>
        /// Requires mastro, ContiDetrazione and Unita to be non-null, because they are dereferenced
        /// directly. An intestatario can show up in rows from several conti, so rows are grouped by
        /// intestatario, the highest millesimi of each group is kept, and that value is weighted by
        /// the quota. For example, rows of 120, 120 and 80 with quota 50 contribute 60.
        /// </summary>
        public decimal GetMillesimiMastro(MastroAnnoDetrazione mastro)
        {
            var idSoggetto = this.Soggetto?.Id ?? Guid.Empty;

            var righeMastro = mastro.ContiDetrazione.SelectMany(c =>
                c.Ripartizioni.Where(d => d.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, idSoggetto).Any() && d.Intestatario.UnitaImmobiliare.Id == this.Unita.Id)).ToList();

            if (righeMastro.Count == 0)
                return Decimal.Zero;

            Decimal totaleGroup = default(decimal);

            var groups = righeMastro.GroupBy(rS => rS.Intestatario).ToList();

            foreach (var g in groups)
            {
                var maxMillesimi = g.Max(x => x.Millesimi);
                totaleGroup += maxMillesimi * g.Key.GetQuotaSoggetto(this.Anno, idSoggetto) / 100;
            }

            return totaleGroup;
        }

        /// <summary>
        /// Older variant: the single highest millesimi value among the matching rows, with no
        /// grouping or weighting. Soggetto must be non-null.
        /// </summary>
        public decimal GetMillesimiMastroObsoleto(MastroAnnoDetrazione mastro)
        {
            var righeMastro = mastro.ContiDetrazione.SelectMany(c =>
                c.Ripartizioni.Where(d => d.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, this.Soggetto.Id).Any() && d.Intestatario.UnitaImmobiliare.Id == this.Unita.Id)).ToList();

            if (righeMastro.Count == 0)
                return Decimal.Zero;

            return righeMastro.Max(x => x.Millesimi);
        }

        /// <summary>
        /// Sums ImportoVersamenti over the statements for the same subject and unit in every year
        /// of the pratica up to and including this one. The result therefore also contains this
        /// statement's own payments. With years N-1 and N holding 400 and 600, the result is 1000.
        /// </summary>
        public decimal GetVersamentiAnniPrecedenti()
        {
            var versamenti = 0.0m;
            var anniDetrazioni = this.Anno.Pratica.Anni.Where(x => x.Anno <= this.Anno.Anno).ToList();

            if (anniDetrazioni.Count > 0)
            {
                foreach (var a in anniDetrazioni)
                {
                    versamenti += a.Prospetti.Where(p => p.Soggetto.Id == this.Soggetto.Id && p.Unita.Id == this.Unita.Id).Sum(x => x.ImportoVersamenti);
                }
            }

            return versamenti;
        }

        /// <summary>
        /// Same walk as GetVersamentiAnniPrecedenti, summing SaldoConteggiato instead. This year's
        /// own balance is included.
        /// </summary>
        public decimal GetSaldoAnniPrecedenti()
        {
            var saldoAnniPrecedenti = 0.0m;
            var anniDetrazioni = this.Anno.Pratica.Anni.Where(x => x.Anno <= this.Anno.Anno).ToList();

            if (anniDetrazioni.Count > 0)
            {
                foreach (var a in anniDetrazioni)
                {
                    saldoAnniPrecedenti += a.Prospetti.Where(p => p.Soggetto.Id == this.Soggetto.Id && p.Unita.Id == this.Unita.Id).Sum(x => x.SaldoConteggiato);
                }
            }

            return saldoAnniPrecedenti;
        }

        /// <summary>
        /// Follows ProspettoDestinazione recursively and returns the Soggetto of the last statement
        /// in the chain. The chain must not loop back on itself, or the recursion never ends.
        /// </summary>
        public Soggetto GetSoggettoProspetto()
        {
            if (this.ProspettoDestinazione != null)
                return this.ProspettoDestinazione.GetSoggettoProspetto();

            return this.Soggetto;
        }

        /// <summary>
        /// Recomputes TotaleSpese from scratch. The rows come from GetRipartizioniDetrazione for
        /// this subject and unit across every mastro, and each row adds the subject's share as
        /// computed by SpesaImportoQuotaSoggetto. The query is deferred, so it only runs in the
        /// loop, after the reset. Every += goes through the property setter.
        /// </summary>
        public void AggiornaTotaleSpese()
        {
            var ripartizioni = Anno.Mastri.SelectMany(m => m.ContiDetrazione
                                                            .SelectMany(c => c.GetRipartizioniDetrazione(this.Soggetto.Id, this.Unita.Id)));

            TotaleSpese = 0.0M;

            foreach (var ripartizione in ripartizioni)
            {
                TotaleSpese += ripartizione.SpesaImportoQuotaSoggetto(this.Soggetto.Id, this.Anno);
            }
        }

        public void AggiornaSconto()
        {
            var ripartizioni = Anno.Mastri.SelectMany(m => m.ContiDetrazione
                                                            .SelectMany(c => c.GetRipartizioniDetrazione(this.Soggetto.Id, this.Unita.Id)));

            // Clearing the child discounts first means that repeated calls do not double the
            // totals.
            ResetTotaleSconto();

            foreach (var ripartizione in ripartizioni)
            {
                // Adds a child when no existing child has this row's intestatario. All returns
                // true on an empty collection, so the first row always creates a child.
                if (this.Ripartizioni.All(x => x.Intestatario != null && x.Intestatario.Id != ripartizione.Intestatario.Id))
                {
                    var pdr = new ProspettoDetrazioneRipartizione(this.Session);
                    pdr.Intestatario = ripartizione.Intestatario;
                    this.Ripartizioni.Add(pdr);
                }

                // The child is found again by intestatario Id. This covers both a child created
                // just now and one that already existed.
                var prospettoRipartizioneIntestatario = this.Ripartizioni.FirstOrDefault(x => x.Intestatario.Id == ripartizione.Intestatario.Id);
                var totaleContributoScontoImportoSoggetto = ripartizione.ContributoScontoImportoQuotaSoggetto(this.Soggetto.Id, this.Anno);

                prospettoRipartizioneIntestatario.TotaleSconto = prospettoRipartizioneIntestatario.TotaleSconto + totaleContributoScontoImportoSoggetto;
            }

            // Sconto is set only when the summed child discount is strictly positive. The setting
            // changes which formula Sbilanciato uses.
            Sconto = GetTotaleSconto() > 0;
        }

        public bool IsPagatoInteramente()
        {
            // Allows a shortfall of less than one cent, measured on payments that include the
            // discount. Spese 1000 against 999.995 gives -0.005, so the statement counts as paid.
            // Against 999.99 the difference is -0.01, which is not greater, so it counts as
            // unpaid.
            return this.TotaleVersamentiCalcolato - this.TotaleSpese > -0.01m;
        }

        public void AggiornaCessione()
        {
            var ripartizioni = Anno.Mastri.SelectMany(m => m.ContiDetrazione
                                                            .SelectMany(c => c.GetRipartizioniDetrazione(this.Soggetto.Id, this.Unita.Id)));

            // The check runs before any child is reset. A row with no intestatario therefore
            // aborts the call with the children still unchanged.
            if (ripartizioni.Any(x => x.Intestatario == null))
            {
                throw new Exception($"Presenti ripartizioni senza intestatario, contattare il supporto.");
            }

            // Zeroes both the current and the origin cession amounts on every child, so the loop
            // below rebuilds them from the rows alone.
            this.ResetContributoCessioneImporto(true);

            foreach (var ripartizione in ripartizioni)
            {
                if (this.Ripartizioni.All(x => x.Intestatario != null && x.Intestatario.Id != ripartizione.Intestatario.Id))
                {
                    var pdr = new ProspettoDetrazioneRipartizione(this.Session);
                    pdr.Intestatario = ripartizione.Intestatario;
                    this.Ripartizioni.Add(pdr);
                }

                var prospettoRipartizioneIntestatario = this.Ripartizioni.FirstOrDefault(x => x.Intestatario.Id == ripartizione.Intestatario.Id);
                var totaleContributoCessioneImportoSoggetto = ripartizione.ContributoCessioneImportoQuotaSoggetto(this.Soggetto.Id, this.Anno);

                // Accumulates the subject's ceded share of each row into the child for that row's
                // intestatario. A null share counts as zero.
                prospettoRipartizioneIntestatario.ContributoCessioneImporto = prospettoRipartizioneIntestatario.ContributoCessioneImporto + totaleContributoCessioneImportoSoggetto.GetValueOrDefault();
                // Keeps the child's origin equal to its running total. After the loop,
                // RestoreContributoCessioneImporto can return each child to the amount rebuilt
                // here.
                prospettoRipartizioneIntestatario.ContributoCessioneImportoOrigin = prospettoRipartizioneIntestatario.ContributoCessioneImporto;
            }

            // The parent origin becomes the children's total, which AggiornaQuotaDeducibile later
            // uses as an upper bound.
            ContributoCessioneImportoOrigin = GetContributoCessioneImporto().GetValueOrDefault();
            // Turns the cession flag on or off to match whether anything was ceded.
            this.CessioneCredito = ContributoCessioneImportoOrigin > 0;
        }

        /// <summary>
        /// Calcola la quota deducibile.
        /// </summary>
        /// <param name="forzaImportoCeduto"></param>
        /// <param name="utilizzaCache"></param>
        /// <remarks>Utilizzare per gestioni impostate con la vecchia detrazione</remarks>
        public void AggiornaQuotaDeducibileObsoleto(bool forzaImportoCeduto = false, bool utilizzaCache = false)
        {
            //se la spesa e' ZERO la quota e' ZERO
            if (this.TotaleSpese == 0)
            {
                // With no expenses the quota is zero. Returning here leaves the cession fields and
                // TipologiaCessionario as they were.
                this.QuotaDeducibile = 0;
                return;
            }

            // Restarting from the origin value means repeated runs do not subtract the discount
            // again. When the origin is null, the stored MassimoDeducibile is used as it stands.
            if (this.MassimoDeducibileOrigin != null)
                this.MassimoDeducibile = this.MassimoDeducibileOrigin.Value;

            //lo sconto e' stato già tolto dal calcolo della TotaleVersamentiCalcolato
            this.MassimoDeducibile = this.MassimoDeducibile - this.TotaleSconto;
            // Clamped at zero. For example, a maximum of 800 with a discount of 1000 gives 0, not
            // -800.
            this.MassimoDeducibile = this.MassimoDeducibile > 0 ? this.MassimoDeducibile : 0;

            //se Check == 0 non viene calcolata nessuna QD, la segnaliamo come massimo deducibile
            if (this.Anno.MetodoCalcoloQuotaDeducibile == MetodoCalcoloQuotaDeducibile.Pagato)
            {
                // Under the Pagato method the whole discounted maximum becomes the quota, whatever
                // has been paid.
                this.QuotaDeducibile = this.MassimoDeducibile;
            }
            //altrimenti calcolata con formula normale
            else
            {
                // When payments including the discount cover the expenses, the full discounted
                // maximum is granted.
                if (this.TotaleVersamentiCalcolato >= this.TotaleSpese)
                {
                    this.QuotaDeducibile = this.MassimoDeducibile;
                }
                else
                {
                    // Origin maximum divided by expenses, rounded to a whole percent, then scaled
                    // back to a fraction. For example, 5000 over 10000 gives 50, then 0.50.
                    // Math.Round uses banker's rounding by default, so 62.5 becomes 62. A null
                    // origin gives a ratio of 0, and the quota then comes out as 0.
                    var percentualeMassimoDeducibilePerTotaleSpese = Math.Round(this.MassimoDeducibileOrigin.GetValueOrDefault() * 100 / this.TotaleSpese, 0) / 100;
                    // The quota is payments without discount times that ratio, capped at the
                    // discounted maximum and rounded to two decimals. For example, 6000 × 0.50 =
                    // 3000, which is below a cap of 4500, so the quota is 3000.
                    this.QuotaDeducibile =
                        Math.Round(this.TotaleVersamentiCalcolatoNoSconto * percentualeMassimoDeducibilePerTotaleSpese > (this.MassimoDeducibile) ?
                        this.MassimoDeducibile : this.TotaleVersamentiCalcolatoNoSconto * percentualeMassimoDeducibilePerTotaleSpese, 2);

                    // Negative payment totals can give a negative product, so the quota is floored
                    // at zero.
                    if (this.QuotaDeducibile < 0)
                        this.QuotaDeducibile = 0;
                }
            }

            // utilizzaCache skips every cession adjustment and keeps the stored ceded and
            // non-ceded amounts.
            if (!utilizzaCache)
            {
                if (this.CessioneCredito)
                {
                    // When forced and nothing has been ceded yet, the amount is taken from the
                    // parent origin.
                    if (forzaImportoCeduto && (this.ContributoCessioneImporto == null || this.ContributoCessioneImporto <= 0))
                        this.ContributoCessioneImporto = this.ContributoCessioneImportoOrigin.GetValueOrDefault();

                    // The ceded amount may not exceed the quota. The origin is lowered with it,
                    // except when the quota is zero.
                    if (this.ContributoCessioneImporto > this.QuotaDeducibile)
                    {
                        this.ContributoCessioneImporto = this.QuotaDeducibile;

                        if (this.QuotaDeducibile != 0)
                            this.ContributoCessioneImportoOrigin = this.QuotaDeducibile;
                    }

                    // The ceded amount is also capped by the origin. Missing values on either side
                    // count as zero.
                    if (this.ContributoCessioneImporto.GetValueOrDefault() > this.ContributoCessioneImportoOrigin.GetValueOrDefault())
                        this.ContributoCessioneImporto = this.ContributoCessioneImportoOrigin;

                    // If, even after forcing, nothing is ceded, the cession flag is cleared. The
                    // rest of this branch still runs.
                    if (forzaImportoCeduto)
                    {
                        if (this.ContributoCessioneImporto == null || this.ContributoCessioneImporto == 0)
                            this.CessioneCredito = false;
                    }

                    // A zero ceded amount falls back to ImportoNonCeduto, capped at the quota. If
                    // ImportoNonCeduto is null the comparison is false, so null is assigned.
                    if (this.ContributoCessioneImporto == 0)
                        this.ContributoCessioneImporto = this.ImportoNonCeduto > this.QuotaDeducibile ? this.QuotaDeducibile : this.ImportoNonCeduto;

                    // What remains of the discounted maximum after the ceded part is stored as not
                    // ceded.
                    this.ImportoNonCeduto = (this.MassimoDeducibile - this.ContributoCessioneImporto.GetValueOrDefault());
                }
                else
                {
                    // Without cession nothing is ceded, and the not-ceded amount becomes the
                    // parent origin.
                    this.ContributoCessioneImporto = 0.0M;
                    this.ImportoNonCeduto = this.ContributoCessioneImportoOrigin;
                }
            }

            // TipologiaCessionario defaults to TIPO_1 when unset. This also happens when
            // utilizzaCache is true, and whether or not cession applies.
            if (this.TipologiaCessionario == null)
                this.TipologiaCessionario = DetrazioniFiscali.TipologiaCessionario.TIPO_1;
        }

        /// <summary>
        /// Same quota calculation as the older variant, except that the discount comes from
        /// GetTotaleSconto and every ceded amount is read and written on the per-intestatario
        /// children through the Get, Ripartisci, Restore and Reset helpers. Only the parent origin
        /// and ImportoNonCeduto are still parent-level values. It returns early with a zero quota
        /// when TotaleSpese is zero.
        /// </summary>
        public void AggiornaQuotaDeducibile(bool forzaImportoCeduto = false, bool utilizzaCache = false)
        {
            //se la spesa e' ZERO la quota e' ZERO
            if (this.TotaleSpese == 0)
            {
                this.QuotaDeducibile = 0;
                return;
            }

            if (this.MassimoDeducibileOrigin != null)
                this.MassimoDeducibile = this.MassimoDeducibileOrigin.Value;

            //lo sconto e' stato già tolto dal calcolo della TotaleVersamentiCalcolato
            this.MassimoDeducibile = this.MassimoDeducibile - this.GetTotaleSconto();
            this.MassimoDeducibile = this.MassimoDeducibile > 0 ? this.MassimoDeducibile : 0;

            //se Check == 0 non viene calcolata nessuna QD, la segnaliamo come massimo deducibile
            if (this.Anno.MetodoCalcoloQuotaDeducibile == MetodoCalcoloQuotaDeducibile.Pagato)
            {
                this.QuotaDeducibile = this.MassimoDeducibile;
            }
            //altrimenti calcolata con formula normale
            else
            {
                if (this.TotaleVersamentiCalcolato >= this.TotaleSpese)
                {
                    this.QuotaDeducibile = this.MassimoDeducibile;
                }
                else
                {
                    // The ratio is rounded to a whole percent with banker's rounding. For example,
                    // origin 3750 over spese 6000 gives 62.5, which rounds to 62, so the ratio is
                    // 0.62.
                    var percentualeMassimoDeducibilePerTotaleSpese = Math.Round(this.MassimoDeducibileOrigin.GetValueOrDefault() * 100 / this.TotaleSpese, 0) / 100;
                    this.QuotaDeducibile =
                        Math.Round(this.TotaleVersamentiCalcolatoNoSconto * percentualeMassimoDeducibilePerTotaleSpese > (this.MassimoDeducibile) ?
                        this.MassimoDeducibile : this.TotaleVersamentiCalcolatoNoSconto * percentualeMassimoDeducibilePerTotaleSpese, 2);

                    if (this.QuotaDeducibile < 0)
                        this.QuotaDeducibile = 0;
                }
            }

            if (!utilizzaCache)
            {
                if (this.CessioneCredito)
                {
                    if (forzaImportoCeduto)
                    {
                        // When forced and the children's total is not positive, each child gets
                        // back its own origin. A null total fails the comparison, so no restore
                        // happens then.
                        if (GetContributoCessioneImporto() <= 0)
                            RestoreContributoCessioneImporto();
                    }

                    // When the children together exceed the quota, they are scaled down
                    // proportionally. For example, 600 and 400 (total 1000) against a quota of 800
                    // become 480 and 320. Their origins are scaled the same way unless the quota
                    // is zero.
                    if (GetContributoCessioneImporto() > this.QuotaDeducibile)
                    {
                        this.RipartisciImportoSuContributoCessioneImporto(this.QuotaDeducibile);

                        if (this.QuotaDeducibile != 0)
                            this.RipartisciImportoSuContributoCessioneImportoOrigin(this.QuotaDeducibile);
                    }

                    // If the children's total exceeds the parent origin, each child returns to its
                    // own origin, not to a scaled value.
                    if (GetContributoCessioneImporto().GetValueOrDefault() > this.ContributoCessioneImportoOrigin.GetValueOrDefault())
                        RestoreContributoCessioneImporto();

                    if (forzaImportoCeduto)
                    {
                        if (GetContributoCessioneImporto() == null || GetContributoCessioneImporto() == 0)
                            this.CessioneCredito = false;
                    }

                    // A zero total sends the call into the equal-split branch of the rescaler. For
                    // example, two children with ImportoNonCeduto 300 and quota 500 get 150 each.
                    // A null ImportoNonCeduto spreads 0.
                    if (GetContributoCessioneImporto() == 0)
                        this.RipartisciImportoSuContributoCessioneImporto(this.ImportoNonCeduto > this.QuotaDeducibile ? this.QuotaDeducibile : this.ImportoNonCeduto.GetValueOrDefault());
                    else if (GetContributoCessioneImporto() != this.QuotaDeducibile)
                    {
                        if (((this.ImportoNonCeduto + this.GetContributoCessioneImporto()) > this.QuotaDeducibile))
                            this.RipartisciImportoSuContributoCessioneImporto((this.QuotaDeducibile), true);
                        else
                            this.RipartisciImportoSuContributoCessioneImporto((this.ImportoNonCeduto + this.GetContributoCessioneImporto()).GetValueOrDefault(), true);
                    }

                    // The not-ceded amount is the discounted maximum minus the children's final
                    // ceded total.
                    this.ImportoNonCeduto = (this.MassimoDeducibile - this.GetContributoCessioneImporto().GetValueOrDefault());
                }
                else
                {
                    // Only the current child amounts are cleared. Their origins stay in place for
                    // a later restore.
                    this.ResetContributoCessioneImporto();
                    this.ImportoNonCeduto = this.ContributoCessioneImportoOrigin;
                }
            }

            if (this.TipologiaCessionario == null)
                this.TipologiaCessionario = DetrazioniFiscali.TipologiaCessionario.TIPO_1;
        }

        public bool Sbilanciato
        {
            // Without a discount, the statement is unbalanced when payments without discount fall
            // short of expenses by at least one cent. Spese 1000 against 999.995 gives false,
            // against 999.99 gives true. With a discount, the statement is unbalanced only when
            // the remainder left by the formula exceeds one cent and the deductible maximum is
            // still above one cent.
            get
            {
                if (!this.Sconto)
                {
                    if (this.TotaleVersamentiCalcolatoNoSconto < this.TotaleSpese)
                    {
                        if (Math.Abs(this.TotaleVersamentiCalcolatoNoSconto - this.TotaleSpese) >= 0.01m)
                            return true;
                    }

                    return false;
                }
                else
                {
                    if ((this.TotaleSpese - this.GetTotaleSconto() - this.ImportoFondo - this.SaldoConteggiato - this.TotaleVersamentiCalcolatoNoSconto) > 0.01m
                        && this.MassimoDeducibile > 0.01m)
                        return true;

                    return false;
                }
            }
        }

        /// <summary>
        /// Builds the subject's name followed by the unit code in brackets. A missing subject or
        /// unit leaves its part blank.
        /// </summary>
        public string DescrizioneLookup => $"{this.Soggetto?.Denominazione} [{this.Unita?.Codice}]";

        /// <summary>
        /// Quota-weighted expenses for one gestione. A row qualifies when its intestatario has a
        /// quota entry for this subject, in any year, and belongs to this unit. The weight, though,
        /// comes from the quota for this year. For example, Importo 800 at quota 25 adds 200.
        /// Soggetto and Unita are compared by reference.
        /// </summary>
        public decimal GetSpeseGestione(Gestioni.Gestione gestione)
        {
            var ripartizioni = Anno.Mastri.Where(x => x.Mastro.Gestione.Id == gestione.Id).SelectMany(m => m.ContiDetrazione
                                                                .SelectMany(c => c.Ripartizioni
                                                                .Where(x => x.Intestatario.QuoteDetrazioneSoggetti.Any(q => q.Soggetto == this.Soggetto && x.Intestatario.UnitaImmobiliare == this.Unita))));

            var speseTot = Decimal.Zero;

            foreach (var r in ripartizioni)
            {
                var quota = r.Intestatario.GetQuotaSoggetto(this.Anno.Anno, this.Soggetto.Id);
                speseTot += r.Importo * quota / 100;
            }

            return speseTot;
        }

        public decimal GetSpeseGestioneConSconto()
        {
            // Sums the raw Importo, ignoring gestione, for rows whose intestatario's own Soggetto
            // is this subject and whose discount is positive. A null discount fails the > 0 test
            // and is excluded.
            return this.Anno.Mastri.Sum(m =>
            {
                return m.ContiDetrazione.Sum(c =>
                {
                    var ripartizioni = c.Ripartizioni.Where(x => x.Intestatario.Soggetto.Id == this.Soggetto.Id && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id && x.ContributoScontoImporto > 0);

                    if (ripartizioni == null)
                        return Decimal.Zero;

                    return ripartizioni.Sum(x => x.Importo);
                });
            });
        }

        public decimal GetSpeseGestionePerTipologiaDetrazione(Gestioni.Gestione gestione, TipologiaInterventoDetrazione tipologiaInterventoDetrazione, Guid intestatario)
        {
            // Raw Importo, not weighted, of the rows for one intestatario, gestione and
            // intervention type. A row must belong to this unit and have a quota entry for this
            // subject in this year, and a row with no type is excluded.
            var ripartizioni = Anno.Mastri
                                    .Where(x => x.Mastro.Gestione.Id == gestione.Id)
                                    .SelectMany(m => m.ContiDetrazione
                                    .SelectMany(c => c.Ripartizioni.Where(x => x.Intestatario.Id == intestatario && x.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, this.Soggetto.Id).Any() && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id
                                                                               && x.TipologiaDetrazione.HasValue && x.TipologiaDetrazione.Value == tipologiaInterventoDetrazione))).ToList();
            var spese = Decimal.Zero;

            foreach (var r in ripartizioni)
                spese = spese + r.Importo;

            return spese;
        }

        public decimal GetSpeseGestione(Gestioni.Gestione gestione, TipologiaInterventoDetrazione tipologiaInterventoDetrazione, List<string> numeriFatture)
        {
            // Only gestione and intervention type are filtered here, with no subject or unit test.
            // Each row's CodiceRiferimento must parse as a Guid naming a Spesa whose invoice
            // number is in numeriFatture. Rows with other codes are skipped. The session must be a
            // UnitOfWork, and one query runs per row.
            var ripartizioni = Anno.Mastri.Where(x => x.Mastro.Gestione.Id == gestione.Id)
                                          .SelectMany(m => m.ContiDetrazione.SelectMany(c => c.Ripartizioni.Where(x => x.TipologiaDetrazione.HasValue && x.TipologiaDetrazione.Value == tipologiaInterventoDetrazione))).ToList();
            var unitOfWork = this.Session as UnitOfWork;
            var totaleRipartizioni = Decimal.Zero;

            foreach (var r in ripartizioni)
            {
                if (Guid.TryParse(r.CodiceRiferimento, out var idSpesa))
                {
                    var spesa = unitOfWork.Query<Spesa>().FirstOrDefault(x => x.Id == idSpesa);
                    if (spesa != null && numeriFatture.Contains(spesa.InfoNumeroFattura)) totaleRipartizioni += r.Importo;
                }
            }

            return totaleRipartizioni;
        }

        public decimal GetSpeseGestione(Gestioni.Gestione gestione, TipologiaInterventoDetrazione tipologiaInterventoDetrazione, List<Guid?> idSpese, Guid intestatario)
        {
            // Rows for one intestatario, this subject, this unit and the intervention type, kept
            // when CodiceRiferimento parses as a Guid naming an existing Spesa whose Id is in
            // idSpese. The raw Importo of those rows is summed.
            var ripartizioni = Anno.Mastri.Where(x => x.Mastro.Gestione.Id == gestione.Id)
                                          .SelectMany(m => m.ContiDetrazione.SelectMany(c => c.Ripartizioni
                                                          .Where(x => x.Intestatario.Id == intestatario && x.Intestatario.QuoteDetrazioneSoggetti.Any(q => q.Soggetto == this.Soggetto)
                                                                      && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id && x.TipologiaDetrazione.HasValue && x.TipologiaDetrazione.Value == tipologiaInterventoDetrazione))).ToList();
            var unitOfWork = this.Session as UnitOfWork;
            var totaleRipartizioni = Decimal.Zero;

            foreach (var r in ripartizioni)
            {
                if (Guid.TryParse(r.CodiceRiferimento, out var idSpesa))
                {
                    var spesa = unitOfWork.Query<Spesa>().FirstOrDefault(x => x.Id == idSpesa);
                    if (spesa != null && idSpese.Contains(spesa.Id)) totaleRipartizioni += r.Importo;
                }
            }

            return totaleRipartizioni;
        }

        public decimal GetSpeseGestionePerTipologiaDetrazionePerCessionario(Gestioni.Gestione gestione, TipologiaInterventoDetrazione tipologiaInterventoDetrazione, string cfCessionario, Guid intestatario)
        {
            var ripartizioni = Anno.Mastri.Where(x => x.Mastro.Gestione.Id == gestione.Id)
                                            .SelectMany(m => m.ContiDetrazione
                                            .SelectMany(c => c.Ripartizioni.Where(x => x.Intestatario.QuoteDetrazioneSoggetti.Any(q => q.Soggetto == this.Soggetto)
                                                                                       && x.Intestatario.Id == intestatario
                                                                                       && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id
                                                                                       && x.TipologiaDetrazione.HasValue
                                                                                       && x.TipologiaDetrazione.Value == tipologiaInterventoDetrazione))).ToList();
            // Queries through the gestione's session, not this statement's, so that session must
            // be a UnitOfWork.
            var unitOfWork = gestione.Session as UnitOfWork;
            var totale = Decimal.Zero;

            foreach (var r in ripartizioni)
            {
                // Codes that are not Guids are skipped. A matching SpesaFattura counts when its
                // invoice supplier's fiscal code equals cfCessionario. If cfCessionario is null, a
                // missing SpesaFattura or supplier code also matches, because null equals null.
                if (!Guid.TryParse(r.CodiceRiferimento, out var spesaId)) continue;
                var ripartizione = unitOfWork.Query<SpesaFattura>().FirstOrDefault(x => x.Id == spesaId);
                if (ripartizione?.Fattura?.Fornitore?.CodiceFiscale == cfCessionario)
                    totale += r.Importo;
            }


            return totale;
        }

        public Dictionary<Guid, decimal> GetQuoteSoggetto(AnnoDetrazione anno, Gestioni.Gestione gestione)
        {
            // Takes the distinct subjects that have a statement in this statement's own year, not
            // in the anno argument. These are passed on so that the quota lookup can take them
            // into account.
            var idsSoggettiConPropriProspettoSuAnno = Anno.Prospetti.Select(x => x.Soggetto.Id).Distinct().ToList();
            var quoteIntestatari = Soggetto.GetQuoteDetrazioneIntestatari(anno.Anno, gestione, Unita.Id, idsSoggettiConPropriProspettoSuAnno);
            var quoteIntestatariRaggr = quoteIntestatari.Select(q => q.Intestatario).GroupBy(i => i.Id).Where(gI => gI.Count() > 1);

            // An intestatario listed more than once stops the call with a message naming each one.
            // Without this check, ToDictionary would fail on the duplicate key with no such
            // detail.
            if (quoteIntestatariRaggr.Any() == true)
            {
                throw new Exception("Incoerenza nelle quote degli intestatari." +
                    "\nControllare le quote dei seguenti intestatari: " +
                    String.Join(",", quoteIntestatariRaggr.Select(gI => $"\n{gI.FirstOrDefault()?.Descrizione}")));
            }

            return quoteIntestatari.ToDictionary(x => x.Intestatario.Id, x => x.Quota);
        }

        public decimal GetQuotaSoggetto(AnnoDetrazione anno, Gestioni.Gestione gestione, Guid intestatario)
        {
            // The dictionary keys are unique, so at most one entry matches. An intestatario with
            // no entry yields 0, because the default KeyValuePair carries a zero Value. Each call
            // rebuilds the full quota dictionary and can raise its inconsistency error.
            var aaa = GetQuoteSoggetto(anno, gestione).Where(x => x.Key == intestatario);
            if (aaa.Count() > 1)
                throw new Exception($"Più quote identificate per il soggetto {this.Soggetto.Denominazione} nella unità immobiliare {this.Unita.Descrizione}");

            if (aaa == null)
                return 0;

            return aaa.FirstOrDefault().Value;
        }

        /// <summary>
        /// Older discount total: the raw ContributoScontoImporto, with null counted as zero, for
        /// rows whose intestatario's own Soggetto is this subject on this unit and gestione with
        /// the given type. No quota weighting is applied.
        /// </summary>
        public decimal GetScontoPerTipologiaDetrazioneObsoleto(Gestioni.Gestione gestione, TipologiaInterventoDetrazione tipologiaInterventoDetrazione)
        {
            return Anno.Mastri.Where(x => x.Mastro.Gestione.Id == gestione.Id).Sum(m =>
            {
                return m.ContiDetrazione.Sum(c =>
                {
                    var ripartizioni = c.Ripartizioni.Where(x => x.Intestatario.Soggetto.Id == this.Soggetto.Id && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id
                                                                                                                && x.TipologiaDetrazione.HasValue && x.TipologiaDetrazione.Value == tipologiaInterventoDetrazione);
                    if (ripartizioni == null)
                        return Decimal.Zero;

                    return ripartizioni.Sum(x => x.ContributoScontoImporto.GetValueOrDefault());
                });
            });
        }

        /// <summary>
        /// Weighted discount. Each row's ContributoScontoImporto is multiplied by the quota of its
        /// intestatario from GetQuotaSoggetto. For example, a discount of 200 at quota 25 adds 50.
        /// That quota is recomputed per row, so any inconsistency error in the quota list surfaces
        /// here.
        /// </summary>
        public decimal GetScontoPerTipologiaDetrazione(Gestioni.Gestione gestione, TipologiaInterventoDetrazione tipologiaInterventoDetrazione)
        {
            var speseTot = Decimal.Zero;

            var ripartizioni = Anno.Mastri.Where(x => x.Mastro.Gestione.Id == gestione.Id)
                                          .SelectMany(m => m.ContiDetrazione.SelectMany(c => c.Ripartizioni.Where(x => x.Intestatario.QuoteDetrazioneSoggetti.Any(qds => qds.Soggetto.Id == this.Soggetto.Id)
                                                                                                                  && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id && x.TipologiaDetrazione.HasValue && x.TipologiaDetrazione.Value == tipologiaInterventoDetrazione)));

            foreach (var r in ripartizioni)
            {
                var quota = this.GetQuotaSoggetto(this.Anno, gestione, r.Intestatario.Id);
                speseTot += r.ContributoScontoImporto.GetValueOrDefault() * quota / 100;
            }

            return speseTot;
        }

        /// <summary>
        /// Raw discount of the rows for one intestatario, restricted to the intervention type and
        /// to this subject's year quota. A row counts only when its CodiceRiferimento names a
        /// SpesaFattura whose supplier's fiscal code equals cfCessionario. The gestione's session
        /// must be a UnitOfWork.
        /// </summary>
        public decimal GetScontoPerTipologiaDetrazionePerCessionario(Gestioni.Gestione gestione, TipologiaInterventoDetrazione tipologiaInterventoDetrazione, string cfCessionario, Guid intestatario)
        {
            var ripartizioni = Anno.Mastri.Where(x => x.Mastro.Gestione.Id == gestione.Id)
                                          .SelectMany(m => m.ContiDetrazione.SelectMany(c => c.Ripartizioni.Where(x => x.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, this.Soggetto.Id).Any()
                                                                                        && x.Intestatario.Id == intestatario
                                                                                        && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id
                                                                                        && x.TipologiaDetrazione.HasValue && x.TipologiaDetrazione.Value == tipologiaInterventoDetrazione)));
            var unitOfWork = gestione.Session as UnitOfWork;
            var sconto = Decimal.Zero;

            foreach (var r in ripartizioni)
            {
                if (!Guid.TryParse(r.CodiceRiferimento, out var spesaId)) continue;
                var ripartizione = unitOfWork.Query<SpesaFattura>().FirstOrDefault(x => x.Id == spesaId);
                if (ripartizione?.Fattura?.Fornitore?.CodiceFiscale == cfCessionario)
                    sconto += r.ContributoScontoImporto.GetValueOrDefault();
            }

            return sconto;
        }

        public List<Gestioni.PreventiviConsuntivi.DettaglioRipartizione> GetRipartizioniPerTipologiaDetrazioneConSconto(TipologiaInterventoDetrazione tipologiaInterventoDetrazione,
                                                                                                                         Gestioni.Gestione gestione = null)
        {
            // Returns the discounted rows of the given type for this subject and unit. A null
            // gestione means every gestione. A row needs a strictly positive discount, and a null
            // discount counts as zero.
            var ripartizioni = Anno.Mastri
                                    .Where(x => gestione == null || x.Mastro.Gestione.Id == gestione.Id)
                                    .SelectMany(m => m.ContiDetrazione.SelectMany(c => c.Ripartizioni.Where(x => x.Intestatario.QuoteDetrazioneSoggetti.Any(xQuota => xQuota.Soggetto.Id == this.Soggetto.Id)
                                                                                                                 && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id
                                                                                                                 && x.TipologiaDetrazione.HasValue
                                                                                                                 && x.TipologiaDetrazione.Value == tipologiaInterventoDetrazione
                                                                                                                 && x.ContributoScontoImporto.GetValueOrDefault() > 0)));
            return ripartizioni.ToList();
        }

        public List<Gestioni.PreventiviConsuntivi.DettaglioRipartizione> GetRipartizioniConScontoObsoleto()
        {
            // Older lookup: matches the subject directly on the intestatario instead of through
            // the quota table, across all mastri and types.
            var ripartizioni = Anno.Mastri.SelectMany(x => x.ContiDetrazione.SelectMany(c => c.Ripartizioni.Where(r => r.Intestatario.Soggetto.Id == this.Soggetto.Id && r.Intestatario.UnitaImmobiliare.Id == this.Unita.Id && r.ContributoScontoImporto > 0)));
            return ripartizioni.ToList();
        }

        public List<Gestioni.PreventiviConsuntivi.DettaglioRipartizione> GetRipartizioniConSconto()
        {
            // Matches the subject through this year's quota entries, for this unit, and keeps only
            // rows with a positive discount.
            var ripartizioni = Anno.Mastri.SelectMany(x => x.ContiDetrazione.SelectMany(c => c.Ripartizioni.Where(r => r.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, this.Soggetto.Id).Any() && r.Intestatario.UnitaImmobiliare.Id == this.Unita.Id && r.ContributoScontoImporto > 0)));
            return ripartizioni.ToList();
        }

        public decimal GetCessionePerTipologiaDetrazione(Gestioni.Gestione gestione, TipologiaInterventoDetrazione tipologiaInterventoDetrazione, Guid intestatario)
        {
            // Raw ceded amounts, with null counted as zero, of one intestatario's rows of the
            // given type and gestione that carry this subject's year quota on this unit.
            var ripartizioni = Anno.Mastri.Where(x => x.Mastro.Gestione.Id == gestione.Id)
                                          .SelectMany(m => m.ContiDetrazione.SelectMany(c => c.Ripartizioni.Where(x => x.Intestatario.Id == intestatario && x.Intestatario.GetQuoteDetrazioneSoggetti(this.Anno.Anno, this.Soggetto.Id).Any() && x.Intestatario.UnitaImmobiliare.Id == this.Unita.Id
                                                                                                                        && x.TipologiaDetrazione.HasValue && x.TipologiaDetrazione.Value == tipologiaInterventoDetrazione)));
            var cessione = Decimal.Zero;

            foreach (var r in ripartizioni)
                cessione += r.ContributoCessioneImporto.GetValueOrDefault();

            return cessione;
        }

        /// <summary>
        /// Ottiene le quote dei soggetti a condomino attualmente portati dal beneficiario
        /// </summary>
        /// <returns></returns>
        public List<Gestioni.Intestatari.SoggettoIntestatarioQuotaDetrazione> GetQuoteSoggettiRealiFromBeneficiario()
        {
            // Resolves the final subject through the ProspettoDestinazione chain first, then asks
            // that subject for its intestatario quotas in this year.
            return this.GetSoggettoProspetto()
                       .GetQuoteDetrazioneIntestatari(this.Anno.Anno);
        }

        /// <summary>
        /// Restituisce l'importo da fatturare a meno che lo stato di fatturazione non è di tipo 'Nessuna Fattura'
        /// </summary>
        /// <returns>null o importo da fatturare</returns>
        public decimal? FatturazioneImporto => this.StatoFatturazione != TipoFatturazione._ ? (decimal?)this.Anno.FatturazioneImporto : null;

        /// <summary>
        /// Restituisce la modalità fissa o percentuale se lo stato di fatturazione non è di tipo 'Nessuna Fattura'
        /// </summary>
        /// <returns>null o modalità fatturazione</returns>
        public FatturazioneModalita? FatturazioneModalita => this.StatoFatturazione != TipoFatturazione._ ? (FatturazioneModalita?)this.Anno.FatturazioneModalita : null;

        /// <summary>
        /// Not persisted, so the value exists only on this in-memory instance.
        /// </summary>
        [NonPersistent]
        public Anagrafiche.Soggetto SoggettoVirtualeRiferimentoSC { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Nearly every calculation navigates through Anno (Mastri, Prospetti, Pratica, calculation
        /// method), so it must be set before they run.
        /// </summary>
        [Association("AnnoDetrazione-ProspettoDetrazione"), DevExpress.Xpo.DisplayName("Anno")]
        public AnnoDetrazione Anno
        {
            get { return _anno; }
            set { SetPropertyValue("Anno", ref _anno, value); }
        }

        /// <summary>
        /// Many methods dereference Soggetto.Id directly, while others substitute Guid.Empty when
        /// it is missing. The calculations expect it to be set.
        /// </summary>
        [Association("Soggetto-ProspettoDetrazione"), DevExpress.Xpo.DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue("Soggetto", ref _soggetto, value); }
        }

        /// <summary>
        /// A separate association from Soggetto. GetSoggettoProspetto does not read it and follows
        /// ProspettoDestinazione instead.
        /// </summary>
        [Association("Soggetto-ProspettoDetrazione-Beneficiario")]
        public Soggetto Beneficiario
        {
            get { return _beneficiario; }
            set { SetPropertyValue("Beneficiario", ref _beneficiario, value); }
        }

        /// <summary>
        /// Every expense filter matches rows against this unit's Id, so most calculations require
        /// it.
        /// </summary>
        [Association("UnitaImmobiliare-ProspettoDetrazione"), DevExpress.Xpo.DisplayName("Unita")]
        public Condomini.UnitaImmobiliare Unita
        {
            get { return _unita; }
            set { SetPropertyValue("Unita", ref _unita, value); }
        }

        [DisplayName("ImportoFondo")]
        public decimal ImportoFondo
        {
            get { return _importoFondo; }
            set { SetPropertyValue("ImportoFondo", ref _importoFondo, value); }
        }

        /// <summary>
        /// Payments, fund and counted balance plus the children's discount. For example, 500 + 200
        /// + 100 + 50 = 850. The full-payment tests compare this against TotaleSpese.
        /// </summary>
        public decimal TotaleVersamentiCalcolato => this.ImportoVersamenti + this.ImportoFondo + this.SaldoConteggiato + this.GetTotaleSconto();

        /// <summary>
        /// The same sum without the discount. In the example above it is 800, and this is the base
        /// the deductible ratio is applied to.
        /// </summary>
        public decimal TotaleVersamentiCalcolatoNoSconto => this.ImportoVersamenti + this.ImportoFondo + this.SaldoConteggiato;

        [DisplayName("ImportoVersamenti")]
        public decimal ImportoVersamenti
        {
            get { return _importoVersamenti; }
            set { SetPropertyValue("ImportoVersamenti", ref _importoVersamenti, value); }
        }

        [DisplayName("TotaleVersamenti")]
        public decimal TotaleVersamenti
        {
            get { return _totaleVersamenti; }
            set { SetPropertyValue("TotaleVersamenti", ref _totaleVersamenti, value); }
        }

        /// <summary>
        /// Rebuilt by AggiornaTotaleSpese. A value of zero makes both quota calculations return a
        /// zero quota straight away.
        /// </summary>
        [DisplayName("TotaleSpese")]
        public decimal TotaleSpese
        {
            get { return _totaleSpese; }
            set { SetPropertyValue("TotaleSpese", ref _totaleSpese, value); }
        }

        /// <summary>
        /// Written by the quota calculations. It also caps the ceded amounts.
        /// </summary>
        [DisplayName("QuotaDeducibile")]
        public decimal QuotaDeducibile
        {
            get { return _quotaDeducibile; }
            set { SetPropertyValue("QuotaDeducibile", ref _quotaDeducibile, value); }
        }

        [ValueConverter(typeof(StripTimeConverter))]
        [DisplayName("DataLimiteVersamenti")]
        public DateTime DataLimiteVersamenti
        {
            get { return _dataLimiteVersamenti; }
            set { SetPropertyValue("DataLimiteVersamenti", ref _dataLimiteVersamenti, value); }
        }

        /// <summary>
        /// Overwritten on each quota run with the origin minus the discount, floored at zero.
        /// </summary>
        [DisplayName("MassimoDeducibile")]
        public decimal MassimoDeducibile
        {
            get { return _massimoDeducibile; }
            set { SetPropertyValue("MassimoDeducibile", ref _massimoDeducibile, value); }
        }

        [DisplayName("MassimoDeducibileOrigin")]
        public decimal? MassimoDeducibileOrigin
        {
            get { return _massimoDeducibileOrigin; }
            set { SetPropertyValue("MassimoDeducibileOrigin", ref _massimoDeducibileOrigin, value); }
        }

        /// <summary>
        /// Falls back to MassimoDeducibile when no origin has been stored.
        /// </summary>
        public decimal MassimoDeducibileOriginCalculated
        {
            get
            {
                if (this.MassimoDeducibileOrigin == null) return this.MassimoDeducibile;

                return this.MassimoDeducibileOrigin.Value;
            }
        }

        /// <summary>
        /// Counted in both payment totals and summed across years by GetSaldoAnniPrecedenti.
        /// </summary>
        [DisplayName("SaldoConteggiato")]
        public decimal SaldoConteggiato
        {
            get { return _saldoConteggiato; }
            set { SetPropertyValue("SaldoConteggiato", ref _saldoConteggiato, value); }
        }

        /// <summary>
        /// Shares its association with ProspettiOrigine. Pointing this at another statement places
        /// this one in that statement's ProspettiOrigine.
        /// </summary>
        [Association("ProspettoDetrazioneOrigine-ProspettoDetrazioneDestinazione"), DevExpress.Xpo.DisplayName("ProspettoDestinazione")]
        public ProspettoDetrazione ProspettoDestinazione
        {
            get { return _prospettoDestinazione; }
            set { SetPropertyValue("ProspettoDestinazione", ref _prospettoDestinazione, value); }
        }

        public bool SituazioniParticolari
        {
            get { return _situazioniParticolari; }
            set { SetPropertyValue("SituazioniParticolari", ref _situazioniParticolari, value); }
        }

        /// <summary>
        /// Set by AggiornaCessione. A forced quota run can clear it. It selects the cession branch
        /// of the quota calculation.
        /// </summary>
        public bool CessioneCredito
        {
            get { return _cessioneCredito; }
            set { SetPropertyValue("CessioneCredito", ref _cessioneCredito, value); }
        }

        [Size(16)]
        public string CodiceFiscaleCessionario
        {
            get { return _codiceFiscaleCessionario; }
            set { SetPropertyValue("CodiceFiscaleCessionario", ref _codiceFiscaleCessionario, value); }
        }

        [Size(255)]
        public string DenominazioneCessionario
        {
            get { return _denominazioneCessionario; }
            set { SetPropertyValue("DenominazioneCessionario", ref _denominazioneCessionario, value); }
        }

        public bool CreditoAccettato
        {
            get { return _creditoAccettato; }
            set { SetPropertyValue("CreditoAccettato", ref _creditoAccettato, value); }
        }

        [DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value); }
        }

        [DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { SetPropertyValue("NumeroFattura", ref _numeroFattura, value); }
        }

        /// <summary>
        /// Set by AggiornaSconto from the summed child discounts. It selects the Sbilanciato
        /// formula.
        /// </summary>
        public bool Sconto
        {
            get { return _sconto; }
            set { SetPropertyValue("Sconto", ref _sconto, value); }
        }

        public string CessioneA
        {
            get { return _cessioneA; }
            set { SetPropertyValue("CessioneA", ref _cessioneA, value); }
        }

        /// <summary>
        /// Only the older quota calculation reads this parent-level discount. Everything else uses
        /// the children's values.
        /// </summary>
        [Obsolete("Utilizzare il campo 'TotaleSconto' dalla lista 'Ripartizioni'")]
        [DisplayName("TotaleSconto")]
        public decimal TotaleSconto
        {
            get { return _totaleSconto; }
            set { SetPropertyValue("TotaleSconto", ref _totaleSconto, value); }
        }

        public TipologiaInterventoDetrazione? TipoIntervento
        {
            get { return _tipoIntervento; }
            set { SetPropertyValue("TipoIntervento", ref _tipoIntervento, value); }
        }

        public DateTime DataAccettato
        {
            get { return _dataAccettato; }
            set { SetPropertyValue("DataAccettato", ref _dataAccettato, value); }
        }

        public TipologiaSoggettoDetrazione TipologiaSoggetto
        {
            get { return _tipologiaSoggetto; }
            set { SetPropertyValue("TipologiaSoggetto", ref _tipologiaSoggetto, value); }
        }

        /// <summary>
        /// Aggregated, so the statements here are owned by this one in XPO terms. OnDeleting
        /// handles them before base deletion.
        /// </summary>
        [Aggregated, Association("ProspettoDetrazioneOrigine-ProspettoDetrazioneDestinazione")]
        public XPCollection<ProspettoDetrazione> ProspettiOrigine
        {
            get { return GetCollection<ProspettoDetrazione>(nameof(ProspettiOrigine)); }
        }

        /// <summary>
        /// Only the older quota calculation reads or writes this parent-level amount. The current
        /// path keeps ceded amounts on the children.
        /// </summary>
        [Obsolete("Utilizzato per la visualizzazione delle vecchie detrazioni fiscali")]
        [DisplayName("ContributoCessioneImporto")]
        public decimal? ContributoCessioneImporto
        {
            get { return _contributoCessioneImporto; }
            set { SetPropertyValue("ContributoCessioneImporto", ref _contributoCessioneImporto, value); }
        }

        /// <summary>
        /// One child per intestatario, created on demand by AggiornaSconto and AggiornaCessione.
        /// The children hold the discount and ceded amounts, current and origin.
        /// </summary>
        [Aggregated, Association("ProspettoDetrazioneRipartizione-ProspettoDetrazione")]
        public XPCollection<ProspettoDetrazioneRipartizione> Ripartizioni
        {
            get { return GetCollection<ProspettoDetrazioneRipartizione>(nameof(Ripartizioni)); }
        }
        /// <summary>
        /// Recomputed by the quota calculations as the discounted maximum minus the ceded total, or
        /// set to the origin when cession is off. A null value makes the fallback spread zero.
        /// </summary>
        [DisplayName("ImportoNonCeduto")]
        public decimal? ImportoNonCeduto
        {
            get { return _importoNonCeduto; }
            set { SetPropertyValue("ImportoNonCeduto", ref _importoNonCeduto, value); }
        }

        [DisplayName("ContributoCessioneImportoOrigin")]
        public decimal? ContributoCessioneImportoOrigin
        {
            get { return _contributoCessioneImportoOrigin; }
            set { SetPropertyValue("ContributoCessioneImportoOrigin", ref _contributoCessioneImportoOrigin, value); }
        }

        /// <summary>
        /// Left null until a quota calculation sets the TIPO_1 default.
        /// </summary>
        public TipologiaCessionario? TipologiaCessionario
        {
            get { return _tipologiaCessionario; }
            set { SetPropertyValue("TipologiaCessionario", ref _tipologiaCessionario, value); }
        }

        public DateTime? DataEsercizioOpzione
        {
            get { return _dataEsercizioOpzione; }
            set { SetPropertyValue("DataEsercizioOpzione", ref _dataEsercizioOpzione, value); }
        }

        [Size(100)]
        public string CodiceRiferimento
        {
            get { return _codiceRiferimento; }
            set { SetPropertyValue("CodiceRiferimento", ref _codiceRiferimento, value); }
        }
        [DisplayName("ImportoRipartitoUsato")]
        public decimal? ImportoRipartitoUsato
        {
            get { return _importoRipartitoUsato; }
            set { SetPropertyValue("ImportoRipartitoUsato", ref _importoRipartitoUsato, value); }
        }

        [DisplayName("DataAccreditoImportoRipartitoUsato")]
        public DateTime? DataAccreditoImportoRipartitoUsato
        {
            get { return _dataAccreditoImportoRipartitoUsato; }
            set { SetPropertyValue("DataAccreditoImportoRipartitoUsato", ref _dataAccreditoImportoRipartitoUsato, value); }
        }

        /// <summary>
        /// A linked transfer batch marks the cession refund as executed, according to
        /// IsBonificoRimborsoCessioneEseguito.
        /// </summary>
        [Association("DistintaBonificoSoggetto-ProspettoDetrazione")]
        [DevExpress.Xpo.DisplayName("DistintaBonificoSoggettoRimborsoCessione")]
        public Pagamenti.Bonifici.DistintaBonificoSoggetto DistintaBonificoSoggettoRimborsoCessione
        {
            get { return _distintaBonificoRimborsoCessione; }
            set { SetPropertyValue("DistintaBonificoSoggettoRimborsoCessione", ref _distintaBonificoRimborsoCessione, value); }
        }

        [Aggregated, Association("ProspettoDetrazione-ProspettoDetrazioneImportiCir")]
        public XPCollection<ProspettoDetrazioneImportiCir> ImportiCir
        {
            get { return GetCollection<ProspettoDetrazioneImportiCir>(nameof(ImportiCir)); }
        }

        /// <summary>
        /// True as soon as the backing field references a transfer batch. It is read from the
        /// field, bypassing the property getter.
        /// </summary>
        public virtual bool IsBonificoRimborsoCessioneEseguito => this._distintaBonificoRimborsoCessione != null;

        #endregion
    }

}
