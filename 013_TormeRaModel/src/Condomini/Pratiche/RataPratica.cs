/*
 * Links a Pratica to a Rata and tracks the amount claimed for it, the amount paid so far and the
 * date of the last payment. Pratica sums ImportoPratica, VersatoTotaleAttuale and the derived
 * Residuo over its linked records to build its totals.
 */
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;
using DevExpress.Xpo;
using System;
using TormeRa.Model.Gestioni.Rate;

namespace TormeRa.Model.Condomini.Pratiche
{
    [Validator(typeof(RataPraticaValidator))]
    public class RataPratica : TrackedEntity<Guid>
    {
        Pratica _pratica;
        Rata _rata;
        decimal _importoPratica;
        decimal _versatoTotaleAttuale;
        DateTime? _ultimoVersamento;

        #region Properties

        /// <summary>
        /// True only when a case is linked and its DataChiusuraPratica is null or still later than
        /// the local current time. A case closing tomorrow therefore still counts as open today.
        /// </summary>
        public bool IsOpen => Pratica != null && (Pratica.DataChiusuraPratica == null || Pratica.DataChiusuraPratica > DateTime.Now);

        #endregion

        #region Constructor

        public RataPratica() { }
        public RataPratica(Session session) : base(session) { }

        #endregion

        /// <summary>
        /// Computed on each read and never stored. For example, Importo 500 and Versato 200 give
        /// 300, and an overpayment gives a negative value.
        /// </summary>
        [DisplayName("Residuo")]
        public decimal Residuo { get { return ImportoPratica - VersatoTotaleAttuale; } }


        #region Properties

        [Association("Pratica-RataPratica")]
        public Pratica Pratica
        {
            get { return _pratica; }
            set { SetPropertyValue(nameof(Pratica), ref _pratica, value); }
        }

        [Association("Rata-RataPratica")]
        public Rata Rata
        {
            get { return _rata; }
            set { SetPropertyValue(nameof(Rata), ref _rata, value); }
        }

        [DisplayName("Importo")]
        public decimal ImportoPratica
        {
            get { return _importoPratica; }
            set { SetPropertyValue(nameof(ImportoPratica), ref _importoPratica, value); }
        }

        /// <summary>
        /// Nullable(false) maps this to a non-null column.
        /// </summary>
        [DisplayName("Versato")]
        [Nullable(false)]
        public decimal VersatoTotaleAttuale
        {
            get { return _versatoTotaleAttuale; }
            set { SetPropertyValue(nameof(VersatoTotaleAttuale), ref _versatoTotaleAttuale, value); }
        }

        public DateTime? UltimoVersamento
        {
            get { return _ultimoVersamento; }
            set { SetPropertyValue(nameof(UltimoVersamento), ref _ultimoVersamento, value); }
        }
        #endregion
    }

    public class RataPraticaValidator : AbstractValidator<RataPratica>
    {
    }
}
