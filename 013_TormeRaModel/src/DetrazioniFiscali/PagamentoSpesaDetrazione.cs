/*
 * Persistent XPO entity recording one payment against a SpesaDetrazione with its date, amount and
 * deduction percentage, and deriving the deductible amount from them.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// Declares no rules, so validation of a payment always succeeds.
    /// </summary>
    public class PagamentoSpesaDetrazioneValidator : AbstractValidator<PagamentoSpesaDetrazione>
    {
    }

    [Validator(typeof(PagamentoSpesaDetrazioneValidator))]
    public class PagamentoSpesaDetrazione : ConvertedEntity<Guid>
    {
        public PagamentoSpesaDetrazione()
            : base()
        {
        }

        public PagamentoSpesaDetrazione(Session session)
            : base(session)
        {
        }

        private SpesaDetrazione _spesa;

        [Association("SpesaDetrazione-PagamentoSpesaDetrazione"), DisplayName(@"Spesa")]
        public SpesaDetrazione Spesa
        {
            get => _spesa;
            set => SetPropertyValue(nameof(Spesa), ref _spesa, value);
        }

        private DateTime _data;

        /// <summary>
        /// The ValueConverter attribute makes XPO pass this value through StripTimeConverter when
        /// storing and loading it.
        /// </summary>
        [System.ComponentModel.DisplayName(@"Data")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime Data
        {
            get => _data;
            set => SetPropertyValue(nameof(Data), ref _data, value);
        }

        private decimal _importo;

        [System.ComponentModel.DisplayName(@"Importo")]
        public decimal Importo
        {
            get => _importo;
            set => SetPropertyValue(nameof(Importo), ref _importo, value);
        }

        /// <summary>
        /// Whole-number percentage, divided by 100 in ImportoDeducibile.
        /// </summary>
        private int _percentualeDetrazione;
        [System.ComponentModel.DisplayName(@"PercentualeDetrazione")]
        public int PercentualeDetrazione
        {
            get => _percentualeDetrazione;
            set => SetPropertyValue(nameof(PercentualeDetrazione), ref _percentualeDetrazione, value);
        }

        /// <summary>
        /// Computed on each read and not stored. Example: Importo 1234.56 at 50 gives 61728.00 /
        /// 100 = 617.28. Math.Round uses banker's rounding by default, so 0.05 at 50 gives 0.025,
        /// which rounds to 0.02.
        /// </summary>
        [NonPersistent]
        public decimal ImportoDeducibile => Math.Round(Importo * PercentualeDetrazione / 100, 2);
    }
}
