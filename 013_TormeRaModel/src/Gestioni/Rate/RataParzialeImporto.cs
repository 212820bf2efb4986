/*
 * Persists the share of one GruppoRateImportoParziale assigned to one Rata, as an amount, a quota
 * and a Conguaglio flag. It links the two sides through separate associations. The partial-amount
 * side owns it through the aggregated SuddivisioneRate collection. The attached validator declares
 * no rules.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.Rate
{
    public class RataParzialeImportoValidator : FluentValidation.AbstractValidator<RataParzialeImporto>
    {
        public RataParzialeImportoValidator()
        {
        }
    }

    [Validator(typeof(RataParzialeImportoValidator))]
    public class RataParzialeImporto : Entity<Guid>
    {
        public RataParzialeImporto() { }
        public RataParzialeImporto(Session session) : base(session) { }

        /// <summary>
        /// Nullable(false) makes the column not-null, and a new record holds the decimal default of
        /// 0 until set; QuotaParziale below behaves the same way.
        /// </summary>
        private decimal _ImportoParziale;
        [DisplayName("Importo parziale")]
        [Nullable(false)]
        public decimal ImportoParziale
        {
            get { return _ImportoParziale; }
            set { SetPropertyValue("ImportoParziale", ref _ImportoParziale, value); }
        }
        private decimal _QuotaParziale;
        [DisplayName("Quota parziale")]
        [Nullable(false)]
        public decimal QuotaParziale
        {
            get { return _QuotaParziale; }
            set { SetPropertyValue("QuotaParziale", ref _QuotaParziale, value); }
        }
        private bool _Conguaglio;
        /// <summary>
        /// Not-null and false on a new record until set.
        /// </summary>
        [DisplayName("Conguaglio")]
        [Nullable(false)]
        public bool Conguaglio
        {
            get { return _Conguaglio; }
            set { SetPropertyValue("Conguaglio", ref _Conguaglio, value); }
        }
        private Rata _Rata;
        /// <summary>
        /// Pairs with a collection on Rata under the association name Rata-RataParzialeImporto.
        /// </summary>
        [Association("Rata-RataParzialeImporto"), DisplayName("Rata")]
        public Rata Rata
        {
            get { return _Rata; }
            set { SetPropertyValue("Rata", ref _Rata, value); }
        }
        private GruppoRateImportoParziale _ParzialeCollegato;
        /// <summary>
        /// XPO matches this end to GruppoRateImportoParziale.SuddivisioneRate by the association
        /// name, so the differing property names do not matter.
        /// </summary>
        [Association("GruppoRateImportoParziale-RataParzialeImporto"), DisplayName("Parziale collegato")]
        public GruppoRateImportoParziale ParzialeCollegato
        {
            get { return _ParzialeCollegato; }
            set { SetPropertyValue("ParzialeCollegato", ref _ParzialeCollegato, value); }
        }
    }
}
