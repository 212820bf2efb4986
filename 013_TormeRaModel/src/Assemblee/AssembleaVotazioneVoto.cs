/*
 * Records how one person voted in an AssembleaVotazione, together with the share weight
 * (Millesimi) that the vote carries. The main constructor builds a vote from one person's
 * attendance records. It checks that all the records belong to a single person, keeps the units
 * that are in the voting set and pass the caller's predicate, and adds up each distinct unit's
 * shares from the vote's share table. Voto, DataVoto, Delegato and Origine are left for the caller
 * to fill in afterwards.
 */
namespace TormeRa.Model.Assemblee
{
    using System;
    using System.Linq;

    using TormeRa.Common;
    using TormeRa.Common.Enums;
    using TormeRa.Model.Anagrafiche;
    using System;
    using DevExpress.Xpo;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using System.ComponentModel.DataAnnotations;
    using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
    using System.Collections.Generic;
    using System.Linq;
    using System.Numerics;
    using FluentValidation.Attributes;
    using TormeRa.Model.Anagrafiche;
    using FluentValidation;
    using MoreLinq;
    using TormeRa.Model.Condomini;

    /// <summary>
    /// This validator declares no rules, so FluentValidation reports every vote as valid.
    /// </summary>
    public class AssembleaVotazioneVotoValidator : AbstractValidator<AssembleaVotazioneVoto>
    {
        public AssembleaVotazioneVotoValidator()
        {
        }
    }

    [ValidatorAttribute(typeof(AssembleaVotazioneVotoValidator))]
    public class AssembleaVotazioneVoto : ConvertedEntity<Guid>
    {
        private DateTime? _dataVoto;
        [DisplayName("DataVoto")]
        public DateTime? DataVoto
        {
            get
            {
                return this._dataVoto;
            }
            set
            {
                SetPropertyValue("DataVoto", ref this._dataVoto, value);
            }
        }
        /// <summary>
        /// Millesimi starts at 0. After the computing constructor it holds the summed table shares
        /// of the distinct units counted, and the public setter still allows it to be overwritten
        /// later.
        /// </summary>
        private decimal _millesimi;
        [DisplayName("Millesimi")]
        public decimal Millesimi
        {
            get
            {
                return this._millesimi;
            }
            set
            {
                SetPropertyValue("Millesimi", ref this._millesimi, value);
            }
        }
        /// <summary>
        /// The computing constructor never sets the outcome, so a freshly built vote holds the
        /// enum's default value until it is assigned.
        /// </summary>
        private EsitoAssembleaVotazioneVoto _voto;
        [DisplayName("Voto")]
        public EsitoAssembleaVotazioneVoto Voto
        {
            get
            {
                return this._voto;
            }
            set
            {
                SetPropertyValue<EsitoAssembleaVotazioneVoto>("Voto", ref this._voto, value);
            }
        }
        private Soggetto _soggetto;
        [DisplayName("Soggetto")]
        [Association("AssembleaVotazioneVoto-Soggetto")]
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
        /// Delegato is free text of up to 2000 characters. The constructor does not copy it from
        /// PresenzaSoggetto.Delegato.
        /// </summary>
        private string _Delegato;
        [Size(2000)]
        [DisplayName("Delegato")]
        public string Delegato
        {
            get
            {
                return this._Delegato;
            }
            set
            {
                SetPropertyValue("Delegato", ref this._Delegato, value);
            }
        }
        private Origine _Origine;
        [DisplayName("Origine")]
        [Nullable(false)]
        public Origine Origine
        {
            get
            {
                return this._Origine;
            }
            set
            {
                SetPropertyValue<Origine>("Origine", ref this._Origine, value);
            }
        }
        private AssembleaVotazione _assembleaVotazione;
        [DisplayName("AssembleaVotazione")]
        [Association("AssembleaVotazione-AssembleaVotazioneVoto")]
        public AssembleaVotazione AssembleaVotazione
        {
            get
            {
                return this._assembleaVotazione;
            }
            set
            {
                SetPropertyValue<AssembleaVotazione>("AssembleaVotazione", ref this._assembleaVotazione, value);
            }
        }

        public AssembleaVotazioneVoto()
            : base()
        {
        }
        public AssembleaVotazioneVoto(Session session) : base(session)
		{
		}
		
		
		
		
		
		/// <summary>
		/// The attendance records must all belong to one Soggetto. unitaVotanti limits which units
		/// may count, and selezioneVotanti filters each unit-role record, for example by the rights
		/// the caller requires.
		/// </summary>
		public AssembleaVotazioneVoto(Session session, AssembleaVotazione votazione, Func<RuoloVotazioneUnita, bool> selezioneVotanti, List<UnitaImmobiliare> unitaVotanti, List<PresenzaSoggetto> presenzePerSoggetto) : base(session)
        {
            // This assignment must come first, because the accumulation loop reads
            // this.AssembleaVotazione.TabellaVotazione.
            this.AssembleaVotazione = votazione;
            // People are compared by Id, not by reference. Two records for the same person pass
            // this check, while records for two different people throw. An empty list also passes
            // here and then fails at First below.
            if (presenzePerSoggetto.Select(x => x.Soggetto).DistinctBy(x => x.Id).Count() > 1)
            {
                throw new Exception("Presenze indicate per più soggetti");
            }

            // On an empty list, First throws InvalidOperationException, so the constructor needs
            // at least one record.
            this.Soggetto = presenzePerSoggetto.First().Soggetto;
            // This list makes sure each unit is counted once. For example, unit A with 100 shares
            // listed in two records, plus unit B with 50 shares, gives Millesimi = 150, not 250.
            var unitaContate = new List<UnitaImmobiliare>();

            foreach (var presenza in presenzePerSoggetto)
            {
                // A unit counts only if it is among the voting units (matched by Id) and passes
                // selezioneVotanti. The same unit is added only once, even if it appears in
                // several records or roles.
                foreach (var ruoloUnita in presenza.Unita.Where(x => unitaVotanti.Any(uv => uv.Id == x.Unita.Id) && selezioneVotanti(x)).ToList())
                {
                    // Units are matched by Id, so separate UnitaImmobiliare instances for the same
                    // unit count as duplicates.
                    if (unitaContate.Any(u => u.Id == ruoloUnita.Unita.Id))
                    {
                        continue;
                    }
                    unitaContate.Add(ruoloUnita.Unita);
                    // Reads the shares from the vote's own table, so votazione.TabellaVotazione
                    // must not be null.
                    this.Millesimi += this.AssembleaVotazione.TabellaVotazione.GetMillesimiUnita(ruoloUnita.Unita);
                }
            }
        }
        
		/// <summary>
		/// This only forwards to the base and sets no defaults for new votes.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();
		} 
    }
}
