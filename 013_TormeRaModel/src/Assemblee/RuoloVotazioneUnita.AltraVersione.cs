/*
 * Links a presence record to one property unit together with the role held in it, as an RuoloUnita
 * value, plus an Insieme flag. It derives from Entity<Guid>, and its XPO associations pair with
 * PresenzaSoggetto.Unita and with a collection on UnitaImmobiliare. Its validator is empty and it
 * holds no logic.
 */
namespace TormeRa.Model.Assemblee
{
    using System;

    using TormeRa.Common.Enums;
    using TormeRa.Model.Condomini;
    using System;
    using DevExpress.Xpo;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using System.ComponentModel.DataAnnotations;
    using System.Numerics;
    using FluentValidation.Attributes;
    using FluentValidation;

    public class RuoloVotazioneUnitaValidator : AbstractValidator<RuoloVotazioneUnita>
    {
        public RuoloVotazioneUnitaValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(RuoloVotazioneUnitaValidator))]
    public class RuoloVotazioneUnita : Entity<Guid>
    {
        private PresenzaSoggetto _presenza;
        [DisplayName("Presenza")]
        [Association("PresenzaSoggetto-RuoloVotazioneUnita")]
        public PresenzaSoggetto Presenza
        {
            get
            {
                return this._presenza;
            }
            set
            {
                SetPropertyValue<PresenzaSoggetto>("Presenza", ref this._presenza, value);
            }
        }
        private UnitaImmobiliare _unita;
        [DisplayName("Unita")]
        [Association("UnitaImmobiliare-RuoloVotazioneUnita")]
        public UnitaImmobiliare Unita
        {
            get
            {
                return this._unita;
            }
            set
            {
                SetPropertyValue<UnitaImmobiliare>("Unita", ref this._unita, value);
            }
        }
        /// <summary>
        /// Ruolo here is an RuoloUnita enum, so a new object holds that enum's zero value until it
        /// is set.
        /// </summary>
        private RuoloUnita _ruolo;
        [DisplayName("Ruolo")]
        public RuoloUnita Ruolo
        {
            get
            {
                return this._ruolo;
            }
            set
            {
                SetPropertyValue<RuoloUnita>("Ruolo", ref this._ruolo, value);
            }
        }

        /// <summary>
        /// Insieme has no DisplayName attribute and defaults to false. Nothing here reads it.
        /// </summary>
        private bool _insieme;

        public bool Insieme
        {
            get
            {
                return this._insieme;
            }
            set
            {
                SetPropertyValue("Insieme", ref this._insieme, value);
            }
        }

        public RuoloVotazioneUnita()
            : base()
        {
        }
        public RuoloVotazioneUnita(Session session) : base(session)
		{
		}

        /// <summary>
        /// This only calls the base, so new instances get no defaults of their own.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
	}
}
