using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;
using System.Linq;
using DevExpress.Xpo.DB;
using FluentValidation;

namespace TormeRa.ConfigModel
{
    public class PersonalizzazioniPostazioneValidator : AbstractValidator<PersonalizzazioniPostazione>
    {
        public PersonalizzazioniPostazioneValidator()
        {
        }
    }

    /// <summary>
    /// Per-user settings for one workstation, including the client path used on it.
    /// </summary>
    [Validator(typeof(PersonalizzazioniPostazioneValidator))]
    public class PersonalizzazioniPostazione : ConvertedEntity<Guid>
    {
        public PersonalizzazioniPostazione()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public PersonalizzazioniPostazione(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }


        private Utente _utente;
        [Association("Utente-PersonalizzazioniPostazione")]
        [DisplayName("Utente")]
        public Utente Utente
        {
            get
            {
                return _utente;
            }
            set
            {
                SetPropertyValue("Utente", ref _utente, value);
            }
        }
        /// <summary>
        /// The workstation name, up to 200 characters. The client path allows 400.
        /// </summary>
        private string _postazione;

        [Size(200)]
        [System.ComponentModel.DisplayName("Postazione")]
        public string Postazione
        {
            get
            {
                return _postazione;
            }
            set
            {
                SetPropertyValue("Postazione", ref _postazione, value);
            }
        }
        private string _percorsoClient;
        [Size(400)]
        [System.ComponentModel.DisplayName("PercorsoClient")]
        public string PercorsoClient
        {
            get
            {
                return _percorsoClient;
            }
            set
            {
                SetPropertyValue("PercorsoClient", ref _percorsoClient, value);
            }
        }
    }
}
