// Stand-in for DevExpress XPO's collections (XPBaseCollection, XPCollection, XPCollection<T>) and sorting types:
// association lists (one-to-many and many-to-many) kept in step with references, query collections over a class
// with a criteria, and collections over a given list. Written from how this code calls XPO.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    public class SortProperty
    {
        public SortProperty() { }
        public SortProperty(string propertyName, SortingDirection direction) { PropertyName = propertyName; Direction = direction; }
        /// <summary>
        /// Only an OperandProperty keeps its property name; any other expression is stored as its
        /// text and later looked up as a property path when sorting, whereas XPO sorts by the
        /// expression's value.
        /// </summary>
        public SortProperty(CriteriaOperator property, SortingDirection direction) { PropertyName = (property as OperandProperty)?.PropertyName ?? property?.ToString(); Direction = direction; }
        public string PropertyName { get; set; }
        public SortingDirection Direction { get; set; }
        public CriteriaOperator Property => new OperandProperty(PropertyName);
    }

    public class SortingCollection : IEnumerable<SortProperty>
    {
        readonly List<SortProperty> _list = new List<SortProperty>();
        internal event Action Changed;
        public SortingCollection() { }
        public SortingCollection(params SortProperty[] sortProperties) { _list.AddRange(sortProperties); }
        public int Count => _list.Count;
        public SortProperty this[int index] => _list[index];
        public void Add(SortProperty property) { _list.Add(property); Changed?.Invoke(); }
        public void Add(SortingCollection properties) { _list.AddRange(properties._list); Changed?.Invoke(); }
        public void Clear() { _list.Clear(); Changed?.Invoke(); }
        public IEnumerator<SortProperty> GetEnumerator() => _list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _list.GetEnumerator();
    }

    /// <summary>
    /// Changes are reported only as Reset notifications through INotifyCollectionChanged, whereas
    /// XPO's collections implement IBindingList and report changes through ListChanged, which this
    /// class does not implement.
    /// </summary>
    public abstract class XPBaseCollection : IList, ISupportInitialize, System.Collections.Specialized.INotifyCollectionChanged
    {
        /// <summary>Raised (as a reset) when an object joins or leaves the content, so a grid showing the collection follows it.</summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;
        void ContentChanged() => CollectionChanged?.Invoke(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        Session _session;
        Type _objectType;
        readonly PersistentBase _owner;
        readonly XPMemberInfo _member;
        List<object> _items;          // loaded content
        List<object> _view;           // content after Filter and Sorting
        CriteriaOperator _criteria, _filter;
        SortingCollection _sorting;
        readonly List<object> _given;

        protected XPBaseCollection() { }
        protected XPBaseCollection(Session session, Type objectType, CriteriaOperator criteria)
        { _session = session; _objectType = objectType; _criteria = criteria; }
        protected XPBaseCollection(Session session, Type objectType, IEnumerable originalCollection)
        { _session = session; _objectType = objectType; _given = originalCollection.Cast<object>().ToList(); }
        internal XPBaseCollection(Session session, PersistentBase owner, XPMemberInfo member)
        { _session = session; _owner = owner; _member = member; _objectType = member.CollectionElementTypeRaw; }

        public Session Session { get => _session ?? (_session = XpoDefault.Session); set { _session = value; Invalidate(); } }
        public Type ObjectType { get => _objectType; set { _objectType = value; Invalidate(); } }
        public XPClassInfo ObjectClassInfo => _objectType != null ? XPClassInfo.Get(_objectType) : null;
        public CriteriaOperator Criteria { get => _criteria; set { _criteria = value; Invalidate(); } }
        public CriteriaOperator Filter { get => _filter; set { _filter = value; _view = null; } }
        public SortingCollection Sorting
        {
            get { if (_sorting == null) { _sorting = new SortingCollection(); _sorting.Changed += () => _view = null; } return _sorting; }
            set { _sorting = value; if (value != null) value.Changed += () => _view = null; _view = null; }
        }
        public bool DeleteObjectOnRemove { get; set; }
        public bool LoadingEnabled { get; set; } = true;
        public bool IsLoaded => _items != null;
        public int TopReturnedObjects { get; set; }

        public void Load() { EnsureLoaded(); }
        public void Reload() { Invalidate(); EnsureLoaded(); }
        void Invalidate() { _items = null; _view = null; }

        List<object> EnsureLoaded()
        {
            if (_items == null) _items = LoadItems();
            return _items;
        }

        List<object> LoadItems()
        {
            if (_given != null) return new List<object>(_given);
            if (_objectType == null || !LoadingEnabled) return new List<object>();
            var s = Session;
            if (_member == null)
            {
                // Criteria is evaluated in memory over every object of the class that the session
                // returns, rather than being sent to the database as in XPO, and
                // TopReturnedObjects only trims the sorted result in View.
                var all = s.GetObjects(ObjectClassInfo, null, true);
                var ev = new ExpressionEvaluator(_criteria);
                return all.Where(ev.Fit).ToList();
            }
            return s.LoadAssociation(_owner, _member);
        }

        List<object> View
        {
            get
            {
                if (_view != null) return _view;
                IEnumerable<object> v = EnsureLoaded();
                if (!ReferenceEquals(_filter, null)) { var ev = new ExpressionEvaluator(_filter); v = v.Where(ev.Fit); }
                if (_sorting != null && _sorting.Count > 0)
                {
                    IOrderedEnumerable<object> ordered = null;
                    foreach (var sp in _sorting)
                    {
                        Func<object, object> key = o => ExpressionEvaluator.GetPath(o, sp.PropertyName);
                        var cmp = Comparer<object>.Create(ExpressionEvaluator.Compare);
                        ordered = ordered == null
                            ? (sp.Direction == SortingDirection.Ascending ? v.OrderBy(key, cmp) : v.OrderByDescending(key, cmp))
                            : (sp.Direction == SortingDirection.Ascending ? ordered.ThenBy(key, cmp) : ordered.ThenByDescending(key, cmp));
                    }
                    v = ordered;
                }
                if (TopReturnedObjects > 0) v = v.Take(TopReturnedObjects);
                _view = v.ToList();
                return _view;
            }
        }

        /// <summary>Adds to the content only (used when a reference is set on the element).</summary>
        internal void SyncAdd(object obj) { if (_items != null && !_items.Contains(obj)) { _items.Add(obj); _view = null; ContentChanged(); } }
        internal void SyncRemove(object obj) { if (_items != null && _items.Remove(obj)) { _view = null; ContentChanged(); } }

        public int BaseAdd(object newObject)
        {
            if (newObject == null) return -1;
            if (_member != null)
            {
                var other = _member.GetAssociatedMember();
                if (_member.IsManyToMany)
                {
                    if (!EnsureLoaded().Contains(newObject))
                    {
                        SyncAdd(newObject);
                        (newObject as PersistentBase)?.GetCollectionOf(other)?.SyncAdd(_owner);
                        Session.LinkChanged(_member, _owner, newObject, true);
                    }
                }
                else if (other != null)
                {
                    EnsureLoaded();
                    other.SetValue(newObject, _owner);
                    SyncAdd(newObject);
                }
                else SyncAdd(newObject);
            }
            else { EnsureLoaded(); SyncAdd(newObject); }
            return View.IndexOf(newObject);
        }

        public bool BaseRemove(object theObject)
        {
            bool contained = EnsureLoaded().Contains(theObject);
            if (_member != null)
            {
                var other = _member.GetAssociatedMember();
                if (_member.IsManyToMany)
                {
                    if (contained)
                    {
                        (theObject as PersistentBase)?.GetCollectionOf(other)?.SyncRemove(_owner);
                        Session.LinkChanged(_member, _owner, theObject, false);
                    }
                }
                else if (other != null && ReferenceEquals(other.GetValue(theObject), _owner)) other.SetValue(theObject, null);
            }
            SyncRemove(theObject);
            if (contained && DeleteObjectOnRemove && theObject is PersistentBase pb && !pb.IsDeleted) Session.Delete(pb);
            return contained;
        }

        public int BaseIndexOf(object theObject) => View.IndexOf(theObject);

        public int Count => View.Count;
        public object this[int index] { get => View[index]; set => throw new NotSupportedException(); }
        public int Add(object value) => BaseAdd(value);
        public void Remove(object value) => BaseRemove(value);
        public bool Contains(object value) => View.Contains(value);
        public int IndexOf(object value) => View.IndexOf(value);
        public void AddRange(IEnumerable objects) { foreach (var o in objects.Cast<object>().ToList()) BaseAdd(o); }
        public void RemoveAt(int index) => BaseRemove(View[index]);
        public void Clear() { foreach (var o in View.ToList()) BaseRemove(o); }
        public bool IsReadOnly => false;
        public bool IsFixedSize => false;
        void IList.Insert(int index, object value) => BaseAdd(value);
        public void CopyTo(Array array, int index) => ((ICollection)View).CopyTo(array, index);
        public object SyncRoot => this;
        public bool IsSynchronized => false;
        public IEnumerator GetEnumerator() => View.ToList().GetEnumerator();
        internal IEnumerable<object> Items => View;

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XPCollection : XPBaseCollection
    {
        public XPCollection() { }
        public XPCollection(Type objectType) : base(null, objectType, (CriteriaOperator)null) { }
        public XPCollection(Session session, Type objectType) : base(session, objectType, (CriteriaOperator)null) { }
        public XPCollection(Session session, Type objectType, CriteriaOperator criteria, params SortProperty[] sortProperties) : base(session, objectType, criteria) { Sorting = new SortingCollection(sortProperties); }
        internal XPCollection(Session session, PersistentBase owner, XPMemberInfo member) : base(session, owner, member) { }
    }

    public class XPCollection<T> : XPBaseCollection, IList<T>
    {
        public XPCollection() : base(null, typeof(T), (CriteriaOperator)null) { }
        public XPCollection(Session session) : base(session, typeof(T), (CriteriaOperator)null) { }
        public XPCollection(Session session, bool loadingEnabled) : base(session, typeof(T), (CriteriaOperator)null) { LoadingEnabled = loadingEnabled; }
        public XPCollection(Session session, CriteriaOperator criteria, params SortProperty[] sortProperties) : base(session, typeof(T), criteria) { Sorting = new SortingCollection(sortProperties); }
        public XPCollection(Session session, IEnumerable originalCollection) : base(session, typeof(T), originalCollection) { }
        public XPCollection(Session session, IEnumerable<T> originalCollection) : base(session, typeof(T), originalCollection) { }
        public XPCollection(Session session, object theOwner, XPMemberInfo refProperty) : base(session, (PersistentBase)theOwner, refProperty) { }

        public new T this[int index] { get => (T)base[index]; set => throw new NotSupportedException(); }
        public void Add(T newObject) => BaseAdd(newObject);
        public bool Remove(T theObject) => BaseRemove(theObject);
        public bool Contains(T theObject) => base.Contains(theObject);
        public int IndexOf(T theObject) => base.IndexOf(theObject);
        public void AddRange(IEnumerable<T> objects) => base.AddRange(objects);
        public void Insert(int index, T item) => BaseAdd(item);
        public void CopyTo(T[] array, int arrayIndex) { foreach (var o in Items) array[arrayIndex++] = (T)o; }
        public new IEnumerator<T> GetEnumerator() => Items.Cast<T>().ToList().GetEnumerator();
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
    }
}

namespace DevExpress.Xpo.DB
{
    public enum SortingDirection { Ascending, Descending }
}
