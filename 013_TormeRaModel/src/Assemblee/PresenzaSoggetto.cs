/*
 * Records a person's attendance at an assembly: their status, any proxy named as text, whether
 * they joined remotely, and the units they represent with their roles. The AssembleaVotazioneVoto
 * constructor takes a list of these records and reads Soggetto and Unita to build a weighted vote.
 * It does not look at Stato or Remoto.
 */
namespace TormeRa.Model.Assemblee
{
    using System;

    using TormeRa.Common;
    using TormeRa.Common.Enums;
    using System;
    using DevExpress.Xpo;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using System.ComponentModel.DataAnnotations;
    using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
    using System.Numerics;
    using FluentValidation.Attributes;
    using TormeRa.Model.Anagrafiche;
    using FluentValidation;

    public class PresenzaSoggettoValidator : AbstractValidator<PresenzaSoggetto>
    {
        public PresenzaSoggettoValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(PresenzaSoggettoValidator))]
    public class PresenzaSoggetto : ConvertedEntity<Guid>
    {
        private Assemblea _assemblea;
        [DisplayName("Assemblea")]
        [Association("Assemblea-PresenzaSoggetto")]
        public Assemblea Assemblea
        {
            get
            {
                return this._assemblea;
            }
            set
            {
                SetPropertyValue<Assemblea>("Assemblea", ref this._assemblea, value);
            }
        }
        /// <summary>
        /// All records passed together to the AssembleaVotazioneVoto constructor must share this
        /// Soggetto, matched by Id, or the constructor throws.
        /// </summary>
        private Soggetto _soggetto;
        [DisplayName("Soggetto")]
        [Association("Soggetto-PresenzaSoggetto")]
        public Soggetto Soggetto
        {
            get
            {
                return this._soggetto;
            }
            set
            {
                SetPropertyValue<Soggetto>("Soggetto", ref this._soggetto, value);
            }
        }
        /// <summary>
        /// The vote constructor counts every record it receives whatever its Stato, so excluding
        /// absent people requires filtering before the call.
        /// </summary>
        private StatoPresenza _stato;
        [System.ComponentModel.DisplayName("Stato")]
        public StatoPresenza Stato
        {
            get
            {
                return this._stato;
            }
            set
            {
                SetPropertyValue<StatoPresenza>("Stato", ref this._stato, value);
            }
        }
        /// <summary>
        /// Up to 400 characters here, while AssembleaVotazioneVoto.Delegato allows 2000. Nothing
        /// copies between the two.
        /// </summary>
        private string _delegato;
        [Size(400)]
        [System.ComponentModel.DisplayName("Delegato")]
        public string Delegato
        {
            get
            {
                return this._delegato;
            }
            set
            {
                SetPropertyValue("Delegato", ref this._delegato, value);
            }
        }
        /// <summary>
        /// Remoto is a non-nullable bool that defaults to false.
        /// </summary>
        private bool _Remoto;
        [System.ComponentModel.DisplayName("Remoto")]
        [Nullable(false)]
        public bool Remoto
        {
            get
            {
                return this._Remoto;
            }
            set
            {
                SetPropertyValue("Remoto", ref this._Remoto, value);
            }
        }
        /// <summary>
        /// Each RuoloVotazioneUnita here is a unit with its role. The vote constructor iterates
        /// this collection, filters it by unitaVotanti and the predicate, and counts each unit
        /// once.
        /// </summary>
        [DeleteOnRemove()]
        [Association("PresenzaSoggetto-RuoloVotazioneUnita")]
        [Aggregated()]
        public XPCollection<RuoloVotazioneUnita> Unita
        {
            get
            {
                return GetCollection<RuoloVotazioneUnita>("Unita");
            }
        }

        public PresenzaSoggetto()
            : base()
        {
        }
        public PresenzaSoggetto(Session session) : base(session)
		{
		}
    }
}
