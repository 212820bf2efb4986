using TormeRa.Common;
using DevExpress.Xpo;
using System;
using DevExpress.Xpo.DB;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// A per-user layout blob keyed by form name and key, each up to 400 characters.
    /// </summary>
    public class GenericLayout : Entity<Guid>
    {

        public GenericLayout()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public GenericLayout(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        private Utente _utente;
        [Association("Utente-GenericLayout")]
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
        private string _formName;
        [Size(400)]
        [System.ComponentModel.DisplayName("FormName")]
        public string FormName
        {
            get
            {
                return _formName;
            }
            set
            {
                SetPropertyValue("FormName", ref _formName, value);
            }
        }

        private string _key;
        [Size(400)]
        [System.ComponentModel.DisplayName("Key")]
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                SetPropertyValue("Key", ref _key, value);
            }
        }


        /// <summary>
        /// Delayed loading means the blob is fetched only when Layout is first read, not with the
        /// row.
        /// </summary>
        [Delayed, Size(SizeAttribute.Unlimited)]
        public byte[] Layout
        {
            get
            {
                return GetDelayedPropertyValue<byte[]>("Layout");
            }
            set
            {
                SetDelayedPropertyValue<byte[]>("Layout", value);
            }
        }

    }
}
