/*
 * Keeps, for one Gestione, a table of millesimi per unità immobiliare and the quotas derived from
 * them per intestatario, stored as XPO persistent objects. RiempiTabella first aligns the rows
 * with the Gestione's current units and intestatari. RicalcolaQuote then spreads each unit's
 * millesimi over the intestatari of that unit, weighting each of the four quota components by the
 * confirmed percentage records that fall inside the Gestione period. GetMillesimiIntestatari does
 * a similar split at a single date for chosen roles. The three validators compare summed
 * intestatario quotas with summed unit millesimi and fill their message only when the totals
 * differ.
 */
using DevExpress.Xpo;
using System;
using System.Linq;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Utils;
using TormeRa.Model.Gestioni.Intestatari;
using System.Collections.Generic;
using FluentValidation.Validators;

namespace TormeRa.Model.Gestioni.CriteriRiparto
{
    /// <summary>
    /// Persistent table of millesimi bound to one Gestione; validation rules are attached through
    /// TabellaMillesimaleValidator.
    /// </summary>
    [ValidatorAttribute(typeof(TabellaMillesimaleValidator))]
    public class TabellaMillesimale : ConvertedEntity<Guid>, ILookupItem, IExternalReference
    {
        public TabellaMillesimale() { }

        /// <summary>
        /// Session-bound constructor used when creating new rows, as RiempiTabella and
        /// RicalcolaQuote do for child rows.
        /// </summary>
        public TabellaMillesimale(Session session) : base(session) { }

        /// <summary>
        /// Owning Gestione; RiempiTabella, RicalcolaQuote, CalcolaQuote and GetMillesimiIntestatari
        /// all dereference it, so it must be set before they run.
        /// </summary>
        [Association("Gestione-TabellaMillesimale")]
        [DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            // SetPropertyValue stores the value and raises XPO change tracking, so the new value
            // is persisted on commit.
            set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
        }

        /// <summary>
        /// Sort key for the table among others of the same Gestione.
        /// </summary>
        [System.ComponentModel.DisplayName("Ordinamento")]
        public int Ordinamento
        {
            get { return _ordinamento; }
            set { SetPropertyValue(nameof(Ordinamento), ref _ordinamento, value); }
        }

