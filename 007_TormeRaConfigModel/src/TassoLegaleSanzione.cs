/*
 * Persisted penalty rates valid for a period running from Dal to an optional Al. Six decimal rates
 * cover successive bands: within 14, 30 and 90 days, within the deadline, within a year after it,
 * and beyond. GetDto copies the period and all six rates into a SanzioneTassoLegaleDto, leaving
 * out Disabilitato. No validation rules are declared, so the order of Dal and Al and any overlap
 * between periods are not checked here.
 */
using TormeRa.ConfigModel.Configurations.DTO;
using TormeRa.ConfigModel.Common.Interfaces;
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace TormeRa.ConfigModel
{





    [FluentValidation.Attributes.ValidatorAttribute(typeof(TassoLegaleSanzioneValidator))]
    public class TassoLegaleSanzione : TormeRa.Common.TrackedEntity<System.Guid>, IDtoViewable<SanzioneTassoLegaleDto>
    {
        public SanzioneTassoLegaleDto GetDto()
        {

            // Id comes from the base entity. Al passes through as a DateTime?, so a null Al stays
            // null in the DTO.
            return new SanzioneTassoLegaleDto()
            {
                Id = Id,
                Dal = Dal,
                Al = Al,
                TassoEntro14gg = TassoEntro14gg,
                TassoEntro30gg = TassoEntro30gg,
                TassoEntro90gg = TassoEntro90gg,
                TassoEntroScadenza = TassoEntroScadenza,
                TassoEntroAnnoDopoScadenza = TassoEntroAnnoDopoScadenza,
                TassoOltre = TassoOltre
            };

        }



        #region Standard

        private DateTime _Dal;
        [DevExpress.Xpo.DisplayName("Dal")]
        [DevExpress.Xpo.Nullable(false)]
        public DateTime Dal
        {
            get
            {
                return _Dal;
            }
            set
            {
                SetPropertyValue("Dal", ref _Dal, value);
            }
        }

        /// <summary>
        /// Nullable in both the type and the column, so a missing Al is stored as NULL rather than
        /// as a default date.
        /// </summary>
        private DateTime? _Al;
        [DevExpress.Xpo.DisplayName("Al")]
        [DevExpress.Xpo.Nullable(true)]
        public DateTime? Al
        {
            get
            {
                return _Al;
            }
            set
            {
                SetPropertyValue("Al", ref _Al, value);
            }
        }

        /// <summary>
        /// Each of the six rates is a non-null decimal, so a rate that is never set is saved as 0
        /// rather than NULL.
        /// </summary>
        private decimal _tassoEntro14gg;
        [DevExpress.Xpo.DisplayName("Tasso entro 14 giorni")]
        [DevExpress.Xpo.Nullable(false)]
        public decimal TassoEntro14gg
        {
            get
            {
                return _tassoEntro14gg;
            }
            set
            {
                SetPropertyValue("TassoEntro14gg", ref _tassoEntro14gg, value);
            }
        }
        private decimal _tassoEntro30gg;
        [DevExpress.Xpo.DisplayName("Tasso entro 30 giorni")]
        [DevExpress.Xpo.Nullable(false)]
        public decimal TassoEntro30gg
        {
            get
            {
                return _tassoEntro30gg;
            }
            set
            {
                SetPropertyValue("TassoEntro30gg", ref _tassoEntro30gg, value);
            }
        }
        private decimal _tassoEntro90gg;
        [DevExpress.Xpo.DisplayName("Tasso entro 90 giorni")]
        [DevExpress.Xpo.Nullable(false)]
        public decimal TassoEntro90gg
        {
            get
            {
                return _tassoEntro90gg;
            }
            set
            {
                SetPropertyValue("TassoEntro90gg", ref _tassoEntro90gg, value);
            }
        }
        private decimal _tassoEntroScadenza;
        [DevExpress.Xpo.DisplayName("Tasso entro scadenza")]
        [DevExpress.Xpo.Nullable(false)]
        public decimal TassoEntroScadenza
        {
            get
            {
                return _tassoEntroScadenza;
            }
            set
            {
                SetPropertyValue("TassoEntroScadenza", ref _tassoEntroScadenza, value);
            }
        }
        private decimal _tassoEntroAnnoDopoScadenza;
        [DevExpress.Xpo.DisplayName("Tasso entro un anno dopo la scadenza")]
        [DevExpress.Xpo.Nullable(false)]
        public decimal TassoEntroAnnoDopoScadenza
        {
            get
            {
                return _tassoEntroAnnoDopoScadenza;
            }
            set
            {
                SetPropertyValue("TassoEntroAnnoDopoScadenza", ref _tassoEntroAnnoDopoScadenza, value);
            }
        }
        private decimal _tassoOltre;
        [DevExpress.Xpo.DisplayName("Tasso oltre")]
        [DevExpress.Xpo.Nullable(false)]
        public decimal TassoOltre
        {
            get
            {
                return _tassoOltre;
            }
            set
            {
                SetPropertyValue("TassoOltre", ref _tassoOltre, value);
            }
        }
        /// <summary>
        /// Left out of the DTO. Filter on it before calling GetDto when disabled rows must be
        /// excluded.
        /// </summary>
        private bool _disabilitato;
        [DevExpress.Xpo.DisplayName("Disabilitato")]
        [DevExpress.Xpo.Nullable(false)]
        public bool Disabilitato
        {
            get
            {
                return _disabilitato;
            }
            set
            {
                SetPropertyValue("Disabilitato", ref _disabilitato, value);
            }
        }

        #endregion



        public TassoLegaleSanzione() : base() { }

        public TassoLegaleSanzione(DevExpress.Xpo.Session session) : base(session) { }


    }


    /// <summary>
    /// Declares no rules, so any combination of dates and rates passes validation.
    /// </summary>
    public class TassoLegaleSanzioneValidator : FluentValidation.AbstractValidator<TassoLegaleSanzione>
    {

        public TassoLegaleSanzioneValidator()
        {

        }


    }
}
