/*
 * Models one year's filing as a persisted XPO object. It holds scalar declaration fields, three
 * owned child objects and a collection of rows. AfterConstruction creates the three children, so
 * the methods that write into them rely on it having run. The summary properties and AggiornaSX
 * all derive their totals from the rows. AggiornaSX then writes a chain of derived values into
 * ProspettoSX, and CreditiDaUtilizzare reads the stored result. The two Aggiorna methods copy
 * signer and intermediary data from outside objects onto this declaration.
 */
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;
using System.Xml.Serialization;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2021
{
	/// <summary>
	/// Adds no rules of its own, so validating this type applies exactly the rules defined in
	/// Modello770BaseValidator for Modello770_2021.
	/// </summary>
	public class Modello770_2021Validator : Modello770BaseValidator<Modello770_2021>
	{
		public Modello770_2021Validator()
			: base()
		{
		}
	}

	/// <summary>
	/// The FluentValidation attribute ties this entity to its validator, so attribute-driven
	/// validation resolves Modello770_2021Validator for it.
	/// </summary>
	[Validator(typeof(Modello770_2021Validator))]
	public class Modello770_2021 : Modello770Base
	{
		private DateTime? _dataImpegno;
		private bool _invioAvvisoTelematicoIntermediario;
		private string _invioImpegno;
		private string _invioFirmaIntermediario;
		private string _codiceFiscaleIntermediario;
		private bool _ricezioneAvvisoTelematico;
		private string _numeroIscrizioneAlboCaf;
		private string _vistoCodiceFiscaleResponsabileCaf;
		private string _vistoCodiceFiscaleCaf;
		private string _vistoCodiceFiscaleProfessionista;
		private bool _vistoFirma;
		private bool _dichiarazioneCorrettiva;
		private bool _dichiarazioneIntegrativa;
		private string _protocolloDichiarazioneGestSep;
		private string _codiceFiscaleAltroSoggetto;
		private bool _dichiarazioneParziale = false;
		private Modello770_2021_Amministratore _amministratore;
		private Modello770_2021_Condominio _condominio;
		private Modello770_2021_ProspettoSX _prospettoSX;

		public Modello770_2021()
		{
		}

		/// <summary>
		/// XPO loads and creates objects through this overload, binding the instance to the given
		/// session.
		/// </summary>
		public Modello770_2021(Session session) : base(session)
		{
		}

		/// <summary>
		/// Net excess per row is the amount paid minus withholdings minus interest, summed over all
		/// rows. For example, a row with 100 paid, 80 withheld and 5 interest gives 15. With no
		/// rows the sum is 0.
		/// </summary>
		public override decimal VersamentiInEccesso => RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);
		public override decimal RitenuteOperate => RigheST.Sum(x => x.RitenuteOperate);


		/// <summary>
		/// XPO runs this only for newly created objects, not for ones loaded from storage. The
		/// children are therefore created once and built in the same session, so they are saved
		/// together with this object.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();
			this.Amministratore = new Modello770_2021_Amministratore(Session);
			this.Condominio = new Modello770_2021_Condominio(Session);
			this.ProspettoSX = new Modello770_2021_ProspettoSX(Session);
		}

		/// <summary>
		/// The value goes into the Condominio child, so AfterConstruction or a load must have set
		/// Condominio first.
		/// </summary>
		public override void SetCodiceAttivita(string codiceAttivitaAteco)
		{
			Condominio.CodiceAttivita = codiceAttivitaAteco;
		}

		public override DateTime? GetDataImpegno()
		{
			return DataImpegno;
		}

		/// <summary>
		/// This model reports a fixed zero here regardless of the rows.
		/// </summary>
		public override decimal RitenuteInFattura => 0;

		public override decimal TotaleInteressi => this.RigheST.Sum(x => x.Interessi);

		public override decimal TotaleVersato => this.RigheST.Sum(x => x.ImportoVersato);

		public override int NumeroFornitori => 0;

		public override int NumeroRigheST => this.RigheST.Count;

		/// <summary>
		/// Returns the stored SX33_Credito, not a live total: after the rows change it stays stale
		/// until AggiornaSX runs.
		/// </summary>
		public override decimal CreditiDaUtilizzare => this.ProspettoSX.SX33_Credito;

		/// <summary>
		/// Copies all eleven fields unconditionally, so null or empty values in the source
		/// overwrite what Amministratore held.
		/// </summary>
		public override void AggiornaDatiFirmatario(DatiFirmatario nuoviDatiFirmatario)
		{
			this.Amministratore.CodiceCarica = nuoviDatiFirmatario.CodiceCarica;
			this.Amministratore.CodiceFiscale = nuoviDatiFirmatario.CodiceFiscale;
			this.Amministratore.CodiceFiscaleEnte = nuoviDatiFirmatario.CodiceFiscaleEnte;
			this.Amministratore.Cognome = nuoviDatiFirmatario.Cognome;
			this.Amministratore.ComuneNascita = nuoviDatiFirmatario.ComuneNascita;
			this.Amministratore.DataAperturaFallimento = nuoviDatiFirmatario.DataAperturaFallimento;
			this.Amministratore.DataCarica = nuoviDatiFirmatario.DataCarica;
			this.Amministratore.DataNascita = nuoviDatiFirmatario.DataNascita;
			this.Amministratore.Nome = nuoviDatiFirmatario.Nome;
			this.Amministratore.ProvinciaNascita = nuoviDatiFirmatario.ProvinciaNascita;
			this.Amministratore.Sesso = nuoviDatiFirmatario.Sesso;
		}
		/// <summary>
		/// Each string field is overwritten only when the source value is non-blank, so blank input
		/// keeps the current value. Both boolean flags are copied every time.
		/// </summary>
		public override void AggiornaDatiIntermediario(DatiIntermediario n)
		{
			if (!String.IsNullOrWhiteSpace(n.CodiceFiscale))
			{
				CodiceFiscaleIntermediario = n.CodiceFiscale;
			}
			if (!String.IsNullOrWhiteSpace(n.FirmaIntermediario))
			{
				InvioFirmaIntermediario = n.FirmaIntermediario;
			}
			if (!String.IsNullOrWhiteSpace(n.NumeroIscrizioneAlboCaf))
			{
				NumeroIscrizioneAlboCaf = n.NumeroIscrizioneAlboCaf;
			}
			if (!String.IsNullOrWhiteSpace(n.InvioImpegno))
			{
				InvioImpegno = n.InvioImpegno;
			}
			this.InvioAvvisoTelematicoIntermediario = n.InvioAvvisoTelematicoIntermediario;
			this.RicezioneAvvisoTelematico = n.RicezioneAvvisoTelematico;
		}

		public override void SetDataImpegno(DateTime? data)
		{
			this.DataImpegno = data;
		}

		/// <summary>
		/// Uses the same per-row net as VersamentiInEccesso. Each step reads the field written just
		/// before it, so the order matters. Example: TotaleCampiSX1 40, SX4_1 10 and SX4_2 5 give
		/// SX4_4 = 45, which is copied to SX4_5 and then to SX33_Credito.
		/// </summary>
		public override void AggiornaSX()
		{
			decimal totaleVersato = this.RigheST.Sum(x => x.ImportoVersato - x.RitenuteOperate - x.Interessi);

			this.ProspettoSX.SX1_2 = totaleVersato;
			this.ProspettoSX.SX4_4 = this.ProspettoSX.TotaleCampiSX1 + this.ProspettoSX.SX4_1 - this.ProspettoSX.SX4_2;
			this.ProspettoSX.SX4_5 = ProspettoSX.SX4_4;
			this.ProspettoSX.SX33_Credito = ProspettoSX.SX4_5;
		}

		/// <summary>
		/// Every property follows this pattern: SetPropertyValue stores the value, raises change
		/// notification and marks the object modified for XPO when the value differs.
		/// </summary>
		[DisplayName("DataImpegno")]
		public DateTime? DataImpegno
		{
			get => _dataImpegno;
			set => SetPropertyValue(nameof(DataImpegno), ref _dataImpegno, value);
		}

		[DisplayName("InvioAvvisoTelematicoIntermediario")]
		public bool InvioAvvisoTelematicoIntermediario
		{
			get => _invioAvvisoTelematicoIntermediario;
			set => SetPropertyValue(nameof(InvioAvvisoTelematicoIntermediario), ref _invioAvvisoTelematicoIntermediario, value);
		}

		[DisplayName("InvioImpegno")]
		public string InvioImpegno
		{
			get => _invioImpegno;
			set => SetPropertyValue(nameof(InvioImpegno), ref _invioImpegno, value);
		}

		[DisplayName("InvioFirmaIntermediario")]
		public string InvioFirmaIntermediario
		{
			get => _invioFirmaIntermediario;
			set => SetPropertyValue(nameof(InvioFirmaIntermediario), ref _invioFirmaIntermediario, value);
		}

		[DisplayName("CodiceFiscaleIntermediario")]
		public string CodiceFiscaleIntermediario
		{
			get => _codiceFiscaleIntermediario;
			set => SetPropertyValue(nameof(CodiceFiscaleIntermediario), ref _codiceFiscaleIntermediario, value);
		}

		[DisplayName("RicezioneAvvisoTelematico")]
		public bool RicezioneAvvisoTelematico
		{
			get => _ricezioneAvvisoTelematico;
			set => SetPropertyValue(nameof(RicezioneAvvisoTelematico), ref _ricezioneAvvisoTelematico, value);
		}

		[DisplayName("NumeroIscrizioneAlboCaf")]
		public string NumeroIscrizioneAlboCaf
		{
			get => _numeroIscrizioneAlboCaf;
			set => SetPropertyValue(nameof(NumeroIscrizioneAlboCaf), ref _numeroIscrizioneAlboCaf, value);
		}

		[DisplayName("VistoCodiceFiscaleResponsabileCaf")]
		public string VistoCodiceFiscaleResponsabileCaf
		{
			get => _vistoCodiceFiscaleResponsabileCaf;
			set => SetPropertyValue(nameof(VistoCodiceFiscaleResponsabileCaf), ref _vistoCodiceFiscaleResponsabileCaf, value);
		}

		[DisplayName("VistoCodiceFiscaleCaf")]
		public string VistoCodiceFiscaleCaf
		{
			get => _vistoCodiceFiscaleCaf;
			set => SetPropertyValue(nameof(VistoCodiceFiscaleCaf), ref _vistoCodiceFiscaleCaf, value);
		}

		[DisplayName("VistoCodiceFiscaleProfessionista")]
		public string VistoCodiceFiscaleProfessionista
		{
			get => _vistoCodiceFiscaleProfessionista;
			set => SetPropertyValue(nameof(VistoCodiceFiscaleProfessionista), ref _vistoCodiceFiscaleProfessionista, value);
		}

		[DisplayName("VistoFirma")]
		public bool VistoFirma
		{
			get => _vistoFirma;
			set => SetPropertyValue(nameof(VistoFirma), ref _vistoFirma, value);
		}

		[DisplayName("DichiarazioneCorrettiva")]
		public bool DichiarazioneCorrettiva
		{
			get => _dichiarazioneCorrettiva;
			set => SetPropertyValue(nameof(DichiarazioneCorrettiva), ref _dichiarazioneCorrettiva, value);
		}

		[DisplayName("DichiarazioneIntegrativa")]
		public bool DichiarazioneIntegrativa
		{
			get => _dichiarazioneIntegrativa;
			set => SetPropertyValue(nameof(DichiarazioneIntegrativa), ref _dichiarazioneIntegrativa, value);
		}

		[DisplayName("ProtocolloDichiarazioneGestSep")]
		public string ProtocolloDichiarazioneGestSep
		{
			get => _protocolloDichiarazioneGestSep;
			set => SetPropertyValue(nameof(ProtocolloDichiarazioneGestSep), ref _protocolloDichiarazioneGestSep, value);
		}

		[DisplayName("CodiceFiscaleAltroSoggetto")]
		public string CodiceFiscaleAltroSoggetto
		{
			get => _codiceFiscaleAltroSoggetto;
			set => SetPropertyValue(nameof(CodiceFiscaleAltroSoggetto), ref _codiceFiscaleAltroSoggetto, value);
		}
		public bool DichiarazioneParziale
		{
			get => _dichiarazioneParziale;
			set => SetPropertyValue(nameof(DichiarazioneParziale), ref _dichiarazioneParziale, value);
		}

		/// <summary>
		/// Aggregated makes the child part of this object, so it is saved and deleted along with
		/// the declaration.
		/// </summary>
		[Aggregated]
		[DisplayName("Amministratore")]
		public Modello770_2021_Amministratore Amministratore { get => _amministratore; set => SetPropertyValue(nameof(Amministratore), ref _amministratore, value); }
		[Aggregated]
		[DisplayName("Condominio")]
		public Modello770_2021_Condominio Condominio { get => _condominio; set => SetPropertyValue(nameof(Condominio), ref _condominio, value); }
		[Aggregated]
		[DisplayName("ProspettoSX")]
		public Modello770_2021_ProspettoSX ProspettoSX { get => _prospettoSX; set => SetPropertyValue(nameof(ProspettoSX), ref _prospettoSX, value); }


		/// <summary>
		/// XPO pairs this collection with the child reference carrying the same association name.
		/// DeleteOnRemove deletes a row from storage when it is removed from the collection,
		/// instead of just detaching it.
		/// </summary>
		[Association("Modello770_2021-Modello770_2021_RighaST")]
		[DeleteOnRemove]
		[Aggregated]
		public XPCollection<Modello770_2021_RighaST> RigheST => GetCollection<Modello770_2021_RighaST>(nameof(RigheST));
	}
}