        /// <summary>
        /// Stored column is limited to 200 characters; also shown in validator messages and as the
        /// lookup text.
        /// </summary>
        [Size(200)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        [DisplayName("ExternalId")]
        public Guid ExternalId
        {
            get { return _externalId; }
            set { SetPropertyValue(nameof(ExternalId), ref _externalId, value); }
        }

        /// <summary>
        /// Per-unit millesimi rows; Aggregated makes them deleted with the table, and
        /// DeleteOnRemove deletes a row as soon as it is removed from this collection, which
        /// RiempiTabella relies on.
        /// </summary>
        [Aggregated, Association("TabellaMillesimale-MillesimiUnita"), DeleteOnRemove()]
        public XPCollection<MillesimiUnita> MillesimiUnita
        {
            get { return GetCollection<MillesimiUnita>(nameof(MillesimiUnita)); }
        }

        /// <summary>
        /// Per-intestatario quota rows, owned and deleted like MillesimiUnita; RicalcolaQuote fills
        /// them and the validators sum them.
        /// </summary>
        [Aggregated, Association("TabellaMillesimale-MillesimiIntestatario"), DeleteOnRemove()]
        public XPCollection<MillesimiIntestatario> MillesimiIntestatari
        {
            get { return GetCollection<MillesimiIntestatario>(nameof(MillesimiIntestatari)); }
        }

        /// <summary>
        /// Chart-of-accounts entries using this table; any entry here blocks deletion in
        /// OnDeleting.
        /// </summary>
        [Association("TabellaMillesimale-Mastro")]
        public XPCollection<PianoDeiConti.Mastro> Mastri
        {
            get { return GetCollection<PianoDeiConti.Mastro>(nameof(Mastri)); }
        }

        [Association("TabellaMillesimale-TabellaRiparto")]
        public XPCollection<PreventiviConsuntivi.TabellaRiparto> TabelleRiparto
        {
            get { return GetCollection<PreventiviConsuntivi.TabellaRiparto>(nameof(TabelleRiparto)); }
        }

        [Association("TabellaMillesimale-MillesimiSubentro")]
        public XPCollection<Subentri.MillesimiSubentro> MillesimiSubentri
        {
            get { return GetCollection<Subentri.MillesimiSubentro>(nameof(MillesimiSubentri)); }
        }

        [Association("TabellaMillesimale-Assemblea")]
        public XPCollection<Assemblee.Assemblea> Assemblee
        {
            get { return GetCollection<Assemblee.Assemblea>(nameof(Assemblee)); }
        }

        [Aggregated, Association("TabellaMillesimale-CertificazioneBeniImmobiliGestione"), DeleteOnRemove]
        public XPCollection<CertificazioniBeniImmobili.CertificazioneBeniImmobiliGestione> CertificazioniBeniImmobili
        {
            get { return GetCollection<CertificazioniBeniImmobili.CertificazioneBeniImmobiliGestione>(nameof(CertificazioniBeniImmobili)); }
        }
		
		/// <summary>
		/// Aggregated, so votes go with the table on deletion, but without DeleteOnRemove, so
		/// removing one from the collection only breaks the link.
		/// </summary>
		[Aggregated, Association("AssembleaVotazione-TabellaMillesimale")]
        public XPCollection<Assemblee.AssembleaVotazione> Votazioni
        {
            get { return GetCollection<Assemblee.AssembleaVotazione>(nameof(Votazioni)); }
        }

        [Aggregated, Association("TabellaMillesimale-LetturaVoce"), DeleteOnRemove]
        public XPCollection<Letture.LetturaVoce> LetturaVoceCollection
        {
            get { return GetCollection<Letture.LetturaVoce>(nameof(LetturaVoceCollection)); }
        }

        /// <summary>
        /// Text shown when the table is picked from a lookup; same value as Descrizione.
        /// </summary>
        public string DescrizioneLookup { get { return Descrizione; } }

        /// <summary>
        /// Deletion is refused while any Mastro references the table; otherwise the four non-owned
        /// links are detached through RimuoviRelazione before the base deletion runs.
        /// </summary>
        protected override void OnDeleting()
        {
            if (Mastri.Count > 0) throw new ModelException(this, "Impossibile eliminare tabella utilizzata in piano dei conti");
            RimuoviRelazione(MillesimiSubentri);
            RimuoviRelazione(TabelleRiparto);
            RimuoviRelazione(Assemblee);
            RimuoviRelazione(CertificazioniBeniImmobili);
			
            base.OnDeleting();
        }

        /// <summary>
        /// Brings the rows in line with the Gestione: reloads units and intestatari from the data
        /// store, drops rows whose unit or intestatario no longer exists (matched by Id), and adds
        /// missing ones. New unit rows start at 0 millesimi; new intestatario rows get no quota
        /// values here.
        /// </summary>
        public void RiempiTabella()
        {
            Gestione.Condominio.UnitaImmobiliari.Reload();
            Gestione.Intestatari.Reload();
            // ToList snapshots the matches first, because removing from the collection while
            // enumerating it would invalidate the enumeration.
            foreach (var item in MillesimiUnita.Where(x => !Gestione.Condominio.UnitaImmobiliari.Any(y => y.Id == x.UnitaImmobiliare.Id)).ToList()) MillesimiUnita.Remove(item);
            foreach (var item in Gestione.Condominio.UnitaImmobiliari.Where(x => !MillesimiUnita.Any(y => y.UnitaImmobiliare.Id == x.Id)).ToList()) { MillesimiUnita millesimi = new MillesimiUnita(Session) { TabellaMillesimale = this, UnitaImmobiliare = item, Millesimi = 0 }; MillesimiUnita.Add(millesimi); }

            foreach (var item in MillesimiIntestatari.Where(x => !Gestione.Intestatari.Any(y => y.Id == x.Intestatario.Id)).ToList()) MillesimiIntestatari.Remove(item);
            foreach (var item in Gestione.Intestatari.Where(x => !MillesimiIntestatari.Any(y => y.Intestatario.Id == x.Id)).ToList()) { MillesimiIntestatario mill = new MillesimiIntestatario(Session) { TabellaMillesimale = this, Intestatario = item }; MillesimiIntestatari.Add(mill); }

        }

        /// <summary>
        /// For each unit row, every intestatario of that unit gets its four quotas recomputed from
        /// the unit's millesimi; a missing intestatario row is created on the fly. With
        /// inizioGestione the quotas reflect only the first day of the Gestione instead of the
        /// whole period.
        /// </summary>
        public void RicalcolaQuote(bool inizioGestione = false)
        {
            foreach (var millesimi in MillesimiUnita)
            {
                decimal q = millesimi.Millesimi;
                // Units are compared by reference here, not by Id as in RiempiTabella, so both
                // must come from the same session.
                foreach (var item in Gestione.Intestatari.Where(x => x.UnitaImmobiliare == millesimi.UnitaImmobiliare))
                {
                    MillesimiIntestatario mt = MillesimiIntestatari.FirstOrDefault(x => x.Intestatario == item);
                    if (mt == null) { mt = new MillesimiIntestatario(Session); mt.TabellaMillesimale = this; mt.Intestatario = item; MillesimiIntestatari.Add(mt); }
                    // The same unit millesimi value is passed for all four components; only the
                    // intestatario's percentages make them differ.
                    var m = inizioGestione ? CalcolaQuoteInizioGestione(q, item) : CalcolaQuote(q, item);
                    mt.QuotaConduzione = m.Conduzione;
                    mt.QuotaProprieta = m.Proprieta;
                    mt.QuotaUsufrutto = m.Usufrutto;
                    mt.QuotaNudaProprieta = m.NudaProprieta;
                }
            }
        }

        private Millesimi CalcolaQuote(decimal quota, IntestatarioUnitaImmobiliare intestatario)
        {
            return CalcolaQuote(quota, quota, quota, quota, intestatario);
        }

        private Millesimi CalcolaQuoteInizioGestione(decimal quota, IntestatarioUnitaImmobiliare intestatario)
        {
            return CalcolaQuoteInizioGestione(quota, quota, quota, quota, intestatario);
        }

        /// <summary>
        /// Weights over the full Gestione period, Inizio to Fine.
        /// </summary>
        private Millesimi CalcolaQuote(decimal qConduzione, decimal qProprieta, decimal qUsufrutto, decimal qNudaProprieta, IntestatarioUnitaImmobiliare intestatario)
        {
            return CalcolaQuote(qConduzione, qProprieta, qUsufrutto, qNudaProprieta, intestatario, Gestione.Inizio, Gestione.Fine); ;

        }

        /// <summary>
        /// Collapses the period to the single day Gestione.Inizio, so only the percentages in force
        /// on that day count.
        /// </summary>
        private Millesimi CalcolaQuoteInizioGestione(decimal qConduzione, decimal qProprieta, decimal qUsufrutto, decimal qNudaProprieta, IntestatarioUnitaImmobiliare intestatario)
        {
            return CalcolaQuote(qConduzione, qProprieta, qUsufrutto, qNudaProprieta, intestatario, Gestione.Inizio, Gestione.Inizio);
        }

        /// <summary>
        /// Time-weighted quotas: each confirmed percentage record applies from its DataRiferimento
        /// until the next confirmed record's date, and its share is the days of that span inside
        /// the period divided by the period's days. Example: q 100, period 365 days, a record with
        /// Proprieta 50 covering 146 of them gives frazione 0.4 and adds 50 * 100 * 0.4 / 100 = 20.
        /// </summary>
        private Millesimi CalcolaQuote(decimal qConduzione, decimal qProprieta, decimal qUsufrutto, decimal qNudaProprieta, IntestatarioUnitaImmobiliare intestatario, DateTime inizioPeriodo, DateTime finePeriodo)
        {
            // Clamps the requested period to the Gestione bounds so records outside it contribute
            // nothing.
            inizioPeriodo = DateUtils.GetMax(inizioPeriodo, Gestione.Inizio);
            finePeriodo = DateUtils.GetMin(finePeriodo, Gestione.Fine);
            int giorni;
            giorni = DateUtils.GetGiorniPeriodo(inizioPeriodo, finePeriodo, true);

            decimal frazione = 0;
            var res = new Millesimi();
            // A zero-day period returns all four components at zero and also prevents the division
            // by giorni below.
            if (giorni == 0) return res;

            RegistroPercentuali precedente = null;
            // Records are ordered by date, then by NumeroRiga, so that each record's end is the
            // next record's start.
            foreach (var registro in intestatario.RegistriPercentuali.OrderBy(x => x.DataRiferimento).ThenBy(x => x.NumeroRiga))
            {
                // Records tied to a subentro count only once that subentro is Confermato;
                // unconfirmed ones are skipped entirely and do not close the previous record's
                // span.
                if (registro.Subentro == null || registro.Subentro.Subentro.Stato == Subentri.StatoSubentro.Confermato)
                {
                    if (precedente != null)
                    {
                        // Span of the previous record ends at this record's date; the last
                        // argument is true only for a single-day period.
                        frazione = (decimal)DateUtils.GetGiorniIntersezione(inizioPeriodo, finePeriodo, precedente.DataRiferimento, registro.DataRiferimento, inizioPeriodo == finePeriodo) / giorni;
                        if (frazione > 0)
                        {
                            res.Conduzione += precedente.Conduzione * qConduzione * frazione / 100;
                            res.Usufrutto += precedente.Usufrutto * qUsufrutto * frazione / 100;
                            res.Proprieta += precedente.Proprieta * qProprieta * frazione / 100;
                            res.NudaProprieta += precedente.NudaProprieta * qNudaProprieta * frazione / 100;
                        }
                    }
                    // Becomes the start of the next span; the final one is settled after the loop.
                    precedente = registro;
                }
            }

            // The last confirmed record runs to the end of the period. With no confirmed record at
            // all, the result stays zero.
            if (precedente != null)
            {
                frazione = (decimal)DateUtils.GetGiorniIntersezione(inizioPeriodo, finePeriodo, precedente.DataRiferimento, finePeriodo, true) / giorni;
                if (frazione > 0)
                {
                    res.Conduzione += precedente.Conduzione * qConduzione * frazione / 100;
                    res.Usufrutto += precedente.Usufrutto * qUsufrutto * frazione / 100;
                    res.Proprieta += precedente.Proprieta * qProprieta * frazione / 100;
                    res.NudaProprieta += precedente.NudaProprieta * qNudaProprieta * frazione / 100;
                }
            }

            // Rounded to four decimals, the same precision the validators use in their messages.
            res.Conduzione = Math.Round(res.Conduzione, 4);
            res.Usufrutto = Math.Round(res.Usufrutto, 4);
            res.Proprieta = Math.Round(res.Proprieta, 4);
            res.NudaProprieta = Math.Round(res.NudaProprieta, 4);

            return res;
        }

        /// <summary>
        /// Returns 0 when the unit has no row in this table, for example before RiempiTabella has
        /// been run.
        /// </summary>
        public decimal GetMillesimiUnita(Condomini.UnitaImmobiliare unita)
        {
            MillesimiUnita mu = MillesimiUnita.FirstOrDefault(m => m.UnitaImmobiliare.Id == unita.Id);
            return mu != null ? mu.Millesimi : 0;
        }

        /// <summary>
        /// Returns null when the intestatario has no row in this table.
        /// </summary>
        public MillesimiIntestatario GetMillesimiIntestatario(IntestatarioUnitaImmobiliare intestatario)
        {
            return MillesimiIntestatari.FirstOrDefault(m => m.Intestatario.Id == intestatario.Id);
        }

        /// <summary>
        /// Resets all four quotas to zero after reloading the unit rows; only intestatario rows
        /// whose unit has a MillesimiUnita row are reset, while the unit millesimi themselves stay
        /// unchanged.
        /// </summary>
        public void AzzeraQuote()
        {
            MillesimiUnita.Reload();
            foreach (var item in MillesimiUnita)
            {
                foreach (var mi in MillesimiIntestatari.Where(m => m.Intestatario.UnitaImmobiliare.Id == item.UnitaImmobiliare.Id).OrderBy(x => x.Intestatario.CodiceUnitaInGestione))
                {
                    mi.QuotaConduzione = 0;
                    mi.QuotaProprieta = 0;
                    mi.QuotaUsufrutto = 0;
                    mi.QuotaNudaProprieta = 0;
                }
            }
        }

        /// <summary>
        /// Per-date split of unit millesimi among intestatari present on that date whose role is in
        /// ruoli. Example: unit with 120 millesimi and qd.Ruolo 50 gives 60.0000; a Leasing role
        /// keeps Millesimi at its default 0.
        /// </summary>
        public List<MillesimiRuoloIntestatario> GetMillesimiIntestatari(DateTime dataRiferimento, IEnumerable<RuoloIntestatario> ruoli)
        {
            // Drops the time of day so Presente, GetRuoloAl and GetQuoteAl all see the date alone.
            dataRiferimento = new DateTime(dataRiferimento.Year, dataRiferimento.Month, dataRiferimento.Day);
            var intestatari = Gestione.Intestatari.Where(x => x.Presente(dataRiferimento) && ruoli.Contains(x.GetRuoloAl(dataRiferimento))).ToList();
            var res = new List<MillesimiRuoloIntestatario>();
            foreach (var item in intestatari)
            {
                MillesimiRuoloIntestatario mri = new MillesimiRuoloIntestatario();
                mri.Intestatario = item;
                var qd = item.GetQuoteAl(dataRiferimento);
                mri.RuoloAttivo = qd.TipoRuolo;
                if(qd.TipoRuolo != RuoloIntestatario.Leasing)
					mri.Millesimi = Math.Round(GetMillesimiUnita(item.UnitaImmobiliare) * qd.Ruolo / 100, 4);
                res.Add(mri);
            }
            return res.ToList();
        }

        private string _descrizione;
        private Gestione _gestione;
        private int _ordinamento;
        private Guid _externalId;
    }

