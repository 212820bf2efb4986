/*
 * Holds the condominium record of a 2024 form 770: tax code, name, activity code and several
 * status strings. It also holds an aggregated Modello770_2024_CondominioDomicilioFiscale in
 * NotificaAtti, which is created with each new instance. Modello770_2024 creates this record in
 * its own AfterConstruction and sets CodiceAttivita through SetCodiceAttivita. The file also
 * declares an empty validator for the NotificaAtti type.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    /// <summary>
    /// Declares no rules, so validating an instance reports no errors.
    /// </summary>
    public class Modello770_2024_CondominioValidator : AbstractValidator<Modello770_2024_Condominio>
    {

    }

    [Validator(typeof(Modello770_2024_CondominioValidator))]
    public class Modello770_2024_Condominio : TrackedEntity<Guid>
    {
        public Modello770_2024_Condominio()
        {
        }

        public Modello770_2024_Condominio(Session session) : base(session)
        {
        }

        /// <summary>
        /// Runs only for new objects. A condominium loaded from the database keeps its stored
        /// NotificaAtti instead of getting a fresh one. base.AfterConstruction runs first.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            NotificaAtti = new Modello770_2024_CondominioDomicilioFiscale(Session);
        }

        /// <summary>
        /// These strings have no Size attribute, so they take XPO's default column length.
        /// </summary>
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale { get => _codiceFiscale; set => SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        [DisplayName("Denominazione")]
        public string Denominazione { get => _denominazione; set => SetPropertyValue("Denominazione", ref _denominazione, value); }
        [DisplayName("CodiceAttivita")]
        public string CodiceAttivita { get => _codiceAttivita; set => SetPropertyValue("CodiceAttivita", ref _codiceAttivita, value); }
        [DisplayName("Stato")]
        public string Stato { get => _stato; set => SetPropertyValue("Stato", ref _stato, value); }
        [DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica { get => _naturaGiuridica; set => SetPropertyValue("NaturaGiuridica", ref _naturaGiuridica, value); }
        [DisplayName("Situazione")]
        public string Situazione { get => _situazione; set => SetPropertyValue("Situazione", ref _situazione, value); }
        /// <summary>
        /// Aggregated, so the NotificaAtti record is saved and deleted with this condominium.
        /// </summary>
        [DisplayName("NotificaAtti")]
        [Aggregated]
        public Modello770_2024_CondominioDomicilioFiscale NotificaAtti { get => _notificaAtti; set => SetPropertyValue("NotificaAtti", ref _notificaAtti, value); }

        private string _codiceFiscale;
        private string _denominazione;
        private string _codiceAttivita;
        private string _stato;
        private string _naturaGiuridica;
        private string _situazione;
        private Modello770_2024_CondominioDomicilioFiscale _notificaAtti;
    }

    /// <summary>
    /// Declares no rules for the NotificaAtti record.
    /// </summary>
    public class Modello770_2024_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2024_CondominioDomicilioFiscale>
    {

    }
}
