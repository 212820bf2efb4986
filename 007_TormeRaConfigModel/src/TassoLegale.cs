/*
 * Persisted yearly rate: each row pairs an Anno with a decimal Tasso and a Disabilitato flag.
 * GetDto copies Id, Anno and Tasso into a TassoLegaleDto for callers. The attached validator
 * declares no rules.
 */
using TormeRa.ConfigModel.Configurations.DTO;
using TormeRa.ConfigModel.Common.Interfaces;
using DevExpress.Xpo;
using System;

namespace TormeRa.ConfigModel
{





    [FluentValidation.Attributes.ValidatorAttribute(typeof(TassoLegaleValidator))]
    public class TassoLegale : TormeRa.Common.TrackedEntity<System.Guid>, IDtoViewable<TassoLegaleDto>
    {
        public TassoLegaleDto GetDto()
        {

            // Disabilitato is not copied. Callers that must skip disabled rows have to filter on
            // the entity before calling GetDto.
            return new TassoLegaleDto()
            {
                Id = Id,
                Anno = Anno,
                Tasso = Tasso
            };

        }


        #region Standard

        private int _anno;
        /// <summary>
        /// Nullable(false) only makes the column NOT NULL. Nothing here limits the table to one row
        /// per year.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Anno")]
        [DevExpress.Xpo.Nullable(false)]
        public int Anno
        {
            get
            {
                return _anno;
            }
            set
            {
                SetPropertyValue("Anno", ref _anno, value);
            }
        }

        /// <summary>
        /// A decimal, so the rate keeps its exact value rather than a binary floating-point
        /// approximation.
        /// </summary>
        private decimal _tasso;
        [DevExpress.Xpo.DisplayName("Tasso")]
        [DevExpress.Xpo.Nullable(false)]
        public decimal Tasso
        {
            get
            {
                return _tasso;
            }
            set
            {
                SetPropertyValue("Tasso", ref _tasso, value);
            }
        }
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



        public TassoLegale() : base() { }

        public TassoLegale(DevExpress.Xpo.Session session) : base(session) { }


    }


    /// <summary>
    /// Declares no rules, so every TassoLegale passes validation.
    /// </summary>
    public class TassoLegaleValidator : FluentValidation.AbstractValidator<TassoLegale>
    {

        public TassoLegaleValidator()
        {

        }


    }
}