    /// <summary>
    /// Result row of GetMillesimiIntestatari: the intestatario, its role on the date and its share
    /// of the unit's millesimi.
    /// </summary>
    public class MillesimiRuoloIntestatario
    {
        public IntestatarioUnitaImmobiliare Intestatario { get; set; }
        public RuoloIntestatario RuoloAttivo { get; set; }
        public decimal Millesimi { get; set; }
    }

    /// <summary>
    /// Four decimal components named like those of Millesimi.
    /// </summary>
    public class PercentualiSpesa
    {
        public decimal Conduzione;
        public decimal Proprieta;
        public decimal Usufrutto;
        public decimal NudaProprieta;
    }

    /// <summary>
    /// Accumulator returned by CalcolaQuote; each field starts at zero and is built up span by
    /// span.
    /// </summary>
    public class Millesimi
    {
        public decimal Conduzione;
        public decimal Proprieta;
        public decimal Usufrutto;
        public decimal NudaProprieta;
    }

    /// <summary>
    /// Passes when the summed QuotaConduzione plus the summed QuotaUsufrutto equals the summed unit
    /// millesimi exactly, with no tolerance; the property value must be a TabellaMillesimale or the
    /// cast throws.
    /// </summary>
    public class TotaleConduzioneValidator : PropertyValidator
    {
        public TotaleConduzioneValidator()
            : base("{Tabella} >> Tot. Conduzione [{Conduzione}] +  Tot. Usufrutto [{Usufrutto}] deve coincidere con Tot. Tabella [{TotaleTabella}]") { }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            TabellaMillesimale instance = ((TabellaMillesimale)context.PropertyValue);
            var totaleTabella = instance.MillesimiUnita.Sum(millesimiUnita => millesimiUnita.Millesimi);
            var totaleConduzione = instance.MillesimiIntestatari.Sum(millesimiIntestatario => millesimiIntestatario.QuotaConduzione);
            var totaleUsufrutto = instance.MillesimiIntestatari.Sum(millesimiIntestatario => millesimiIntestatario.QuotaUsufrutto);
            var res = totaleConduzione + totaleUsufrutto == totaleTabella;
            if (!res)
            {
                // Placeholders are filled only on failure, with totals formatted to four decimals.
                context.MessageFormatter.AppendArgument("Tabella", instance.Descrizione);
                context.MessageFormatter.AppendArgument("Conduzione", totaleConduzione.ToString("0.0000"));
                context.MessageFormatter.AppendArgument("Usufrutto", totaleUsufrutto.ToString("0.0000"));
                context.MessageFormatter.AppendArgument("TotaleTabella", totaleTabella.ToString("0.0000"));
            }
            return res;
        }
    }

