/*
 * Groups the validation rules for invoices, payment condition rows and invoice due dates, together
 * with fixed lists of tax codes and the ScadenzaCondizionePagamento entity. That entity is a row
 * aggregated by CondizionePagamento, which turns rows into due dates. ScadenzaCondizionePagamento
 * is bound to its validator through the Validator attribute.
 */
namespace TormeRa.Model.Fatture
{
    #region Using Directives

    using System.Data.SqlClient;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using DevExpress.Xpo;
    using FluentValidation;
    using FluentValidation.Attributes;
    using TormeRa.Common.Interfaces;
    using TormeRa.Model.Condomini;
    using System;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Common.Enums;

    #endregion

    public class FatturaValidator : AbstractValidator<Fattura>
    {
        #region Constructors

        public FatturaValidator()
        {
            RuleFor(x => x.Condominio).NotNull();
            RuleFor(x => x.Fornitore).NotNull();
            RuleFor(x => x.CondizionePagamento).NotNull();
            RuleFor(x => x.NumeroFattura).NotEmpty();
            RuleFor(x => x.CondizionePagamento).NotNull();
            RuleFor(x => x.CodiceTributo).NotEmpty();
            // The invoice date must be set and not earlier than SqlServerConstants.MinSqlDate.
            RuleFor(x => x.DataFattura).NotEmpty().GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);

            // The intervention type is required only when Detrazione is true.
            RuleFor(x => x.TipologiaDetrazione).NotNull().When(x => x.Detrazione).WithMessage("Indicare il tipo di intervento");

            // RimborsiRitenuteSenzaIva must stay at zero; any other value fails validation.
            RuleFor(x => x.RimborsiRitenuteSenzaIva).Must(x => x == 0).WithMessage("Questa campo non deve essere compilato, sarà rimosso in un futuro aggiornamento perchè contabilmente è errato");

            // Any SuperbonusConfig other than NoSuperbonus forces Detrazione to true, so a
            // superbonus invoice must also pass the TipologiaDetrazione rule above.
            RuleFor(x => x.Detrazione)
                .Must(x => x == true)
                .When(x => x.SuperbonusConfig != DetrazioniFiscaliSuperbonusFattura.NoSuperbonus)
                .WithMessage("Detrazione fiscale obbligatoria");
        }

        #endregion
    }
    
    /// <summary>
    /// Holds three fixed lists of tax codes, six entries each. The designer list starts with an
    /// ESENTE entry, and the lists differ, so a code present in one list may be absent from
    /// another.
    /// </summary>
    public static class FatturaDefinizioni
    {
        public static readonly string[] CODICI_TRIBUTI = new string[] { "1019", "1020", "1040", "8906", "8948", "6792" };

        public static readonly string[] CODICI_TRIBUTI_DESIGNER = new string[] { "ESENTE", "1019", "1020", "1040", "8906", "8948" };

        public static readonly string[] CODICI_TRIBUTI_MODELLOF24 = new string[] { "1019", "1020", "1040", "1628", "8906", "8948" };
    }


    public class ScadenzaCondizionePagamentoValidator : AbstractValidator<ScadenzaCondizionePagamento>
    {
        #region Constructors

        public ScadenzaCondizionePagamentoValidator()
        {
            RuleFor(x => x.CondizionePagamento).NotNull();
            // Both values must be positive. NumeroScadenza orders the summary in
            // CondizionePagamento.RiassuntoScadenze, and GiorniScadenza is the offset that
            // GetScadenze adds to the reference date.
            RuleFor(x => x.GiorniScadenza).GreaterThan(0);
            RuleFor(x => x.NumeroScadenza).GreaterThan(0);
        }

        #endregion
    }

    [Validator(typeof(ScadenzaCondizionePagamentoValidator))]
    public class ScadenzaCondizionePagamento : TrackedEntity<Guid>
    {
        #region Fields

        private CondizionePagamento _condizionePagamento;
        private int _numeroScadenza;
        private int _giorniScadenza;

        #endregion

        #region Constructors

        public ScadenzaCondizionePagamento()
        {
        }

        public ScadenzaCondizionePagamento(Session session)
            : base(session)
        { }

        #endregion

        #region Associations

        /// <summary>
        /// This is the back end of the aggregated Scadenze collection, and the association name
        /// must match the one on CondizionePagamento.Scadenze.
        /// </summary>
        [Association("CondizionePagamento-ScadenzaCondizionePagamento")]
        [DisplayName("CondizionePagamento")]
        public CondizionePagamento CondizionePagamento
        {
            get { return _condizionePagamento; }
            set { SetPropertyValue("CondizionePagamento", ref _condizionePagamento, value); }
        }

        #endregion

        [DisplayName("NumeroScadenza")]
        public int NumeroScadenza
        {
            get { return _numeroScadenza; }
            set { SetPropertyValue("NumeroScadenza", ref _numeroScadenza, value); }
        }

        [DisplayName("GiorniScadenza")]
        public int GiorniScadenza
        {
            get { return _giorniScadenza; }
            set { SetPropertyValue("GiorniScadenza", ref _giorniScadenza, value); }
        }
    }


    public class ScadenzaFatturaValidator : AbstractValidator<ScadenzaFattura>
    {
        #region Constructors

        public ScadenzaFatturaValidator()
        {
            // The due date must be set and not earlier than SqlServerConstants.MinSqlDate.
            RuleFor(x => x.DataScadenza).NotNull().NotEmpty().GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
            // The suspension and cancellation dates have the same floor and no When condition, so
            // they are checked on every validation.
            RuleFor(x => x.DataSospensione).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
            RuleFor(x => x.DataAnnullamento).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
        }

        #endregion
    }
}
