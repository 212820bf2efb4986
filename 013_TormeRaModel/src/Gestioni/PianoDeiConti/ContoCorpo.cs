/*
 * Links a Conto to a Corpo and stores Quota, the share of the account's expenses assigned to that
 * Corpo. Conto keeps these rows in its aggregated Corpi collection, sums Quota in
 * PercentualiCorrette and reads Corpo.Descrizione for its labels.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;

namespace TormeRa.Model.Gestioni.PianoDeiConti
{
    public class ContoCorpo : Entity<Guid>, IRaggruppamento
    {
        private Conto _conto;
        private Corpo _corpo;
        private decimal _quota;

        #region Constructors

        public ContoCorpo()
        {
        }

        public ContoCorpo(Session session)
            : base(session)
        {
        }

        #endregion

        #region Properties

        [Association("Conto-ContoCorpo")]
        [DisplayName("Conto")]
        public Conto Conto
        {
            get { return _conto; }
            set { SetPropertyValue("Conto", ref _conto, value); }
        }

        [Association("Corpo-ContoCorpo")]
        [DisplayName("Corpo")]
        public Corpo Corpo
        {
            get { return _corpo; }
            set { SetPropertyValue("Corpo", ref _corpo, value); }
        }

        public string DescrizioneRaggruppamento
        {
            // Unlike Descrizione, this dereferences Corpo without a null check. It gives, for
            // example, "Corpo \ Scala A".
            get { return string.Format("Corpo \\ {0}", Corpo.Descrizione); }
        }

        [DisplayName("Quota")]
        public decimal Quota
        {
            get { return _quota; }
            set { SetPropertyValue("Quota", ref _quota, value); }
        }

        /// <summary>
        /// Computed on every read and not stored. It falls back to "&lt;nessun corpo&gt;" when
        /// Corpo is null, so ToString never fails on an unset link.
        /// </summary>
        [NonPersistent]
        public string Descrizione
        {
            get { return Corpo == null ? "<nessun corpo>" : Corpo.Descrizione; }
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
