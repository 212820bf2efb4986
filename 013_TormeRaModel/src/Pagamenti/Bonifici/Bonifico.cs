/*
 * Models a bank transfer batch (bonifico) for a condominium and its per-supplier lines, persisted
 * through XPO and checked by FluentValidation. Each Bonifico owns two aggregated lists of lines,
 * and its total is read live from their stored amounts. The Pagamento link is kept on both sides
 * by hand, and the two date properties clear each other on assignment outside loading. The
 * validator repeats that rule and runs the line validators from the shared validator factory.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Fatture;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;

namespace TormeRa.Model.Pagamenti.Bonifici
{
    /// <summary>
    /// Transfer header: paying condominium, account and administrator, exactly one of deposit date
    /// or value date, SEPA mode, and the owned lines.
    /// </summary>
    [Validator(typeof(BonificoValidator))]
    public class Bonifico : TrackedEntity<Guid>
    {
        public Bonifico() : base() { }
        public Bonifico(Session session) : base(session) { }

        /// <summary>
        /// Clears the payment's back reference before the delete proceeds, so the Pagamento does
        /// not keep pointing at a deleted transfer.
        /// </summary>
        protected override void OnDeleting()
        {
            if (Pagamento != null)
                Pagamento.Bonifico = null;

            base.OnDeleting();
        }

        /// <summary>
        /// Recomputed on every read from the stored line amounts, not from the installments. For
        /// example, lines of 100 and 50 plus one subject line of 20 give 170, and no lines give 0.
        /// </summary>
        public decimal TotaleDistinte => Distinte.Sum(x => x.ImportoDistinta) + DistinteSoggetti.Sum(x => x.ImportoDistinta);

        private Pagamento _pagamento;
        [DisplayName(nameof(Pagamento))]
        public Pagamento Pagamento
        {
            get => _pagamento;
            // One-to-one link without an XPO association, kept in step by hand on both the old and
            // the new payment.
            set
            {
                if (_pagamento == value)
                    return;

                // The field is set before either payment is touched, so a call back into this
                // setter with the same value stops at the equality check.
                var precedente = _pagamento;
                _pagamento = value;

                // While XPO loads the object from storage, only the field is set, leaving related
                // objects and change notification alone.
                if (IsLoading)
                    return;

                // Only detaches the old payment if it still points here, so a payment already
                // moved to another transfer is left alone.
                if (precedente != null && precedente.Bonifico == this)
                    precedente.Bonifico = null;

                if (_pagamento != null)
                    _pagamento.Bonifico = this;

                OnChanged(nameof(Pagamento));
            }
        }

        private Condominio _condominio;
        [Association("Condominio-Bonifico"), DisplayName(nameof(Condominio))]
        public Condominio Condominio
        {
            get => _condominio;
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }

        private ContoCorrenteCondominio _contoCorrente;
        [Association("ContoCorrenteCondominio-Bonifico"), DisplayName(nameof(ContoCorrente))]
        public ContoCorrenteCondominio ContoCorrente
        {
            get => _contoCorrente;
            set => SetPropertyValue(nameof(ContoCorrente), ref _contoCorrente, value);
        }

        private Amministratore _amministratore;
        [Association("Amministratore-Bonifico"), DisplayName(nameof(Amministratore))]
        public Amministratore Amministratore
        {
            get => _amministratore;
            set => SetPropertyValue(nameof(Amministratore), ref _amministratore, value);
        }

        private DateTime? _dataVersamento;
        [DisplayName(nameof(DataVersamento))]
        public DateTime? DataVersamento
        {
            get => _dataVersamento;
            set
            {
                SetPropertyValue(nameof(DataVersamento), ref _dataVersamento, value);
                // Setting a deposit date drops any value date. Assigning null clears nothing, and
                // loading never clears, so stored data is read as it is.
                if (!IsLoading && value != null)
                    DataValuta = null;
            }
        }

        private DateTime? _dataValuta;
        [DisplayName(nameof(DataValuta))]
        public DateTime? DataValuta
        {
            get => _dataValuta;
            set
            {
                SetPropertyValue(nameof(DataValuta), ref _dataValuta, value);
                // Mirror of DataVersamento: a non-null value date removes the deposit date. The
                // nested null assignment stops the chain there.
                if (!IsLoading && value != null)
                    DataVersamento = null;
            }
        }

        /// <summary>
        /// Effective transfer date, preferring the value date. Null only when neither date is set.
        /// </summary>
        public DateTime? DataBonifico => DataValuta ?? DataVersamento;

        private bool _invioConfermato;
        [DisplayName(nameof(InvioConfermato))]
        public bool InvioConfermato
        {
            get => _invioConfermato;
            set => SetPropertyValue(nameof(InvioConfermato), ref _invioConfermato, value);
        }

        private bool _invioEmailConfermato;
        [DisplayName(nameof(InvioEmailConfermato))]
        public bool InvioEmailConfermato
        {
            get => _invioEmailConfermato;
            set => SetPropertyValue(nameof(InvioEmailConfermato), ref _invioEmailConfermato, value);
        }

        private int _statoNexi;
        [DisplayName(nameof(StatoNexi))]
        public int StatoNexi
        {
            get => _statoNexi;
            set => SetPropertyValue(nameof(StatoNexi), ref _statoNexi, value);
        }

        private SepaPaymentMode _sepaPaymentMode;
        public SepaPaymentMode SepaPaymentMode
        {
            get => _sepaPaymentMode;
            set => SetPropertyValue(nameof(SepaPaymentMode), ref _sepaPaymentMode, value);
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove, so lines are deleted with the transfer or when removed
        /// from this collection.
        /// </summary>
        [Aggregated, Association("Bonifico-DistintaBonifico"), DeleteOnRemove]
        public XPCollection<DistintaBonifico> Distinte => GetCollection<DistintaBonifico>(nameof(Distinte));

        [Aggregated, Association("Bonifico-DistintaBonificoSoggetto"), DeleteOnRemove]
        public XPCollection<DistintaBonificoSoggetto> DistinteSoggetti => GetCollection<DistintaBonificoSoggetto>(nameof(DistinteSoggetti));

        /// <summary>
        /// XPO calls this only for newly created objects, so loaded records keep their stored mode.
        /// </summary>
        public override void AfterConstruction()
        {
            SepaPaymentMode = SepaPaymentMode.TRF;
            base.AfterConstruction();
        }

        /// <summary>
        /// Both arguments are evaluated before the call, so ContoCorrente and Condominio must both
        /// be non-null, even when the account has its own code.
        /// </summary>
        public string GetCodiceSiaPerInvio() => StringUtils.FirstNotNullNotEmpty(ContoCorrente.CodiceSia, Condominio.GetCodiceSiaHomeBanking());
    }

    public class BonificoValidator : AbstractValidator<Bonifico>
    {
        public BonificoValidator()
        {
            RuleFor(x => x.Condominio).NotNull();
            RuleFor(x => x.Amministratore).NotNull();
            RuleFor(x => x.ContoCorrente).NotNull();

            // These four rules together require exactly one of the two dates. Both missing or both
            // set gives two errors with the same message.
            RuleFor(x => x.DataValuta).NotNull().When(x => x.DataVersamento == null).WithMessage("Indicare data versamento o in alternativa data valuta");
            RuleFor(x => x.DataValuta).Must(x => x == null).When(x => x.DataVersamento != null).WithMessage("Indicare data versamento o in alternativa data valuta");
            RuleFor(x => x.DataVersamento).NotNull().When(x => x.DataValuta == null).WithMessage("Indicare data versamento o in alternativa data valuta");
            RuleFor(x => x.DataVersamento).Must(x => x == null).When(x => x.DataValuta != null).WithMessage("Indicare data versamento o in alternativa data valuta");

            // Each line is checked with the validator supplied by the current factory.
            RuleForEach(x => x.Distinte).SetValidator(ValidatorFactory.Current.GetValidator<DistintaBonifico>());
            RuleForEach(x => x.DistinteSoggetti).SetValidator(ValidatorFactory.Current.GetValidator<DistintaBonificoSoggetto>());
        }
    }
}