    /// <summary>
    /// Passes when the summed QuotaProprieta plus the summed QuotaNudaProprieta equals the table
    /// total exactly.
    /// </summary>
    public class TotaleProprietaValidator : PropertyValidator
    {
        public TotaleProprietaValidator()
            : base("{Tabella} >> Tot. Proprietà [{Proprieta}] +  Tot. Nuda Proprietà [{NudaProprieta}] deve coincidere con Tot. Tabella [{TotaleTabella}]") { }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            TabellaMillesimale instance = ((TabellaMillesimale)context.PropertyValue);
            var totaleTabella = instance.MillesimiUnita.Sum(millesimiUnita => millesimiUnita.Millesimi);
            var totaleProprieta = instance.MillesimiIntestatari.Sum(millesimiIntestatario => millesimiIntestatario.QuotaProprieta);
            var totaleNudaProprieta = instance.MillesimiIntestatari.Sum(millesimiIntestatario => millesimiIntestatario.QuotaNudaProprieta);
            var res = totaleProprieta + totaleNudaProprieta == totaleTabella;
            if (!res)
            {
                context.MessageFormatter.AppendArgument("Tabella", instance.Descrizione);
                context.MessageFormatter.AppendArgument("Proprieta", totaleProprieta.ToString("0.0000"));
                context.MessageFormatter.AppendArgument("NudaProprieta", totaleNudaProprieta.ToString("0.0000"));
                context.MessageFormatter.AppendArgument("TotaleTabella", totaleTabella.ToString("0.0000"));
            }
            return res;
        }
    }

    /// <summary>
    /// Passes when the summed QuotaUsufrutto equals the summed QuotaNudaProprieta exactly; the unit
    /// millesimi are not read here.
    /// </summary>
    public class TotaleUsufruttoValidator : PropertyValidator
    {
        public TotaleUsufruttoValidator()
            : base("{Tabella} >> Tot. Usufrutto [{Usufrutto}] deve coincidere con Tot. Nuda Proprietà [{NudaProprieta}]") { }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            TabellaMillesimale instance = ((TabellaMillesimale)context.PropertyValue);
            var totaleUsufrutto = instance.MillesimiIntestatari.Sum(millesimiIntestatario => millesimiIntestatario.QuotaUsufrutto);
            var totaleNudaProprieta = instance.MillesimiIntestatari.Sum(millesimiIntestatario => millesimiIntestatario.QuotaNudaProprieta);
            var res = totaleUsufrutto == totaleNudaProprieta;
            if (!res)
            {
                context.MessageFormatter.AppendArgument("Tabella", instance.Descrizione);
                context.MessageFormatter.AppendArgument("Usufrutto", totaleUsufrutto.ToString("0.0000"));
                context.MessageFormatter.AppendArgument("NudaProprieta", totaleNudaProprieta.ToString("0.0000"));
            }
            return res;
        }
    }
}
