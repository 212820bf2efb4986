/*
 * Persists one link between a Sollecito and a Rata, with its own NumeroSollecito. The Sollecito's
 * amount properties reach each Rata's TotaleRata through these rows. Rows are owned by
 * Sollecito.Rate and deleted with it, and the attached validator declares no rules.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.Solleciti
{
    public class SollecitoRataValidator : FluentValidation.AbstractValidator<SollecitoRata>
    {
        public SollecitoRataValidator()
        {
        }
    }

    [Validator(typeof(SollecitoRataValidator))]
    public class SollecitoRata : TrackedEntity<Guid>
    {
        public SollecitoRata() { }
        public SollecitoRata(Session session)
            : base(session) { }

        private Sollecito _sollecito;
        [Association("Sollecito-SollecitoRata"), DisplayName("Sollecito")]
        public Sollecito Sollecito
        {
            get { return _sollecito; }
            set { SetPropertyValue("Sollecito", ref _sollecito, value); }
        }


        private Rata _rata;
        /// <summary>
        /// Pairs with a collection on Rata, so the same Rata can be linked from several solleciti,
        /// each through its own row.
        /// </summary>
        [Association("Rata-SollecitoRata"), DisplayName("Rata")]
        public Rata Rata
        {
            get { return _rata; }
            set { SetPropertyValue(nameof(Rata), ref _rata, value); }
        }
        /// <summary>
        /// Stored per row and independent of Sollecito.NumeroSollecito; nothing here keeps them
        /// equal.
        /// </summary>
        private int _numeroSollecito;
        [DisplayName("NumeroSollecito")]
        public int NumeroSollecito
        {
            get { return _numeroSollecito; }
            set { SetPropertyValue(nameof(NumeroSollecito), ref _numeroSollecito, value); }
        }
    }
}
