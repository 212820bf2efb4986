/*
 * Defines two link types that tie a Sollecito to RipartizioneVersamento records in separate roles.
 * SollecitoRipartizioneVersamentoAcconto fills Sollecito.Acconti, and
 * SollecitoRipartizioneVersamento fills Sollecito.Ripartizioni. Only the second role feeds the
 * Sollecito amount properties, which subtract each Ripartizione's Importo. Both are aggregated by
 * the Sollecito and deleted with it, and both attached validators declare no rules.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Versamenti;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.Solleciti
{
    /// <summary>
    /// Its generic argument is SollecitoRipartizioneVersamentoAcconto, the class it is
    /// attached to.
    /// </summary>
    public class SollecitoRipartizioneVersamentoAccontoValidator : FluentValidation.AbstractValidator<SollecitoRipartizioneVersamentoAcconto>
    {
        /// <summary>
        /// Declares no rules, so every instance validates.
        /// </summary>
        public SollecitoRipartizioneVersamentoAccontoValidator()
        {
        }
    }

    [Validator(typeof(SollecitoRipartizioneVersamentoAccontoValidator))]
    public class SollecitoRipartizioneVersamentoAcconto : TrackedEntity<Guid>
    {
        public SollecitoRipartizioneVersamentoAcconto() { }
        public SollecitoRipartizioneVersamentoAcconto(Session session)
            : base(session) { }

        private Sollecito _sollecito;
        [Association("Sollecito-SollecitoRipartizioneVersamentoAcconto"), DisplayName("Sollecito")]
        public Sollecito Sollecito
        {
            get { return _sollecito; }
            set { SetPropertyValue("Sollecito", ref _sollecito, value); }
        }


        /// <summary>
        /// The field is named _ripartizione, but nameof(RipartizioneAcconto) is what XPO receives
        /// as the changed property name.
        /// </summary>
        private RipartizioneVersamento _ripartizione;
        /// <summary>
        /// This association name differs from the one on Ripartizione below, so one
        /// RipartizioneVersamento can sit in both roles with a separate back-collection for each.
        /// </summary>
        [Association("RipartizioneVersamento-SollecitoRipartizioneVersamentoAcconto"), DisplayName("RipartizioneAcconto")]
        public RipartizioneVersamento RipartizioneAcconto
        {
            get { return _ripartizione; }
            set { SetPropertyValue(nameof(RipartizioneAcconto), ref _ripartizione, value); }
        }
    }

    /// <summary>
    /// Declares no rules, so every instance validates.
    /// </summary>
    public class SollecitoRipartizioneVersamentoValidator : FluentValidation.AbstractValidator<SollecitoRipartizioneVersamento>
    {
        public SollecitoRipartizioneVersamentoValidator()
        {
        }
    }

    [Validator(typeof(SollecitoRipartizioneVersamentoValidator))]
    public class SollecitoRipartizioneVersamento : TrackedEntity<Guid>
    {
        public SollecitoRipartizioneVersamento() { }
        public SollecitoRipartizioneVersamento(Session session)
            : base(session) { }

        private Sollecito _sollecito;
        [Association("Sollecito-SollecitoRipartizioneVersamento"), DisplayName("Sollecito")]
        public Sollecito Sollecito
        {
            get { return _sollecito; }
            set { SetPropertyValue("Sollecito", ref _sollecito, value); }
        }


        private RipartizioneVersamento _ripartizione;
        /// <summary>
        /// Pairs with a collection on RipartizioneVersamento. Sollecito reads this reference's
        /// Importo and Rata when computing its amounts, so it must be set on every row.
        /// </summary>
        [Association("RipartizioneVersamento-SollecitoRipartizioneVersamento"), DisplayName("Ripartizione")]
        public RipartizioneVersamento Ripartizione
        {
            get { return _ripartizione; }
            set { SetPropertyValue(nameof(Ripartizione), ref _ripartizione, value); }
        }
    }
}
