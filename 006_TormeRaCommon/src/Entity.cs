/*
 * Abstract XPO persistent base with a generic key. It feeds FluentValidation results to DevExpress
 * editors through IDXDataErrorInfo and sets up association collections from attributes. It also
 * records changed property values and writes them as rows to a separate SQL table. OnChanged
 * collects property name and latest value, and OnSaving notes whether the object was new. OnSaved
 * then writes an insert or update row, and OnDeleted writes a delete row. Any exception thrown
 * while writing a tracking row is caught and ignored, so a save or delete still goes ahead.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Internal;
using FluentValidation.Results;
using Newtonsoft.Json;

namespace TormeRa.Common
{
    public abstract class Entity<TKeyType> : XPBaseObject, IDXDataErrorInfo, IChunkSplit<TKeyType>
    {
        /// <summary>
        /// Upper-case property names whose changes are never recorded; OnChanged compares ignoring
        /// case, so "Session" or "Loading" match.
        /// </summary>
        internal readonly string[] _commonPropertiesToSkip = new[] { "OPTIMISTICLOCKFIELD", "OPTIMISTICLOCKFIELDINDATALAYER", "THIS", "CLASSINFO", "SESSION", "LOADING", "ISLOADING" };

        private TKeyType _id;
        private Guid _tempGuid;

        /// <summary>
        /// Snapshot of IsNew taken in OnSaving so that OnSaved picks insert or update from the
        /// state before the write.
        /// </summary>
        internal bool _isNew = true;

        /// <summary>
        /// Null until the first tracked change; maps each property name to its latest value and is
        /// reset to null only after a tracking row is written.
        /// </summary>
        internal Dictionary<string,object> _changedProperties = null;


        protected Entity() { }
        protected Entity( Session session ) : base( session ) { }

        /// <summary>
        /// Resolves the validator for the runtime type from ValidatorFactory.Current and delegates
        /// to the overload below.
        /// </summary>
        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            var v = ValidatorFactory.Current.GetValidator(GetType());
            GetPropertyError(v, propertyName, info);
        }

        /// <summary>
        /// Validates only the named property. A null validator or empty name returns at once and
        /// leaves info untouched. A "!Key" marker is removed first, so "Customer!Key" validates
        /// "Customer". Several failures are joined with newlines: messages "A" and "B" give "A\nB".
        /// A passing property clears the text and sets ErrorType.None.
        /// </summary>
        public void GetPropertyError(IValidator validator, string propertyName, ErrorInfo info)
        {
            if (validator == null || string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            if (propertyName.Contains("!Key"))
            {
                propertyName = propertyName.Replace("!Key", "");
            }

            var result = validator.Validate(this, new[] { propertyName });
            if (!result.IsValid)
            {
                info.ErrorText = result.Errors.Select(x => x.ErrorMessage).Aggregate((cur, next) => cur + "\n" + next);
                info.ErrorType = ErrorType.Default;
            }
            else
            {
                info.ErrorText = string.Empty;
                info.ErrorType = ErrorType.None;
            }
        }

        /// <summary>
        /// Left empty, so no whole-object error is ever reported; only per-property errors reach
        /// the editor.
        /// </summary>
        public void GetError(ErrorInfo info)
        {
            
        }

        #region Props
		
        /// <summary>
        /// Key(true) lets XPO generate the key value when the object is first saved.
        /// </summary>
        [Key(true)]
        [DisplayName("Id")]
        public TKeyType Id {
            get => _id;
            set => SetPropertyValue <TKeyType>("Id", ref _id, value);
        }

        /// <summary>
        /// True for an unsaved new object and for a loaded object that the session has queued for
        /// saving.
        /// </summary>
        public bool IsDirty {
            get {
                return Session.IsNewObject(this) || Session.IsObjectToSave(this);
            }
        }

        /// <summary>
        /// Returns false whenever the session is disconnected, even for an object that was never
        /// saved.
        /// </summary>
        public bool IsNew {
            get {
                if (!Session.IsConnected) {
                    return false;
                }

                return Session.IsNewObject(this);
            }
        }

        /// <summary>
        /// Every association collection XPO builds for this object passes through here.
        /// DeleteOnRemove makes removed items get deleted instead of only unlinked. SortCollection
        /// replaces the sorting with one ascending sort on SortField, unless that exact single sort
        /// is already in place.
        /// </summary>
        protected override XPCollection<T> CreateCollection<T>(XPMemberInfo property) {
            var collection = base.CreateCollection<T>(property);

            var delProp = property.Attributes.FirstOrDefault(x => x is DeleteOnRemoveAttribute) as DeleteOnRemoveAttribute;
            collection.DeleteObjectOnRemove = (delProp != null);

            var sortAttribute = property.Attributes.FirstOrDefault(x => x is SortCollectionAttribute) as SortCollectionAttribute;
            if (sortAttribute != null) {
                if (collection.Sorting.Count != 1 || collection.Sorting[0].PropertyName != sortAttribute.SortField ) {
                    collection.Sorting.Clear();
                    collection.Sorting.Add(new SortProperty(sortAttribute.SortField, DevExpress.Xpo.DB.SortingDirection.Ascending));
                }
            }

            return collection;
        }

        /// <summary>
        /// Always removes the first item until none are left; each removal follows the collection's
        /// DeleteObjectOnRemove setting, so items are deleted or just unlinked accordingly.
        /// </summary>
        public void RimuoviRelazione<T>(XPCollection<T> collection )
        {
            while( collection.Count > 0 ) {
                collection.Remove( collection[ 0 ] );
            }
        }

        /// <summary>
        /// Reads a public instance property by reflection; an unknown name makes GetProperty return
        /// null, and the call then throws NullReferenceException.
        /// </summary>
        public object GetPropValue(string propName)
        {
            return this.GetType().GetProperty(propName).GetValue(this, null);
        }

        /// <summary>
        /// NonPersistent: held only in memory and never written to the database.
        /// </summary>
        [NonPersistent]
        [DisplayName("TempGuid")]
        public Guid TempGuid {
            get => _tempGuid;
            set => SetPropertyValue <Guid>("TempGuid", ref _tempGuid, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Base answer is always true; subclasses override it to refuse deletion.
        /// </summary>
        public virtual bool IsDeletable()
        {
            return true;
        }

        /// <summary>
        /// Scans every public property, and for each whose type derives directly from
        /// XPBaseCollection it turns off DeleteObjectOnRemove, so later removals only unlink items.
        /// </summary>
        public void KeepCollectionOnDeleting()
        {
            foreach (var propertyInfo in this.GetType().GetProperties())
            {
                var propType = Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType;

                if (propType.BaseType == typeof(XPBaseCollection))
                {
                    (propertyInfo.GetValue(this) as XPBaseCollection).DeleteObjectOnRemove = false;
                }
            }
        }

        /// <summary>
        /// Same as above, limited to the property with the given name; an unknown name changes
        /// nothing.
        /// </summary>
        public void KeepCollectionOnDeleting(string collectionName)
        {
            foreach (var propertyInfo in this.GetType().GetProperties().Where(x => x.Name == collectionName))
            {
                var propType = Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType;

                if (propType.BaseType == typeof(XPBaseCollection))
                {
                    (propertyInfo.GetValue(this) as XPBaseCollection).DeleteObjectOnRemove = false;
                }
            }
        }

        #endregion

        #region Tracking

        /// <summary>
        /// Only classes from an assembly whose name contains "TormeRa.Model" are tracked.
        /// </summary>
        internal bool _enabledForTracking {
            get {
                return (ClassInfo.AssemblyName.Contains("TormeRa.Model"));
            }
        }

        /// <summary>
        /// Base runs first so XPO's own notification is not skipped. Only the newest value is kept:
        /// setting Name to "A" then "B" before a save leaves {Name: "B"}; old values are never
        /// stored.
        /// </summary>
        protected override void OnChanged(string propertyName, object oldValue, object newValue)
        {
            base.OnChanged(propertyName, oldValue, newValue);

            if (_enabledForTracking && !_commonPropertiesToSkip.Any(x => x.Equals(propertyName, StringComparison.InvariantCultureIgnoreCase))) {
                if (_changedProperties == null) {
                    _changedProperties = new Dictionary<string, object>();
                }

                if (_changedProperties.ContainsKey(propertyName))
                {
                    _changedProperties[propertyName] = newValue;
                }
                else
                {
                    _changedProperties.Add(propertyName, newValue);
                }
            }
        }

        internal void InsertTransaction(string operation)
        {
            // Rows are written only for the "suite_raltato" database. When GetDatabaseName
            // returns null this test fails, and nothing is tracked.
            if (Entity<TKeyType>.GetDatabaseName(Session) == "suite_raltato")
            {
                // A missing or blank TransactCHA setting ends the call before any query is built.
                var transactConnString = ConfigurationManager.AppSettings["TransactCHA"];
                if (String.IsNullOrWhiteSpace(transactConnString))
                {
                    return;
                }

                var query = GenerateTransactionQuery(operation);

                var utils = new TormeRa.Common.Utils.SqlUtils(transactConnString);
                // The dictionary is cleared only when the insert reports at least one affected
                // row; otherwise the pending changes remain and are sent again with the next
                // tracking row.
                if (utils.ExecuteSqlCommand(query.Item1, query.Item2) > 0)
                {
                    _changedProperties = null;
                }
            }
        }


        /// <summary>
        /// Builds a parameterised INSERT with a fixed table name. Each row starts in state
        /// "prepared", with empty error fields and no last-state-change date. Item1 is the SQL text
        /// and Item2 the matching parameters.
        /// </summary>
        internal Tuple<string, SqlParameter[]> GenerateTransactionQuery(string operation)
        {
            string transactionTable = "transactions_test";

            var strQuery = $@"INSERT INTO [transact_cha].[dbo].[{transactionTable}]
(
		 [db_installazione]
		,[tabella]
		,[PK_entity]
		,[Operazione]
		,[JsonRow]
		,[State]
		,[ErrorCode]
		,[ErrorDesc]
		,[dataCreate]
		,[dataLastStateChange]
)
VALUES
(
		 @db_installazione
		,@tabella
		,@PK_entity
		,@Operazione
		,@JsonRow
		,@State
		,@ErrorCode
		,@ErrorDesc
		,@dataCreate
		,@dataLastStateChange
)";

            var dbInstallazione = GetDatabaseName(Session);
            // NormalizeData turns a null dictionary into an empty one, so JsonRow is "{}" rather
            // than "null" when nothing was recorded.
            var jsonProps = JsonConvert.SerializeObject(NormalizeData(_changedProperties));

            var parameters = new[] {
                new SqlParameter("@db_installazione", dbInstallazione),
                new SqlParameter("@tabella", ClassInfo.TableName),
                new SqlParameter("@PK_entity", Id),
                new SqlParameter("@Operazione", operation),
                new SqlParameter("@JsonRow", jsonProps),
                new SqlParameter("@State", "prepared"),
                new SqlParameter("@ErrorCode", ""),
                new SqlParameter("@ErrorDesc", ""),
                new SqlParameter("@dataCreate", DateTimeOffset.Now.ToItalianDateTime()),
                new SqlParameter("@dataLastStateChange", DBNull.Value)
            };

            return new Tuple<string, SqlParameter[]>(strQuery, parameters);
        }

        /// <summary>
        /// Copies the dictionary and replaces each value that is an Entity of the same key type
        /// with its Id, so {Customer: customerObject} becomes {Customer: its key}. Entities with a
        /// different key type are copied as they are.
        /// </summary>
        internal static Dictionary<string, object> NormalizeData(Dictionary<string, object> dict)
        {
            var result = new Dictionary<string, object>();

            if (dict != null && dict.Keys != null)
            {
                foreach (var u in dict.Keys)
                {
                    var value = dict[u];
                    if ((value as Entity<TKeyType>) != null)
                    {
                        result.Add(u, ((Entity<TKeyType>) value).Id);
                    }
                    else
                    {
                        result.Add(u, value);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gives the SQL connection's database name only for a ThreadSafeDataLayer backed by
        /// ConnectionProviderSql; any other layer or provider yields null.
        /// </summary>
        internal static string GetDatabaseName(Session session)
        {
            var dataLayerThreadSafe = session.DataLayer as ThreadSafeDataLayer;
            if (dataLayerThreadSafe != null)
            {
                var providerSql = dataLayerThreadSafe.ConnectionProvider as ConnectionProviderSql;
                if (providerSql != null)
                {
                    return providerSql.Connection.Database;
                }
            }

            return null;
        }
        #endregion

        protected override void OnDeleted()
        {
            base.OnDeleted();

            try {
                // Objects never saved are skipped. The JSON holds whatever changes were still
                // pending when the delete happened.
                if (_enabledForTracking && !IsNew) {
                    InsertTransaction(DBOperation.DELETE);
                }
            } catch (Exception) {
                
            }
        }


        protected override void OnSaving()
        {
            base.OnSaving();

            // Must be read here, before the write, since after it the session no longer treats the
            // object as new.
            _isNew = IsNew;
        }

        protected override void OnSaved()
        {
            base.OnSaved();

            try {
                // Writes only when tracked changes exist, so a save with no recorded changes
                // produces no row.
                if (_enabledForTracking && _changedProperties != null) {
                    InsertTransaction((_isNew) ? DBOperation.INSERT : DBOperation.UPDATE);
                }
            }
            catch (Exception) {
                
            }
        }
    }

    /// <summary>
    /// Operation labels stored in the Operazione column of the tracking row.
    /// </summary>
    internal static class DBOperation
    {
        public static readonly string INSERT = "insert";
        public static readonly string UPDATE = "update";
        public static readonly string DELETE = "delete";
    }
}
