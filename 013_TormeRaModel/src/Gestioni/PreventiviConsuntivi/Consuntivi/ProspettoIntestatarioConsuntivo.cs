/*
 * Holds one holder's statement within a Consuntivo. It stores totals for the period's charges and
 * payments and owns SaldoConsuntivo rows carrying earlier balances. The balance properties are
 * computed from the Saldi rows on every read, filtered by TipoSaldo. SaldoFinaleConsuntivo
 * combines them with the stored totals. Through IProspettoIntestatario the rows are exposed as
 * ISaldo and TotaleConsuntivo as Totale.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    [Validator(typeof(ProspettoIntestatarioConsuntivoValidator))]
    public class ProspettoIntestatarioConsuntivo : TrackedEntity<Guid>, IProspettoIntestatario
    {
        #region Private fields
        private Consuntivo _consuntivo;
        private IntestatarioUnitaImmobiliare _intestatario;
        private decimal _totaleConsuntivo;
        private decimal _totaleVersamenti;
        private decimal? _versamentiSuSaldo;
        #endregion

        #region Non Persistent

        /// <summary>
        /// Sums every row whatever its TipoSaldo or IsTrasferimento flag, so it can include amounts
        /// that the three filtered totals below leave out; 0 with no rows.
        /// </summary>
        public decimal SaldoGestionePrecedente
        {
            get
            {
                return Saldi.Sum(x => x.Importo);
            }
        }

        /// <summary>
        /// Ordinario rows only; the Straordinario and Riscaldamento properties below follow the
        /// same pattern with their own TipoSaldo.
        /// </summary>
        public decimal SaldoOrdinario
        {
            get
            {
                return Saldi.Where(x => x.TipoSaldo == TipoSaldo.Ordinario).Sum(x => x.Importo);
            }
        }

        public decimal SaldoStraordinario
        {
            get
            {
                return Saldi.Where(x => x.TipoSaldo == TipoSaldo.Straordinario).Sum(x => x.Importo);
            }
        }

        public decimal SaldoRiscaldamento
        {
            get
            {
                return Saldi.Where(x => x.TipoSaldo == TipoSaldo.Riscaldamento).Sum(x => x.Importo);
            }
        }

        /// <summary>
        /// Charges minus payments plus carried-over balance. Example: TotaleConsuntivo 1200,
        /// TotaleVersamenti 1000 and saldi totalling 150 give 350. The result goes negative when
        /// payments exceed charges plus carried balance.
        /// </summary>
        public decimal SaldoFinaleConsuntivo
        {
            get { return TotaleConsuntivo - TotaleVersamenti + SaldoGestionePrecedente; }
        }
        #endregion

        #region IProspettoIntestatario Implementation

        public IEnumerable<ISaldo> SaldiProspetto
        {
            get { return Saldi; }
        }

        /// <summary>
        /// Interface alias for TotaleConsuntivo, so setting that property changes Totale as well.
        /// </summary>
        public decimal Totale{ get { return TotaleConsuntivo; } }

        #endregion

        public ProspettoIntestatarioConsuntivo() { }

        public ProspettoIntestatarioConsuntivo(Session session) : base(session) { }

        [Association("Consuntivo-ProspettoIntestatarioConsuntivo"), DisplayName("Consuntivo")]
        public Consuntivo Consuntivo
        {
            get { return _consuntivo; }
            set { SetPropertyValue<Consuntivo>(nameof(Consuntivo), ref _consuntivo, value); }
        }

        [Association("IntestatarioUnitaImmobiliare-ProspettoIntestatarioConsuntivo"), DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue<IntestatarioUnitaImmobiliare>(nameof(Intestatario), ref _intestatario, value); }
        }

        [DisplayName("TotaleConsuntivo")]
        public decimal TotaleConsuntivo
        {
            get { return _totaleConsuntivo; }
            set { SetPropertyValue(nameof(TotaleConsuntivo), ref _totaleConsuntivo, value); }
        }

        [DisplayName("TotaleVersamenti")]
        public decimal TotaleVersamenti
        {
            get { return _totaleVersamenti; }
            set { SetPropertyValue(nameof(TotaleVersamenti), ref _totaleVersamenti, value); }
        }

        /// <summary>
        /// Nullable, so an unset value stays distinct from 0; it does not enter
        /// SaldoFinaleConsuntivo.
        /// </summary>
        [System.ComponentModel.DisplayName("VersamentiSuSaldo")]
        public decimal? VersamentiSuSaldo
        {
            get { return _versamentiSuSaldo; }
            set { SetPropertyValue(nameof(VersamentiSuSaldo), ref _versamentiSuSaldo, value); }
        }

        /// <summary>
        /// Rows are deleted with the statement and also when removed from this collection; the
        /// association name pairs it with SaldoConsuntivo.Prospetto.
        /// </summary>
        [Aggregated, Association("ProspettoIntestatario-SaldoConsuntivo"), DeleteOnRemove]
        public XPCollection<SaldoConsuntivo> Saldi
        {
            get { return GetCollection<SaldoConsuntivo>(nameof(Saldi)); }
        }
    }

    public class ProspettoIntestatarioConsuntivoValidator : AbstractValidator<ProspettoIntestatarioConsuntivo>
    {
        public ProspettoIntestatarioConsuntivoValidator() { }
    }
}
