/*
 * Defines the persistent AutomatismoSuddivisioneSpesa entity, its RipartizioneAutomatismo rows
 * (each pairs a Conto with a Percentuale and an optional Sottocodice), and the validators for
 * both. The parent validator checks its own fields and runs the validator from
 * ValidatorFactory.Current on each item of Ripartizioni, CodiciAutomatismo and
 * ConfigurazioniDescrizione. It also adds three whole-object checks: rows with and without a
 * Sottocodice must not be mixed, percentages must sum to 100 for each Sottocodice, and
 * REGISTRAZIONE_AUTOMATICA requires a FornitoreAutomatismo. On its first save the entity also
 * takes a sequential IntId.
 */
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Movimenti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Results;
using Itenso.TimePeriod;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TormeRa.Common.Attributes;

namespace TormeRa.Model.Spese.AutomatismiSuddivisione
{
	public class AutomatismoSuddivisioneSpesaValidator : AbstractValidator<AutomatismoSuddivisioneSpesa>
	{
		public AutomatismoSuddivisioneSpesaValidator()
		{
			RuleFor(x => x.Gestione).NotNull();
			// NotEmpty fails on null, empty and whitespace-only strings, so Codice must contain
			// visible text.
			RuleFor(x => x.Codice).NotEmpty().NotNull();

			// RuleForEach runs the child validator on every element, and each failure's property
			// name carries the element's index in the collection, for example
			// Ripartizioni[0].Conto.
			RuleForEach(x => x.Ripartizioni).SetValidator(ValidatorFactory.Current.GetValidator<RipartizioneAutomatismo>());


			// Each custom rule turns the ValidationFailure returned by its helper into one failure
			// on the context. A null result adds nothing.
			RuleFor(x => x).Custom((item, context) =>
			{
				ValidationFailure contextFailure = VerificaCodici(item);
				if (contextFailure != null) context.AddFailure(contextFailure.PropertyName, contextFailure.ErrorMessage);
			}
			);

			RuleFor(x => x).Custom((item, context) =>
			{
				ValidationFailure contextFailure = VerificaPercentuali(item);
				if (contextFailure != null) context.AddFailure(contextFailure.PropertyName, contextFailure.ErrorMessage);
			}
			);

			RuleFor(x => x).Custom((item, context) =>
			{
				// Only the REGISTRAZIONE_AUTOMATICA tipologia requires a supplier. With any other
				// Tipologia, a null FornitoreAutomatismo passes.
				if (item.Tipologia == TipoAutomatismo.REGISTRAZIONE_AUTOMATICA)
				{
				if (item.FornitoreAutomatismo == null)
					{
						context.AddFailure("Fornitore Automatismo", "Selezionare un fornitore");
					}
				}
			}
			);

			RuleForEach(x => x.CodiciAutomatismo).SetValidator(ValidatorFactory.Current.GetValidator<AutomatismoSuddivisioneSpesaCodici>());
			RuleForEach(x => x.ConfigurazioniDescrizione).SetValidator(ValidatorFactory.Current.GetValidator<AutomatismoSuddivisioneSpesaConfigDescrizione>());

		}

		/// <summary>
		/// For any TipoAutomatismo other than Parti, the Percentuale values of the rows that share
		/// a Sottocodice must sum to exactly 100. Example: rows A=60, A=30 and B=100 give A a total
		/// of 90, so the message reads "Ripartizione A con percentuale non completa (90.00)", and B
		/// passes. All incomplete groups are gathered into one failure. With no rows there are no
		/// groups, so no failure is produced.
		/// </summary>
		private static ValidationFailure VerificaPercentuali(AutomatismoSuddivisioneSpesa item)
		{
			if (item.TipoAutomatismo == TipoSuddivisione.Parti)
				return null;

			StringBuilder contextMessage = new StringBuilder();
			bool contextFailure = false;
			foreach (var sottocodice in item.Ripartizioni.Select(x => x.Sottocodice).Distinct())
			{
				decimal percentuale = item.Ripartizioni.Where(x => x.Sottocodice == sottocodice).Sum(x => x.Percentuale);
				// Distinct treats null and an empty string as different values, so the two form
				// separate groups with separate sums, although both are shown as <master>.
				string displaySottocodice = string.IsNullOrEmpty(sottocodice) ? "<master>" : sottocodice;
				if (percentuale != 100)
				{
					contextMessage.AppendLine($"Ripartizione {displaySottocodice} con percentuale non completa ({percentuale:0.00})");
					contextFailure = true;
				}
			}

			if (contextFailure) return new ValidationFailure("Percentuali ripartizione", contextMessage.ToString());

			return null;
		}

