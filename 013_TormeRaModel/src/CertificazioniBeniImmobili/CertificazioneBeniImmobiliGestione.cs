/*
 * Links a CertificazioneBeniImmobili to one Gestione and one TabellaMillesimale. Its validator,
 * attached through the Validator attribute, requires both references. It also checks that the
 * chosen table belongs to the same Gestione, rejecting a mismatch with an Italian message.
 */
using TormeRa.Common;
using TormeRa.Model.CertificazioniBeniImmobili;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.CertificazioniBeniImmobili
{
    public class CertificazioneBeniImmobiliGestioneValidator : AbstractValidator<CertificazioneBeniImmobiliGestione>
    {
        public CertificazioneBeniImmobiliGestioneValidator()
        {
            RuleFor(x => x.Tabella)
                .NotNull();

            RuleFor(x => x.Gestione)
                .NotNull();

            // In this Must overload the first lambda argument is the whole record and the second
            // is the Tabella value. So tabella.Gestione is the record's Gestione and item.Gestione
            // is the table's. The When guard stops null references from being dereferenced,
            // leaving those cases to the NotNull rules above.
            RuleFor(x => x.Tabella)
                .Must((tabella, item) => tabella.Gestione.Id == item.Gestione.Id)
                .When(x => x.Gestione != null && x.Tabella != null)
                .WithMessage("La tabella deve appartenere alla gestione corrispondente");
        }
    }

    [Validator(typeof(CertificazioneBeniImmobiliGestioneValidator))]
    public class CertificazioneBeniImmobiliGestione : ConvertedEntity<Guid>
    {
        public CertificazioneBeniImmobiliGestione()
        { }

        public CertificazioneBeniImmobiliGestione(Session session) : base(session)
        { }

        private CertificazioneBeniImmobili _certificazione;
        /// <summary>
        /// Carries the same association name as the Gestioni collection, which makes this the
        /// single side of that aggregated list.
        /// </summary>
        [Association(@"CertificazioneBeniImmobili-CertificazioneBeniImmobiliGestione")]
        [DisplayName("Certificazione")]
        public CertificazioneBeniImmobili Certificazione
        {
            get { return _certificazione; }
            set { SetPropertyValue("Certificazione", ref _certificazione, value); }
        }

        private Gestione _gestione;
        [Association(@"Gestione-CertificazioneBeniImmobiliGestione")]
        [DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue("Gestione", ref _gestione, value); }
        }

        private TabellaMillesimale _tabella;
        [Association(@"TabellaMillesimale-CertificazioneBeniImmobiliGestione")]
        [DisplayName("Tabella")]
        public TabellaMillesimale Tabella
        {
            get { return _tabella; }
            set { SetPropertyValue("Tabella", ref _tabella, value); }
        }
    }
}
