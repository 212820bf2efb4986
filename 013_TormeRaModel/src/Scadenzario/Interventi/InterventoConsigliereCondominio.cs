/*
 * Persists one link between an intervention and a condominium board member, each side tied to its
 * entity by its own named XPO association, so the pairs form a many-to-many relation held in
 * separate link rows. The validator requires both references to be set.
 */
using TormeRa.Common;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Scadenzario.Interventi
{
    public class InterventoConsigliereCondominioValidator : AbstractValidator<InterventoConsigliereCondominio>
    {
        public InterventoConsigliereCondominioValidator()
        {
            RuleFor(x => x.Intervento).NotNull();
            RuleFor(x => x.ConsigliereCondominio).NotNull();
        }
    }

    [ValidatorAttribute(typeof(InterventoConsigliereCondominioValidator))]
    public class InterventoConsigliereCondominio : TrackedEntity<Guid>
    {
        Intervento _intervento;
        ConsigliereCondominio _consigliereCondominio;

        public InterventoConsigliereCondominio()
            : base() 
        {            
        }

        public InterventoConsigliereCondominio(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The association name must match the one on the Intervento side for XPO to pair this
        /// reference with the collection there.
        /// </summary>
        [Association("Intervento-InterventoConsigliereCondominio")]
        [DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue("Intervento", ref _intervento, value); }
        }

        [Association("ConsigliereCondominio-InterventoConsigliereCondominio")]
        [DisplayName("ConsigliereCondominio")]
        public ConsigliereCondominio ConsigliereCondominio
        {
            get { return _consigliereCondominio; }
            set { SetPropertyValue("ConsigliereCondominio", ref _consigliereCondominio, value); }
        }

    }
}
