/*
 * Defines Modello770_2016_Condominio, reached from Modello770_2016.Condominio, and the
 * Modello770_2016_CondominioDomicilioFiscale record it owns through NotificaAtti. Each entity has
 * a FluentValidation validator bound by the Validator attribute. A new condominium creates its
 * NotificaAtti child in AfterConstruction in the same Session, and Aggregated ties that child's
 * saving and deletion to the condominium. Modello770_2016.SetCodiceAttivita writes CodiceAttivita
 * here. None of these string fields has a Size attribute, so XPO's default column length applies
 * to them.
 */
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2016
{
    /// <summary>
    /// The Validator attribute on Modello770_2016_Condominio links this validator to it.
    /// </summary>
    public class Modello770_2016_CondominioValidator : AbstractValidator<Modello770_2016_Condominio>
    {
        public Modello770_2016_CondominioValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2016_CondominioValidator))]
    public class Modello770_2016_Condominio : TormeRa.Common.TrackedEntity<Guid>
    {
        public Modello770_2016_Condominio() { }
        /// <summary>
        /// Modello770_2016.AfterConstruction calls this with the parent's Session, so the return,
        /// this object and its NotificaAtti share one unit of work.
        /// </summary>
        public Modello770_2016_Condominio(Session session) : base(session) { }

        /// <summary>
        /// XPO runs this only for new objects, so a condominium loaded from the store keeps its
        /// saved NotificaAtti rather than getting a fresh one.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Without this line NotificaAtti would be null on a new condominium, and code writing
            // address fields through it would throw.
            NotificaAtti = new Modello770_2016_CondominioDomicilioFiscale(Session);
        }

        private string _codiceFiscale;
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        private string _denominazione;
        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get { return _denominazione; }
            set { SetPropertyValue("Denominazione", ref _denominazione, value); }
        }

        private string _codiceAttivita;
        /// <summary>
        /// Modello770_2016.SetCodiceAttivita sets this to the value passed there, stored unchanged.
        /// </summary>
        [DisplayName("CodiceAttivita")]
        public string CodiceAttivita
        {
            get { return _codiceAttivita; }
            set { SetPropertyValue("CodiceAttivita", ref _codiceAttivita, value); }
        }

        private string _stato;
        [DisplayName("Stato")]
        public string Stato
        {
            get { return _stato; }
            set { SetPropertyValue("Stato", ref _stato, value); }
        }

        private string _naturaGiuridica;
        [DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica
        {
            get { return _naturaGiuridica; }
            set { SetPropertyValue("NaturaGiuridica", ref _naturaGiuridica, value); }
        }

        private string _situazione;
        [DisplayName("Situazione")]
        public string Situazione
        {
            get { return _situazione; }
            set { SetPropertyValue("Situazione", ref _situazione, value); }
        }

        private Modello770_2016_CondominioDomicilioFiscale _notificaAtti;
        /// <summary>
        /// Aggregated means the address record is saved and deleted together with this condominium.
        /// </summary>
        [DisplayName("NotificaAtti"), Aggregated]
        public Modello770_2016_CondominioDomicilioFiscale NotificaAtti
        {
            get { return _notificaAtti; }
            set { SetPropertyValue("NotificaAtti", ref _notificaAtti, value); }
        }


        
    }

    /// <summary>
    /// The Validator attribute on the address entity below links this validator to it.
    /// </summary>
    public class Modello770_2016_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2016_CondominioDomicilioFiscale>
    {
        public Modello770_2016_CondominioDomicilioFiscaleValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2016_CondominioDomicilioFiscaleValidator))]
    public class Modello770_2016_CondominioDomicilioFiscale : TormeRa.Common.TrackedEntity<Guid>
    {
        public Modello770_2016_CondominioDomicilioFiscale() { }
        public Modello770_2016_CondominioDomicilioFiscale(Session session) : base(session) { }

        private string _codiceFiscale;
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        private string _cognome;
        [DisplayName("Cognome")]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue("Cognome", ref _cognome, value); }
        }

        private string _nome;
        [DisplayName("Nome")]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue("Nome", ref _nome, value); }
        }

        private string _comune;
        [DisplayName("Comune")]
        public string Comune
        {
            get { return _comune; }
            set { SetPropertyValue("Comune", ref _comune, value); }
        }

        private string _provincia;
        [DisplayName("Provincia")]
        public string Provincia
        {
            get { return _provincia; }
            set { SetPropertyValue("Provincia", ref _provincia, value); }
        }

        private string _codiceComune;
        [DisplayName("CodiceComune")]
        public string CodiceComune
        {
            get { return _codiceComune; }
            set { SetPropertyValue("CodiceComune", ref _codiceComune, value); }
        }

        /// <summary>
        /// Cap is kept as a string, which preserves leading zeros.
        /// </summary>
        private string _cap;
        [DisplayName("Cap")]
        public string Cap
        {
            get { return _cap; }
            set { SetPropertyValue("Cap", ref _cap, value); }
        }

        private string _tipologia;
        /// <summary>
        /// The lower-case name stands as it is. The string given to SetPropertyValue must match the
        /// property name exactly, because XPO reports the change under that name.
        /// </summary>
        [DisplayName("tipologia")]
        public string tipologia
        {
            get { return _tipologia; }
            set { SetPropertyValue("tipologia", ref _tipologia, value); }
        }

        private string _indirizzo;
        [DisplayName("Indirizzo")]
        public string Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue("Indirizzo", ref _indirizzo, value); }
        }

        private string _numeroCivico;
        /// <summary>
        /// NumeroCivico is a string, so values that are not purely numeric also fit.
        /// </summary>
        [DisplayName("NumeroCivico")]
        public string NumeroCivico
        {
            get { return _numeroCivico; }
            set { SetPropertyValue("NumeroCivico", ref _numeroCivico, value); }
        }

        private string _frazione;
        [DisplayName("Frazione")]
        public string Frazione
        {
            get { return _frazione; }
            set { SetPropertyValue("Frazione", ref _frazione, value); }
        }

        
    }
}
