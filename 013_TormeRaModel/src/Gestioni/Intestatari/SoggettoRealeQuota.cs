/*
 * Links a Soggetto to an IntestatarioUnitaImmobiliare with a decimal Quota, persisted by XPO
 * through two named associations. The validator adds no rules, so Quota has no range or total
 * enforced here.
 */
using System;
using DevExpress.Xpo;
using System.ComponentModel;
using DevExpress.Xpo.Metadata;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Intestatari
{
    public class SoggettoRealeQuotaValidator : AbstractValidator<SoggettoRealeQuota>
    {
        public SoggettoRealeQuotaValidator()
        {
        }
    }

    [FluentValidation.Attributes.Validator(typeof(SoggettoRealeQuotaValidator))]
    public class SoggettoRealeQuota : TormeRa.Common.ConvertedEntity<Guid>
    {
        private IntestatarioUnitaImmobiliare _intestatario;
        private Soggetto _soggetto;
        private decimal _quota;

        public SoggettoRealeQuota()
        {
        }

        public SoggettoRealeQuota(Session session) : base(session)
        {
        }

        [Association("IntestatarioUnitaImmobiliare-SoggettoRealeQuota")]
        [DevExpress.Xpo.DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue(nameof(Intestatario), ref _intestatario, value); }
        }

        [Association("Soggetto-SoggettoRealeQuota")]
        [DevExpress.Xpo.DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
        }

        /// <summary>
        /// This label comes from System.ComponentModel.DisplayName, whereas the other properties
        /// use the XPO attribute of the same name.
        /// </summary>
        [System.ComponentModel.DisplayName("Quota")]
        public decimal Quota
        {
            get { return _quota; }
            set { SetPropertyValue(nameof(Quota), ref _quota, value); }
        }
    }
}
