/*
 * Defines two persistent entities for the 2025 770 form: the condominium's identifying data, and
 * the fiscal domicile record it owns through NotificaAtti. Modello770_2025 creates Condominio in
 * its AfterConstruction, and Condominio creates NotificaAtti in its own. A newly built form
 * therefore always holds the chain form, Condominio, NotificaAtti, all in one Session. Of these
 * fields, the code shown writes only CodiceAttivita, through Modello770_2025.SetCodiceAttivita. No
 * property carries a Size attribute, so XPO's default string column length applies to every field
 * here. Both validators are empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using FluentValidation.Attributes;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2025 {
    /// <summary>
    /// Adds no rules, so validating the condominium data reports no errors.
    /// </summary>
    public class Modello770_2025_CondominioValidator : AbstractValidator<Modello770_2025_Condominio> {
        public Modello770_2025_CondominioValidator() : base() { }
    };
    [Validator(typeof(Modello770_2025_CondominioValidator))]
    public class Modello770_2025_Condominio : TrackedEntity<Guid> {
        public Modello770_2025_Condominio() : base() { }
        public Modello770_2025_Condominio(Session session) : base(session) { }

        /// <summary>
        /// Runs only when a new object is created. An object loaded from the database gets its
        /// NotificaAtti from storage instead. Code reading NotificaAtti on a new Condominio relies
        /// on this assignment.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            NotificaAtti = new Modello770_2025_CondominioDomicilioFiscale(Session);
        }
        string _codiceFiscale;
        [System.ComponentModel.DisplayName("CodiceFiscale")]
        public string CodiceFiscale {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        string _denominazione;
        [System.ComponentModel.DisplayName("Denominazione")]
        public string Denominazione {
            get { return _denominazione; }
            set { SetPropertyValue("Denominazione", ref _denominazione, value); }
        }

        /// <summary>
        /// Written by Modello770_2025.SetCodiceAttivita, which the base class exposes so callers
        /// can set it without reaching into the year-specific child.
        /// </summary>
        string _codiceAttivita;
        [System.ComponentModel.DisplayName("CodiceAttivita")]
        public string CodiceAttivita {
            get { return _codiceAttivita; }
            set { SetPropertyValue("CodiceAttivita", ref _codiceAttivita, value); }
        }

        string _stato;
        [System.ComponentModel.DisplayName("Stato")]
        public string Stato {
            get { return _stato; }
            set { SetPropertyValue("Stato", ref _stato, value); }
        }

        string _naturaGiuridica;
        [System.ComponentModel.DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica {
            get { return _naturaGiuridica; }
            set { SetPropertyValue("NaturaGiuridica", ref _naturaGiuridica, value); }
        }

        string _situazione;
        [System.ComponentModel.DisplayName("Situazione")]
        public string Situazione {
            get { return _situazione; }
            set { SetPropertyValue("Situazione", ref _situazione, value); }
        }

        /// <summary>
        /// Aggregated makes the domicile record part of this object, so it is saved and deleted
        /// along with the condominium data.
        /// </summary>
        Modello770_2025_CondominioDomicilioFiscale _notificaAtti;
        [Aggregated]
        [System.ComponentModel.DisplayName("NotificaAtti")]
        public Modello770_2025_CondominioDomicilioFiscale NotificaAtti {
            get { return _notificaAtti; }
            set { SetPropertyValue("NotificaAtti", ref _notificaAtti, value); }
        }
    }

    /// <summary>
    /// Empty validator for the domicile record. It checks nothing, so any combination of address
    /// fields passes.
    /// </summary>
    public class Modello770_2025_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2025_CondominioDomicilioFiscale> {
        public Modello770_2025_CondominioDomicilioFiscaleValidator() : base() { }
    };
    [Validator(typeof(Modello770_2025_CondominioDomicilioFiscaleValidator))]
    public class Modello770_2025_CondominioDomicilioFiscale : TrackedEntity<Guid> {
        public Modello770_2025_CondominioDomicilioFiscale() : base() { }
        public Modello770_2025_CondominioDomicilioFiscale(Session session) : base(session) { }

        string _codiceFiscale;
        [System.ComponentModel.DisplayName("CodiceFiscale")]
        public string CodiceFiscale {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }


        string _cognome;
        [System.ComponentModel.DisplayName("Cognome")]
        public string Cognome {
            get { return _cognome; }
            set { SetPropertyValue("Cognome", ref _cognome, value); }
        }

        string _nome;
        [System.ComponentModel.DisplayName("Nome")]
        public string Nome {
            get { return _nome; }
            set { SetPropertyValue("Nome", ref _nome, value); }
        }

        string _comune;
        [System.ComponentModel.DisplayName("Comune")]
        public string Comune {
            get { return _comune; }
            set { SetPropertyValue("Comune", ref _comune, value); }
        }

        string _provincia;
        [System.ComponentModel.DisplayName("Provincia")]
        public string Provincia {
            get { return _provincia; }
            set { SetPropertyValue("Provincia", ref _provincia, value); }
        }

        string _codiceComune;
        [System.ComponentModel.DisplayName("CodiceComune")]
        public string CodiceComune {
            get { return _codiceComune; }
            set { SetPropertyValue("CodiceComune", ref _codiceComune, value); }
        }


        string _cap;
        [System.ComponentModel.DisplayName("Cap")]
        public string Cap {
            get { return _cap; }
            set { SetPropertyValue("Cap", ref _cap, value); }
        }


        /// <summary>
        /// Unlike its siblings, this property name starts with a lowercase letter. The name given
        /// to SetPropertyValue has to match it exactly, and XPO derives the persisted member name
        /// from it, so renaming it changes the mapping.
        /// </summary>
        string _tipologia;
        [System.ComponentModel.DisplayName("tipologia")]
        public string tipologia {
            get { return _tipologia; }
            set { SetPropertyValue("tipologia", ref _tipologia, value); }
        }


        string _indirizzo;
        [System.ComponentModel.DisplayName("Indirizzo")]
        public string Indirizzo {
            get { return _indirizzo; }
            set { SetPropertyValue("Indirizzo", ref _indirizzo, value); }
        }
        string _numeroCivico;
        [System.ComponentModel.DisplayName("NumeroCivico")]
        public string NumeroCivico {
            get { return _numeroCivico; }
            set { SetPropertyValue("NumeroCivico", ref _numeroCivico, value); }
        }
        string _frazione;
        [System.ComponentModel.DisplayName("Frazione")]
        public string Frazione {
            get { return _frazione; }
            set { SetPropertyValue("Frazione", ref _frazione, value); }
        }

    }
}
