/*
 * Persistent XPO record that assigns an Intervento to a Fornitore. It holds the assignment date,
 * an optional reply deadline, a refusal reason and a status. Every setter goes through
 * SetPropertyValue, so the session tracks the change and persists it. The two references are ends
 * of named associations. The FluentValidation attribute ties the class to the validator below,
 * which requires both references to be set.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Scadenzario.Interventi
{
    [Validator(typeof(AssegnazioneInterventoValidator))]
    public class AssegnazioneIntervento : ConvertedEntity<Guid>
    {
        #region fields
        private Intervento _intervento;
        private Fornitore _fornitore;
        private DateTime _dataAssegnazione;
        private DateTime? _dataLimiteRisposta;
        private String _motivazioneRifiuto;
        private StatoAssegnazioneIntervento _statoAssegnazione;

        #endregion

        #region con-de*structor
        public AssegnazioneIntervento() { }
        /// <summary>
        /// Session-bound constructor, used to create the object inside a given session or unit of
        /// work; the parameterless one relies on XPO's default session.
        /// </summary>
        public AssegnazioneIntervento(Session session) : base(session) { }
        #endregion

        #region props

        /// <summary>
        /// The association name must match the one on the collection at the Intervento end, or XPO
        /// cannot pair the two sides.
        /// </summary>
        [Association("AssegnazioneIntervento-Intervento")]
        [DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }

        [Association("AssegnazioneIntervento-Fornitore")]
        [DisplayName("Fornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue(nameof(Fornitore), ref _fornitore, value); }
        }
        
        [System.ComponentModel.DisplayName("DataAssegnazione")]
        public DateTime DataAssegnazione
        {
            get { return _dataAssegnazione; }
            set { SetPropertyValue(nameof(DataAssegnazione), ref _dataAssegnazione, value); }
        }
        
        /// <summary>
        /// Nullable, so an assignment can exist with no reply deadline, stored as NULL.
        /// </summary>
        [System.ComponentModel.DisplayName("DataLimiteRisposta")]
        public DateTime? DataLimiteRisposta
        {
            get { return _dataLimiteRisposta; }
            set { SetPropertyValue(nameof(DataLimiteRisposta), ref _dataLimiteRisposta, value); }
        }
        
        /// <summary>
        /// No Size attribute here, so XPO's default string column length applies, unlike the
        /// unlimited text columns of the sibling records.
        /// </summary>
        [System.ComponentModel.DisplayName("MotivazioneRifiuto")]
        public String MotivazioneRifiuto
        {
            get { return _motivazioneRifiuto; }
            set { SetPropertyValue(nameof(MotivazioneRifiuto), ref _motivazioneRifiuto, value); }
        }
        
        [System.ComponentModel.DisplayName("StatoAssegnazione")]
        public StatoAssegnazioneIntervento StatoAssegnazione
        {
            get { return _statoAssegnazione; }
            set { SetPropertyValue(nameof(StatoAssegnazione), ref _statoAssegnazione, value); }
        }
        #endregion
    }
    
    public class AssegnazioneInterventoValidator : AbstractValidator<AssegnazioneIntervento>
    {
        public AssegnazioneInterventoValidator()
        {
            // An assignment with no supplier or no intervention set fails validation.
            RuleFor(x => x.Fornitore).NotNull();
            RuleFor(x => x.Intervento).NotNull();
            RuleFor(x => x.DataAssegnazione).NotNull();
            RuleFor(x => x.StatoAssegnazione).NotNull();
        }
    }
}
