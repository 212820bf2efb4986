/*
 * Defines a persisted XPO entity that belongs to a Gestione and holds a code, two descriptions,
 * and a distribution criterion. The criterion is backed by either a millesimal table or a reading,
 * together with flags that choose which ownership quotas count. Before deletion, OnDeleting
 * refuses while any linked preventivo, consuntivo or detrazione allocation still carries a nonzero
 * amount, or while custom holder splits exist; only then does it detach the Conti. The
 * GetValoreMillesimi methods return either a single per-head quota or a combination of quotas
 * computed by QuoteUtils, depending on the criterion. MastroValidator checks the code and
 * description lengths and validates each child Conto.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Validation;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Utils;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Letture;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.Subentri;

namespace TormeRa.Model.Gestioni.PianoDeiConti
{
	/// <summary>
	/// Validation is delegated to MastroValidator, defined at the end of this file.
	/// </summary>
	[Validator(typeof(MastroValidator))]
	public class Mastro : ConvertedEntity<Guid>, IExternalReference
	{
		#region Messages

		protected override void OnDeleting()
		{           
			// The base handler runs first; every check below is done afterwards and throws
			// ModelException to stop the deletion.
			base.OnDeleting();

			// Only allocations with a nonzero Importo block deletion, so voci whose allocations
			// are all zero do not stop it.
			if (VociPreventivi.Any(x => x.ContiPreventivo.Any(c => c.Ripartizioni.Any(r => r.Importo != 0))))
			{
				throw new ModelException(this, "Matro ripartizioni preventivo collegate");
			}

			if (VociConsuntivi.Any(x => x.ContiConsuntivo.Any(c => c.Ripartizioni.Any(r => r.Importo != 0))))
			{
				throw new ModelException(this, "Mastro ripartizioni consuntivo collegate");
			}

			if (VociDetrazioni.Any(x => x.ContiDetrazione.Any(c => c.Ripartizioni.Any(r => r.Importo != 0))))
			{
				throw new ModelException(this, "Mastro ripartizioni detrazioni fiscali collegate");
			}

			// Unlike the checks above, any custom split blocks deletion whatever its amounts,
			// because only the count is tested.
			if (SuddivisioniIntestatari.Count > 0)
			{
				throw new ModelException(this, "Mastro con suddivisioni personalizzate collegate");
			}

			// This is reached only when every check has passed, so a refused deletion detaches
			// nothing here.
			RimuoviRelazione(Conti);
		}

		#region Accesso proprietà

		/// <summary>
		/// Builds a label for the distribution criterion, followed by the period description in
		/// parentheses when it is not blank. For example, Quote with table "Scala A" and period
		/// "Ordinario" gives "Scala A (Ordinario)". For criteria other than Quote and
		/// LetturaContatori the description stays empty, so the result is either " (Ordinario)"
		/// with a leading space or an empty string.
		/// </summary>
		public String RiferimentoCriterioRiparto
		{
			get
			{
				string descrizioneEsercizio = string.Empty;
				string descrizione = string.Empty;
				if (Periodo != null)
				{
					descrizioneEsercizio = Periodo.Descrizione;
				}

				switch (CriterioRiparto)
				{
					case CriterioRiparto.Quote:
						descrizione = Tabella != null ? Tabella.Descrizione : ">MANCA TABELLA<";
						break;
					case CriterioRiparto.LetturaContatori:
						descrizione = Lettura != null ? Lettura.Descrizione : ">MANCA LETTURA<";
						// The voce code is appended only when it is not blank; for example,
						// reading "Acqua" with code "AF" gives "Acqua [VOCE=AF]".
						if (!string.IsNullOrWhiteSpace(LetturaCodiceVoce))
						{
							descrizione += " [VOCE=" + LetturaCodiceVoce + "]";
						}
						break;
				}
				return string.Format("{0}{1}", descrizione, string.IsNullOrWhiteSpace(descrizioneEsercizio) ? "" : string.Format(" ({0})", descrizioneEsercizio));
			}
		}

		/// <summary>
		/// Print variant of RiferimentoCriterioRiparto: a missing table or reading shows "-"
		/// instead of a warning, and the voce code goes in parentheses. For example, reading
		/// "Acqua" with code "AF" and period "Ordinario" gives "Acqua (AF) (Ordinario)".
		/// </summary>
		public String RiferimentoCriterioRipartoPerStampe
		{
			get
			{
				string descrizioneEsercizio = string.Empty;
				string descrizione = string.Empty;
				if (Periodo != null)
				{
					descrizioneEsercizio = Periodo.Descrizione;
				}

				switch (CriterioRiparto)
				{
					case CriterioRiparto.Quote:
						descrizione = Tabella != null ? Tabella.Descrizione : "-";
						break;
					case CriterioRiparto.LetturaContatori:
						descrizione = Lettura != null ? Lettura.Descrizione : "-";
						if (!string.IsNullOrWhiteSpace(LetturaCodiceVoce))
						{
							descrizione += " (" + LetturaCodiceVoce + ")";
						}
						break;
				}
				return string.Format("{0}{1}", descrizione, string.IsNullOrWhiteSpace(descrizioneEsercizio) ? "" : string.Format(" ({0})", descrizioneEsercizio));
			}
		}

		public String DescrizioneLookupEstesa
		{
			get
			{
				// The 00 format pads the code to at least two digits: Codice 5 with "Pulizie"
				// gives "05 Pulizie", while 123 prints all three digits.
				return string.Format("{0:00} {1}", Codice, Descrizione);
			}
		}

		public String IntestazioneGriglie
		{
			get
			{
				// The newline puts the padded code and the short description on two lines, e.g.
				// "05" above "Pulizie".
				return string.Format("{0:00}\n{1}", Codice, DescrizioneBreve);
			}
		}

		/// <summary>
		/// For per-head, per-subject, household and meter-reading criteria the single quota is
		/// returned unchanged. Any other criterion passes this entity's four flags, together with
		/// the four quotas, to QuoteUtils.GetValoreQuota.
		/// </summary>
		public Decimal GetValoreMillesimi(decimal quotaConduzione, decimal quotaUsufrutto, decimal quotaProprieta, decimal quotaNudaProprieta, decimal quotaUnica)
		{
			if (CriterioRiparto == CriterioRiparto.ProIntestatario ||
			   CriterioRiparto == CriterioRiparto.ProSoggetto ||
			   CriterioRiparto == CriterioRiparto.ComponentiNucleoFamiliare ||
			   CriterioRiparto == CriterioRiparto.ComponentiNucleoFamiliarePerPiano ||
			   CriterioRiparto == CriterioRiparto.LetturaContatori)
			{
				return quotaUnica;
			}
			return QuoteUtils.GetValoreQuota(Conduzione, Usufrutto, Proprieta, NudaProprieta, quotaConduzione, quotaUsufrutto, quotaProprieta, quotaNudaProprieta);
		}

		/// <summary>
		/// Conduction-side value. LetturaContatori is not in this list, so meter-reading masters
		/// take the QuoteUtils path here, unlike in GetValoreMillesimi. Only the Conduzione and
		/// Usufrutto flags and quotas are passed; the property flags are forced to false and their
		/// quotas to 0.
		/// </summary>
		public Decimal GetValoreMillesimiConduzione(decimal quotaConduzione, decimal quotaUsufrutto, decimal quotaProprieta, decimal quotaNudaProprieta, decimal quotaUnica)
		{
			if (CriterioRiparto == CriterioRiparto.ProIntestatario ||
			   CriterioRiparto == CriterioRiparto.ProSoggetto ||
			   CriterioRiparto == CriterioRiparto.ComponentiNucleoFamiliare ||
			   CriterioRiparto == CriterioRiparto.ComponentiNucleoFamiliarePerPiano)
			{
				return quotaUnica;
			}
			return QuoteUtils.GetValoreQuota(Conduzione, Usufrutto, false, false, quotaConduzione, quotaUsufrutto, 0, 0);
		}

		/// <summary>
		/// Property-side value, mirroring the conduction variant. Conduction is always excluded,
		/// and usufruct is passed as counting only when
		/// SuddivisioneSpeseIncludiUsufruttoPerProprieta is set, alongside the Proprieta and
		/// NudaProprieta flags.
		/// </summary>
		public Decimal GetValoreMillesimiProprieta(decimal quotaConduzione, decimal quotaUsufrutto, decimal quotaProprieta, decimal quotaNudaProprieta, decimal quotaUnica)
		{
			if (CriterioRiparto == CriterioRiparto.ProIntestatario ||
			   CriterioRiparto == CriterioRiparto.ProSoggetto ||
			   CriterioRiparto == CriterioRiparto.ComponentiNucleoFamiliare ||
			   CriterioRiparto == CriterioRiparto.ComponentiNucleoFamiliarePerPiano)
			{
				return quotaUnica;
			}
			return QuoteUtils.GetValoreQuota(false, SuddivisioneSpeseIncludiUsufruttoPerProprieta, Proprieta, NudaProprieta, 0, quotaUsufrutto, quotaProprieta, quotaNudaProprieta);
		}

		#endregion

		#endregion

		#region Construction

		public Mastro()
		{
		}

		/// <summary>
		/// Session-bound constructor used to create or load the entity within an XPO session.
		/// </summary>
		public Mastro(Session session)
			: base(session)
		{
		}

		#endregion

		#region Proprietà

		private int _codice;
		private Boolean _conduzione;
		private CriterioRiparto _criterioRiparto;
		private String _descrizione;
		private String _descrizioneBreve;
		private Gestione _gestione;
		private Boolean _nudaProprieta;
		private PeriodoGestione _periodo;
		private Boolean _proprieta;
		private TabellaMillesimale _tabella;
		private Boolean _usufrutto;
		private Lettura _lettura;
		private string _letturaCodiceVoce;
		private Boolean _suddivisioneSpese;
		private Boolean _suddivisioneSpeseIncludiUsufruttoPerProprieta;
		private int _percentualeConduzione;
		private int _percentualeProprieta;
		private Guid _externalId;
		private Boolean _attivaRiduzione;
		private int _percentualeRiduzione;
		private Boolean _webEnabled;
		private Boolean _registrazioneSinistri;

		/// <summary>
		/// Gestione di appartenenza
		/// </summary>
		[Association("Gestione-Mastro")]
		[DisplayName("Gestione")]
		public Gestione Gestione
		{
			get { return _gestione; }
			set { SetPropertyValue("Gestione", ref _gestione, value); }
		}

		/// <summary>
		/// Codice del mastro
		/// </summary>
		[DisplayName("Codice")]
		public Int32 Codice
		{
			get { return _codice; }
			set { SetPropertyValue("Codice", ref _codice, value); }
		}

		/// <summary>
		/// Descrizione
		/// </summary>
		[Size(200)]
		[DisplayName("Descrizione")]
		public String Descrizione
		{
			get { return _descrizione; }
			set
			{
				// While values are loaded from storage the short description is left as stored.
				// Otherwise it follows the description whenever it is blank or still equals the
				// first 50 characters of the old description. For example, "Spese generali"
				// changed to "Spese generali B" updates a matching short text, but a short text
				// edited to "Generali" is kept. The comparison reads _descrizione before
				// SetPropertyValue replaces it, and the 50-character cut matches the Size(50) of
				// DescrizioneBreve.
				if (!IsLoading)
				{
					string oldValue = _descrizione.SafeLeft(50);
					string newValue = value.SafeLeft(50);
					if (DescrizioneBreve == oldValue || string.IsNullOrWhiteSpace(DescrizioneBreve))
					{
						DescrizioneBreve = newValue;
					}
				}
				SetPropertyValue("Descrizione", ref _descrizione, value);
			}
		}

		/// <summary>
		/// Descrizione breve
		/// </summary>
		[Size(50)]
		[DisplayName("DescrizioneBreve")]
		public String DescrizioneBreve
		{
			get { return _descrizioneBreve; }
			set { SetPropertyValue("DescrizioneBreve", ref _descrizioneBreve, value); }
		}

		[Association("TabellaMillesimale-Mastro")]
		[DisplayName("Tabella")]
		public TabellaMillesimale Tabella
		{
			get { return _tabella; }
			set { SetPropertyValue("Tabella", ref _tabella, value); }
		}

		[Association("Lettura-Mastro")]
		[DisplayName("Lettura")]
		public Lettura Lettura
		{
			get { return _lettura; }
			set { SetPropertyValue("Lettura", ref _lettura, value); }
		}

		/// <summary>
		/// Stored with a maximum length of 8; used in both RiferimentoCriterioRiparto labels when
		/// not blank.
		/// </summary>
		[Size(8)]
		[System.ComponentModel.DisplayName("LetturaCodiceVoce")]
		public string LetturaCodiceVoce
		{
			get { return _letturaCodiceVoce; }
			set { SetPropertyValue("LetturaCodiceVoce", ref _letturaCodiceVoce, value); }
		}

		[Association("PeriodoGestione-Mastro")]
		[DisplayName("Periodo")]
		public PeriodoGestione Periodo
		{
			get { return _periodo; }
			set { SetPropertyValue("Periodo", ref _periodo, value); }
		}

		[DisplayName("CriterioRiparto")]
		public CriterioRiparto CriterioRiparto
		{
			get { return _criterioRiparto; }
			set { SetPropertyValue("CriterioRiparto", ref _criterioRiparto, value); }
		}

		/// <summary>
		/// Indica se i millesimi devono essere considerati ai fini delle spese conduzione
		/// </summary>
		[DisplayName("Conduzione")]
		public Boolean Conduzione
		{
			get { return _conduzione; }
			set { SetPropertyValue("Conduzione", ref _conduzione, value); }
		}

		/// <summary>
		/// Indica se i millesimi devono essere considerati ai fini delle spese proprietà
		/// </summary>
		[DisplayName("Proprieta")]
		public Boolean Proprieta
		{
			get { return _proprieta; }
			set { SetPropertyValue("Proprieta", ref _proprieta, value); }
		}

		/// <summary>
		/// Indica se i millesimi devono essere considerati ai fini delle spese usufrutto
		/// </summary>
		[DisplayName("Usufrutto")]
		public Boolean Usufrutto
		{
			get { return _usufrutto; }
			set { SetPropertyValue("Usufrutto", ref _usufrutto, value); }
		}

		/// <summary>
		/// Indica se i millesimi devono essere considerati ai fini delle spese nuda proprietà
		/// </summary>
		[DisplayName("NudaProprieta")]
		public Boolean NudaProprieta
		{
			get { return _nudaProprieta; }
			set { SetPropertyValue("NudaProprieta", ref _nudaProprieta, value); }
		}

		/// <summary>
		/// Indica se la ripartizione è suddivisa in conduzione e proprietà
		/// </summary>
		[DisplayName("SuddivisioneSpese")]
		public Boolean SuddivisioneSpese
		{
			get { return _suddivisioneSpese; }
			set { SetPropertyValue("SuddivisioneSpese", ref _suddivisioneSpese, value); }
		}

		/// <summary>
		/// Indica se la ripartizione tiene conto dell'usufrutto per le spese di proprietà
		/// </summary>
		[System.ComponentModel.DisplayName("SuddivisioneSpeseIncludiUsufruttoPerProprieta")]
		public Boolean SuddivisioneSpeseIncludiUsufruttoPerProprieta
		{
			get { return _suddivisioneSpeseIncludiUsufruttoPerProprieta; }
			set { SetPropertyValue("SuddivisioneSpeseIncludiUsufruttoPerProprieta", ref _suddivisioneSpeseIncludiUsufruttoPerProprieta, value); }
		}

		/// <summary>
		/// Percentuale delle spese di conduzione
		/// </summary>
		[DisplayName("PercentualeConduzione")]
		public int PercentualeConduzione
		{
			get { return _percentualeConduzione; }
			set { SetPropertyValue("PercentualeConduzione", ref _percentualeConduzione, value); }
		}

		/// <summary>
		/// Percentuale delle spese di proprietà
		/// </summary>
		[DisplayName("PercentualeProprieta")]
		public int PercentualeProprieta
		{
			get { return _percentualeProprieta; }
			set { SetPropertyValue("PercentualeProprieta", ref _percentualeProprieta, value); }
		}

		[DisplayName("ExternalId")]
		public Guid ExternalId
		{
			get { return _externalId; }
			set { SetPropertyValue("ExternalId", ref _externalId, value); }
		}

		[System.ComponentModel.DisplayName("AttivaRiduzione")]
		public Boolean AttivaRiduzione
		{
			get { return _attivaRiduzione; }
			set { SetPropertyValue("AttivaRiduzione", ref _attivaRiduzione, value); }
		}

		[System.ComponentModel.DisplayName("PercentualeRiduzione")]
		public int PercentualeRiduzione
		{
			get { return _percentualeRiduzione; }
			set { SetPropertyValue("PercentualeRiduzione", ref _percentualeRiduzione, value); }
		}

		[System.ComponentModel.DisplayName("WebEnabled")]
		public Boolean WebEnabled
		{
			get { return _webEnabled; }
			set { SetPropertyValue("WebEnabled", ref _webEnabled, value); }
		}

		public Boolean RegistrazioneSinistri
		{
			get { return _registrazioneSinistri; }
			set { SetPropertyValue("RegistrazioneSinistri", ref _registrazioneSinistri, value); }
		}

		#endregion

		#region Associazioni

		/// <summary>
		/// These are the accounts that OnDeleting detaches and that MastroValidator validates one
		/// by one.
		/// </summary>
		[Association("Mastro-Conto")]
		[DeleteOnRemove]
		[ForceClone]
		[SortCollection("Codice")]
		public XPCollection<Conto> Conti
		{
			get { return GetCollection<Conto>("Conti"); }
		}

		/// <summary>
		/// The three aggregated voci collections are the ones scanned in OnDeleting for nonzero
		/// allocations.
		/// </summary>
		[Aggregated]
		[Association("Mastro-MastroPreventivo")]
		public XPCollection<MastroPreventivo> VociPreventivi
		{
			get { return GetCollection<MastroPreventivo>("VociPreventivi"); }
		}

		[Aggregated]
		[Association("Mastro-MastroConsuntivo")]
		public XPCollection<MastroConsuntivo> VociConsuntivi
		{
			get { return GetCollection<MastroConsuntivo>("VociConsuntivi"); }
		}

		[Aggregated]
		[Association("Mastro-MastroAnnoDetrazione")]
		public XPCollection<MastroAnnoDetrazione> VociDetrazioni
		{
			get { return GetCollection<MastroAnnoDetrazione>("VociDetrazioni"); }
		}

		/// <summary>
		/// OnDeleting refuses deletion while this collection has any item.
		/// </summary>
		[Aggregated]
		[Association("Mastro-SuddivisioneImportiIntestatarioPercentuale")]
		public XPCollection<SuddivisioneImportiIntestatarioPercentuale> SuddivisioniIntestatari
		{
			get { return GetCollection<SuddivisioneImportiIntestatarioPercentuale>("SuddivisioniIntestatari"); }
		}

	[Aggregated]
	[Association("Mastro-SuddivisioneImportiIntestatarioSubentro")]
	public XPCollection<SuddivisioneImportiIntestatarioSubentro> SuddivisioniIntestatariSubentro
	{
		get { return GetCollection<SuddivisioneImportiIntestatarioSubentro>("SuddivisioniIntestatariSubentro"); }
	}

		#endregion

		/// <summary>
		/// XPO calls this only for newly created objects. It sets the defaults so that conduction
		/// and property quotas count while usufruct and bare ownership do not, and enables the web
		/// flag.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();

			Conduzione = true;
			Proprieta = true;
			Usufrutto = false;
			NudaProprieta = false;

			WebEnabled = true;
		}
	}

	public class MastroValidator : AbstractValidator<Mastro>
	{
		public MastroValidator()
		{
			// NotEmpty on an int rejects the default value 0, so Codice must be nonzero.
			RuleFor(x => x.Codice).NotEmpty();
			// The 200 upper bound matches the Size(200) column of Descrizione.
			RuleFor(x => x.Descrizione).NotEmpty().Length(3, 200);
			// The 50 upper bound matches the Size(50) column and the 50-character cut in the
			// Descrizione setter.
			RuleFor(x => x.DescrizioneBreve).NotEmpty().Length(3, 50);
			// Each Conto is checked with the validator that ValidatorFactory.Current supplies, so
			// failures in child accounts are reported on this Mastro.
			RuleForEach(x => x.Conti).SetValidator(ValidatorFactory.Current.GetValidator<Conto>());
		}
	}
}
