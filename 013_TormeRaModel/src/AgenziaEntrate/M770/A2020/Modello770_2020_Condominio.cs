/*
 * Defines a persisted record for a condominium, with tax code, name, activity code and several
 * descriptive strings, plus one owned child record for its fiscal domicile. When XPO creates a new
 * instance, AfterConstruction builds that child in the same session, so a fresh record never has a
 * null NotificaAtti. The Aggregated attribute makes the child part of this object, so XPO saves
 * and deletes it together with the parent.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using FluentValidation;
using FluentValidation.Attributes;
using MoreLinq;

namespace TormeRa.Model.AgenziaEntrate.M770.A2020
{
    public class Modello770_2020_CondominioValidator : AbstractValidator<Modello770_2020_Condominio>
    {
        public Modello770_2020_CondominioValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2020_CondominioValidator))]
    public class Modello770_2020_Condominio : TrackedEntity<Guid>
    {
        public Modello770_2020_Condominio()
            : base()
        {
        }

        public Modello770_2020_Condominio(Session session) : base(session) { }

        /// <summary>
        /// XPO runs this for newly created objects, not for ones loaded from the database, so
        /// loaded records keep whatever child they were stored with.
        /// </summary>
        public override void AfterConstruction()
        {
            // The base call must come first so that the base class finishes its own setup before
            // the child is attached.
            base.AfterConstruction();

            // The child is created in this object's Session so both are saved in the same unit of
            // work, and a child from another session could not be assigned.
            NotificaAtti = new Modello770_2020_CondominioDomicilioFiscale(Session);
        }

        /// <summary>
        /// With no Size attribute, these string columns use XPO's default string length.
        /// </summary>
        string _codiceFiscale;
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get
            {
                return _codiceFiscale;
            }
            set
            {
                SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value);
            }
        }

        string _denominazione;
        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get
            {
                return _denominazione;
            }
            set
            {
                SetPropertyValue("Denominazione", ref _denominazione, value);
            }
        }

        string _codiceAttivita;
        [DisplayName("CodiceAttivita")]
        public string CodiceAttivita
        {
            get
            {
                return _codiceAttivita;
            }
            set
            {
                SetPropertyValue("CodiceAttivita", ref _codiceAttivita, value);
            }
        }

        string _stato;
        [DisplayName("Stato")]
        public string Stato
        {
            get
            {
                return _stato;
            }
            set
            {
                SetPropertyValue("Stato", ref _stato, value);
            }
        }

        string _naturaGiuridica;
        [DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica
        {
            get
            {
                return _naturaGiuridica;
            }
            set
            {
                SetPropertyValue("NaturaGiuridica", ref _naturaGiuridica, value);
            }
        }

        string _situazione;
        [DisplayName("Situazione")]
        public string Situazione
        {
            get
            {
                return _situazione;
            }
            set
            {
                SetPropertyValue("Situazione", ref _situazione, value);
            }
        }

        Modello770_2020_CondominioDomicilioFiscale _notificaAtti;
        /// <summary>
        /// Aggregated makes the child owned: it is persisted and deleted with this record rather
        /// than on its own.
        /// </summary>
        [Aggregated]
        [DisplayName("NotificaAtti")]
        public Modello770_2020_CondominioDomicilioFiscale NotificaAtti
        {
            get
            {
                return _notificaAtti;
            }
            set
            {
                SetPropertyValue("NotificaAtti", ref _notificaAtti, value);
            }
        }
    }
}
