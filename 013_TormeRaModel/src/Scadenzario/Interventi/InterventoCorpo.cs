/*
 * Join record linking one Intervento to one Corpo, so an intervention can cover several Corpo and
 * a Corpo can belong to several interventions through collections of these rows. Both references
 * are association ends whose names must match the collections declared on Intervento and Corpo.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Scadenzario.Interventi
{
    [Validator(typeof(InterventoCorpoValidator))]
    public class InterventoCorpo : TrackedEntity<Guid>
    {
        #region fields
        private Intervento _intervento;
        private Corpo _corpo;
        #endregion

        #region con-de*structor
        public InterventoCorpo() { }
        public InterventoCorpo(Session session) : base(session) { }
        #endregion

        #region props

        /// <summary>
        /// This name must equal the association name on the Intervento collection.
        /// </summary>
        [Association("Intervento-InterventoCorpo")]
        [DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }
        
        [Association("Corpo-InterventoCorpo")]
        [DisplayName("Corpo")]
        public Corpo Corpo
        {
            get { return _corpo; }
            set { SetPropertyValue(nameof(Corpo), ref _corpo, value); }
        }
        #endregion
    }
}
