/*
 * A link entity that joins one Rata to one DisposizioneMav, so installments and payment orders can
 * relate many-to-many. InvioMavQueryUtils walks this table to filter orders by gestione. Its
 * attached validator defines no rules, so validation always passes.
 */
using DevExpress.Xpo;
using TormeRa.Model.Gestioni.Rate;
using System;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Mav
{
    [Validator(typeof(RataDisposizioneMavValidator))]
    public class RataDisposizioneMav : TormeRa.Common.TrackedEntity<Guid>
    {
        #region Variabili private

        private Rata _rata;
        private DisposizioneMav _disposizioneMav;

        #endregion

        #region Costruttori e distruttori

        /// <summary>
        /// Costruttore
        /// </summary>
        public RataDisposizioneMav()
        {
            // Nothing to do
        }


        /// <summary>
        /// Costruttore
        /// </summary>     
        /// <param name="session">Sessione di lavoro</param>
        public RataDisposizioneMav(Session session)
            : base(session)
        {
            // Nothing to do
        }

        #endregion

        #region Proprietà persistenti

        /// <summary>
        /// The Rata side of the link. Setting it also updates the Rata-RataDisposizioneMav
        /// association collection on the installment.
        /// </summary>
        [Association("Rata-RataDisposizioneMav")]
        [DisplayName("Rata")]
        public Rata Rata
        {
            get { return _rata; }
            set { base.SetPropertyValue<Rata>("Rata", ref _rata, value); }
        }

        /// <summary>
        /// The DisposizioneMav side of the link. This column is what the gestione subquery matches
        /// against DM.Id.
        /// </summary>
        [Association("DisposizioneMav-RataDisposizioneMav")]
        [DisplayName("DisposizioneMav")]
        public DisposizioneMav DisposizioneMav
        {
            get { return _disposizioneMav; }
            set { base.SetPropertyValue<DisposizioneMav>("DisposizioneMav", ref _disposizioneMav, value); }
        }
        #endregion

        #region Proprietà non persistenti

        #endregion

        #region Associazioni

        #endregion

        #region Metodi pubblici

        #endregion
    }

    /// <summary>
    /// Has no rules, so any instance validates successfully.
    /// </summary>
    public class RataDisposizioneMavValidator : AbstractValidator<RataDisposizioneMav>
    {
        #region Costruttore

        public RataDisposizioneMavValidator()
        {
        }

        #endregion
    }
}
