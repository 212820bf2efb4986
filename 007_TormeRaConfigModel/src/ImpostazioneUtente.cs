using TormeRa.Common;
using DevExpress.Xpo;
using System;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// A per-user name/value setting. PropValue is the name (250 characters) and Value the content
    /// (800 characters).
    /// </summary>
    public class ImpostazioneUtente : Entity<Guid>
    {

        public ImpostazioneUtente()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public ImpostazioneUtente(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        private Utente _utente;
        [Association("Utente-ImpostazioneUtente")]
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
        private string _propValue;
        [Size(250)]
        [System.ComponentModel.DisplayName("PropValue")]
        public string PropValue
        {
            get
            {
                return _propValue;
            }
            set
            {
                SetPropertyValue("PropValue", ref _propValue, value);
            }
        }
        /// <summary>
        /// Values longer than 800 characters do not fit the column.
        /// </summary>
        private string _value;
        [Size(800)]
        [System.ComponentModel.DisplayName("Value")]
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetPropertyValue("Value", ref _value, value);
            }
        }
    }
}
