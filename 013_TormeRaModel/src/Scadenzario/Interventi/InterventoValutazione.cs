/*
 * Rating record for an Intervento. It holds the intervention's id as a plain Guid rather than an
 * association, plus a score, an optional comment and the rating user's id. The validator keeps
 * Rating between 1 and 5 and checks the inherited Created value against
 * SqlServerConstants.MinSqlDate.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Scadenzario.Interventi
{
    [Validator(typeof(InterventoValutazioneValidator))]
    public class InterventoValutazione : ConvertedEntity<Guid>
    {
        #region fields
        private Guid _idIntervento;
        private int _rating;
        #endregion

        #region con-de*structor
        public InterventoValutazione() { }
        public InterventoValutazione(Session session) : base(session) { }
        #endregion

        #region props
        [Nullable(false)]
        [DisplayName("IdIntervento")]
        public Guid IdIntervento
        {
            get { return _idIntervento; }
            set { SetPropertyValue(nameof(IdIntervento), ref _idIntervento, value); }
        }
        [Nullable(false)]
        [DisplayName("Rating")]
        public int Rating
        {
            get { return _rating; }
            set { SetPropertyValue(nameof(Rating), ref _rating, value); }
        }

        /// <summary>
        /// Auto-property, so assignments skip SetPropertyValue and raise no change notification;
        /// DbType fixes the column as nvarchar(450).
        /// </summary>
        [DbType("nvarchar(450)")]
        public string Comment { get; set; }

        public Guid? IdUtenteValutazione { get; set; }

        #endregion
    }
    
    public class InterventoValutazioneValidator : AbstractValidator<InterventoValutazione>
    {
        public InterventoValutazioneValidator()
        {
            RuleFor(x => x.Created).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
            // The range is inclusive: 1 and 5 pass, while 0 or 6 fail.
            RuleFor(x => x.Rating).InclusiveBetween(1, 5);
        }
    }
}
