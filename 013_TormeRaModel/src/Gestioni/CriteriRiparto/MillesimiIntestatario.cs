/*
 * Stores four decimal shares for one intestatario within one tabella millesimale: conduzione,
 * proprietà, usufrutto and nuda proprietà. The record sits between two XPO associations, and a
 * unique index over TabellaMillesimale plus Intestatario allows one record per intestatario in
 * each table. The paired validator declares no rules, so the validator attribute adds no
 * constraint.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Condomini;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Gestioni.CriteriRiparto
{
    public class MillesimiIntestatarioValidator : AbstractValidator<MillesimiIntestatario>
    {
        public MillesimiIntestatarioValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(MillesimiIntestatarioValidator))]
    public class MillesimiIntestatario : Entity<Guid>
    {
        private IntestatarioUnitaImmobiliare _intestatario;
        /// <summary>
        /// Each share is a plain decimal with no range check in this class; setters go through
        /// SetPropertyValue so XPO records the change and raises the property-changed notification.
        /// </summary>
        private decimal _quotaConduzione;
        private decimal _quotaNudaProprieta;
        private decimal _quotaProprieta;
        private decimal _quotaUsufrutto;
        private TabellaMillesimale _tabellaMillesimale;

        /// <summary>
        /// Indexed("Intestatario", Unique = true) builds one composite unique index on this column
        /// and Intestatario. Saving a second record for the same intestatario in the same table is
        /// therefore rejected by the database.
        /// </summary>
        [Association("TabellaMillesimale-MillesimiIntestatario"), DisplayName("Tabella Millesimale"), Indexed("Intestatario", Unique = true)]
        public TabellaMillesimale TabellaMillesimale { get { return _tabellaMillesimale; } set { SetPropertyValue<TabellaMillesimale>("TabellaMillesimale", ref _tabellaMillesimale, value); } }
        [DisplayName("Intestatario")]
        [Association("IntestatarioUnitaImmobiliare-MillesimiIntestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue<IntestatarioUnitaImmobiliare>("Intestatario", ref _intestatario, value); }
        }
        [DisplayName("QuotaConduzione")]
        public decimal QuotaConduzione
        {
            get { return _quotaConduzione; }
            set { SetPropertyValue<decimal>("QuotaConduzione", ref _quotaConduzione, value); }
        }
        [DisplayName("QuotaProprieta")]
        public decimal QuotaProprieta
        {
            get { return _quotaProprieta; }
            set { SetPropertyValue<decimal>("QuotaProprieta", ref _quotaProprieta, value); }
        }
        [DisplayName("QuotaUsufrutto")]
        public decimal QuotaUsufrutto
        {
            get { return _quotaUsufrutto; }
            set { SetPropertyValue<decimal>("QuotaUsufrutto", ref _quotaUsufrutto, value); }
        }
        [DisplayName("QuotaNudaProprieta")]
        public decimal QuotaNudaProprieta
        {
            get { return _quotaNudaProprieta; }
            set { SetPropertyValue<decimal>("QuotaNudaProprieta", ref _quotaNudaProprieta, value); }
        }

        public MillesimiIntestatario()
        {
        }

        public MillesimiIntestatario(Session session)
            : base(session)
        {
        }
    }
}
