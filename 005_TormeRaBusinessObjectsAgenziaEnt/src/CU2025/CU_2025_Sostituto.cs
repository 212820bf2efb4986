using YAXLib;
using ReactiveUI;
using TormeRa.Core;
using TormeRa.Common;

using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2025
{
    /// <summary>
    /// Validatore della classe CU_2025_Sostituto
    /// </summary>
    public class CU_2025_SostitutoValidator: AbstractValidator<CU_2025_Sostituto>
	{
		public CU_2025_SostitutoValidator()
		{
		    // Length(11, 16) accepts both the 11-character numeric code used by companies and the
		    // 16-character code used by individuals; a null code is skipped by Length, so NotNull
		    // rejects it.
		    RuleFor(x => x.CodiceFiscale)
				.NotNull()
				.Length(11, 16);
			// Upper bounds match the declared field sizes in the summaries: Denominazione A(60),
			// Telefono up to 12, Email up to 100; the minimum of 0 lets these fields stay empty.
			RuleFor(x => x.Denominazione)
				.Length(0, 60);
			RuleFor(x => x.Telefono)
				.Length(0, 12);
			RuleFor(x => x.Email)
				.Length(0, 100);
		}
	} // Fine della classe CU_2025_SostitutoValidator

	/// <summary>
	/// Contiene i dati del Sostituto d’imposta (ex Datore di lavoro).
	/// </summary>
	[Validator(typeof(CU_2025_SostitutoValidator))]
	public class CU_2025_Sostituto: BusinessObject
	{
		private string _codiceFiscale;
		private string _denominazione;
		private TipoTelefonoCertificazioneUnica _tipoTelefono;
		private string _telefono;
		private string _email;
		private string _comune;
		private string _provincia;
		private string _cap;
		private string _indirizzo;
		private string _codiceAttivita;

		/// <summary>
		/// CODICE FISCALE Tipo: A(16) (attributo <CodiceFiscale>)
		/// </summary>
		[YAXSerializableField()]
		public string CodiceFiscale
		{
            get { return _codiceFiscale; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }
		}

		/// <summary>
		/// Denominazione Tipo: A(60)
		///    Denominazione del datore di lavoro (o “Denominazione” dell’ente pensionistico). (attributo
		///    <Denominazione>)
		/// </summary>
		[YAXSerializableField()]
		public string Denominazione
		{
            get { return _denominazione; }
            set { this.RaiseAndSetIfChanged(ref _denominazione, value); }
		}

		/// <summary>
		/// TIPO TELEFONO Tipo: N(1) (attributo <TipoTelefono>)
		/// N.B.: assente per i 730PD
		/// </summary>
		[YAXSerializableField()]
		public TipoTelefonoCertificazioneUnica TipoTelefono
		{
            get { return _tipoTelefono; }
            set { this.RaiseAndSetIfChanged(ref _tipoTelefono, value); }
		}

		/// <summary>
		/// TELEFONO Tipo: N(1,12) (attributo <Telefono>)
		/// N.B.: assente per i 730PD
		/// </summary>
		[YAXSerializableField()]
		public string Telefono
		{
            get { return _telefono; }
            set { this.RaiseAndSetIfChanged(ref _telefono, value); }
		}

		/// <summary>
		/// EMAIL Tipo: A(1,100) (attributo <Email>)
		/// N.B.: assente per i 730PD
		/// </summary>
		[YAXSerializableField()]
		public string Email
		{
            get { return _email; }
            set { this.RaiseAndSetIfChanged(ref _email, value); }
		}

		/// <summary>
		/// COMUNE Tipo: A(5)
		///    Codice Comune di nascita o istituto costituente stabilimento o domicilio fiscale. Per le
		///    caratteristiche tecniche, si veda la Tabella Comuni. Nel caso di sede all’estero il valore rappresenta
		///    lo stato estero e le province devono contenere valori fittizi. (attributo <Comune>)
		/// </summary>
		[YAXSerializableField()]
		public string Comune
		{
            get { return _comune; }
            set { this.RaiseAndSetIfChanged(ref _comune, value); }
		}

		/// <summary>
		/// PROVINCIA Tipo: A(2)
		///    Sigla della provincia di nascita o istituto o domicilio fiscale. (attributo <Provincia>)
		/// </summary>
		[YAXSerializableField()]
		public string Provincia
		{
            get { return _provincia; }
            set { this.RaiseAndSetIfChanged(ref _provincia, value); }
		}

		/// <summary>
		/// CAP Tipo: A(5)
		///    Codice di avviamento postale. (attributo <Cap>)
		/// </summary>
		[YAXSerializableField()]
		public string Cap
		{
            get { return _cap; }
            set { this.RaiseAndSetIfChanged(ref _cap, value); }
		}

		/// <summary>
		/// INDIRIZZO Tipo: A(40)
		///    Indirizzo. (attributo <Indirizzo>)
		///    N.B.: Da non compilare per 730PD
		/// </summary>
		[YAXSerializableField()]
		public string Indirizzo
		{
            get { return _indirizzo; }
            set { this.RaiseAndSetIfChanged(ref _indirizzo, value); }
		}

		/// <summary>
		/// CODICE DI ATTIVITA’ Tipo: N(6) (attributo <CodiceAttivita>)
		///    Codice attivita’ ATECO per datori di lavoro privati. Tale codice è ignorato nelle “Comunicazioni”
		///    inviate tramite CU in busta paga (cfr. Appendice 2, tipo comunicazione 3): in tal caso è compilato dall’
		///    “applicazione CU in busta paga”.
		///    N.B.: assente per i 730PD.
		/// </summary>
		[YAXSerializableField()]
		public string CodiceAttivita
		{
            get { return _codiceAttivita; }
            set { this.RaiseAndSetIfChanged(ref _codiceAttivita, value); }
		}

		/// <summary>
		/// Comune, Provincia, Cap, Indirizzo and CodiceAttivita have no length rule in the
		/// validator, so values longer than their declared sizes pass validation and reach the XML
		/// unchanged.
		/// </summary>
		public CU_2025_Sostituto() : base()
		{
		}
	}
}
