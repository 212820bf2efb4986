/*
 * Records a transfer of an amount from one IntestatarioUnitaImmobiliare to another, with a
 * TipoSaldo, notes and a BloccaAccorpamentoSaldi flag that mirror fields of SaldoGestione. Its
 * validator enforces that both ends are present, that they differ, and that the amount is nonzero.
 * The two holder references use separate association names, so each end is its own relation.
 */
using System;
using DevExpress.Xpo;
using System.ComponentModel;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Intestatari
{
    public class TrasferimentoSaldoValidator : AbstractValidator<TrasferimentoSaldo>
    {
        public TrasferimentoSaldoValidator()
        {
            // The NotNull rules report a missing end. The NotEqual rule below compares the two
            // references with default equality, so assigning the same holder to both ends fails.
            RuleFor(x => x.IntestatarioOrigine).NotNull();
            RuleFor(x => x.IntestatarioDestinazione).NotNull();
            RuleFor(x => x.IntestatarioDestinazione).NotEqual(x => x.IntestatarioOrigine);
            // Only exactly zero is rejected; negative amounts pass validation.
            RuleFor(x => x.Importo).NotEqual(0M);
        }
    }



    [FluentValidation.Attributes.Validator(typeof(TrasferimentoSaldoValidator))]
    public class TrasferimentoSaldo : TormeRa.Common.ConvertedEntity<Guid>
    {
        private IntestatarioUnitaImmobiliare _intestatarioOrigine;
        private IntestatarioUnitaImmobiliare _intestatarioDestinazione;
        private TipoSaldo _tipoSaldo;
        private decimal _importo;
        private string _note;
        private bool _bloccaAccorpamentoSaldi;

        public TrasferimentoSaldo()
        {
        }

        public TrasferimentoSaldo(Session session) : base(session)
        {
        }

        /// <summary>
        /// Both ends point to the same type, so XPO needs distinct association names ("VersoAltri"
        /// here, "DaAltri" below) to keep origin and destination apart.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldo-VersoAltri")]
        [DevExpress.Xpo.DisplayName("Origine")]
        public IntestatarioUnitaImmobiliare IntestatarioOrigine
        {
            get { return _intestatarioOrigine; }
            set { SetPropertyValue(nameof(IntestatarioOrigine), ref _intestatarioOrigine, value); }
        }

        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldo-DaAltri")]
        [DevExpress.Xpo.DisplayName("Destinazione")]
        public IntestatarioUnitaImmobiliare IntestatarioDestinazione
        {
            get { return _intestatarioDestinazione; }
            set { SetPropertyValue(nameof(IntestatarioDestinazione), ref _intestatarioDestinazione, value); }
        }

        [DevExpress.Xpo.DisplayName("TipoSaldo")]
        public TipoSaldo TipoSaldo
        {
            get { return _tipoSaldo; }
            set { SetPropertyValue(nameof(TipoSaldo), ref _tipoSaldo, value); }
        }

        [DevExpress.Xpo.DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }

        /// <summary>
        /// Unlimited size maps the notes to an unbounded text column.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DevExpress.Xpo.DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue(nameof(Note), ref _note, value); }
        }

        /// <summary>
        /// A persisted flag with no logic in this class, stored independently of the transfer
        /// amount.
        /// </summary>
        [DevExpress.Xpo.DisplayName("BloccaAccorpamentoSaldi")]
        public bool BloccaAccorpamentoSaldi
        {
            get { return _bloccaAccorpamentoSaldi; }
            set { SetPropertyValue(nameof(BloccaAccorpamentoSaldi), ref _bloccaAccorpamentoSaldi, value); }
        }
    }
}
