/*
 * Defines the stored XPO entity for one item of a reading (Lettura). Its persisted fields go
 * through SetPropertyValue so that XPO tracks changes, and its child rows for roles, bands and
 * dates are owned by the item. The computed members read those rows and the parent Lettura. They
 * give a formula status, a text label for the roles, and the list of active holders the item
 * applies to. ModificaData changes reference dates on the matching items of every holder in the
 * same reading.
 */
namespace TormeRa.Model.Gestioni.Letture {
	using System;
	using System.Linq;
	using DevExpress.Xpo;
	using DevExpress.Data.Filtering;
	using System.Collections.Generic;
	using System.ComponentModel;
	using DevExpress.Xpo.DB;
	using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
	
	using TormeRa.Common.Attributes;
	using System.Drawing;
	using TormeRa.Common.ValueConverters;
	using TormeRa.Common.Extensions;
	using TormeRa.Model.Gestioni.CriteriRiparto;
	using TormeRa.Model.Studi;
	using TormeRa.Common;
	using TormeRa.Common.Interfaces;
	using System.Xml.Serialization;
	
	public partial class LetturaVoce : TrackedEntity<Guid>, ILookupItem {
		public LetturaVoce() {
		}
		public LetturaVoce(Session session)
			: base(session) {
		}
		/// <summary>
		/// XPO calls AfterConstruction only for newly created objects, not for objects loaded from
		/// the database, so these defaults never overwrite stored values. The default Descrizione
		/// is not empty, so a new item passes that validation rule at once.
		/// </summary>
		public override void AfterConstruction() {
			base.AfterConstruction();
			Descrizione = "Lettura";
			Tipo = TipoVoceLettura.Normale;
			Coefficiente = 1f;
			Colore = Color.White;
		}
		Lettura _lettura;
		[Association("Lettura-LetturaVoce")]
		[DevExpress.Xpo.DisplayName("Lettura")]
		public Lettura Lettura {
			get {
				return _lettura;
			}
			set {
				// SetPropertyValue stores the value and raises change notification, so the session
				// knows the object has been modified.
				SetPropertyValue<Lettura>(nameof(Lettura), ref _lettura, value);
			}
		}
		int _ordinamento;
		[DisplayName("Ordinamento")]
		public int Ordinamento {
			get {
				return _ordinamento;
			}
			set {
				SetPropertyValue(nameof(Ordinamento), ref _ordinamento, value);
			}
		}
		TipoVoceLettura _tipo;
		[DisplayName("Tipo")]
		public TipoVoceLettura Tipo {
			get {
				return _tipo;
			}
			set {
				SetPropertyValue<TipoVoceLettura>(nameof(Tipo), ref _tipo, value);
			}
		}
		string _descrizione;
		/// <summary>
		/// The database column holds at most 20 characters, and the validator also requires the
		/// text to be non-empty.
		/// </summary>
		[Size(20)]
		[DisplayName("Descrizione")]
		public string Descrizione {
			get {
				return _descrizione;
			}
			set {
				SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
			}
		}
		string _codice;
		/// <summary>
		/// The column holds at most 8 characters. ModificaData uses this code to find the matching
		/// items under each holder, so renaming it changes which items that method updates.
		/// </summary>
		[Size(8)]
		[DisplayName("Codice")]
		public string Codice {
			get {
				return _codice;
			}
			set {
				SetPropertyValue(nameof(Codice), ref _codice, value);
			}
		}
		string _riferimentoVoce;
		[Size(80)]
		[DisplayName("RiferimentoVoce")]
		public string RiferimentoVoce {
			get {
				return _riferimentoVoce;
			}
			set {
				SetPropertyValue(nameof(RiferimentoVoce), ref _riferimentoVoce, value);
			}
		}
		string _formula;
		/// <summary>
		/// Size(-1) maps the column to unlimited text.
		/// </summary>
		[Size(-1)]
		[DisplayName("Formula")]
		public string Formula {
			get {
				return _formula;
			}
			set {
				SetPropertyValue(nameof(Formula), ref _formula, value);
				// Clearing the cached parse state stops an old error or old tokens from outliving
				// an edit. Until the formula is parsed again, StatoFormula reports Compilata for
				// any non-blank text.
				ParseError = false;
				Tokens = null;
			}
		}
		bool _definizioneVariabileNucleiFamialiri;
		[DisplayName("DefinizioneVariabileNucleiFamialiri")]
		public bool DefinizioneVariabileNucleiFamialiri {
			get {
				return _definizioneVariabileNucleiFamialiri;
			}
			set {
				SetPropertyValue(nameof(DefinizioneVariabileNucleiFamialiri), ref _definizioneVariabileNucleiFamialiri, value);
			}
		}
		bool _definizioneVariabilePiano;
		[DisplayName("DefinizioneVariabilePiano")]
		public bool DefinizioneVariabilePiano {
			get {
				return _definizioneVariabilePiano;
			}
			set {
				SetPropertyValue(nameof(DefinizioneVariabilePiano), ref _definizioneVariabilePiano, value);
			}
		}
		bool _definizioneVariabileGiorniConduzione;
		[DisplayName("DefinizioneVariabileGiorniConduzione")]
		public bool DefinizioneVariabileGiorniConduzione {
			get {
				return _definizioneVariabileGiorniConduzione;
			}
			set {
				SetPropertyValue(nameof(DefinizioneVariabileGiorniConduzione), ref _definizioneVariabileGiorniConduzione, value);
			}
		}
		bool _definizioneVariabileGiorniPeriodo;
		[DisplayName("DefinizioneVariabileGiorniPeriodo")]
		public bool DefinizioneVariabileGiorniPeriodo {
			get {
				return _definizioneVariabileGiorniPeriodo;
			}
			set {
				SetPropertyValue(nameof(DefinizioneVariabileGiorniPeriodo), ref _definizioneVariabileGiorniPeriodo, value);
			}
		}
		float _coefficiente;
		[DisplayName("Coefficiente")]
		public float Coefficiente {
			get {
				return _coefficiente;
			}
			set {
				SetPropertyValue<float>(nameof(Coefficiente), ref _coefficiente, value);
			}
		}
		Color _colore;
		[DisplayName("Colore")]
		[ValueConverter(typeof(ColorValueConverter))]
		public Color Colore {
			get {
				return _colore;
			}
			set {
				SetPropertyValue<Color>(nameof(Colore), ref _colore, value);
			}
		}
		bool _valoreIntermedio;
		[DisplayName("ValoreIntermedio")]
		public bool ValoreIntermedio {
			get {
				return _valoreIntermedio;
			}
			set {
				SetPropertyValue(nameof(ValoreIntermedio), ref _valoreIntermedio, value);
			}
		}
		ModalitaFasceLettura _modalitaFasce;
		[DisplayName("ModalitaFasce")]
		public ModalitaFasceLettura ModalitaFasce {
			get {
				return _modalitaFasce;
			}
			set {
				SetPropertyValue<ModalitaFasceLettura>(nameof(ModalitaFasce), ref _modalitaFasce, value);
			}
		}
		FiltroResidenti _filtroResidenti;
		[DisplayName("FiltroResidenti")]
		public FiltroResidenti FiltroResidenti {
			get {
				return _filtroResidenti;
			}
			set {
				SetPropertyValue<FiltroResidenti>(nameof(FiltroResidenti), ref _filtroResidenti, value);
			}
		}
		FiltroUtilizzoUnita _filtroUtilizzoUnita;
		[DisplayName("FiltroUtilizzoUnita")]
		public FiltroUtilizzoUnita FiltroUtilizzoUnita {
			get {
				return _filtroUtilizzoUnita;
			}
			set {
				SetPropertyValue<FiltroUtilizzoUnita>(nameof(FiltroUtilizzoUnita), ref _filtroUtilizzoUnita, value);
			}
		}

