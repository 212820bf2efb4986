/*
 * Models the lines of a bank transfer: a DistintaBonifico pays one supplier account and owns
 * ScadenzaDistintaBonifico rows, each linking an invoice installment to the amount paid on it. The
 * reason text and the line amount are stored values, rebuilt from the installment rows only when
 * CompilaCausale and RicalcolaImporto are called. Nothing here calls them when Scadenze changes.
 * Validators require the supplier, account, a positive amount and a non-empty reason, then check
 * each installment row.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;

namespace TormeRa.Model.Pagamenti.Bonifici
{
    /// <summary>
    /// One payee line of a transfer, whose amount feeds Bonifico.TotaleDistinte.
    /// </summary>
    [Validator(typeof(DistintaBonificoValidator))]
    public class DistintaBonifico : TrackedEntity<Guid>
    {
        public DistintaBonifico() : base() { }
        public DistintaBonifico(Session session) : base(session) { }

        private Bonifico _bonifico;
        [Association("Bonifico-DistintaBonifico"), DisplayName(nameof(Bonifico))]
        public Bonifico Bonifico
        {
            get => _bonifico;
            set => SetPropertyValue(nameof(Bonifico), ref _bonifico, value);
        }

        private Fornitore _fornitore;
        [Association("Fornitore-DistintaBonifico"), DisplayName(nameof(Fornitore))]
        public Fornitore Fornitore
        {
            get => _fornitore;
            set => SetPropertyValue(nameof(Fornitore), ref _fornitore, value);
        }

        private ContoCorrenteFornitore _contoCorrente;
        [Association("ContoCorrenteFornitore-DistintaBonifico"), DisplayName(nameof(ContoCorrente))]
        public ContoCorrenteFornitore ContoCorrente
        {
            get => _contoCorrente;
            set => SetPropertyValue(nameof(ContoCorrente), ref _contoCorrente, value);
        }

        /// <summary>
        /// Installment rows are owned by the line and deleted with it or when removed.
        /// </summary>
        [Aggregated, Association("DistintaBonifico-ScadenzaDistintaBonifico"), DeleteOnRemove]
        public XPCollection<ScadenzaDistintaBonifico> Scadenze => GetCollection<ScadenzaDistintaBonifico>(nameof(Scadenze));

        private string _causale;
        [Size(450), DisplayName(nameof(Causale))]
        public string Causale
        {
            get => _causale;
            set => SetPropertyValue(nameof(Causale), ref _causale, value);
        }

        private decimal _importoDistinta;
        [DisplayName(nameof(ImportoDistinta))]
        public decimal ImportoDistinta
        {
            get => _importoDistinta;
            set => SetPropertyValue(nameof(ImportoDistinta), ref _importoDistinta, value);
        }

        private TipoEsito _tipoEsito;
        [DisplayName(nameof(TipoEsito))]
        public TipoEsito TipoEsito
        {
            get => _tipoEsito;
            set => SetPropertyValue(nameof(TipoEsito), ref _tipoEsito, value);
        }

        /// <summary>
        /// Builds the reason text from the installments' payment descriptions.
        /// </summary>
        public void CompilaCausale()
        {
            // Aggregate without a seed throws on an empty sequence, hence the early return. An
            // empty reason then fails the validator.
            if (Scadenze.Count == 0)
            {
                Causale = "";
                return;
            }

            // Ordered by the repayment-plan due date when present, else the invoice due date.
            // Repeated descriptions are dropped, so "A", "B", "A" becomes "A - B", kept within the
            // 450-character column.
            Causale = Scadenze
                        .OrderBy(x => x.Scadenza.ScadenzaPianoRientro?.DataScadenza ?? x.Scadenza.DataScadenza)
                        .Select(x => x.Scadenza.GetDescrizionePagamento())
                        .Distinct()
                        .Aggregate((current, next) => $"{current} - {next}")
                        .SafeLeft(450);
        }

        /// <summary>
        /// Sets the stored line amount to the sum of paid amounts, e.g. 100.00 and 50.50 give
        /// 150.50. With no installments it is zero, which the validator rejects.
        /// </summary>
        public void RicalcolaImporto()
        {
            if (Scadenze.Count == 0)
            {
                ImportoDistinta = decimal.Zero;
                return;
            }

            ImportoDistinta = Scadenze.Sum(x => x.ImportoPagato);
        }
    }

    /// <summary>
    /// Also validates every installment row through the shared factory.
    /// </summary>
    public class DistintaBonificoValidator : AbstractValidator<DistintaBonifico>
    {
        public DistintaBonificoValidator()
        {
            RuleFor(x => x.Fornitore).NotNull();
            RuleFor(x => x.ContoCorrente).NotNull();
            RuleFor(x => x.ImportoDistinta).GreaterThan(decimal.Zero);
            RuleFor(x => x.Causale).NotEmpty();

            RuleForEach(x => x.Scadenze).SetValidator(ValidatorFactory.Current.GetValidator<ScadenzaDistintaBonifico>());
        }
    }

    /// <summary>
    /// Join row between a transfer line and an invoice installment, holding how much of that
    /// installment this line pays.
    /// </summary>
    [Validator(typeof(ScadenzaDistintaBonificoValidator))]
    public class ScadenzaDistintaBonifico : TrackedEntity<Guid>
    {
        public ScadenzaDistintaBonifico() : base() { }
        public ScadenzaDistintaBonifico(Session session) : base(session) { }

        private DistintaBonifico _distinta;
        [Association("DistintaBonifico-ScadenzaDistintaBonifico")]
        [DisplayName(nameof(Distinta))]
        public DistintaBonifico Distinta
        {
            get => _distinta;
            set => SetPropertyValue(nameof(Distinta), ref _distinta, value);
        }

        private ScadenzaFattura _scadenza;
        [Association("ScadenzaFattura-ScadenzaDistintaBonifico")]
        [DisplayName(nameof(Scadenza))]
        public ScadenzaFattura Scadenza
        {
            get => _scadenza;
            set => SetPropertyValue(nameof(Scadenza), ref _scadenza, value);
        }

        private decimal _importoPagato;
        [DisplayName(nameof(ImportoPagato))]
        public decimal ImportoPagato
        {
            get => _importoPagato;
            set => SetPropertyValue(nameof(ImportoPagato), ref _importoPagato, value);
        }
    }

    /// <summary>
    /// Requires both ends of the link. ImportoPagato has no rule here.
    /// </summary>
    public class ScadenzaDistintaBonificoValidator : AbstractValidator<ScadenzaDistintaBonifico>
    {
        public ScadenzaDistintaBonificoValidator()
        {
            RuleFor(x => x.Scadenza).NotNull();
            RuleFor(x => x.Distinta).NotNull();
        }
    }
}
