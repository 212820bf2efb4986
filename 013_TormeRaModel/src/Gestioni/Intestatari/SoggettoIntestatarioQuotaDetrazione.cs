/*
 * Records the Quota of a Soggetto on an IntestatarioUnitaImmobiliare for one AnnoRiferimento. It
 * is an XPO entity derived from ConvertedEntity rather than TrackedEntity. Both references are
 * two-way named associations, and the validator registers no rules.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Intestatari
{
    public class SoggettoIntestatarioQuotaDetrazioneValidator : AbstractValidator<SoggettoIntestatarioQuotaDetrazione>
    {
        public SoggettoIntestatarioQuotaDetrazioneValidator()
        {
            
        }
    }


    [FluentValidation.Attributes.Validator(typeof(SoggettoIntestatarioQuotaDetrazioneValidator))]
    public class SoggettoIntestatarioQuotaDetrazione : TormeRa.Common.ConvertedEntity<Guid>
    {
        /// <summary>
        /// Several rows may link the same Intestatario and Soggetto; AnnoRiferimento is the field
        /// that tells them apart. Nothing here enforces uniqueness.
        /// </summary>
        private IntestatarioUnitaImmobiliare _intestatario;
        private Soggetto _soggetto;
        private decimal _quota;
        private int _annoRiferimento;

        public SoggettoIntestatarioQuotaDetrazione()
        {
        }

        public SoggettoIntestatarioQuotaDetrazione(Session session) : base(session)
        {
        }

        [Association("IntestatarioUnitaImmobiliare-SoggettoIntestatarioQuotaDetrazione")]
        [DevExpress.Xpo.DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue(nameof(Intestatario), ref _intestatario, value); }
        }

        [Association("Soggetto-SoggettoIntestatarioQuotaDetrazione")]
        [DevExpress.Xpo.DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
        }

        /// <summary>
        /// Nullable(false) makes the database column NOT NULL. The C# decimal cannot be null
        /// anyway, so an unassigned Quota is stored as 0.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Quota")]
        [DevExpress.Xpo.Nullable(false)]
        public decimal Quota
        {
            get { return _quota; }
            set { SetPropertyValue(nameof(Quota), ref _quota, value); }
        }

        /// <summary>
        /// Stored as a plain int in a NOT NULL column. It is 0 if never assigned, and no rule
        /// checks its range.
        /// </summary>
        [DevExpress.Xpo.DisplayName("AnnoRiferimento")]
        [DevExpress.Xpo.Nullable(false)]
        public int AnnoRiferimento
        {
            get { return _annoRiferimento; }
            set { SetPropertyValue(nameof(AnnoRiferimento), ref _annoRiferimento, value); }
        }
    }
}