		/// <summary>
		/// ParseError is checked before the text. For example, a formula of "x+" with ParseError
		/// set gives Errore, and a whitespace-only formula with no error gives Assente.
		/// </summary>
		public LetturaVoceStatoFormula StatoFormula
		{
			get
			{
				if (ParseError) return LetturaVoceStatoFormula.Errore;
				if (!String.IsNullOrWhiteSpace(Formula)) return LetturaVoceStatoFormula.Compilata;
				return LetturaVoceStatoFormula.Assente;
			}
		}

		public string RuoliTesto
		{
			get
			{
				// When there are no roles, the label is "-". This guard also keeps Aggregate from
				// running on an empty sequence, where it would throw.
				if (Ruoli == null || Ruoli.Count == 0) return "-";
				// The role rows are sorted with their default comparer, and their short
				// descriptions are joined with ", ". For example, two roles with the short names A
				// and B give "A, B".
				return Ruoli.OrderBy(x => x).Select(x => x.Ruolo.GetDescrizioneBreve()).Aggregate((current, next) => current + ", " + next);
			}
		}

		public System.Collections.Generic.List<LetturaIntestatario> LettureInteressate
		{
			get
			{
				// This starts from the active holders of the parent Lettura, so Lettura must be
				// set. The filters below are applied one after another, so a holder must pass all
				// of them.
				var letture = Lettura.Intestatari.Where(x => x.Attivo).ToList();
				
				// With Tutti the residence filter is skipped. With Residenti only residents are
				// kept, and any other value keeps only non-residents.
				if (FiltroResidenti != FiltroResidenti.Tutti)
				{
					if (FiltroResidenti == FiltroResidenti.Residenti) letture = letture.Where(x => x.Intestatario.Residente).ToList();
					else letture = letture.Where(x => !x.Intestatario.Residente).ToList();
				}
				
				// With Abitativo only residential units are kept. Any other value except Tutti
				// keeps only units marked Commericiale, so units with any other use are dropped.
				if (FiltroUtilizzoUnita != FiltroUtilizzoUnita.Tutti)
				{
					if (FiltroUtilizzoUnita == FiltroUtilizzoUnita.Abitativo) letture = letture.Where(x => x.Intestatario.UnitaImmobiliare.Utilizzo == UtilizzoUnitaImmobiliare.Abitativo).ToList();
					else letture = letture.Where(x => x.Intestatario.UnitaImmobiliare.Utilizzo == UtilizzoUnitaImmobiliare.Commericiale).ToList();
				}

				// An empty role list adds no role filter. Otherwise a holder is kept only if its
				// UltimoTipoRuolo matches at least one role row.
				if (Ruoli.Count > 0)
				{
					letture = letture.Where(x => Ruoli.Any(r => r.Ruolo == x.Intestatario.UltimoTipoRuolo)).ToList();
				}
				
				return letture;
			}
		}
	
