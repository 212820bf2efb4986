/*
 * Groups the ContoConsuntivo rows that belong to one Mastro within one Consuntivo and exposes them
 * through IMastroElaborazione. Totals are computed from the child rows on each read, never stored.
 * Importo sums the rows' amounts, and GetRipartizioneIntestatario sums the shares assigned to one
 * holder.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.PianoDeiConti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    [Validator(typeof(MastroConsuntivoValidator))]
    public class MastroConsuntivo : TrackedEntity<Guid>, IMastroElaborazione
    {
        #region Private Fields

        private Consuntivo _consuntivo;
        private Mastro _mastro;

        #endregion

        #region IMastroElaborazione Members

        /// <summary>
        /// Returns the owned collection itself, typed as IContoElaborazione, so changes to
        /// ContiConsuntivo show up here.
        /// </summary>
        public IEnumerable<IContoElaborazione> ContiElaborazione
        {
            get { return ContiConsuntivo; }
        }

        /// <summary>
        /// Matches holders by Id rather than by reference, so another loaded instance of the same
        /// holder still counts; intestatario must not be null. Example: shares of 40 and 25 for
        /// that holder in two rows give 65; with no matching share the result is 0.
        /// </summary>
        public decimal GetRipartizioneIntestatario(Intestatari.IntestatarioUnitaImmobiliare intestatario)
            => ContiConsuntivo.Sum(c => c.Ripartizioni.Where(r => r.Intestatario.Id == intestatario.Id).Sum(r => r.Importo));

        #endregion

        #region Constructors

        public MastroConsuntivo() { }

        public MastroConsuntivo(Session session) : base(session) { }

        #endregion

        #region Public Properties

        [Association("Consuntivo-MastroConsuntivo"), DisplayName("Consuntivo")]
        public Consuntivo Consuntivo
        {
            get { return _consuntivo; }
            set { SetPropertyValue<Consuntivo>(nameof(Consuntivo), ref _consuntivo, value); }
        }

        [Association("Mastro-MastroConsuntivo"), DisplayName("Mastro")]
        public Mastro Mastro
        {
            get { return _mastro; }
            set { SetPropertyValue(nameof(Mastro), ref _mastro, value); }
        }

        #endregion

        #region Public Collections
        /// <summary>
        /// Rows are deleted with this object and also when removed from the collection.
        /// </summary>
        [Aggregated, Association("MastroConsuntivo-ContoConsuntivo"), DeleteOnRemove]
        public XPCollection<ContoConsuntivo> ContiConsuntivo
        {
            get { return GetCollection<ContoConsuntivo>(nameof(ContiConsuntivo)); }
        }
        #endregion

        #region Non Persistent

        /// <summary>
        /// NonPersistent: recomputed from the child rows on every read, and 0 when there are none.
        /// </summary>
        [NonPersistent]
        public decimal Importo
        {
            get
            {
                if (ContiConsuntivo == null)
                    return 0;

                return ContiConsuntivo.Sum(x => x.Importo);
            }
        }

        #endregion

    }

    public class MastroConsuntivoValidator : AbstractValidator<MastroConsuntivo>
    {
        public MastroConsuntivoValidator() { }
    }
}
