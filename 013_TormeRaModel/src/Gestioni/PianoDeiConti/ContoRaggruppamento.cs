/*
 * Links a Conto to a Raggruppamento and stores Quota, the share of the account's expenses assigned
 * to that grouping. Conto keeps these rows in its aggregated Raggruppamenti collection, adds their
 * Quota to the Corpi quotas in PercentualiCorrette, and reads Raggruppamento.Descrizione when
 * building its labels.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Gestioni.CriteriRiparto;
using DevExpress.Xpo;

namespace TormeRa.Model.Gestioni.PianoDeiConti
{
    public class ContoRaggruppamento : Entity<Guid>, IRaggruppamento
    {
        private Conto _conto;
        private decimal _quota;
        private Raggruppamento _raggruppamento;

        #region Constructors

        public ContoRaggruppamento()
        {
        }

        public ContoRaggruppamento(Session session)
            : base(session)
        {
        }

        #endregion

        #region Properties

        [Association("Conto-ContoRaggruppamento")]
        [DisplayName("Conto")]
        public Conto Conto
        {
            get { return _conto; }
            set { SetPropertyValue("Conto", ref _conto, value); }
        }

        [Association("Raggruppamento-ContoRaggruppamento")]
        [DisplayName("Raggruppamento")]
        public Raggruppamento Raggruppamento
        {
            get { return _raggruppamento; }
            set { SetPropertyValue("Raggruppamento", ref _raggruppamento, value); }
        }

        public string DescrizioneRaggruppamento
        {
            // Unlike Descrizione, this reads Raggruppamento without a null check. It gives, for
            // example, "Ragg. \ Box".
            get { return string.Format("Ragg. \\ {0}", Raggruppamento.Descrizione); }
        }


        [DisplayName("Quota")]
        public decimal Quota
        {
            get { return _quota; }
            set { SetPropertyValue("Quota", ref _quota, value); }
        }

        /// <summary>
        /// Computed on read and not stored. It returns "&lt;nessun raggruppamento&gt;" when no
        /// Raggruppamento is set, which keeps ToString working for unset links.
        /// </summary>
        [NonPersistent]
        public string Descrizione
        {
            get { return Raggruppamento == null ? "<nessun raggruppamento>" : Raggruppamento.Descrizione; }
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return Descrizione;
        }

        #endregion
    }
}
