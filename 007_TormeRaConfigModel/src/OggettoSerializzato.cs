using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.ConfigModel
{
    public class OggettoSerializzatoValidator : AbstractValidator<OggettoSerializzato>
    {
        public OggettoSerializzatoValidator()
        {
        }
    }

    /// <summary>
    /// A user's saved object, kept as text together with the type name needed to restore it.
    /// </summary>
    [Validator(typeof(OggettoSerializzatoValidator))]
    public class OggettoSerializzato : Entity<Guid>
    {
        public OggettoSerializzato()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public OggettoSerializzato(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        private Utente _utente;
        [Association("Utente-OggettoSerializzato")]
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
        /// A full type name of up to 800 characters, used to find the type again when the object is
        /// read back.
        /// </summary>
        private string _typeFullName;
        [Size(800)]
        [System.ComponentModel.DisplayName("TypeFullName")]
        public string TypeFullName
        {
            get
            {
                return _typeFullName;
            }
            set
            {
                SetPropertyValue("TypeFullName", ref _typeFullName, value);
            }
        }
        /// <summary>
        /// A stored enum, so the default 0 applies when it is never set.
        /// </summary>
        private TipoOggettoSerializzato _tipo;
        [System.ComponentModel.DisplayName("Tipo")]
        public TipoOggettoSerializzato Tipo
        {
            get
            {
                return _tipo;
            }
            set
            {
                SetPropertyValue("Tipo", ref _tipo, value);
            }
        }
        private string _descrizioneUtente;
        [Size(400)]
        [System.ComponentModel.DisplayName("DescrizioneUtente")]
        public string DescrizioneUtente
        {
            get
            {
                return _descrizioneUtente;
            }
            set
            {
                SetPropertyValue("DescrizioneUtente", ref _descrizioneUtente, value);
            }
        }
        /// <summary>
        /// Delayed and unlimited. The serialized text loads only on first access to ObjectData, so
        /// listing rows stays light.
        /// </summary>
        [Delayed, Size(SizeAttribute.Unlimited)]
        public string ObjectData
        {
            get
            {
                return GetDelayedPropertyValue<string>("ObjectData");
            }
            set
            {
                SetDelayedPropertyValue<string>("ObjectData", value);
            }
        }
    }
}
