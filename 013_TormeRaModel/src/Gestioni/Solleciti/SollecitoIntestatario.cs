/*
 * Persists one link between a Sollecito and an IntestatarioUnitaImmobiliare, so a sollecito can
 * list several intestatari through its aggregated Intestatari collection, which deletes these rows
 * with it. Unlike the other Solleciti link types, it derives from ConvertedEntity<Guid> rather
 * than TrackedEntity<Guid>. The attached validator declares no rules.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.Solleciti
{
    public class SollecitoIntestatarioValidator : FluentValidation.AbstractValidator<SollecitoIntestatario>
    {
        public SollecitoIntestatarioValidator()
        {
        }
    }
    
    [Validator(typeof(SollecitoIntestatarioValidator))]
    public class SollecitoIntestatario : ConvertedEntity<Guid>
    {
        public SollecitoIntestatario() { }
        public SollecitoIntestatario(Session session)
            : base(session) { }

        private Sollecito _sollecito;
        [Association("Sollecito-SollecitoIntestatario"), DisplayName("Sollecito")]
        public Sollecito Sollecito
        {
            get { return _sollecito; }
            set { SetPropertyValue("Sollecito", ref _sollecito, value); }
        }

        private IntestatarioUnitaImmobiliare _intestatario;
        /// <summary>
        /// Pairs with a collection on IntestatarioUnitaImmobiliare by the association name, so each
        /// link is reachable from both ends.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-SollecitoIntestatario"), DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue(nameof(Intestatario), ref _intestatario, value); }
        }
    }
}
