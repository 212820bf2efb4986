/*
 * Keeps one persisted withholding-tax return form whose parts are linked objects created together
 * in one XPO Session: a signer record, a condominium record with its own domicile record, an SX
 * summary sheet and a collection of ST payment rows. The base-class overrides work out their
 * totals by summing over the ST rows. AggiornaSX carries the ST excess into the SX sheet and
 * passes it down the chain to SX33_Credito, which CreditiDaUtilizzare then reads back. That stored
 * credit is only current after AggiornaSX has run. The update methods copy signer and intermediary
 * data from outside objects onto this form and its children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2018
{
	/// <summary>
	/// Adds no rules of its own, so every check on this form comes from Modello770BaseValidator.
	/// The Validator attribute on Modello770_2018 points FluentValidation at this class.
	/// </summary>
	public class Modello770_2018Validator : Modello770BaseValidator<Modello770_2018>
	{
		public Modello770_2018Validator()
		{
		}
	}

	/// <summary>
	/// The form itself: it owns three aggregated one-to-one children and an aggregated collection
	/// of ST rows, and it answers the base-class totals from them.
	/// </summary>
	[Validator(typeof (Modello770_2018Validator))]
	public class Modello770_2018 : Modello770Base
    {
		public Modello770_2018()
		{
		}

		/// <summary>
		/// Children made in AfterConstruction use this same Session, so they are saved in the same
		/// unit of work as the form.
		/// </summary>
		public Modello770_2018(Session session) : base(session)
		{
		}

	    /// <summary>
	    /// Each row's excess is paid minus withheld minus interest, and the results are summed, so
	    /// negative rows cancel positive ones. For example, a row with 120 paid, 100 withheld and 5
	    /// interest gives 15, and a second row with 90, 100 and 0 gives -10, for a total of 5. With
	    /// no rows the result is 0.
	    /// </summary>
	    public override decimal VersamentiInEccesso => RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);

		public override decimal RitenuteOperate => RigheST.Sum(x => x.RitenuteOperate);

		/// <summary>
		/// XPO calls this only for newly created objects, not for ones loaded from the database.
		/// Each new form therefore gets fresh Amministratore, Condominio and ProspettoSX children,
		/// while loaded forms keep the ones they saved. The methods below use these children
		/// without null checks, so a form whose child reference is cleared throws on those calls.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();

			Amministratore = new Modello770_2018_Amministratore(Session);
			Condominio = new Modello770_2018_Condominio(Session);
			ProspettoSX = new Modello770_2018_ProspettoSX(Session);
		}

	    /// <summary>
	    /// The code is stored on the Condominio child, not on the form, so Condominio must be set.
	    /// </summary>
	    public override void SetCodiceAttivita(string codiceAttivitaAteco)
	    {
		    Condominio.CodiceAttivita = codiceAttivitaAteco;
	    }

	    /// <summary>
	    /// GetDataImpegno and SetDataImpegno are the base-class route to the DataImpegno property
	    /// below.
	    /// </summary>
	    public override DateTime? GetDataImpegno()
	    {
		    return DataImpegno;
	    }

	    /// <summary>
	    /// This form always reports zero invoice withholdings and zero suppliers; only the ST rows
	    /// feed its totals.
	    /// </summary>
	    public override decimal RitenuteInFattura => 0;

	    /// <summary>
	    /// Sum of interest over all ST rows, or 0 when there are none.
	    /// </summary>
	    public override decimal TotaleInteressi => RigheST.Sum(x => x.Interessi);

		public override decimal TotaleVersato => RigheST.Sum(x => x.ImportoVersato);

	    public override int NumeroFornitori => 0;

	    /// <summary>
	    /// Reading Count loads the RigheST collection from the Session if it is not loaded yet.
	    /// </summary>
	    public override int NumeroRigheST => RigheST.Count;

	    /// <summary>
	    /// Returns the stored SX33 field, not a fresh calculation. After the ST rows change, this
	    /// value is stale until AggiornaSX runs again.
	    /// </summary>
	    public override decimal CreditiDaUtilizzare => ProspettoSX.SX33_Credito;

		/// <summary>
		/// Copies every signer field onto Amministratore without condition, so null or blank values
		/// overwrite what was stored. This differs from AggiornaDatiIntermediario, which skips
		/// blank text.
		/// </summary>
		public override void AggiornaDatiFirmatario(DatiFirmatario nuoviDatiFirmatario)
		{
			Amministratore.CodiceCarica = nuoviDatiFirmatario.CodiceCarica;
			Amministratore.CodiceFiscale = nuoviDatiFirmatario.CodiceFiscale;
			Amministratore.CodiceFiscaleEnte = nuoviDatiFirmatario.CodiceFiscaleEnte;
			Amministratore.Cognome = nuoviDatiFirmatario.Cognome;
			Amministratore.ComuneNascita = nuoviDatiFirmatario.ComuneNascita;
			Amministratore.DataAperturaFallimento = nuoviDatiFirmatario.DataAperturaFallimento;
			Amministratore.DataCarica = nuoviDatiFirmatario.DataCarica;
			Amministratore.DataNascita = nuoviDatiFirmatario.DataNascita;
			Amministratore.Nome = nuoviDatiFirmatario.Nome;
			Amministratore.ProvinciaNascita = nuoviDatiFirmatario.ProvinciaNascita;
			Amministratore.Sesso = nuoviDatiFirmatario.Sesso;
		}

		/// <summary>
		/// Each text field is overwritten only when the incoming value has non-whitespace content,
		/// so a blank or null input keeps the stored value. For example, a CodiceFiscale of "  "
		/// leaves the old code in place. The two bool flags are always copied, because a bool has
		/// no empty state.
		/// </summary>
		public override void AggiornaDatiIntermediario(DatiIntermediario n)
		{
			if (!string.IsNullOrWhiteSpace(n.CodiceFiscale))
				CodiceFiscaleIntermediario = n.CodiceFiscale;
			if (!string.IsNullOrWhiteSpace(n.FirmaIntermediario))
				InvioFirmaIntermediario = n.FirmaIntermediario;

			if (!string.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf))
				NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf;

			if (!string.IsNullOrWhiteSpace(n.InvioImpegno))
				InvioImpegno = n.InvioImpegno;

			InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
			RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
		}

		public override void SetDataImpegno(DateTime? data)
		{
			DataImpegno = data;
		}

		/// <summary>
		/// The order matters. SX1_2 must be written first because TotaleCampiSX1 includes it; SX4_4
		/// then uses that total; then SX4_5 and SX33_Credito copy it. Example: an ST excess of 15
		/// with SX1_1 = 10, SX1_3 = 0 and SX1_5 = 5 gives TotaleCampiSX1 = 20. With SX4_1 = 3 and
		/// SX4_2 = 8, SX4_4, SX4_5 and SX33_Credito all become 15.
		/// </summary>
		public override void AggiornaSX()
		{
			// Same formula as VersamentiInEccesso, worked out again here instead of reading that
			// property.
			var totaleVersamentiInEccesso = RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
			ProspettoSX.SX1_2 = totaleVersamentiInEccesso;

			// SX4_3, SX4_6 and SX4_7 are left unchanged by this recalculation.
			ProspettoSX.SX4_4 = ProspettoSX.TotaleCampiSX1 + ProspettoSX.SX4_1 - ProspettoSX.SX4_2;
			ProspettoSX.SX4_5 = ProspettoSX.SX4_4;
			ProspettoSX.SX33_Credito = ProspettoSX.SX4_5;
		}

	    /// <summary>
	    /// Every persisted property below follows the same pattern: a backing field, a getter, and
	    /// a setter that goes through SetPropertyValue. That call stores the value and raises XPO
	    /// change notification under the given name, so the name string must match the property
	    /// name.
	    /// </summary>
	    private DateTime? _dataImpegno;
	    [DisplayName(@"DataImpegno")]
	    public DateTime? DataImpegno
	    {
		    get => _dataImpegno;
		    set => SetPropertyValue("DataImpegno", ref _dataImpegno, value);
	    }

	    private bool _invioAvvisoTelematicoIntermediario;
	    [DisplayName(@"InvioAvvisoTelematicoIntermediario")]
	    public bool InvioAvvisoTelematicoIntermediario
	    {
		    get => _invioAvvisoTelematicoIntermediario;
		    set => SetPropertyValue("InvioAvvisoTelematicoIntermediario", ref _invioAvvisoTelematicoIntermediario, value);
	    }

	    private string _invioImpegno;
	    [DisplayName(@"InvioImpegno")]
	    public string InvioImpegno
	    {
		    get => _invioImpegno;
		    set => SetPropertyValue("InvioImpegno", ref _invioImpegno, value);
	    }

	    private string _invioFirmaIntermediario;
	    [DisplayName(@"InvioFirmaIntermediario")]
	    public string InvioFirmaIntermediario
	    {
		    get => _invioFirmaIntermediario;
		    set => SetPropertyValue("InvioFirmaIntermediario", ref _invioFirmaIntermediario, value);
	    }

	    private string _codiceFiscaleIntermediario;
	    [DisplayName(@"CodiceFiscaleIntermediario")]
	    public string CodiceFiscaleIntermediario
	    {
		    get => _codiceFiscaleIntermediario;
		    set => SetPropertyValue("CodiceFiscaleIntermediario", ref _codiceFiscaleIntermediario, value);
	    }

	    private bool _ricezioneAvvisoTelematico;
	    [DisplayName(@"RicezioneAvvisoTelematico")]
	    public bool RicezioneAvvisoTelematico
	    {
		    get => _ricezioneAvvisoTelematico;
		    set => SetPropertyValue("RicezioneAvvisoTelematico", ref _ricezioneAvvisoTelematico, value);
	    }

	    private string _numeroIscrizioneAlboCaf;
	    [DisplayName(@"NumeroIscrizioneAlboCaf")]
	    public string NumeroIscrizioneAlboCaf
	    {
		    get => _numeroIscrizioneAlboCaf;
		    set => SetPropertyValue("NumeroIscrizioneAlboCaf", ref _numeroIscrizioneAlboCaf, value);
	    }

	    private string _vistoCodiceFiscaleResponsabileCaf;
	    [DisplayName(@"VistoCodiceFiscaleResponsabileCaf")]
	    public string VistoCodiceFiscaleResponsabileCaf
	    {
		    get => _vistoCodiceFiscaleResponsabileCaf;
		    set => SetPropertyValue("VistoCodiceFiscaleResponsabileCaf", ref _vistoCodiceFiscaleResponsabileCaf, value);
	    }

	    private string _vistoCodiceFiscaleCaf;
	    [DisplayName(@"VistoCodiceFiscaleCaf")]
	    public string VistoCodiceFiscaleCaf
	    {
		    get => _vistoCodiceFiscaleCaf;
		    set => SetPropertyValue("VistoCodiceFiscaleCaf", ref _vistoCodiceFiscaleCaf, value);
	    }

	    private string _vistoCodiceFiscaleProfessionista;
	    [DisplayName(@"VistoCodiceFiscaleProfessionista")]
	    public string VistoCodiceFiscaleProfessionista
	    {
		    get => _vistoCodiceFiscaleProfessionista;
		    set => SetPropertyValue("VistoCodiceFiscaleProfessionista", ref _vistoCodiceFiscaleProfessionista, value);
	    }

	    private bool _vistoFirma;
	    [DisplayName(@"VistoFirma")]
	    public bool VistoFirma
	    {
		    get => _vistoFirma;
		    set => SetPropertyValue("VistoFirma", ref _vistoFirma, value);
	    }

	    private bool _dichiarazioneCorrettiva;
	    [DisplayName(@"DichiarazioneCorrettiva")]
	    public bool DichiarazioneCorrettiva
	    {
		    get => _dichiarazioneCorrettiva;
		    set => SetPropertyValue("DichiarazioneCorrettiva", ref _dichiarazioneCorrettiva, value);
	    }

	    private bool _dichiarazioneIntegrativa;
	    [DisplayName(@"DichiarazioneIntegrativa")]
	    public bool DichiarazioneIntegrativa
	    {
		    get => _dichiarazioneIntegrativa;
		    set => SetPropertyValue("DichiarazioneIntegrativa", ref _dichiarazioneIntegrativa, value);
	    }

	    private string _protocolloDichiarazioneGestSep;
	    [DisplayName(@"ProtocolloDichiarazioneGestSep")]
	    public string ProtocolloDichiarazioneGestSep
	    {
		    get => _protocolloDichiarazioneGestSep;
		    set => SetPropertyValue("ProtocolloDichiarazioneGestSep", ref _protocolloDichiarazioneGestSep, value);
	    }

	    private string _codiceFiscaleAltroSoggetto;
	    [DisplayName(@"CodiceFiscaleAltroSoggetto")]
	    public string CodiceFiscaleAltroSoggetto
	    {
		    get => _codiceFiscaleAltroSoggetto;
		    set => SetPropertyValue("CodiceFiscaleAltroSoggetto", ref _codiceFiscaleAltroSoggetto, value);
	    }

	    private bool _dichiarazioneParziale;
	    public bool DichiarazioneParziale
	    {
		    get => _dichiarazioneParziale;
		    set => SetPropertyValue("DichiarazioneParziale", ref _dichiarazioneParziale, value);
	    }

	    /// <summary>
	    /// Aggregated tells XPO to treat this child as part of the form, so it is saved and deleted
	    /// together with the form.
	    /// </summary>
	    private Modello770_2018_Amministratore _amministratore;
	    [Aggregated]
	    [DisplayName(@"Amministratore")]
	    public Modello770_2018_Amministratore Amministratore
	    {
		    get => _amministratore;
		    set => SetPropertyValue("Amministratore", ref _amministratore, value);
	    }

	    private Modello770_2018_Condominio _condominio;
	    [Aggregated]
	    [DisplayName(@"Condominio")]
	    public Modello770_2018_Condominio Condominio
	    {
		    get => _condominio;
		    set => SetPropertyValue("Condominio", ref _condominio, value);
	    }

	    private Modello770_2018_ProspettoSX _prospettoSX;
	    [Aggregated]
	    [DisplayName(@"ProspettoSX")]
	    public Modello770_2018_ProspettoSX ProspettoSX
	    {
		    get => _prospettoSX;
		    set => SetPropertyValue("ProspettoSX", ref _prospettoSX, value);
	    }

	    /// <summary>
	    /// The association name must match the one on Modello770_2018_RighaST.Modello for XPO to
	    /// pair the two ends. DeleteOnRemove deletes a row that is removed from this collection
	    /// instead of only unlinking it.
	    /// </summary>
	    [Aggregated]
	    [Association("Modello770_2018-Modello770_2018_RighaST")]
	    [DeleteOnRemove]
	    public XPCollection<Modello770_2018_RighaST> RigheST => GetCollection<Modello770_2018_RighaST>("RigheST");
	}

	#region Classes

	/// <summary>
	/// An empty validator: the signer record has no validation rules.
	/// </summary>
	public class Modello770_2018_AmministratoreValidator : AbstractValidator<Modello770_2018_Amministratore>
	{
	}

	/// <summary>
	/// The signer record, filled by AggiornaDatiFirmatario. The Size attributes set database column
	/// lengths for its text fields.
	/// </summary>
	[Validator(typeof (Modello770_2018_AmministratoreValidator))]
	public class Modello770_2018_Amministratore : TrackedEntity<Guid>
	{
		public Modello770_2018_Amministratore()
		{
		}

		public Modello770_2018_Amministratore(Session session) : base(session)
		{
		}

		/// <summary>
		/// Size(16) makes the persisted column 16 characters wide.
		/// </summary>
		private string _codiceFiscale;
		[Size(16)]
		[DisplayName(@"CodiceFiscale")]
		public string CodiceFiscale
		{
			get => _codiceFiscale;
			set => SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value);
		}

		private string _codiceCarica;
		[Size(2)]
		[DisplayName(@"CodiceCarica")]
		public string CodiceCarica
		{
			get => _codiceCarica;
			set => SetPropertyValue("CodiceCarica", ref _codiceCarica, value);
		}

		private DateTime? _dataAperturaFallimento;
		[DisplayName(@"DataAperturaFallimento")]
		public DateTime? DataAperturaFallimento
		{
			get => _dataAperturaFallimento;
			set => SetPropertyValue("DataAperturaFallimento", ref _dataAperturaFallimento, value);
		}

		private DateTime? _dataCarica;
		[DisplayName(@"DataCarica")]
		public DateTime? DataCarica
		{
			get => _dataCarica;
			set => SetPropertyValue("DataCarica", ref _dataCarica, value);
		}

		private string _cognome;
		[Size(120)]
		[DisplayName(@"Cognome")]
		public string Cognome
		{
			get => _cognome;
			set => SetPropertyValue("Cognome", ref _cognome, value);
		}

		private string _nome;
		[Size(120)]
		[DisplayName(@"Nome")]
		public string Nome
		{
			get => _nome;
			set => SetPropertyValue("Nome", ref _nome, value);
		}

		private string _sesso;
		[Size(1)]
		[DisplayName(@"Sesso")]
		public string Sesso
		{
			get => _sesso;
			set => SetPropertyValue("Sesso", ref _sesso, value);
		}

		private DateTime? _dataNascita;
		[DisplayName(@"DataNascita")]
		public DateTime? DataNascita
		{
			get => _dataNascita;
			set => SetPropertyValue("DataNascita", ref _dataNascita, value);
		}

		private string _comuneNascita;
		[Size(120)]
		[DisplayName(@"ComuneNascita")]
		public string ComuneNascita
		{
			get => _comuneNascita;
			set => SetPropertyValue("ComuneNascita", ref _comuneNascita, value);
		}

		private string _provinciaNascita;
		[Size(2)]
		[DisplayName(@"ProvinciaNascita")]
		public string ProvinciaNascita
		{
			get => _provinciaNascita;
			set => SetPropertyValue("ProvinciaNascita", ref _provinciaNascita, value);
		}

		/// <summary>
		/// Size(11) makes this column narrower than the 16-character CodiceFiscale above.
		/// </summary>
		private string _codiceFiscaleEnte;
		[Size(11)]
		[DisplayName(@"CodiceFiscaleEnte")]
		public string CodiceFiscaleEnte
		{
			get => _codiceFiscaleEnte;
			set => SetPropertyValue("CodiceFiscaleEnte", ref _codiceFiscaleEnte, value);
		}
	}

	public class Modello770_2018_CondominioValidator : AbstractValidator<Modello770_2018_Condominio>
	{
	}

	/// <summary>
	/// The condominium record. SetCodiceAttivita writes CodiceAttivita here, and NotificaAtti holds
	/// a nested person and address record.
	/// </summary>
	[Validator(typeof (Modello770_2018_CondominioValidator))]
	public class Modello770_2018_Condominio : TrackedEntity<Guid>
	{
		public Modello770_2018_Condominio()
		{
		}

		public Modello770_2018_Condominio(Session session) : base(session)
		{
		}

		/// <summary>
		/// As on the form, XPO runs this only for new objects, so only a new record gets a fresh
		/// NotificaAtti child in the same Session.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();

			NotificaAtti = new Modello770_2018_CondominioDomicilioFiscale(Session);
		}

		private string _codiceFiscale;
		[DisplayName(@"CodiceFiscale")]
		public string CodiceFiscale
		{
			get => _codiceFiscale;
			set => SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value);
		}

		private string _denominazione;
		[DisplayName(@"Denominazione")]
		public string Denominazione
		{
			get => _denominazione;
			set => SetPropertyValue("Denominazione", ref _denominazione, value);
		}

		private string _codiceAttivita;
		[DisplayName(@"CodiceAttivita")]
		public string CodiceAttivita
		{
			get => _codiceAttivita;
			set => SetPropertyValue("CodiceAttivita", ref _codiceAttivita, value);
		}

		private string _stato;
		[DisplayName(@"Stato")]
		public string Stato
		{
			get => _stato;
			set => SetPropertyValue("Stato", ref _stato, value);
		}

		private string _naturaGiuridica;
		[DisplayName(@"NaturaGiuridica")]
		public string NaturaGiuridica
		{
			get => _naturaGiuridica;
			set => SetPropertyValue("NaturaGiuridica", ref _naturaGiuridica, value);
		}

		private string _situazione;
		[DisplayName(@"Situazione")]
		public string Situazione
		{
			get => _situazione;
			set => SetPropertyValue("Situazione", ref _situazione, value);
		}
		
		private Modello770_2018_CondominioDomicilioFiscale _notificaAtti;
		/// <summary>
		/// Aggregated, so the nested record is saved and deleted with this condominium record.
		/// </summary>
		[Aggregated]
		[DisplayName(@"NotificaAtti")]
		public Modello770_2018_CondominioDomicilioFiscale NotificaAtti
		{
			get => _notificaAtti;
			set => SetPropertyValue("NotificaAtti", ref _notificaAtti, value);
		}
	}

	public class Modello770_2018_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2018_CondominioDomicilioFiscale>
	{
	}

	/// <summary>
	/// A person and address record used as the condominium's NotificaAtti. Its text fields have no
	/// Size attribute, so they take XPO's default string column length.
	/// </summary>
	[Validator(typeof (Modello770_2018_CondominioDomicilioFiscaleValidator))]
	public class Modello770_2018_CondominioDomicilioFiscale : TrackedEntity<Guid>
	{
		public Modello770_2018_CondominioDomicilioFiscale()
		{
		}

		public Modello770_2018_CondominioDomicilioFiscale(Session session) : base(session)
		{
		}

		private string _codiceFiscale;
		[DisplayName(@"CodiceFiscale")]
		public string CodiceFiscale
		{
			get => _codiceFiscale;
			set => SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value);
		}

		private string _cognome;
		[DisplayName(@"Cognome")]
		public string Cognome
		{
			get => _cognome;
			set => SetPropertyValue("Cognome", ref _cognome, value);
		}

		private string _nome;
		[DisplayName(@"Nome")]
		public string Nome
		{
			get => _nome;
			set => SetPropertyValue("Nome", ref _nome, value);
		}

		private string _comune;
		[DisplayName(@"Comune")]
		public string Comune
		{
			get => _comune;
			set => SetPropertyValue("Comune", ref _comune, value);
		}

		private string _provincia;
		[DisplayName(@"Provincia")]
		public string Provincia
		{
			get => _provincia;
			set => SetPropertyValue("Provincia", ref _provincia, value);
		}

		private string _codiceComune;
		[DisplayName(@"CodiceComune")]
		public string CodiceComune
		{
			get => _codiceComune;
			set => SetPropertyValue("CodiceComune", ref _codiceComune, value);
		}

		private string _cap;
		[DisplayName(@"Cap")]
		public string Cap
		{
			get => _cap;
			set => SetPropertyValue("Cap", ref _cap, value);
		}

		/// <summary>
		/// The lowercase property name is also the name passed to SetPropertyValue, so renaming one
		/// without the other breaks change notification.
		/// </summary>
		private string _tipologia;
		[DisplayName(@"tipologia")]
		public string tipologia
		{
			get => _tipologia;
			set => SetPropertyValue("tipologia", ref _tipologia, value);
		}

		private string _indirizzo;
		[DisplayName(@"Indirizzo")]
		public string Indirizzo
		{
			get => _indirizzo;
			set => SetPropertyValue("Indirizzo", ref _indirizzo, value);
		}

		private string _numeroCivico;
		[DisplayName(@"NumeroCivico")]
		public string NumeroCivico
		{
			get => _numeroCivico;
			set => SetPropertyValue("NumeroCivico", ref _numeroCivico, value);
		}

		private string _frazione;
		[DisplayName(@"Frazione")]
		public string Frazione
		{
			get => _frazione;
			set => SetPropertyValue("Frazione", ref _frazione, value);
		}
	}

	public class Modello770_2018_ProspettoSXValidator : AbstractValidator<Modello770_2018_ProspettoSX>
	{
	}

	/// <summary>
	/// The SX summary sheet. AggiornaSX writes SX1_2, SX4_4, SX4_5 and SX33_Credito; the other
	/// fields are entered directly.
	/// </summary>
	[Validator(typeof (Modello770_2018_ProspettoSXValidator))]
	public class Modello770_2018_ProspettoSX : TrackedEntity<Guid>
	{
		public Modello770_2018_ProspettoSX()
		{
		}

		public Modello770_2018_ProspettoSX(Session session) : base(session)
		{
		}
		
		private decimal _sX1_1;
		[DisplayName(@"SX1_1")]
		public decimal SX1_1
		{
			get => _sX1_1;
			set => SetPropertyValue("SX1_1", ref _sX1_1, value);
		}

		private decimal _sX1_2;
		[DisplayName(@"SX1_2")]
		public decimal SX1_2
		{
			get => _sX1_2;
			set => SetPropertyValue("SX1_2", ref _sX1_2, value);
		}

		private decimal _sX1_3;
		[DisplayName(@"SX1_3")]
		public decimal SX1_3
		{
			get => _sX1_3;
			set => SetPropertyValue("SX1_3", ref _sX1_3, value);
		}
		
		private decimal _sX1_5;
		[DisplayName(@"SX1_5")]
		public decimal SX1_5
		{
			get => _sX1_5;
			set => SetPropertyValue("SX1_5", ref _sX1_5, value);
		}

		private decimal _sX4_1;
		[DisplayName(@"SX4_1")]
		public decimal SX4_1
		{
			get => _sX4_1;
			set => SetPropertyValue("SX4_1", ref _sX4_1, value);
		}

		private decimal _sX4_2;
		[DisplayName(@"SX4_2")]
		public decimal SX4_2
		{
			get => _sX4_2;
			set => SetPropertyValue("SX4_2", ref _sX4_2, value);
		}

		private decimal _sX4_3;
		[DisplayName(@"SX4_3")]
		public decimal SX4_3
		{
			get => _sX4_3;
			set => SetPropertyValue("SX4_3", ref _sX4_3, value);
		}

		private decimal _sX4_4;
		[DisplayName(@"SX4_4")]
		public decimal SX4_4
		{
			get => _sX4_4;
			set => SetPropertyValue("SX4_4", ref _sX4_4, value);
		}

		private decimal _sX4_5;
		[DisplayName(@"SX4_5")]
		public decimal SX4_5
		{
			get => _sX4_5;
			set => SetPropertyValue("SX4_5", ref _sX4_5, value);
		}

		private decimal _sX4_6;
		[DisplayName(@"SX4_6")]
		public decimal SX4_6
		{
			get => _sX4_6;
			set => SetPropertyValue("SX4_6", ref _sX4_6, value);
		}

		private decimal _sX4_7;
		[DisplayName(@"SX4_7")]
		public decimal SX4_7
		{
			get => _sX4_7;
			set => SetPropertyValue("SX4_7", ref _sX4_7, value);
		}
		
		/// <summary>
		/// This is the value returned by CreditiDaUtilizzare on the form.
		/// </summary>
		private decimal _sX33_Credito;
		[DisplayName(@"SX33_Credito")]
		public decimal SX33_Credito
		{
			get => _sX33_Credito;
			set => SetPropertyValue("SX33_Credito", ref _sX33_Credito, value);
		}

		/// <summary>
		/// True when any listed field has a nonzero whole part. Fractions are ignored, so 0.99
		/// counts as empty while 1.00 or -1.00 counts as filled.
		/// </summary>
		public bool Compilato => CompilatoAny(SX1_1, SX1_2, SX1_3, SX1_5, SX33_Credito, SX4_1, SX4_2, SX4_3, SX4_4, SX4_5, SX4_6, SX4_7);

		/// <summary>
		/// SX1_5 is subtracted, while the other three fields are added. For example, 10 + 15 + 0 -
		/// 5 = 20.
		/// </summary>
		public decimal TotaleCampiSX1 => SX1_1 + SX1_2 + SX1_3 - SX1_5;

		/// <summary>
		/// Math.Truncate rounds toward zero, so -0.5 also counts as empty. With no arguments, Any
		/// returns false.
		/// </summary>
		private bool CompilatoAny(params decimal[] values)
		{
			return values.Any(x => Math.Truncate(x) != 0);
		}
	}

	public class Modello770_2018_RighaSTValidator : AbstractValidator<Modello770_2018_RighaST>
	{
	}

	/// <summary>
	/// One ST payment row, linked to its form through Modello. The form's totals and AggiornaSX
	/// read RitenuteOperate, ImportoVersato and Interessi from these rows; the other fields are not
	/// used by the form.
	/// </summary>
	[Validator(typeof (Modello770_2018_RighaSTValidator))]
	public class Modello770_2018_RighaST : TrackedEntity<Guid>
	{
		public Modello770_2018_RighaST()
		{
		}

		public Modello770_2018_RighaST(Session session) : base(session)
		{
		}

		/// <summary>
		/// This is the other end of the RigheST association. Setting it to a form makes XPO add the
		/// row to that form's RigheST collection.
		/// </summary>
		private Modello770_2018 _modello;
		[Association("Modello770_2018-Modello770_2018_RighaST")]
		[DevExpress.Xpo.DisplayName(@"Modello")]
		public Modello770_2018 Modello
		{
			get => _modello;
			set => SetPropertyValue("Modello", ref _modello, value);
		}

		private int _anno;
		[DisplayName(@"Anno")]
		public int Anno
		{
			get => _anno;
			set => SetPropertyValue("Anno", ref _anno, value);
		}

		private int _mese;
		[DisplayName(@"Mese")]
		public int Mese
		{
			get => _mese;
			set => SetPropertyValue("Mese", ref _mese, value);
		}

		private decimal _ritenuteOperate;
		[DisplayName(@"RitenuteOperate")]
		public decimal RitenuteOperate
		{
			get => _ritenuteOperate;
			set => SetPropertyValue("RitenuteOperate", ref _ritenuteOperate, value);
		}

		private decimal _creditiScomputo;
		[DisplayName(@"CreditiScomputo")]
		public decimal CreditiScomputo
		{
			get => _creditiScomputo;
			set => SetPropertyValue("CreditiScomputo", ref _creditiScomputo, value);
		}

		private decimal _importoVersato;
		[DisplayName(@"ImportoVersato")]
		public decimal ImportoVersato
		{
			get => _importoVersato;
			set => SetPropertyValue("ImportoVersato", ref _importoVersato, value);
		}

		private decimal _interessi;
		[DisplayName(@"Interessi")]
		public decimal Interessi
		{
			get => _interessi;
			set => SetPropertyValue("Interessi", ref _interessi, value);
		}

		private bool _ravvedimento;
		[DisplayName(@"Ravvedimento")]
		public bool Ravvedimento
		{
			get => _ravvedimento;
			set => SetPropertyValue("Ravvedimento", ref _ravvedimento, value);
		}

		private string _note;
		[DisplayName(@"Note")]
		public string Note
		{
			get => _note;
			set => SetPropertyValue("Note", ref _note, value);
		}

		private string _codiceTributo;
		[DisplayName(@"CodiceTributo")]
		public string CodiceTributo
		{
			get => _codiceTributo;
			set => SetPropertyValue("CodiceTributo", ref _codiceTributo, value);
		}

		private DateTime? _dataVersamento;
		[DisplayName(@"DataVersamento")]
		public DateTime? DataVersamento
		{
			get => _dataVersamento;
			set => SetPropertyValue("DataVersamento", ref _dataVersamento, value);
		}

		/// <summary>
		/// The field initializer gives every instance, new or loaded, its own empty list. The
		/// property exposes that same list object, so callers add to it in place.
		/// </summary>
		private readonly List<ScadenzaFattura> _scadenzeConteggaite = new List<ScadenzaFattura>();
		public List<ScadenzaFattura> ScadenzeConteggiate => _scadenzeConteggaite;
	}

    #endregion
}
