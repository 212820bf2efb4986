// Stand-in for DevExpress XPO's Session and UnitOfWork over SQLite: identity map, loading (with inheritance
// through ObjectType/XPObjectType and own tables), references and associations, save/delete/commit with the
// object life-cycle hooks, delayed members, schema update, and raw SQL. Written from how this code calls XPO.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public class Session : IDisposable, System.ComponentModel.ISupportInitialize
    {
        IDataLayer _dataLayer;
        readonly Dictionary<XPClassInfo, Dictionary<object, PersistentBase>> _identity = new Dictionary<XPClassInfo, Dictionary<object, PersistentBase>>();
        readonly List<PersistentBase> _new = new List<PersistentBase>();
        readonly HashSet<PersistentBase> _newSet = new HashSet<PersistentBase>();
        readonly List<PersistentBase> _toSave = new List<PersistentBase>();
        readonly HashSet<PersistentBase> _toSaveSet = new HashSet<PersistentBase>();
        readonly List<PersistentBase> _toDelete = new List<PersistentBase>();
        readonly List<(XPMemberInfo member, PersistentBase owner, PersistentBase other, bool add)> _links = new List<(XPMemberInfo, PersistentBase, PersistentBase, bool)>();
        bool _committing;
        internal bool ConstructingForLoad;

        public Session() : this(XpoDefault.DataLayer) { }
        readonly IDisposable[] _disposeOnDisconnect;
        public Session(IDataLayer layer, params IDisposable[] disposeOnDisconnect) { _dataLayer = layer; _disposeOnDisconnect = disposeOnDisconnect; }
        // Designer initialization of a session dropped on a form: nothing to defer.
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }

        /// <summary>Leaves the data layer; objects handed over for that are disposed.</summary>
        public void Disconnect()
        {
            _dataLayer = null;
            foreach (var d in _disposeOnDisconnect ?? new IDisposable[0]) d?.Dispose();
        }

        public IDataLayer DataLayer => _dataLayer;
        public XPDictionary Dictionary => _dataLayer?.Dictionary ?? XpoDefault.Dictionary;
        public bool IsConnected => _dataLayer != null;
        public AutoCreateOption AutoCreateOption => _dataLayer.AutoCreateOption;
        public System.Data.IDbConnection Connection => _dataLayer.Connection;
        public bool? TrackPropertiesModifications { get; set; }
        public bool? IsObjectModifiedOnNonPersistentPropertyChange { get; set; }
        /// <summary>True when changes are kept until CommitChanges/CommitTransaction (always for a UnitOfWork).</summary>
        public virtual bool InTransaction { get; private set; }

        BaseDataLayer Layer => (BaseDataLayer)(_dataLayer ?? throw new InvalidOperationException("The session has no data layer"));
        ConnectionProviderSql Store => Layer.Store;

        public XPClassInfo GetClassInfo(Type type) => XPClassInfo.Get(type);
        public XPClassInfo GetClassInfo(object obj) => XPClassInfo.Get(obj.GetType());
        public XPClassInfo GetClassInfo<T>() => XPClassInfo.Get(typeof(T));
        public object GetKeyValue(object obj) => GetClassInfo(obj).KeyProperty.GetValue(obj);

        public bool IsNewObject(object obj) => obj is PersistentBase pb && _newSet.Contains(pb);
        public bool IsObjectToSave(object obj) => obj is PersistentBase pb && _toSaveSet.Contains(pb);
        public bool IsObjectToDelete(object obj) => obj is PersistentBase pb && _toDelete.Contains(pb);
        public ICollection GetObjectsToSave() => _toSave.Where(o => !o.IsDeleted).ToList();
        public ICollection GetObjectsToDelete() => _toDelete.ToList();
        public bool IsObjectMarkedDeleted(object obj) => obj is PersistentBase pb && pb.IsDeleted;

        // ---------- change tracking ----------

        internal void RegisterNew(PersistentBase obj)
        {
            if (_newSet.Add(obj)) _new.Add(obj);
            if (InTransaction) QueueSave(obj);
        }

        internal void MarkChanged(PersistentBase obj, XPMemberInfo member)
        {
            if (member != null && !member.IsPersistent && !member.IsDelayed && IsObjectModifiedOnNonPersistentPropertyChange != true) return;
            if (InTransaction && !obj.IsDeleted) QueueSave(obj);
        }

        void QueueSave(PersistentBase obj) { if (_toSaveSet.Add(obj)) _toSave.Add(obj); }

        internal void LinkChanged(XPMemberInfo member, PersistentBase owner, object other, bool add)
        {
            var o = (PersistentBase)other;
            int opposite = _links.FindIndex(l => !l.add == add && ((l.member == member && l.owner == owner && l.other == o) || (l.member == member.GetAssociatedMember() && l.owner == o && l.other == owner)));
            if (opposite >= 0) _links.RemoveAt(opposite);
            else _links.Add((member, owner, o, add));
        }

        // ---------- object access ----------

        public T GetObjectByKey<T>(object id) => (T)GetObjectByKey(typeof(T), id);
        /// <summary>
        /// The alwaysGetFromStore flag is ignored in this stub, so a cached object is returned as
        /// it is; in XPO, true makes the session read the object from the database again.
        /// </summary>
        public T GetObjectByKey<T>(object id, bool alwaysGetFromStore) => (T)GetObjectByKey(typeof(T), id);
        public object GetObjectByKey(Type classType, object id) => GetObjectByKey(XPClassInfo.Get(classType), id);
        public object GetObjectByKey(XPClassInfo classInfo, object id)
        {
            if (id == null) return null;
            var key = NormalizeKey(classInfo, id);
            if (key == null) return null;
            if (_identity.TryGetValue(classInfo.Root, out var map) && map.TryGetValue(key, out var found))
                return found.IsDeleted || !classInfo.ClassType.IsInstanceOfType(found) ? null : found;
            var fresh = _new.FirstOrDefault(o => classInfo.ClassType.IsInstanceOfType(o) && key.Equals(NormalizeKey(classInfo, o.ClassInfo.KeyProperty.GetValue(o))));
            if (fresh != null) return fresh.IsDeleted ? null : fresh;
            if (!IsConnected) return null;
            var keyMember = classInfo.Root.KeyProperty;
            return Load(classInfo, null, $"[{keyMember.MappingField}] = @p0", new[] { key }).FirstOrDefault(o => !o.IsDeleted);
        }

        static object NormalizeKey(XPClassInfo ci, object id)
        {
            var key = ci.Root.KeyProperty;
            if (key == null) return id;
            try { return ConnectionProviderSql.FromDb(id is PersistentBase pb ? pb.ClassInfo.KeyProperty.GetValue(pb) : id, key.StorageType); }
            catch (Exception) { return null; }
        }

        public XPQuery<T> Query<T>() => new XPQuery<T>(this);

        /// <summary>Objects of the class stored in the database (as held in this session), without deleted ones,
        /// with the session's new objects of the class when includeNew is set, filtered by the criteria.</summary>
        internal List<object> GetObjects(XPClassInfo ci, CriteriaOperator criteria, bool includeNew)
        {
            IEnumerable<PersistentBase> all = IsConnected ? Load(ci, null, null, null) : Enumerable.Empty<PersistentBase>();
            all = all.Where(o => !o.IsDeleted);
            if (includeNew) all = all.Concat(_new.Where(o => !o.IsDeleted && ci.ClassType.IsInstanceOfType(o)));
            var ev = new ExpressionEvaluator(criteria);
            return all.Distinct().Where(ev.Fit).Cast<object>().ToList();
        }

        /// <summary>
        /// The selectDeleted and force arguments are ignored in this stub: deleted objects are
        /// never returned and nothing is re-read. In XPO, selectDeleted includes objects marked as
        /// deleted, and force reloads from the database.
        /// </summary>
        public ICollection GetObjects(XPClassInfo classInfo, CriteriaOperator condition, SortingCollection sorting, int topSelectedRecords, bool selectDeleted, bool force)
        {
            var c = new XPCollection(this, classInfo.ClassType, condition);
            if (sorting != null) c.Sorting = sorting;
            c.TopReturnedObjects = topSelectedRecords;
            return c.Cast<object>().ToList();
        }

        public T FindObject<T>(CriteriaOperator criteria) => GetObjects(XPClassInfo.Get(typeof(T)), criteria, true).Cast<T>().FirstOrDefault();

        internal object CreateObject(Type type)
        {
            var ctor = FindSessionCtor(type);
            if (ctor != null) return ctor.Invoke(new object[] { this });
            return Activator.CreateInstance(type);
        }

        ConstructorInfo FindSessionCtor(Type type) =>
            type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(c => { var p = c.GetParameters(); return p.Length == 1 && p[0].ParameterType.IsInstanceOfType(this); });

        // ---------- loading ----------

        /// <summary>Loads objects of the class whose rows in filterTable (root table when null) match the where text.</summary>
        internal List<PersistentBase> Load(XPClassInfo ci, XPClassInfo filterTable, string where, object[] args)
        {
            var root = ci.Root;
            if (root.KeyProperty == null || root.TableName == null) return new List<PersistentBase>();
            Layer.EnsureSchema(ci);
            var rootTable = root.TableName;
            var rootCols = Store.Columns(rootTable);
            if (rootCols.Count == 0) return new List<PersistentBase>();
            var keyCol = root.KeyProperty.MappingField;
            string sql = $"SELECT * FROM [{rootTable}]";
            if (filterTable != null && filterTable != root)
                sql += $" WHERE [{keyCol}] IN (SELECT [{keyCol}] FROM [{filterTable.TableName}]" + (where != null ? " WHERE " + where : "") + ")";
            else if (where != null) sql += " WHERE " + where;
            else if (ci != root && ci.TableOwner == ci && Store.Columns(ci.TableName).Count > 0)
                sql += $" WHERE [{keyCol}] IN (SELECT [{keyCol}] FROM [{ci.TableName}])";
            else if (ci != root && rootCols.Contains("ObjectType"))
            {
                var ids = new[] { ci }.Concat(ci.Descendants).Where(d => !d.IsAbstract).Select(d => Layer.ObjectTypeId(d.ClassType)).ToList();
                sql += $" WHERE [ObjectType] IN ({string.Join(",", ids)})";
            }
            var rows = Store.Select(sql, args ?? new object[0]);
            return Materialize(ci, rows);
        }

        List<PersistentBase> Materialize(XPClassInfo ci, List<Dictionary<string, object>> rows)
        {
            var root = ci.Root;
            var keyMember = root.KeyProperty;
            if (!_identity.TryGetValue(root, out var map)) _identity[root] = map = new Dictionary<object, PersistentBase>();
            var result = new List<PersistentBase>();
            var created = new List<(PersistentBase obj, Dictionary<string, object> row)>();
            foreach (var row in rows)
            {
                if (!row.TryGetValue(keyMember.MappingField, out var rawKey) || rawKey == null) continue;
                var key = ConnectionProviderSql.FromDb(rawKey, keyMember.StorageType);
                if (map.TryGetValue(key, out var existing)) { result.Add(existing); continue; }
                Type type = null;
                if (row.TryGetValue("ObjectType", out var ot) && ot != null) type = Layer.TypeOfObjectTypeId(Convert.ToInt32(ot));
                if (type == null) type = ci.ClassType;
                if (type.IsAbstract || !root.ClassType.IsAssignableFrom(type)) continue;
                PersistentBase obj;
                ConstructingForLoad = true;
                try { obj = (PersistentBase)CreateObject(type); }
                finally { ConstructingForLoad = false; }
                obj.Loading = true;
                map[key] = obj;
                created.Add((obj, row));
                result.Add(obj);
            }
            // Rows of the subclasses' own tables.
            var extra = new Dictionary<XPClassInfo, Dictionary<object, Dictionary<string, object>>>();
            foreach (var group in created.GroupBy(c => c.obj.ClassInfo))
                foreach (var owner in group.Key.TableOwners.Where(o => o != root))
                {
                    if (!extra.TryGetValue(owner, out var byKey)) extra[owner] = byKey = new Dictionary<object, Dictionary<string, object>>();
                    var keys = group.Select(c => c.row[keyMember.MappingField]).ToList();
                    for (int i = 0; i < keys.Count; i += 500)
                    {
                        var chunk = keys.Skip(i).Take(500).ToArray();
                        if (Store.Columns(owner.TableName).Count == 0) break;
                        var sql = $"SELECT * FROM [{owner.TableName}] WHERE [{keyMember.MappingField}] IN ({string.Join(",", chunk.Select((k, n) => "@p" + n))})";
                        foreach (var r in Store.Select(sql, chunk)) byKey[ConnectionProviderSql.FromDb(r[keyMember.MappingField], keyMember.StorageType)] = r;
                    }
                }
            var references = new List<(PersistentBase obj, XPMemberInfo m, object key)>();
            foreach (var (obj, row) in created)
            {
                obj.CallOnLoading();
                var key = ConnectionProviderSql.FromDb(row[keyMember.MappingField], keyMember.StorageType);
                Fill(obj, row, key, extra, references);
            }
            foreach (var (obj, m, key) in references) m.SetValue(obj, GetObjectByKey(m.ReferenceType, key));
            foreach (var (obj, _) in created) { obj.CallOnLoaded(); obj.Loading = false; }
            return result.Where(o => ci.ClassType.IsInstanceOfType(o)).ToList();
        }

        void Fill(PersistentBase obj, Dictionary<string, object> rootRow, object key, Dictionary<XPClassInfo, Dictionary<object, Dictionary<string, object>>> extra,
            List<(PersistentBase, XPMemberInfo, object)> references)
        {
            var root = obj.ClassInfo.Root;
            foreach (var m in obj.ClassInfo.PersistentProperties)
            {
                if (m.IsDelayed) continue;
                var owner = m.IsKey ? root : m.Owner.TableOwner;
                Dictionary<string, object> row = rootRow;
                if (owner != root && (!extra.TryGetValue(owner, out var byKey) || !byKey.TryGetValue(key, out row))) continue;
                if (!row.TryGetValue(m.MappingField, out var raw)) continue;
                if (m.ReferenceType != null)
                {
                    if (raw != null) references.Add((obj, m, raw));
                    else m.SetValue(obj, null);
                    continue;
                }
                m.SetValue(obj, FromStorage(m, raw));
            }
            if (rootRow.TryGetValue("OptimisticLockField", out var olf) && olf != null) obj.OptimisticLockValue = Convert.ToInt32(olf);
        }

        static object FromStorage(XPMemberInfo m, object raw)
        {
            if (m.Converter != null) return m.Converter.ConvertFromStorageType(ConnectionProviderSql.FromDb(raw, m.Converter.StorageType));
            return ConnectionProviderSql.FromDb(raw, m.MemberType);
        }

        internal object LoadDelayed(PersistentBase obj, XPMemberInfo m)
        {
            if (!IsConnected) return null;
            var key = obj.ClassInfo.KeyProperty.GetValue(obj);
            var table = m.Owner.TableOwner.TableName;
            if (!Store.Columns(table).Contains(m.MappingField)) return null;
            var raw = Store.Scalar($"SELECT [{m.MappingField}] FROM [{table}] WHERE [{obj.ClassInfo.Root.KeyProperty.MappingField}] = @p0", key);
            if (m.ReferenceType != null) return raw == null ? null : GetObjectByKey(m.ReferenceType, raw);
            return FromStorage(m, raw);
        }

        /// <summary>Content of an association list: stored rows, then the session's in-memory state.</summary>
        internal List<object> LoadAssociation(PersistentBase owner, XPMemberInfo member)
        {
            var other = member.GetAssociatedMember();
            var elementCi = member.CollectionElementType;
            var result = new List<PersistentBase>();
            bool stored = IsConnected && !IsNewObject(owner);
            var ownerKey = owner.ClassInfo.KeyProperty.GetValue(owner);
            if (member.IsManyToMany)
            {
                if (stored)
                {
                    Layer.EnsureSchema(owner.ClassInfo);
                    var table = ManyToMany.Table(member);
                    if (Store.Columns(table).Count > 0)
                        foreach (var r in Store.Select($"SELECT [{ManyToMany.Column(other)}] AS k FROM [{table}] WHERE [{ManyToMany.Column(member)}] = @p0", ownerKey))
                            if (GetObjectByKey(elementCi, r["k"]) is PersistentBase o) result.Add(o);
                }
                foreach (var l in _links)
                {
                    PersistentBase target = l.member == member && l.owner == owner ? l.other : l.member == other && l.other == owner ? l.owner : null;
                    if (target == null) continue;
                    if (l.add) { if (!result.Contains(target)) result.Add(target); } else result.Remove(target);
                }
                return result.Where(o => !o.IsDeleted).Cast<object>().ToList();
            }
            if (other == null) return new List<object>();
            if (stored) result.AddRange(Load(elementCi, other.Owner.TableOwner, $"[{other.MappingField}] = @p0", new[] { ownerKey }));
            var known = new HashSet<PersistentBase>(result);
            foreach (var o in KnownObjects(elementCi.ClassType)) if (!known.Contains(o) && ReferenceEquals(other.GetValue(o), owner)) result.Add(o);
            return result.Where(o => !o.IsDeleted && ReferenceEquals(other.GetValue(o), owner)).Cast<object>().ToList();
        }

        IEnumerable<PersistentBase> KnownObjects(Type type) =>
            _identity.Where(kv => kv.Key.ClassType.IsAssignableFrom(type) || type.IsAssignableFrom(kv.Key.ClassType))
                .SelectMany(kv => kv.Value.Values).Concat(_new).Where(type.IsInstanceOfType).ToList();

        // ---------- save / delete / commit ----------

        public virtual void Save(object obj)
        {
            var pb = (PersistentBase)obj;
            if (pb.IsDeleted) return;
            QueueSave(pb);
            if (!InTransaction) Flush();
        }

        public void Save(ICollection objects) { foreach (var o in objects.Cast<object>().ToList()) Save(o); }

        public virtual void Delete(object obj)
        {
            var pb = (PersistentBase)obj;
            if (pb == null || pb.IsDeleted) return;
            pb.CallOnDeleting();
            var ci = pb.ClassInfo;
            pb.IsDeleted = true;
            foreach (var m in ci.CollectionProperties)
            {
                var coll = pb.GetCollectionOf(m);
                if (coll == null) continue;
                var items = coll.Items.ToList();
                if (m.IsManyToMany) { foreach (var o in items) coll.BaseRemove(o); continue; }
                var other = m.GetAssociatedMember();
                foreach (var o in items.Cast<PersistentBase>())
                {
                    if (m.IsAggregated) Delete(o);
                    else if (other != null && ReferenceEquals(other.GetValue(o), pb)) { other.SetValue(o, null); if (!InTransaction) QueueSave(o); }
                }
            }
            foreach (var m in ci.ObjectProperties)
            {
                var target = m.GetValue(pb) as PersistentBase;
                if (target == null) continue;
                if (m.IsAggregated) Delete(target);
                else if (m.IsAssociation && m.GetAssociatedMember() is XPMemberInfo back && target.Collections.TryGetValue(back.Name, out var tc)) tc.SyncRemove(pb);
            }
            if (_toSaveSet.Remove(pb)) _toSave.Remove(pb);
            if (_newSet.Contains(pb)) { _newSet.Remove(pb); _new.Remove(pb); }
            else _toDelete.Add(pb);
            pb.CallOnDeleted();
            if (!InTransaction) Flush();
        }

        public void Delete(ICollection objects) { foreach (var o in objects.Cast<object>().ToList()) Delete(o); }

        /// <summary>Writes the queued inserts, updates, link changes and deletes in one transaction.</summary>
        protected void Flush()
        {
            if (_committing) return;
            _committing = true;
            try
            {
                do
                {
                    var saving = new HashSet<PersistentBase>();
                    bool more = true;
                    while (more)
                    {
                        more = false;
                        foreach (var o in _toSave.ToList())
                            if (!o.IsDeleted && saving.Add(o)) { o.CallOnSaving(); more = true; }
                    }
                    // Objects of non-persistent classes have no table and are not written.
                    var toSave = _toSave.Where(o => !o.IsDeleted && o.ClassInfo.IsPersistent && o.ClassInfo.KeyProperty != null).ToList();
                    foreach (var o in _toSave.Except(toSave).ToList()) { _toSave.Remove(o); _toSaveSet.Remove(o); }
                    var toDelete = _toDelete.ToList();
                    var links = _links.ToList();
                    if (toSave.Count == 0 && toDelete.Count == 0 && links.Count == 0) break;
                    if (!IsConnected) throw new InvalidOperationException("The session has no data layer");
                    foreach (var ci in toSave.Concat(toDelete).Select(o => o.ClassInfo).Distinct()) Layer.EnsureSchema(ci);
                    var inserted = new HashSet<PersistentBase>();
                    Store.InTransaction(() =>
                    {
                        // Inserts first (referenced new objects before the objects that point at them), then updates.
                        for (int i = 0; i < toSave.Count; i++)
                            if (_newSet.Contains(toSave[i])) Insert(toSave[i], inserted, new HashSet<PersistentBase>(), toSave);
                        for (int i = 0; i < toSave.Count; i++)
                            if (!_newSet.Contains(toSave[i])) { InsertReferenced(toSave[i], inserted, toSave); Update(toSave[i]); }
                        foreach (var l in links) WriteLink(l.member, l.owner, l.other, l.add);
                        foreach (var o in toDelete) DeleteRows(o);
                    });
                    foreach (var o in toSave) { _toSaveSet.Remove(o); _toSave.Remove(o); if (_newSet.Remove(o)) _new.Remove(o); Register(o); }
                    foreach (var o in toDelete) { _toDelete.Remove(o); var k = NormalizeKey(o.ClassInfo, GetKeyValue(o)); if (k != null && _identity.TryGetValue(o.ClassInfo.Root, out var map)) map.Remove(k); }
                    _links.RemoveAll(links.Contains);
                    foreach (var o in toSave) o.CallOnSaved();
                } while (!InTransaction && (_toSave.Count > 0 || _toDelete.Count > 0 || _links.Count > 0));
            }
            finally { _committing = false; }
        }

        void Register(PersistentBase o)
        {
            var root = o.ClassInfo.Root;
            if (!_identity.TryGetValue(root, out var map)) _identity[root] = map = new Dictionary<object, PersistentBase>();
            var key = NormalizeKey(o.ClassInfo, GetKeyValue(o));
            if (key != null) map[key] = o;
        }

        void Insert(PersistentBase o, HashSet<PersistentBase> inserted, HashSet<PersistentBase> visiting, List<PersistentBase> toSave)
        {
            if (inserted.Contains(o) || !visiting.Add(o)) return;
            var ci = o.ClassInfo;
            InsertReferenced(o, inserted, toSave, visiting);
            var root = ci.Root;
            var key = root.KeyProperty;
            bool generated = key.IsAutoGenerate && key.StorageType != typeof(Guid) && key.StorageType != typeof(Guid?);
            foreach (var owner in ci.TableOwners)
            {
                var cols = Store.Columns(owner.TableName);
                var names = new List<string>(); var values = new List<object>();
                if (!(generated && owner == root)) { names.Add(key.MappingField); values.Add(key.GetValue(o)); }
                foreach (var m in ci.PersistentProperties.Where(m => !m.IsKey && m.Owner.TableOwner == owner && cols.Contains(m.MappingField)))
                {
                    if (m.IsDelayed && !o.DelayedLoaded.Contains(m.Name)) continue;
                    names.Add(m.MappingField); values.Add(StorageValue(o, m));
                }
                if (owner == root && cols.Contains("ObjectType")) { names.Add("ObjectType"); values.Add(Layer.ObjectTypeId(ci.ClassType)); }
                if (owner == root && cols.Contains("OptimisticLockField")) { names.Add("OptimisticLockField"); values.Add(0); }
                Store.Exec($"INSERT INTO [{owner.TableName}] ({string.Join(", ", names.Select(n => "[" + n + "]"))}) VALUES ({string.Join(", ", names.Select((n, i) => "@p" + i))})", values.ToArray());
                if (generated && owner == root)
                {
                    var id = Store.Scalar("SELECT last_insert_rowid()");
                    o.Loading = true;
                    try { key.SetValue(o, ConnectionProviderSql.FromDb(id, key.MemberType)); } finally { o.Loading = false; }
                }
            }
            inserted.Add(o);
        }

        /// <summary>Inserts the new objects the object refers to, so that their keys are known (saving an object
        /// saves the new objects it refers to).</summary>
        void InsertReferenced(PersistentBase o, HashSet<PersistentBase> inserted, List<PersistentBase> toSave, HashSet<PersistentBase> visiting = null)
        {
            foreach (var m in o.ClassInfo.ObjectProperties)
                if (!m.IsDelayed && m.GetValue(o) is PersistentBase target && _newSet.Contains(target) && !target.IsDeleted && !inserted.Contains(target))
                {
                    if (!toSave.Contains(target)) { target.CallOnSaving(); toSave.Add(target); }
                    Insert(target, inserted, visiting ?? new HashSet<PersistentBase>(), toSave);
                }
        }

        void Update(PersistentBase o)
        {
            var ci = o.ClassInfo;
            var root = ci.Root;
            var key = root.KeyProperty;
            var keyValue = key.GetValue(o);
            foreach (var owner in ci.TableOwners)
            {
                var cols = Store.Columns(owner.TableName);
                var names = new List<string>(); var values = new List<object>();
                foreach (var m in ci.PersistentProperties.Where(m => !m.IsKey && m.Owner.TableOwner == owner && cols.Contains(m.MappingField)))
                {
                    if (m.IsDelayed && !o.DelayedLoaded.Contains(m.Name)) continue;
                    names.Add(m.MappingField); values.Add(StorageValue(o, m));
                }
                // This stub increments the lock value but never checks it, so a row changed
                // elsewhere is overwritten silently. XPO adds the old lock value to the UPDATE
                // condition and throws a LockingException when no row matches.
                if (owner == root && cols.Contains("OptimisticLockField")) { names.Add("OptimisticLockField"); values.Add(++o.OptimisticLockValue); }
                int n = 0;
                if (names.Count > 0)
                {
                    values.Add(keyValue);
                    n = Store.Exec($"UPDATE [{owner.TableName}] SET {string.Join(", ", names.Select((c, i) => $"[{c}] = @p{i}"))} WHERE [{key.MappingField}] = @p{names.Count}", values.ToArray());
                }
                else n = Convert.ToInt32(Store.Scalar($"SELECT COUNT(*) FROM [{owner.TableName}] WHERE [{key.MappingField}] = @p0", keyValue));
                if (n == 0)
                {
                    if (names.Count > 0) values.RemoveAt(values.Count - 1);
                    names.Insert(0, key.MappingField); values.Insert(0, keyValue);
                    Store.Exec($"INSERT INTO [{owner.TableName}] ({string.Join(", ", names.Select(c => "[" + c + "]"))}) VALUES ({string.Join(", ", names.Select((c, i) => "@p" + i))})", values.ToArray());
                }
            }
        }

        static object StorageValue(PersistentBase o, XPMemberInfo m)
        {
            var v = m.IsDelayed ? (o.Values.TryGetValue(m.Name, out var dv) ? dv : null) : m.GetValue(o);
            return m.ToStorage(v);
        }

        void DeleteRows(PersistentBase o)
        {
            var ci = o.ClassInfo;
            var key = ci.Root.KeyProperty;
            var keyValue = key.GetValue(o);
            foreach (var m in ci.CollectionProperties.Where(m => m.IsManyToMany))
            {
                var table = ManyToMany.Table(m);
                if (Store.Columns(table).Count > 0) Store.Exec($"DELETE FROM [{table}] WHERE [{ManyToMany.Column(m)}] = @p0", keyValue);
            }
            // This stub always removes the rows physically. XPO's deferred deletion, which
            // XPObject and XPCustomObject use by default, instead fills the GCRecord column and
            // keeps the row.
            foreach (var owner in ci.TableOwners.Reverse())
                Store.Exec($"DELETE FROM [{owner.TableName}] WHERE [{key.MappingField}] = @p0", keyValue);
        }

        void WriteLink(XPMemberInfo member, PersistentBase owner, PersistentBase other, bool add)
        {
            if (owner.IsDeleted || other.IsDeleted) return;
            Layer.EnsureSchema(owner.ClassInfo);
            var table = ManyToMany.Table(member);
            var a = ManyToMany.Column(member); var b = ManyToMany.Column(member.GetAssociatedMember());
            var ka = GetKeyValue(owner); var kb = GetKeyValue(other);
            Store.Exec($"DELETE FROM [{table}] WHERE [{a}] = @p0 AND [{b}] = @p1", ka, kb);
            if (add) Store.Exec($"INSERT INTO [{table}] ([{a}], [{b}]) VALUES (@p0, @p1)", ka, kb);
        }

        /// <summary>Reads the object's values again from the database and drops its pending changes.</summary>
        public void Reload(object obj)
        {
            var pb = (PersistentBase)obj;
            if (IsNewObject(pb) || !IsConnected) return;
            var ci = pb.ClassInfo;
            var root = ci.Root;
            var key = GetKeyValue(pb);
            var row = Store.Select($"SELECT * FROM [{root.TableName}] WHERE [{root.KeyProperty.MappingField}] = @p0", key).FirstOrDefault();
            if (row == null) return;
            var extra = new Dictionary<XPClassInfo, Dictionary<object, Dictionary<string, object>>>();
            var nkey = NormalizeKey(ci, key);
            foreach (var owner in ci.TableOwners.Where(o => o != root))
            {
                var r = Store.Select($"SELECT * FROM [{owner.TableName}] WHERE [{root.KeyProperty.MappingField}] = @p0", key).FirstOrDefault();
                if (r != null) extra[owner] = new Dictionary<object, Dictionary<string, object>> { { nkey, r } };
            }
            var refs = new List<(PersistentBase obj, XPMemberInfo m, object key)>();
            pb.Loading = true;
            try
            {
                Fill(pb, row, nkey, extra, refs);
                foreach (var (o, m, k) in refs) m.SetValue(o, GetObjectByKey(m.ReferenceType, k));
                pb.DelayedLoaded.Clear();
                foreach (var c in pb.Collections.Values) c.Reload();
            }
            finally { pb.Loading = false; }
            if (_toSaveSet.Remove(pb)) _toSave.Remove(pb);
        }

        /// <summary>
        /// The forceAggregatesReload flag is ignored in this stub, so aggregated objects are not
        /// reloaded; in XPO, true reloads them as well.
        /// </summary>
        public void Reload(object obj, bool forceAggregatesReload) => Reload(obj);

        // ---------- schema ----------

        public void UpdateSchema() => UpdateSchema(XPClassInfo.All.Where(c => c.IsPersistent).Select(c => c.ClassType).ToArray());
        public void UpdateSchema(params Type[] types) => Layer.UpdateSchema(false, types.Where(XPClassInfo.IsPersistentType).Select(XPClassInfo.Get).ToArray());
        public void UpdateSchema(params Assembly[] assemblies) => UpdateSchema(assemblies.SelectMany(XPClassInfo.PersistentTypesOf).ToArray());
        public void UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types) => Layer.UpdateSchema(dontCreateIfFirstTableNotExist, types);

        public void CreateObjectTypeRecords() => CreateObjectTypeRecords(XPClassInfo.All.Where(c => c.IsPersistent && c.Root.HasObjectType).ToArray());
        public void CreateObjectTypeRecords(params XPClassInfo[] classInfos)
        {
            foreach (var ci in classInfos.Where(c => c.IsPersistent && !c.IsAbstract)) Layer.ObjectTypeId(ci.ClassType);
        }

        // ---------- raw SQL ----------

        public int ExecuteNonQuery(string sql) => Store.Exec(ConnectionProviderSql.AdaptSql(sql));
        public object ExecuteScalar(string sql) => Store.Scalar(ConnectionProviderSql.AdaptSql(sql));
        public SelectedData ExecuteQuery(string sql) => Store.SelectData(ConnectionProviderSql.AdaptSql(sql), out _);

        /// <summary>Objects of T from a query: columns are matched to members by column name, or else by position
        /// in the order of T's persistent members. Objects already in the session are returned as they are.</summary>
        public ICollection<T> GetObjectsFromQuery<T>(string sql)
        {
            var ci = XPClassInfo.Get(typeof(T));
            var data = Store.SelectData(ConnectionProviderSql.AdaptSql(sql), out var names);
            var members = ci.PersistentProperties.Where(m => !m.IsDelayed).ToList();
            var byName = names.Select(n => members.FirstOrDefault(m => string.Equals(m.MappingField, n, StringComparison.OrdinalIgnoreCase) || string.Equals(m.Name, n, StringComparison.OrdinalIgnoreCase))).ToList();
            if (byName.Any(m => m == null)) byName = names.Select((n, i) => i < members.Count ? members[i] : null).ToList();
            var result = new List<T>();
            var root = ci.Root;
            if (!_identity.TryGetValue(root, out var map)) _identity[root] = map = new Dictionary<object, PersistentBase>();
            foreach (var row in data.ResultSet[0].Rows)
            {
                int ki = byName.FindIndex(m => m != null && m.IsKey);
                object key = ki >= 0 ? NormalizeKey(ci, row.Values[ki]) : null;
                if (key != null && map.TryGetValue(key, out var existing)) { result.Add((T)(object)existing); continue; }
                PersistentBase obj;
                ConstructingForLoad = true;
                try { obj = (PersistentBase)CreateObject(typeof(T)); } finally { ConstructingForLoad = false; }
                obj.Loading = true;
                if (key != null) map[key] = obj;
                for (int i = 0; i < byName.Count; i++)
                {
                    var m = byName[i];
                    if (m == null) continue;
                    if (m.ReferenceType != null) m.SetValue(obj, row.Values[i] == null ? null : GetObjectByKey(m.ReferenceType, row.Values[i]));
                    else m.SetValue(obj, FromStorage(m, row.Values[i]));
                }
                obj.CallOnLoaded();
                obj.Loading = false;
                result.Add((T)(object)obj);
            }
            return result;
        }

        // ---------- transactions ----------

        public void BeginTransaction() { InTransaction = true; }
        public void CommitTransaction() { Flush(); InTransaction = false; }
        public void RollbackTransaction() { DropChanges(); InTransaction = this is UnitOfWork; }

        /// <summary>Forgets pending changes; changed objects are read again.</summary>
        protected void DropChanges()
        {
            foreach (var o in _toSave.Where(o => !_newSet.Contains(o)).ToList()) Reload(o);
            foreach (var o in _toDelete) o.IsDeleted = false;
            _toSave.Clear(); _toSaveSet.Clear(); _toDelete.Clear(); _links.Clear();
            _new.Clear(); _newSet.Clear();
        }

        public void ReloadChangedObjects()
        {
            foreach (var o in _toSave.Where(o => !_newSet.Contains(o)).ToList()) Reload(o);
        }

        public void DropIdentityMap() => _identity.Clear();

        public virtual void Dispose()
        {
            _identity.Clear(); _toSave.Clear(); _toSaveSet.Clear(); _toDelete.Clear(); _links.Clear();
        }

        internal void SetInTransaction(bool value) => InTransaction = value;
    }

    /// <summary>A session that keeps every change until CommitChanges.</summary>
    public class UnitOfWork : Session
    {
        public UnitOfWork() : base() { SetInTransaction(true); }
        public UnitOfWork(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer, disposeOnDisconnect) { SetInTransaction(true); }
        /// <summary>The designer's form: a unit of work on XpoDefault.DataLayer (the container is not kept).</summary>
        public UnitOfWork(System.ComponentModel.IContainer container) : this() { }

        public void CommitChanges()
        {
            SetInTransaction(true);
            Flush();
        }

        public void RollbackChanges() => DropChanges();
    }
}
