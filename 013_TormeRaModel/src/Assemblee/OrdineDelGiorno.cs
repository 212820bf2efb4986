/*
 * Represents one numbered agenda item of an assembly, with its text and kind of resolution. It
 * owns the votes taken on it through the Votazioni collection, which pairs with
 * AssembleaVotazione.OrdineDelGiorno by association name. The validator is empty, and there is no
 * logic beyond storing values.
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
    using FluentValidation;

    /// <summary>
    /// This validator declares no rules, so every agenda item passes FluentValidation.
    /// </summary>
    public class OrdineDelGiornoValidator : AbstractValidator<OrdineDelGiorno>
    {
        public OrdineDelGiornoValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(OrdineDelGiornoValidator))]
    public class OrdineDelGiorno : ConvertedEntity<Guid>
    {
        private Assemblea _assemblea;
        [DisplayName("Assemblea")]
        [Association("Assemblea-OrdineDelGiorno")]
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
        /// Ord is a plain int. Nothing here keeps it unique or contiguous within an assembly, so
        /// sorting by it is the caller's job.
        /// </summary>
        private int _ord;
        [DisplayName("Ord")]
        public int Ord
        {
            get
            {
                return this._ord;
            }
            set
            {
                SetPropertyValue("Ord", ref this._ord, value);
            }
        }
        private string _descrizione;
        [Size(-1)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get
            {
                return this._descrizione;
            }
            set
            {
                SetPropertyValue("Descrizione", ref this._descrizione, value);
            }
        }
        /// <summary>
        /// AssembleaVotazione has its own TipoDelibera, and neither class sets the other's.
        /// </summary>
        private TipoDelibera _tipoDelibera;
        [DisplayName("TipoDelibera")]
        public TipoDelibera TipoDelibera
        {
            get
            {
                return this._tipoDelibera;
            }
            set
            {
                SetPropertyValue<TipoDelibera>("TipoDelibera", ref this._tipoDelibera, value);
            }
        }
        /// <summary>
        /// Votazioni holds the votes whose OrdineDelGiorno points to this item. Aggregated makes
        /// them part of the agenda item in XPO.
        /// </summary>
        [DeleteOnRemove()]
        [Association("AssembleaVotazione-OrdineDelGiorno")]
        [Aggregated()]
        public XPCollection<AssembleaVotazione> Votazioni
        {
            get
            {
                return GetCollection<AssembleaVotazione>("Votazioni");
            }
        }

        public OrdineDelGiorno()
            : base()
        {
        }
        public OrdineDelGiorno(Session session) : base(session)
		{
		}
		
    }
}
