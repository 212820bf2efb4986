/*
 * Maps one stored document to the database through DevExpress XPO: a Guid key, an external Guid,
 * an extension, the binary content, a legacy integer id and optional upload date and user. Each
 * setter goes through the XPO property helpers so the owning Session records the change. IsDirty
 * and IsNew read that tracking back from the Session, so they need the session constructor. The
 * binary content is loaded lazily, apart from the other columns.
 */
namespace TormeRa.DocumentStorageModel.V1
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using DevExpress.Xpo;
    using DevExpress ;
    using System.Data.SqlTypes;
    public class Document : XPBaseObject
    {
        private System.Guid _id;

        private System.Guid _externalId;

        private string _estensione;

        private int _oldId;

        private Nullable<System.DateTime> _uploadDate;

        private string _uploadUser;

        public Document() {
        }

        public Document(Session session) : 
                base(session) {
        }

        /// <summary>
        /// Key(true) has XPO generate the Guid for new objects; DbType makes the column a
        /// uniqueidentifier with a UNIQUE constraint.
        /// </summary>
        [Key(true)]
        [DbType("uniqueidentifier UNIQUE")]
        [DisplayName("Id")]
        public System.Guid Id {
            get {
                return this._id;
            }
            set {
                SetPropertyValue("Id", ref _id, value);
            }
        }

        public bool IsDirty
        {
            get
            {
                // True for an object never saved or for one the session has queued for saving
                // after a change.
                return Session.IsNewObject(this) || Session.IsObjectToSave(this);
            }
        }

        public bool IsNew
        {
            get
            {
                return Session.IsNewObject(this);
            }
        }

        public static void RimuoviRelazione<T>(XPCollection<T> collection)
        {
            // Always removes the item at index 0 until the count is zero, so the loop never walks
            // a collection that shrinks under it; an empty collection is left untouched.
            while (collection.Count > 0)
            {
                collection.Remove(collection[0]);
            }
        }

        public object GetPropValue(string propName)
        {
            // An unknown property name makes GetProperty return null, so the GetValue call then
            // throws.
            return this.GetType().GetProperty(propName).GetValue(this, null);
        }

        [DisplayName("ExternalId")]
        public System.Guid ExternalId {
            get {
                return this._externalId;
            }
            set {
                SetPropertyValue("ExternalId", ref _externalId, value);
            }
        }

        [Size(100)]
        [DisplayName("Estensione")]
        public string Estensione {
            get {
                return this._estensione;
            }
            set {
                SetPropertyValue("Estensione", ref _estensione, value);
            }
        }

        /// <summary>
        /// Stored as a FILESTREAM varbinary column; Delayed keeps it out of the normal object load
        /// and fetches it on the first getter call, so there is no backing field.
        /// </summary>
        [DbType("VARBINARY(MAX) FILESTREAM")]
        [Delayed()]
        public byte[] StreamData {
            get {
                return GetDelayedPropertyValue<byte[]>("StreamData");
            }
            set {
                SetDelayedPropertyValue<byte[]>("StreamData", value);
            }
        }

        [DisplayName("OldId")]
        public int OldId {
            get {
                return this._oldId;
            }
            set {
                SetPropertyValue("OldId", ref _oldId, value);
            }
        }

        [DisplayName("UploadDate")]
        [Nullable(true)]
        public Nullable<System.DateTime> UploadDate {
            get {
                return this._uploadDate;
            }
            set {
                SetPropertyValue("UploadDate", ref _uploadDate, value);
            }
        }

        [DisplayName("UploadUser")]
        [Nullable(true)]
        public string UploadUser {
            get {
                return this._uploadUser;
            }
            set {
                SetPropertyValue("UploadUser", ref _uploadUser, value);
            }
        }
    }
}