		/// <summary>
		/// Fails when there is more than one distinct Sottocodice and one of them is null or empty.
		/// For example, {null, "A"} fails, while {"A", "B"} or {null} alone passes, so all rows of
		/// an automatismo are either level 1 or level 2.
		/// </summary>
		private static ValidationFailure VerificaCodici(AutomatismoSuddivisioneSpesa item)
		{
			StringBuilder contextMessage = new StringBuilder();
			bool contextFailure = false;

			List<string> sottocodici = item.Ripartizioni.Select(x => x.Sottocodice).Distinct().ToList();
			if (sottocodici.Count() > 1)
			{
				if (sottocodici.Any(x => x == null || string.IsNullOrEmpty(x)))
				{
					contextMessage.AppendLine($"Impossibile utilizzare suddivisioni livello 1 (senza sottocodice) e suddivisioni livello 2 (con sottocodice) nello stesso automatismo");
					contextFailure = true;
				}
			}

			if (contextFailure) return new ValidationFailure("Codici suddivisione", contextMessage.ToString());

			return null;
		}
	}

	[Validator(typeof(AutomatismoSuddivisioneSpesaValidator))]
	public class AutomatismoSuddivisioneSpesa : TrackedEntity<Guid>, IExternalReference
	{
		public AutomatismoSuddivisioneSpesa() { }
		public AutomatismoSuddivisioneSpesa(Session session) : base(session) { }

		#region Proprietà persistenti

		private Gestione _gestione;
		[Association("Gestione-AutomatismoSuddivisioneSpesa")]
		[DisplayName("Gestione")]
		public Gestione Gestione
		{
			get { return _gestione; }
			set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
		}

		private string _codice;

		[Size(50)]
		[DisplayName("Codice")]
		public string Codice
		{
			get { return _codice; }
			set { SetPropertyValue(nameof(Codice), ref _codice, value); }
		}

		private string _descrizione;

		[Size(400)]
		[DisplayName("Descrizione")]
		public string Descrizione
		{
			get { return _descrizione; }
			set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
		}

        private string _descrizioneSpesaPredefinita;

        [Size(SizeAttribute.Unlimited)]
        [System.ComponentModel.DisplayName("DescrizioneSpesaPredefinita")]
        public string DescrizioneSpesaPredefinita
        {
            get { return _descrizioneSpesaPredefinita; }
            set { SetPropertyValue(nameof(DescrizioneSpesaPredefinita), ref _descrizioneSpesaPredefinita, value); }
        }

        private TipoSuddivisione _tipoAutomatismo;

		[System.ComponentModel.DisplayName("TipoAutomatismo")]
		public TipoSuddivisione TipoAutomatismo
		{
			get { return _tipoAutomatismo; }
			set { SetPropertyValue(nameof(TipoAutomatismo), ref _tipoAutomatismo, value); }
		}

		private TipoAutomatismo _tipologia;

		/// <summary>
		/// Nullable(false) makes the stored column NOT NULL.
		/// </summary>
		[System.ComponentModel.DisplayName("Tipologia"), Nullable(false)]
		public TipoAutomatismo Tipologia
		{
			get { return _tipologia; }
			set { SetPropertyValue(nameof(Tipologia), ref _tipologia, value); }
		}

		private Guid _externalId;
		[DisplayName("ExternalId")]
		public Guid ExternalId
		{
			get { return _externalId; }
			set { SetPropertyValue(nameof(ExternalId), ref _externalId, value); }
		}

		/// <summary>
		/// Aggregated together with DeleteOnRemove means that deleting the parent deletes its rows,
		/// and that removing a row from this collection deletes the row instead of only unlinking
		/// it.
		/// </summary>
		[Association("AutomatismoSuddivisioneSpesa-RipartizioneAutomatismo")]
		[Aggregated, DeleteOnRemove]
		public XPCollection<RipartizioneAutomatismo> Ripartizioni
		{
			get { return GetCollection<RipartizioneAutomatismo>(nameof(Ripartizioni)); }
		}
		#endregion

		private int _intId;
		/// <summary>
		/// IntId is a numeric value held next to the Guid key and is assigned in OnSaving for new
		/// objects.
		/// </summary>
		public int IntId
		{
			get { return _intId; }
			set { SetPropertyValue(nameof(IntId), ref _intId, value); }
		}

		private Anagrafiche.Fornitore _fornitoreAutomatismo;
		[Association("FornitoreAutomatismo-AutomatismoSuddivisioneSpesa")]
		[DisplayName("FornitoreAutomatismo")]
		public Anagrafiche.Fornitore FornitoreAutomatismo
		{
			get { return _fornitoreAutomatismo; }
			set { SetPropertyValue(nameof(FornitoreAutomatismo), ref _fornitoreAutomatismo, value); }
		}

		private TipoCondizione _tipoCondizione;

		[DisplayName("TipoCondizione"), Nullable(false)]
		public TipoCondizione TipoCondizione
		{
			get { return _tipoCondizione; }
			set { SetPropertyValue(nameof(TipoCondizione), ref _tipoCondizione, value); }
		}

