/*
 * Links one intestatario to one raggruppamento, storing group membership as one row per pair. The
 * row is the element type of the aggregated Raggruppamento.Intestatari collection, so it is
 * deleted with its raggruppamento or when removed from that collection. The paired validator
 * declares no rules.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Condomini;
using TormeRa.Common.Attributes;
using Itenso.TimePeriod;

namespace TormeRa.Model.Gestioni.CriteriRiparto
{
    public class RaggruppamentoIntestatarioValidator : AbstractValidator<RaggruppamentoIntestatario>
    {
        public RaggruppamentoIntestatarioValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(RaggruppamentoIntestatarioValidator))]

    public class RaggruppamentoIntestatario : Entity<Guid>
    {
        private IntestatarioUnitaImmobiliare _intestatario;
        private Raggruppamento _raggruppamento;

        /// <summary>
        /// The association name matches the Intestatari collection on Raggruppamento, which is how
        /// XPO pairs this reference with that collection as the two ends of one relation.
        /// </summary>
        [Association("Raggruppamento-RaggruppamentoIntestatario"), DisplayName("Raggruppamento")]
        public Raggruppamento Raggruppamento { get { return _raggruppamento; } set { SetPropertyValue<Raggruppamento>("Raggruppamento", ref _raggruppamento, value); } }
        [DisplayName("Intestatario")]
        [Association("IntestatarioUnitaImmobiliare-RaggruppamentoIntestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue<IntestatarioUnitaImmobiliare>("Intestatario", ref _intestatario, value); }
        }

        public RaggruppamentoIntestatario()
        {
        }

        public RaggruppamentoIntestatario(Session session)
            : base(session)
        {
        }
    }
}
