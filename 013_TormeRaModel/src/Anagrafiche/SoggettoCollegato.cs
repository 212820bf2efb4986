/*
 * Models a directed link between two subjects, from Origine to Destinazione. The link carries two
 * flags: whether it is used for communications, and SoggettoReale, which SoggettoValidator and
 * SoggettoQuery use to tie virtual subjects to real ones. Both ends are XPO associations to
 * Soggetto, so each subject can reach the links on either side of it.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    /// <summary>
    /// Has no rules of its own. The constraints on links, such as no self-links and the
    /// real/virtual flags, are checked by SoggettoValidator through the owning subject's
    /// collections.
    /// </summary>
    public class SoggettoCollegatoValidator : AbstractValidator<SoggettoCollegato>
    {
        public SoggettoCollegatoValidator()
        {
        }
    }

    [Validator(typeof(SoggettoCollegatoValidator))]
    public class SoggettoCollegato : TrackedEntity<Guid>
    {
        public SoggettoCollegato()
        {
        }

        public SoggettoCollegato(Session session)
            : base(session)
        {
        }

        private Soggetto _origine;
        [Association("Soggetto-SoggettoCollegato-Origine")]
        [DisplayName("Origine")]
        public Soggetto Origine
        {
            get
            {
                return _origine;
            }

            set
            {
                SetPropertyValue("Origine", ref _origine, value);
            }
        }

        private Soggetto _destinazione;
        [Association("Soggetto-SoggettoCollegato-Destinazione")]
        [DisplayName("Destinazione")]
        public Soggetto Destinazione
        {
            get
            {
                return _destinazione;
            }

            set
            {
                SetPropertyValue("Destinazione", ref _destinazione, value);
            }
        }

        private bool _perComunicazioni;
        [System.ComponentModel.DisplayName("PerComunicazioni")]
        public bool PerComunicazioni
        {
            get
            {
                return _perComunicazioni;
            }

            set
            {
                SetPropertyValue("PerComunicazioni", ref _perComunicazioni, value);
            }
        }

        /// <summary>
        /// SoggettoQuery follows links with this flag set from the destination subject back to the
        /// units held by the origin subject; a NULL value in the database counts as not set.
        /// </summary>
        private bool _soggettoReale;
        [System.ComponentModel.DisplayName("SoggettoReale")]
        public bool SoggettoReale
        {
            get
            {
                return _soggettoReale;
            }

            set
            {
                SetPropertyValue("SoggettoReale", ref _soggettoReale, value);
            }
        }
    }
}