		/// <summary>
		/// Aggregated together with DeleteOnRemove makes each role row owned by this item: it is
		/// deleted with the item, and also when it is removed from the collection.
		/// </summary>
		[Association("LetturaVoce-LetturaRuoloVoce"), Aggregated]
		[DeleteOnRemove]
		public XPCollection<LetturaRuoloVoce> Ruoli {
			get {
				return GetCollection<LetturaRuoloVoce>(nameof(Ruoli));
			}
		}

		[Association("LetturaVoce-LetturaFasciaVoce"), Aggregated]
		[DeleteOnRemove]
		public XPCollection<LetturaFasciaVoce> Fasce {
			get {
				return GetCollection<LetturaFasciaVoce>(nameof(Fasce));
			}
		}

		[Association("LetturaVoce-LetturaDataVoce"), Aggregated]
		[DeleteOnRemove]
		public XPCollection<LetturaDataVoce> Date {
			get {
				return GetCollection<LetturaDataVoce>(nameof(Date));
			}
		}
		/// <summary>
		/// This implements the ILookupItem display text by returning Descrizione unchanged.
		/// </summary>
		public string DescrizioneLookup { get { return Descrizione; } }

		Gestioni.CriteriRiparto.TabellaMillesimale _tabellaMillesimale;
		[Association("TabellaMillesimale-LetturaVoce")]
		[DevExpress.Xpo.DisplayName("TabellaMillesimale")]
		public Gestioni.CriteriRiparto.TabellaMillesimale TabellaMillesimale {
			get {
				return _tabellaMillesimale;
			}
			set {
				SetPropertyValue<Gestioni.CriteriRiparto.TabellaMillesimale>(nameof(TabellaMillesimale), ref _tabellaMillesimale, value);
			}
		}

		public void ModificaData(DateTime dataRiferimento, DateTime nuovoValore)
		{
			// This looks at every holder of the parent Lettura, not only active ones. It takes the
			// items whose Codice equals this item's code, then those items' date values.
			// DataRiferimento must equal dataRiferimento exactly, time included, before it is
			// replaced with nuovoValore. ToList collects the matches before any of them is
			// changed.
			Lettura.Intestatari.SelectMany(x => x.Voci).Where(x => x.Codice == Codice).SelectMany(x => x.ValoriDate).Where(x => x.DataRiferimento == dataRiferimento).ToList().ForEach(x => x.DataRiferimento = nuovoValore);
		}
	}

}
