/*
 * Stores the condominium data of a 2023 declaration as a persistent XPO child object, with the
 * same fields as the 2022 version. A new instance creates its aggregated NotificaAtti object in
 * its own session. Each setter goes through SetPropertyValue, so changes are tracked for saving.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2023
{
    /// <summary>
    /// Links the type to its FluentValidation validator, which validation code finds through this
    /// attribute.
    /// </summary>
    [Validator(typeof(Modello770_2023_CondominioValidator))]
    public class Modello770_2023_Condominio : TrackedEntity<System.Guid>
    {
        public Modello770_2023_Condominio()
        {
        }

        /// <summary>
        /// The session constructor ties the object to a unit of work; NotificaAtti is created in
        /// that same session.
        /// </summary>
        public Modello770_2023_Condominio(Session session) : base(session)
        {
        }

        /// <summary>
        /// XPO calls this only when an object is first created, not when it is loaded, so the child
        /// is made exactly once.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Any code that reads NotificaAtti on a new condominium can rely on this object
            // existing; it is replaced only if the setter is called.
            NotificaAtti = new Modello770_2023_CondominioDomicilioFiscale(Session);
        }
        private string _codiceFiscale;

        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            // SetPropertyValue raises the change notification only when the value differs, which
            // is what marks the object as modified.
            set { SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }
        }
        private string _denominazione;

        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get { return _denominazione; }
            set { SetPropertyValue(nameof(Denominazione), ref _denominazione, value); }
        }
        private string _codiceAttivita;

        [DisplayName("CodiceAttivita")]
        public string CodiceAttivita
        {
            get { return _codiceAttivita; }
            // Plain string with no Size attribute, so its stored length is XPO's default string
            // column size.
            set { SetPropertyValue(nameof(CodiceAttivita), ref _codiceAttivita, value); }
        }
        private string _stato;

        [DisplayName("Stato")]
        public string Stato
        {
            get { return _stato; }
            set { SetPropertyValue(nameof(Stato), ref _stato, value); }
        }
        private string _naturaGiuridica;

        [DisplayName("NaturaGiuridica")]
        public string NaturaGiuridica
        {
            get { return _naturaGiuridica; }
            set { SetPropertyValue(nameof(NaturaGiuridica), ref _naturaGiuridica, value); }
        }
        private string _situazione;

        [DisplayName("Situazione")]
        public string Situazione
        {
            get { return _situazione; }
            set { SetPropertyValue(nameof(Situazione), ref _situazione, value); }
        }
        private Modello770_2023_CondominioDomicilioFiscale _notificaAtti;

        /// <summary>
        /// Aggregated ties the notification address's lifetime to this condominium: it is saved and
        /// deleted along with it.
        /// </summary>
        [Aggregated]
        [DisplayName("NotificaAtti")]
        public Modello770_2023_CondominioDomicilioFiscale NotificaAtti
        {
            get { return _notificaAtti; }
            set { SetPropertyValue(nameof(NotificaAtti), ref _notificaAtti, value); }
        }

    }
}
