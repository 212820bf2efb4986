/*
 * Holds a persisted record of eleven plain string fields: an identity code, two name parts and the
 * parts of an address. It has no logic beyond XPO change tracking. The values are not parsed or
 * cross-checked, so whatever a caller assigns, including null, is stored as given. The paired
 * validator, linked through the Validator attribute, defines no rules, so validation accepts any
 * combination of these values.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2022 
{
	/// <summary>
	/// The constructor adds no rules, so any instance passes validation.
	/// </summary>
	public class Modello770_2022_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2022_CondominioDomicilioFiscale>
	{
        public Modello770_2022_CondominioDomicilioFiscaleValidator()
		{
		}
	}

	/// <summary>
	/// Lets attribute-driven FluentValidation find the validator above for this entity.
	/// </summary>
	[Validator(typeof(Modello770_2022_CondominioDomicilioFiscaleValidator))]
	public class Modello770_2022_CondominioDomicilioFiscale : TrackedEntity<Guid>
	{
		public Modello770_2022_CondominioDomicilioFiscale()
		{
		}

		/// <summary>
		/// XPO uses this overload to create or load the record within a specific session.
		/// </summary>
		public Modello770_2022_CondominioDomicilioFiscale(Session session) : base(session)
		{
		}


		private string _codiceFiscale;
		/// <summary>
		/// SetPropertyValue flags the object as changed for XPO only when the new value differs
		/// from the stored one.
		/// </summary>
		[DisplayName("CodiceFiscale")]
		public string CodiceFiscale
		{
			get => _codiceFiscale;
			set => SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value);
		}
		private string _cognome;
		[DisplayName("Cognome")]
		public string Cognome
		{
			get => _cognome;
			set => SetPropertyValue(nameof(Cognome), ref _cognome, value);
		}
		private string _nome;
		[DisplayName("Nome")]
		public string Nome
		{
			get => _nome;
			set => SetPropertyValue(nameof(Nome), ref _nome, value);
		}
		private string _comune;
		[DisplayName("Comune")]
        public string Comune
		{
			get => _comune;
			set => SetPropertyValue(nameof(Comune), ref _comune, value);
		}
		private string _provincia;
		[DisplayName("Provincia")]
        public string Provincia
		{
			get => _provincia;
			set => SetPropertyValue(nameof(Provincia), ref _provincia, value);
		}
		private string _codiceComune;
		[DisplayName("CodiceComune")]
        public string CodiceComune
		{
			get => _codiceComune;
			set => SetPropertyValue(nameof(CodiceComune), ref _codiceComune, value);
		}
		private string _cap;
		[DisplayName("Cap")]
        public string Cap
		{
			get => _cap;
			set => SetPropertyValue(nameof(Cap), ref _cap, value);
		}
		private string _tipologia;
		/// <summary>
		/// The property name is lower-case, and persistence and the display name both use it
		/// exactly as written.
		/// </summary>
		[DisplayName("tipologia")]
        public string tipologia
		{
			get => _tipologia;
			set => SetPropertyValue(nameof(tipologia), ref _tipologia, value);
		}
		private string _indirizzo;
		[DisplayName("Indirizzo")]
        public string Indirizzo
		{
			get => _indirizzo;
			set => SetPropertyValue(nameof(Indirizzo), ref _indirizzo, value);
		}
		private string _numeroCivico;
		[DisplayName("NumeroCivico")]
        public string NumeroCivico
		{
			get => _numeroCivico;
			set => SetPropertyValue(nameof(NumeroCivico), ref _numeroCivico, value);
		}
		private string _frazione;
		[DisplayName("Frazione")]
        public string Frazione
		{
			get => _frazione;
			set => SetPropertyValue(nameof(Frazione), ref _frazione, value);
		}
	}
}
