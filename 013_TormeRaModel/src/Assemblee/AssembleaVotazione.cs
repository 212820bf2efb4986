/*
 * Stores one vote held during an assembly: its time window, title and text, a numeric identifier,
 * its kind of resolution, two majority rules and the share table that weighs it. The vote is
 * linked to its assembly and agenda item, and it owns three child collections: votes, Corpi and
 * Raggruppamenti. Each link is an XPO association whose name must match the one on the other
 * class's property. The AssembleaVotazioneVoto constructor reads this object's TabellaVotazione,
 * so the table must be set before votes are built from attendance.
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
    using TormeRa.Model.Gestioni.CriteriRiparto;
    using FluentValidation;

    /// <summary>
    /// This validator registers no rules, so FluentValidation reports every AssembleaVotazione as
    /// valid. The ValidatorAttribute on the class points to it.
    /// </summary>
    public class AssembleaVotazioneValidator : AbstractValidator<AssembleaVotazione>
    {
        public AssembleaVotazioneValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(AssembleaVotazioneValidator))]
    public class AssembleaVotazione : ConvertedEntity<Guid>
    {
        /// <summary>
        /// The two voting times are nullable and separate, and neither setter compares them, so an
        /// end earlier than the start is accepted.
        /// </summary>
        private DateTime? _dataInizioVotazione;
        [DisplayName("DataInizioVotazione")]
        public DateTime? DataInizioVotazione
        {
            get
            {
                return this._dataInizioVotazione;
            }
            set
            {
                SetPropertyValue("DataInizioVotazione", ref this._dataInizioVotazione, value);
            }
        }
        private DateTime? _dataFineVotazione;
        [DisplayName("DataFineVotazione")]
        public DateTime? DataFineVotazione
        {
            get
            {
                return this._dataFineVotazione;
            }
            set
            {
                SetPropertyValue("DataFineVotazione", ref this._dataFineVotazione, value);
            }
        }
        private string _titolo;
        /// <summary>
        /// Size(-1) asks XPO for an unlimited-length column, as for Descrizione below, so long
        /// titles are not cut off.
        /// </summary>
        [Size(-1)]
        [DisplayName("Titolo")]
        public string Titolo
        {
            get
            {
                return this._titolo;
            }
            set
            {
                SetPropertyValue("Titolo", ref this._titolo, value);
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
        /// Identificativo is a plain int with no generated value, so a new vote keeps 0 until it is
        /// assigned.
        /// </summary>
        private int _Identificativo;
        [DisplayName("Identificativo")]
        [Nullable(false)]
        public int Identificativo
        {
            get
            {
                return this._Identificativo;
            }
            set
            {
                SetPropertyValue("Identificativo", ref this._Identificativo, value);
            }
        }
        private TipoDelibera _tipoDelibera;
        [DisplayName("TipoDelibera")]
        [Nullable(false)]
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
        /// TipoVoti and TipoMillesimi both hold TipoMaggioranza values, the enum that
        /// AssembleeUtils turns into thresholds. This class stores the rules but computes no quorum
        /// itself.
        /// </summary>
        private TipoMaggioranza _TipoVoti;
        [DisplayName("TipoVoti")]
        [Nullable(false)]
        public TipoMaggioranza TipoVoti
        {
            get
            {
                return this._TipoVoti;
            }
            set
            {
                SetPropertyValue<TipoMaggioranza>("TipoVoti", ref this._TipoVoti, value);
            }
        }
        private TipoMaggioranza _TipoMillesimi;
        [DisplayName("TipoMillesimi")]
        [Nullable(false)]
        public TipoMaggioranza TipoMillesimi
        {
            get
            {
                return this._TipoMillesimi;
            }
            set
            {
                SetPropertyValue<TipoMaggioranza>("TipoMillesimi", ref this._TipoMillesimi, value);
            }
        }
        /// <summary>
        /// Share table used for this vote; the vote constructor in AssembleaVotazioneVoto reads
        /// each unit's shares from it.
        /// </summary>
        private TabellaMillesimale _TabellaVotazione;
        /// <summary>
        /// This can stay null on the vote, but the AssembleaVotazioneVoto constructor dereferences
        /// it for every counted unit and fails if it is null.
        /// </summary>
        [DisplayName("TabellaVotazione")]
        [Association("AssembleaVotazione-TabellaMillesimale")]
        public TabellaMillesimale TabellaVotazione
        {
            get
            {
                return this._TabellaVotazione;
            }
            set
            {
                SetPropertyValue<TabellaMillesimale>("TabellaVotazione", ref this._TabellaVotazione, value);
            }
        }
        private Assemblea _assemblea;
        [DisplayName("Assemblea")]
        [Association("AssembleaVotazione-Assemblea")]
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
        /// This pairs with OrdineDelGiorno.Votazioni through the shared association name
        /// "AssembleaVotazione-OrdineDelGiorno".
        /// </summary>
        private OrdineDelGiorno _OrdineDelGiorno;
        [DisplayName("OrdineDelGiorno")]
        [Association("AssembleaVotazione-OrdineDelGiorno")]
        public OrdineDelGiorno OrdineDelGiorno
        {
            get
            {
                return this._OrdineDelGiorno;
            }
            set
            {
                SetPropertyValue<OrdineDelGiorno>("OrdineDelGiorno", ref this._OrdineDelGiorno, value);
            }
        }
        /// <summary>
        /// This pairs with AssembleaVotazioneVoto.AssembleaVotazione through the association name,
        /// so a vote whose AssembleaVotazione points here shows up in this collection. Aggregated
        /// makes the votes part of this object in XPO.
        /// </summary>
        [DeleteOnRemove()]
        [Association("AssembleaVotazione-AssembleaVotazioneVoto")]
        [Aggregated()]
        public XPCollection<AssembleaVotazioneVoto> Voti
        {
            get
            {
                return GetCollection<AssembleaVotazioneVoto>("Voti");
            }
        }
        [DeleteOnRemove()]
        [Association("AssembleaVotazione-AssembleaVotazioneCorpo")]
        [Aggregated()]
        public XPCollection<AssembleaVotazioneCorpo> Corpi
        {
            get
            {
                return GetCollection<AssembleaVotazioneCorpo>("Corpi");
            }
        }
        [Association("AssembleaVotazione-AssembleaVotazioneRaggruppamento")]
        [Aggregated()]
        [DeleteOnRemove()]
        public XPCollection<AssembleaVotazioneRaggruppamento> Raggruppamenti
        {
            get
            {
                return GetCollection<AssembleaVotazioneRaggruppamento>("Raggruppamenti");
            }
        }

        /// <summary>
        /// The parameterless constructor does not bind the object to a session. The Session
        /// overload is the one for objects that XPO loads or saves.
        /// </summary>
        public AssembleaVotazione()
            : base()
        {
        }
        public AssembleaVotazione(Session session) : base(session)
		{
		}

		/// <summary>
		/// This only calls the base, so the class sets no defaults of its own on new instances.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();
		} 
    }
}
