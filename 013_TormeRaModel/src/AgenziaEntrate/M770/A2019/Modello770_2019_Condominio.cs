/*
 * Describes the party the form is about and the address where notices go. Modello770_2019 creates
 * a Modello770_2019_Condominio for each new form, and that object creates its own
 * Modello770_2019_CondominioDomicilioFiscale in AfterConstruction, so a newly built form has the
 * full chain down to NotificaAtti. Objects loaded from storage rely on the saved references
 * instead. CodiceAttivita is the one field here that the form writes itself, through
 * SetCodiceAttivita; callers set all other values directly.
 */
using TormeRa.BusinessObjects;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2019
{
    public class Modello770_2019_CondominioValidator : AbstractValidator<Modello770_2019_Condominio>
    {
        public Modello770_2019_CondominioValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2019_CondominioValidator))]
    public class Modello770_2019_Condominio : TrackedEntity<Guid>
    {
        public Modello770_2019_Condominio()
            : base()
        {
        }

        public Modello770_2019_Condominio(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// XPO calls this for new instances, not loaded ones. Creating NotificaAtti in the same
        /// Session means it is saved with this record, and the base initialisation runs first.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.NotificaAtti = new Modello770_2019_CondominioDomicilioFiscale(Session);
        }



        /// <summary>
        /// Unlike the administrator record, these strings carry no Size attribute, so their column
        /// length is left to XPO's default.
        /// </summary>
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale { get => _codiceFiscale; set => SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }

        [DisplayName("Denominazione")]
        public string Denominazione { get => _denominazione; set => SetPropertyValue(nameof(Denominazione), ref _denominazione, value); }

        /// <summary>
        /// Written by Modello770_2019.SetCodiceAttivita.
        /// </summary>
        [DisplayName("CodiceAttivita")]
        public string CodiceAttivita { get => _codiceAttivita; set => SetPropertyValue(nameof(CodiceAttivita), ref _codiceAttivita, value); }

        [DisplayName("Stato")]
        public string Stato { get => _stato; set => SetPropertyValue(nameof(Stato), ref _stato, value); }

        [DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica { get => _naturaGiuridica; set => SetPropertyValue(nameof(NaturaGiuridica), ref _naturaGiuridica, value); }

        [DisplayName("Situazione")]
        public string Situazione { get => _situazione; set => SetPropertyValue(nameof(Situazione), ref _situazione, value); }


        /// <summary>
        /// Aggregated ties the notice address to this record, so XPO saves and deletes it together
        /// with it.
        /// </summary>
        [Aggregated]
        [DisplayName("NotificaAtti")]
        public Modello770_2019_CondominioDomicilioFiscale NotificaAtti { get => _notificaAtti; set => SetPropertyValue(nameof(NotificaAtti), ref _notificaAtti, value); }

        #region Private Fields
        private string _codiceFiscale;
        private string _denominazione;
        private string _codiceAttivita;
        private string _stato;
        private string _naturaGiuridica;
        private string _situazione;
        private Modello770_2019_CondominioDomicilioFiscale _notificaAtti;
        #endregion
    }

    public class Modello770_2019_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2019_CondominioDomicilioFiscale>
    {
        public Modello770_2019_CondominioDomicilioFiscaleValidator()
        {

        }
    }

    /// <summary>
    /// Address block for notices, holding the recipient's name and tax code, then municipality,
    /// province, municipal code, postal code and street details. It has no AfterConstruction and no
    /// child objects, so it ends the aggregation chain that starts at the form.
    /// </summary>
    [Validator(typeof(Modello770_2019_CondominioDomicilioFiscaleValidator))]
    public class Modello770_2019_CondominioDomicilioFiscale : TrackedEntity<Guid>
    {
        public Modello770_2019_CondominioDomicilioFiscale()
            : base()
        {
        }

        public Modello770_2019_CondominioDomicilioFiscale(Session session)
            : base(session)
        {
        }

        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale { get => _codiceFiscale; set => SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }

        [DisplayName("Cognome")]
        public string Cognome { get => _cognome; set => SetPropertyValue(nameof(Cognome), ref _cognome, value); }

        [DisplayName("Nome")]
        public string Nome { get => _nome; set => SetPropertyValue(nameof(Nome), ref _nome, value); }

        [DisplayName("Comune")]
        public string Comune { get => _comune; set => SetPropertyValue(nameof(Comune), ref _comune, value); }

        [DisplayName("Provincia")]
        public string Provincia { get => _provincia; set => SetPropertyValue(nameof(Provincia), ref _provincia, value); }

        [DisplayName("CodiceComune")]
        public string CodiceComune { get => _codiceComune; set => SetPropertyValue(nameof(CodiceComune), ref _codiceComune, value); }

        [DisplayName("Cap")]
        public string Cap { get => _cap; set => SetPropertyValue(nameof(Cap), ref _cap, value); }

        /// <summary>
        /// The lowercase property name is also the persisted member name and the nameof argument.
        /// Renaming it therefore changes the stored column and the change notifications together.
        /// </summary>
        [DisplayName("tipologia")]
        public string tipologia { get => _tipologia; set => SetPropertyValue(nameof(tipologia), ref _tipologia, value); }

        [DisplayName("Indirizzo")]
        public string Indirizzo { get => _indirizzo; set => SetPropertyValue(nameof(Indirizzo), ref _indirizzo, value); }

        [DisplayName("NumeroCivico")]
        public string NumeroCivico { get => _numeroCivico; set => SetPropertyValue(nameof(NumeroCivico), ref _numeroCivico, value); }

        [DisplayName("Frazione")]
        public string Frazione { get => _frazione; set => SetPropertyValue(nameof(Frazione), ref _frazione, value); }

        #region Private Fields
        private string _codiceFiscale;
        private string _cognome;
        private string _nome;
        private string _comune;
        private string _provincia;
        private string _codiceComune;
        private string _cap;
        private string _tipologia;
        private string _indirizzo;
        private string _numeroCivico;
        private string _frazione; 
        #endregion
    }
}
