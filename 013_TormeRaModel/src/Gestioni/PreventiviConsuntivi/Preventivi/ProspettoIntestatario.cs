/*
 * Stores one budget summary per pair of Preventivo and IntestatarioUnitaImmobiliare. It keeps
 * stored totals and derives balance checks from its two owned collections, the instalments in Rate
 * and the carried-over balances in Saldi. Stored values go through SetPropertyValue so XPO tracks
 * the changes. Every computed property re-sums the collections each time it is read and is never
 * persisted, so its result follows whatever rates and saldi are loaded at that moment.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
    [Validator(typeof(ProspettoIntestatarioValidator))]
    public class ProspettoIntestatario : Entity<Guid>, IProspettoIntestatario
    {
        Preventivo _preventivo;
        IntestatarioUnitaImmobiliare _intestatario;
        decimal _totalePreventivo;
        decimal _totaleVersamenti;
        decimal? _versamentiSuSaldo;
        decimal _totaleAcconti;
        decimal _residuoAcconti;
        decimal _credito;
        /// <summary>
        /// Adds ImportoRata, Arrotondamento and Conguaglio of every rate without subtracting
        /// Versamenti, unlike ProspettoRata.TotaleRata: rates (100 + 0.50 − 10) and (100 + 0 + 0)
        /// give 190.50.
        /// </summary>
        public decimal TotaleRate => Rate.Sum(x => x.ImportoRata + x.Arrotondamento + x.Conguaglio);

        public decimal TotaleVersamentiSuRate => Rate.Sum(x => x.Versamenti);

        /// <summary>
        /// Sums every saldo whatever its TipoSaldo; the three sums below each filter to one type.
        /// </summary>
        public decimal SaldoGestionePrecedente => Saldi.Sum(x => x.Importo);

        public decimal SaldoOrdinario => Saldi.Where(x => x.TipoSaldo == TipoSaldo.Ordinario).Sum(x => x.Importo);

        public decimal SaldoStraordinario => Saldi.Where(x => x.TipoSaldo == TipoSaldo.Straordinario).Sum(x => x.Importo);

        public decimal SaldoRiscaldamento => Saldi.Where(x => x.TipoSaldo == TipoSaldo.Riscaldamento).Sum(x => x.Importo);

        public IEnumerable<ISaldo> SaldiProspetto => Saldi;

        /// <summary>
        /// Excludes the previous-period saldi; TotaleGenerale adds them.
        /// </summary>
        public decimal Totale => TotalePreventivo;

        public decimal TotaleGenerale => TotalePreventivo + SaldoGestionePrecedente;

        /// <summary>
        /// Positive when the rates ask for more than the budget plus previous saldi: TotaleRate
        /// 1200, TotalePreventivo 1000, saldi 150 give 50.
        /// </summary>
        public decimal SbilancioRate => TotaleRate - TotalePreventivo - SaldoGestionePrecedente;

        public decimal SbilancioVersamenti => TotaleVersamentiSuRate - Credito;

        /// <summary>
        /// Uses the same difference as SbilancioRate but tolerates up to one unit, and the
        /// comparison is strict: a gap of exactly 1.00 is not flagged, while 1.01 is.
        /// </summary>
        public bool RateSbilanciate => System.Math.Abs(TotaleRate - TotalePreventivo - SaldoGestionePrecedente) > System.Decimal.One;

        /// <summary>
        /// Flags payments on the rates that differ from Credito by more than one unit in either
        /// direction.
        /// </summary>
        public bool VersamentiSbilanciati => System.Math.Abs(TotaleVersamentiSuRate - Credito) > System.Decimal.One;

        public ProspettoIntestatario() { }
        public ProspettoIntestatario(Session session) : base(session) { }

        /// <summary>
        /// The index on Preventivo, made unique together with Intestatario, allows at most one
        /// prospetto per intestatario within a preventivo.
        /// </summary>
        [DisplayName("Preventivo")]
        [Association("Preventivo-ProspettoIntestatario")]
        [Indexed("Intestatario", Unique = true)]
        public Preventivo Preventivo
        {
            get => _preventivo;
            set => SetPropertyValue(nameof(Preventivo), ref _preventivo, value);
        }
        [DisplayName("Intestatario")]
        [Association("IntestatarioUnitaImmobiliare-ProspettoIntestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get => _intestatario;
            set => SetPropertyValue(nameof(Intestatario), ref _intestatario, value);
        }

        [DisplayName("TotalePreventivo")]
        public decimal TotalePreventivo
        {
            get => _totalePreventivo;
            set => SetPropertyValue(nameof(TotalePreventivo), ref _totalePreventivo, value);
        }

        [DisplayName("TotaleVersamenti")]
        public decimal TotaleVersamenti
        {
            get => _totaleVersamenti;
            set => SetPropertyValue(nameof(TotaleVersamenti), ref _totaleVersamenti, value);
        }

        /// <summary>
        /// Nullable, so an unset value stays distinct from zero.
        /// </summary>
        [System.ComponentModel.DisplayName("VersamentiSuSaldo")]
        public decimal? VersamentiSuSaldo
        {
            get => _versamentiSuSaldo;
            set => SetPropertyValue(nameof(VersamentiSuSaldo), ref _versamentiSuSaldo, value);
        }

        [DisplayName("TotaleAcconti")]
        public decimal TotaleAcconti
        {
            get => _totaleAcconti;
            set => SetPropertyValue(nameof(TotaleAcconti), ref _totaleAcconti, value);
        }

        [DisplayName("ResiduoAcconti")]
        public decimal ResiduoAcconti
        {
            get => _residuoAcconti;
            set => SetPropertyValue(nameof(ResiduoAcconti), ref _residuoAcconti, value);
        }

        [DisplayName("Credito")]
        public decimal Credito
        {
            get => _credito;
            set => SetPropertyValue(nameof(Credito), ref _credito, value);
        }

        /// <summary>
        /// The rates are owned: removing one from this collection deletes it, and they are listed
        /// by DataScadenza. The association name must match the string on
        /// ProspettoRata.ProspettoIntestatario character for character for XPO to pair the two
        /// ends.
        /// </summary>
        [Association("ProespettoIntestatario-ProspettoRata"), Aggregated, DeleteOnRemove, SortCollection("DataScadenza")]
        public XPCollection<ProspettoRata> Rate => GetCollection<ProspettoRata>(nameof(Rate));

        /// <summary>
        /// Owned like Rate, so a removed saldo is deleted.
        /// </summary>
        [Association("ProspettoIntestatario-SaldoPreventivo"), Aggregated, DeleteOnRemove]
        public XPCollection<SaldoPreventivo> Saldi => GetCollection<SaldoPreventivo>(nameof(Saldi));
    }

    /// <summary>
    /// The Validator attribute on the class binds it to this validator, so rules added here apply
    /// to every ProspettoIntestatario.
    /// </summary>
    public class ProspettoIntestatarioValidator : AbstractValidator<ProspettoIntestatario>
    {
    }
}
