/*
 * Join record linking an Intervento to a Raggruppamento, so an intervention can be tied to several
 * Raggruppamento rows and a Raggruppamento to several interventions. Each side is a named XPO
 * association. The validator requires both references, so a link row with either end empty is
 * rejected.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Gestioni.CriteriRiparto;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Scadenzario.Interventi
{
    [Validator(typeof(InterventoRaggruppamentoValidator))]
    public class InterventoRaggruppamento : TrackedEntity<Guid>
    {
        #region fields
        private Intervento _intervento;
        private Raggruppamento _raggruppamento;
        #endregion

        #region con-de*structor
        public InterventoRaggruppamento() { }
        public InterventoRaggruppamento(Session session) : base(session) { }
        #endregion

        #region props

        /// <summary>
        /// The association name pairs this reference with the matching collection on Intervento, so
        /// setting it keeps the two sides linked.
        /// </summary>
        [Association("Intervento-InterventoRaggruppamento")]
        [DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }
        
        [Association("Raggruppamento-InterventoRaggruppamento")]
        [DisplayName("Raggruppamento")]
        public Raggruppamento Raggruppamento
        {
            get { return _raggruppamento; }
            set { SetPropertyValue(nameof(Raggruppamento), ref _raggruppamento, value); }
        }
        #endregion
    }

    public class InterventoRaggruppamentoValidator : AbstractValidator<InterventoRaggruppamento>
    {
        public InterventoRaggruppamentoValidator()
        {
            // An Intervento and a Raggruppamento must both be set; either one missing fails
            // validation.
            RuleFor(x => x.Intervento).NotNull();
            RuleFor(x => x.Raggruppamento).NotNull();
        }
    }

}
