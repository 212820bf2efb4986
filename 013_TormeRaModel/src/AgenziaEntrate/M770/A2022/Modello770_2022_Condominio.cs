/*
 * Stores the condominium data of a 2022 declaration as a persistent child object. A new instance
 * creates its own aggregated NotificaAtti object in the same session. The parent declaration
 * writes CodiceAttivita through SetCodiceAttivita, and the validator defines no rules.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2022 
{
	public class Modello770_2022_CondominioValidator : AbstractValidator<Modello770_2022_Condominio>
	{
        /// <summary>
        /// Has no rules, so validating a condominium always passes.
        /// </summary>
        public Modello770_2022_CondominioValidator()
		{
		}
	}

	[Validator(typeof(Modello770_2022_CondominioValidator))]
	public class Modello770_2022_Condominio : TrackedEntity<Guid>
	{
		public Modello770_2022_Condominio()
		{
		}

		public Modello770_2022_Condominio(Session session) : base(session)
		{
		}

		/// <summary>
		/// Runs only for new objects, so NotificaAtti is created once; a loaded condominium keeps
		/// its stored reference.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();

			// Creating the child in this.Session keeps it in the same unit of work as the
			// condominium and its declaration.
			NotificaAtti = new Modello770_2022_CondominioDomicilioFiscale(this.Session);
		}


		private string _codiceFiscale;
		[DisplayName("CodiceFiscale")]
		public string CodiceFiscale
		{
			get => _codiceFiscale;
			// nameof keeps the change-notification name in step if the property is renamed, unlike
			// the string literals used in Modello770_2022.
			set => SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value);
		}
		private string _denominazione;
		[DisplayName("Denominazione")]
		public string Denominazione
		{
			get => _denominazione;
			set => SetPropertyValue(nameof(Denominazione), ref _denominazione, value);
		}
		private string _codiceAttivita;
		[DisplayName("CodiceAttivita")]
		public string CodiceAttivita
		{
			get => _codiceAttivita;
			set => SetPropertyValue(nameof(CodiceAttivita), ref _codiceAttivita, value);
		}
		private string _stato;
		[DisplayName("Stato")]
		public string Stato
		{
			get => _stato;
			set => SetPropertyValue(nameof(Stato), ref _stato, value);
		}
		private string _naturaGiuridica;
		[DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica
		{
			get => _naturaGiuridica;
			set => SetPropertyValue(nameof(NaturaGiuridica), ref _naturaGiuridica, value);
		}
		private string _situazione;
		[DisplayName("Situazione")]
        public string Situazione
		{
			get => _situazione;
			set => SetPropertyValue(nameof(Situazione), ref _situazione, value);
		}
		private Modello770_2022_CondominioDomicilioFiscale _notificaAtti;
		/// <summary>
		/// Aggregated means the NotificaAtti object is saved and deleted along with this
		/// condominium.
		/// </summary>
		[Aggregated]
		[DisplayName("NotificaAtti")]
        public Modello770_2022_CondominioDomicilioFiscale NotificaAtti
		{
			get => _notificaAtti;
			set => SetPropertyValue(nameof(NotificaAtti), ref _notificaAtti, value);
		}
	}
}