		[Association("AutomatismoSuddivisioneSpesaCodici-AutomatismoSuddivisioneSpesa")]
		[Aggregated, DeleteOnRemove]
		public XPCollection<AutomatismoSuddivisioneSpesaCodici> CodiciAutomatismo
		{
			get { return GetCollection<AutomatismoSuddivisioneSpesaCodici>(nameof(CodiciAutomatismo)); }
		}

		[Association("AutomatismoSuddivisioneSpesaConfigDescrizione-AutomatismoSuddivisioneSpesa")]
		[Aggregated, DeleteOnRemove]
		public XPCollection<AutomatismoSuddivisioneSpesaConfigDescrizione> ConfigurazioniDescrizione
		{
			get { return GetCollection<AutomatismoSuddivisioneSpesaConfigDescrizione>(nameof(ConfigurazioniDescrizione)); }
		}
		/// <summary>
		/// For a new object, IntId becomes one more than the highest IntId among the stored rows
		/// and among the other AutomatismoSuddivisioneSpesa objects waiting in the same save.
		/// Example: a stored maximum of 7, plus another new object in this batch already set to 8,
		/// gives 9. With no rows and no other pending objects it gives 1.
		/// </summary>
		protected override void OnSaving()
		{
			base.OnSaving();
			if (IsNew)
			{
				var query = Session.Query<AutomatismoSuddivisioneSpesa>();
				// Any() guards Max, which has no value to return over zero rows.
				int maxSalvato = query.Any() ? query.Select(x => x.IntId).Max() : 0;
				// Objects pending in this session are not in the database yet, so they are read
				// from GetObjectsToSave. DefaultIfEmpty(0) keeps Max working when no other object
				// is pending, and leaving out this object keeps its own current value out of the
				// maximum.
				int maxInSalvataggio = Session.GetObjectsToSave().OfType<AutomatismoSuddivisioneSpesa>().Where(x => x != this).Select(x => x.IntId).DefaultIfEmpty(0).Max();
				IntId = Math.Max(maxSalvato, maxInSalvataggio) + 1;
			}
		}
	}

	public class RipartizioneAutomatismoValidator : AbstractValidator<RipartizioneAutomatismo>
	{
		public RipartizioneAutomatismoValidator()
		{
			RuleFor(x => x.Conto).NotNull();
			// The 0 to 100 range is checked only when the parent's TipoAutomatismo is Percentuale.
			// The condition reads x.Automatismo, so the row must be linked to a parent when it is
			// validated.
			RuleFor(x => x.Percentuale).InclusiveBetween(0, 100).When(x => x.Automatismo.TipoAutomatismo == TipoSuddivisione.Percentuale);
		}
	}

	[Validator(typeof(RipartizioneAutomatismoValidator))]
	public class RipartizioneAutomatismo : TrackedEntity<Guid>
	{
		public RipartizioneAutomatismo() { }
		public RipartizioneAutomatismo(Session session) : base(session) { }

		#region Proprietà persistenti
		
		private AutomatismoSuddivisioneSpesa _automatismo;
		/// <summary>
		/// This name matches the one on the parent's Ripartizioni, which lets XPO keep Automatismo
		/// and that collection in step.
		/// </summary>
		[Association("AutomatismoSuddivisioneSpesa-RipartizioneAutomatismo")]
		[DisplayName("Automatismo")]
		public AutomatismoSuddivisioneSpesa Automatismo
		{
			get { return _automatismo; }
			set { SetPropertyValue(nameof(Automatismo), ref _automatismo, value); }
		}

		private string _sottocodice;

		[Size(50)]
		[DisplayName("Sottocodice")]
		public string Sottocodice
		{
			get { return _sottocodice; }
			set { SetPropertyValue(nameof(Sottocodice), ref _sottocodice, value); }
		}

		private Conto _conto;
		[Association("Conto-RipartizioneAutomatismo")]
		[DisplayName("Conto")]
		public Conto Conto
		{
			get { return _conto; }
			set { SetPropertyValue(nameof(Conto), ref _conto, value); }
		}

		private decimal _percentuale;

		[DisplayName("Percentuale")]
		public decimal Percentuale
		{
			get { return _percentuale; }
			set { SetPropertyValue(nameof(Percentuale), ref _percentuale, value); }
		}

        private string _descrizioneSpesaPredefinita;

        [Size(SizeAttribute.Unlimited)]
        [System.ComponentModel.DisplayName("DescrizioneSpesaPredefinita")]
        public string DescrizioneSpesaPredefinita
        {
            get { return _descrizioneSpesaPredefinita; }
            set { SetPropertyValue(nameof(DescrizioneSpesaPredefinita), ref _descrizioneSpesaPredefinita, value); }
        }
        #endregion
    }
}
