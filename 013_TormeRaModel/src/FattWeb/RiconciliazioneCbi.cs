/*
 * Stores a record in CHA_RiconciliazioneCbi that ties a CHAMovimentoCbi, with an Importo and a
 * SegnoMovimento, to a CHA_Versamento, an IncassiScadenze, a CHAMovimento or a CHAPagamento. All
 * five links are plain references with no Association attribute, and nothing here checks how many
 * of the four targets are set. The attached validator has no rules.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Movimenti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb {
    public class RiconciliazioneCbiValidator : AbstractValidator<RiconciliazioneCbi> {
        public RiconciliazioneCbiValidator() {
        }
    }

    [Validator(typeof(RiconciliazioneCbiValidator))]
    [Persistent("CHA_RiconciliazioneCbi")]
    public class RiconciliazioneCbi : TrackedEntity<Guid> {
        public RiconciliazioneCbi() {
        }

        public RiconciliazioneCbi(Session session)
            : base(session) {
        }

        /// <summary>
        /// Each reference property below is stored as the target's key in its column, and XPO loads
        /// it back as an object.
        /// </summary>
        private CHAMovimentoCbi _movimentoCbi;

        [DisplayName("MovimentoCbi")]
        public CHAMovimentoCbi MovimentoCbi {
            get => _movimentoCbi;
            set => SetPropertyValue<CHAMovimentoCbi>("MovimentoCbi", ref _movimentoCbi, value);
        }

        /// <summary>
        /// Importo and Segno are separate columns; nothing here makes the sign of Importo agree
        /// with Segno.
        /// </summary>
        private decimal _importo;

        [DisplayName("Importo")]
        public decimal Importo {
            get => _importo;
            set => SetPropertyValue("Importo", ref _importo, value);
        }

        private SegnoMovimento _segno;

        /// <summary>
        /// Unlike the other properties in this class, Segno carries no DisplayName attribute.
        /// </summary>
        public SegnoMovimento Segno {
            get => _segno;
            set => SetPropertyValue<SegnoMovimento>("Segno", ref _segno, value);
        }

        private CHA_Versamento _versamento;

        [DisplayName("Versamento")]
        public CHA_Versamento Versamento {
            get => _versamento;
            set => SetPropertyValue<CHA_Versamento>("Versamento", ref _versamento, value);
        }

        /// <summary>
        /// The field is named _incassoScadenza, but the property and its change-notification name
        /// are both IncassiScadenze.
        /// </summary>
        private IncassiScadenze _incassoScadenza;

        [DisplayName("IncassiScadenze")]
        public IncassiScadenze IncassiScadenze {
            get => _incassoScadenza; 
            set => SetPropertyValue<IncassiScadenze>("IncassiScadenze", ref _incassoScadenza, value);
        }

        private CHAMovimento _movimento;

        [DisplayName("Movimento")]
        public CHAMovimento Movimento {
            get => _movimento;
            set => SetPropertyValue<CHAMovimento>("Movimento", ref _movimento, value);
        }

        private CHAPagamento _pagamento;

        [DisplayName("Pagamento")]
        public CHAPagamento Pagamento {
            get => _pagamento;
            set => SetPropertyValue<CHAPagamento>("Pagamento", ref _pagamento, value);
        }
    }
}
