/*
 * Holds one saldo amount of a given TipoSaldo inside a ProspettoIntestatario, also linked to a
 * Gestione. The parent sums Importo into SaldoGestionePrecedente and into per-type totals, and
 * exposes these objects as ISaldo through SaldiProspetto. It derives from TrackedEntity rather
 * than Entity.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
    [Validator(typeof(SaldoPreventivoValidator))]
    public class SaldoPreventivo : TrackedEntity<Guid>, ISaldo
    {
        ProspettoIntestatario _prospetto;
        TipoSaldo _tipoSaldo;
        decimal _importo;
        Gestione _gestione;
        bool _isTrasferimento;

        public SaldoPreventivo() { }

        public SaldoPreventivo(Session session) : base(session) { }

        /// <summary>
        /// Pairs with the parent's aggregated Saldi collection, so removing the saldo there deletes
        /// it.
        /// </summary>
        [Association("ProspettoIntestatario-SaldoPreventivo")]
        [DisplayName("Prospetto")]
        public ProspettoIntestatario Prospetto
        {
            get => _prospetto;
            set => SetPropertyValue(nameof(Prospetto), ref _prospetto, value);
        }

        /// <summary>
        /// Decides which of the parent's per-type sums, Ordinario, Straordinario or Riscaldamento,
        /// include this amount. SaldoGestionePrecedente counts it whatever its type.
        /// </summary>
        [DisplayName("TipoSaldo")]
        public TipoSaldo TipoSaldo
        {
            get => _tipoSaldo;
            set => SetPropertyValue(nameof(TipoSaldo), ref _tipoSaldo, value);
        }

        /// <summary>
        /// Summed with its sign, so a negative amount reduces the parent's TotaleGenerale.
        /// </summary>
        [DisplayName("Importo")]
        public decimal Importo
        {
            get => _importo;
            set => SetPropertyValue(nameof(Importo), ref _importo, value);
        }

        [Association("Gestione-SaldoPreventivo")]
        [DisplayName("Gestione")]
        public Gestione Gestione
        {
            get => _gestione;
            set => SetPropertyValue(nameof(Gestione), ref _gestione, value);
        }

        [System.ComponentModel.DisplayName("IsTrasferimento")]
        public bool IsTrasferimento
        {
            get => _isTrasferimento;
            set => SetPropertyValue(nameof(IsTrasferimento), ref _isTrasferimento, value);
        }
    }

    public class SaldoPreventivoValidator : AbstractValidator<SaldoPreventivo>
    {
    }
}
