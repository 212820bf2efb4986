/*
 * Holds one payment-deadline setting, a single flag, for a StudioAmministratori. The link to that
 * studio is one-to-one and is kept in step from this side. The Studio setter updates both ends of
 * the link, and the validator rejects a record that has no Studio.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Lookups;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Studi
{

    /// <summary>
    /// Configurazione delle scadenza pagamenti
    /// </summary>
    public class StudioAmministratoriConfigurazioneScadenzaPagamentoValidator : AbstractValidator<StudioAmministratoriConfigurazioneScadenzaPagamento>
    {
        public StudioAmministratoriConfigurazioneScadenzaPagamentoValidator()
        {

            // A configuration without a Studio fails validation.
            RuleFor(x => x.Studio).NotNull();

        }

    }


    [Validator(typeof(StudioAmministratoriConfigurazioneScadenzaPagamentoValidator))]
    public class StudioAmministratoriConfigurazioneScadenzaPagamento : TrackedEntity<Guid>
    {
        public StudioAmministratoriConfigurazioneScadenzaPagamento()
        { }

        public StudioAmministratoriConfigurazioneScadenzaPagamento(Session session) : base(session)
        {  }


        /// <summary>
        /// The column is NOT NULL, so a new configuration starts with this flag set to false.
        /// </summary>
        private bool _abilitaPagamentoSoloScadenzeAutorizzate;
        [Nullable(false)]
        [DisplayName("AbilitaPagamentoSoloScadenzeAutorizzate")]
        public bool AbilitaPagamentoSoloScadenzeAutorizzate
        {
            get { return _abilitaPagamentoSoloScadenzeAutorizzate; }
            set
            {
                SetPropertyValue("AbilitaPagamentoSoloScadenzeAutorizzate", ref _abilitaPagamentoSoloScadenzeAutorizzate, value);
            }
        }


        private StudioAmministratori _studio;
        [DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get
            {
                return _studio;
            }
            set
            {
                // Setting the same studio again stops here. If the studio's own setter writes this
                // object back, the call ends at this check instead of looping.
                if (_studio == value)
                    return;

                StudioAmministratori deletedStudioAmministratori = _studio;
                _studio = value;

                // While XPO loads the object from the database, the field is stored but the other
                // end is left alone and no change is raised.
                if (IsLoading)
                    return;

                // Worked example: this configuration belongs to studio A and is moved to studio B.
                // A still points here, so A is cleared first, and then B is pointed here. The
                // result is that only B refers to this configuration.
                if (deletedStudioAmministratori != null && deletedStudioAmministratori.ConfigurazioneScadenzaPagamento == this)
                    deletedStudioAmministratori.ConfigurazioneScadenzaPagamento = null;

                if (_studio != null)
                    _studio.ConfigurazioneScadenzaPagamento = this;

                // The change is raised by hand because the setter writes the field directly
                // instead of through SetPropertyValue.
                OnChanged("Studio");

            }
        }



    }
}
