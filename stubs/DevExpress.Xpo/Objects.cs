// Stand-in for DevExpress XPO's persistent base classes (PersistentBase, XPBaseObject, XPCustomObject, XPObject,
// XPLiteObject): property change tracking, association sync, collections, delayed properties, aliases, and the
// life-cycle hooks the session calls. Written from how this code calls XPO.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo
{
    public interface IXPSimpleObject : IXPClassInfoProvider, Helpers.ISessionProvider
    {
    }

    [NonPersistent]
    public abstract class PersistentBase : IXPSimpleObject, INotifyPropertyChanged
    {
        Session _session;
        bool _isLoading;
        internal readonly Dictionary<string, XPBaseCollection> Collections = new Dictionary<string, XPBaseCollection>();
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        internal readonly HashSet<string> DelayedLoaded = new HashSet<string>();
        internal int OptimisticLockValue;

        protected PersistentBase() : this(XpoDefault.Session) { }

        protected PersistentBase(Session session)
        {
            _session = session ?? XpoDefault.Session;
            bool forLoad = _session.ConstructingForLoad;
            _session.ConstructingForLoad = false;   // objects the constructor itself creates are new ones
            if (forLoad)
            {
                _isLoading = true;
                return;
            }
            _session.RegisterNew(this);
            var key = ClassInfo.KeyProperty;
            if (key != null && key.IsAutoGenerate && (Nullable.GetUnderlyingType(key.MemberType) ?? key.MemberType) == typeof(Guid))
            {
                _isLoading = true;
                try { key.SetValue(this, Guid.NewGuid()); } finally { _isLoading = false; }
            }
            AfterConstruction();
        }

        [NonPersistent] public Session Session => _session;
        [NonPersistent] public XPClassInfo ClassInfo => XPClassInfo.Get(GetType());
        [NonPersistent] public bool IsLoading => _isLoading;
        [NonPersistent] public bool IsDeleted { get; internal set; }
        [NonPersistent] public object This => this;

        internal bool Loading { get => _isLoading; set => _isLoading = value; }

        public event PropertyChangedEventHandler PropertyChanged;
        public event ObjectChangeEventHandler Changed;

        public virtual void AfterConstruction() { }
        protected virtual void OnSaving() { }
        protected virtual void OnSaved() { }
        protected virtual void OnDeleting() { }
        protected virtual void OnDeleted() { }
        protected virtual void OnLoading() { }
        protected virtual void OnLoaded() { }

        internal void CallOnSaving() => OnSaving();
        internal void CallOnSaved() => OnSaved();
        internal void CallOnDeleting() => OnDeleting();
        internal void CallOnDeleted() => OnDeleted();
        internal void CallOnLoading() => OnLoading();
        internal void CallOnLoaded() => OnLoaded();

        protected virtual void OnChanged(string propertyName, object oldValue, object newValue)
        {
            Changed?.Invoke(this, new ObjectChangeEventArgs(propertyName, oldValue, newValue));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnChanged(string propertyName) => OnChanged(propertyName, null, null);
        protected void OnChanged() => OnChanged(string.Empty, null, null);

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue)
        {
            var old = propertyValueHolder;
            if (_isLoading) { propertyValueHolder = newValue; return false; }
            if (EqualityComparer<T>.Default.Equals(old, newValue)) return false;
            propertyValueHolder = newValue;
            ValueChanged(propertyName, old, newValue);
            return true;
        }

        protected bool SetPropertyValue<T>(ref T propertyValueHolder, T newValue, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) =>
            SetPropertyValue(propertyName, ref propertyValueHolder, newValue);

        protected bool SetPropertyValue(string propertyName, object newValue)
        {
            Values.TryGetValue(propertyName, out var old);
            Values[propertyName] = newValue;
            if (_isLoading || Equals(old, newValue)) return false;
            ValueChanged(propertyName, old, newValue);
            return true;
        }

        protected bool SetPropertyValue<T>(string propertyName, T newValue) => SetPropertyValue(propertyName, (object)newValue);

        public object GetPropertyValue(string propertyName) => Values.TryGetValue(propertyName, out var v) ? v : null;
        protected T GetPropertyValue<T>(string propertyName) => Values.TryGetValue(propertyName, out var v) && v != null ? (T)v : default(T);

        internal void SetMemberValueRaw(string name, object value) => Values[name] = value;

        /// <summary>Marks the object changed, keeps association collections in step, then calls OnChanged.</summary>
        void ValueChanged(string propertyName, object oldValue, object newValue)
        {
            var member = ClassInfo.FindMember(propertyName);
            if (member != null && member.IsAssociation && !member.IsCollection)
            {
                var other = member.GetAssociatedMember();
                if (other != null)
                {
                    if (oldValue is PersistentBase o && o.Collections.TryGetValue(other.Name, out var oc)) oc.SyncRemove(this);
                    if (newValue is PersistentBase n && n.Collections.TryGetValue(other.Name, out var nc)) nc.SyncAdd(this);
                }
            }
            if (member == null || member.IsPersistent || member.IsDelayed || Session.TrackPropertiesModifications != false) _session.MarkChanged(this, member);
            OnChanged(propertyName, oldValue, newValue);
        }

        protected XPCollection<T> GetCollection<T>(string propertyName) where T : class
        {
            if (Collections.TryGetValue(propertyName, out var existing)) return (XPCollection<T>)existing;
            var member = ClassInfo.GetMember(propertyName);
            var created = CreateCollection<T>(member);
            Collections[propertyName] = created;
            return created;
        }

        protected XPCollection GetCollection(string propertyName)
        {
            if (Collections.TryGetValue(propertyName, out var existing)) return (XPCollection)existing;
            var member = ClassInfo.GetMember(propertyName);
            var created = new XPCollection(_session, this, member);
            Collections[propertyName] = created;
            return created;
        }

        protected virtual XPCollection<T> CreateCollection<T>(XPMemberInfo property) where T : class => new XPCollection<T>(_session, this, property);

        internal XPBaseCollection GetCollectionOf(XPMemberInfo member) =>
            Collections.TryGetValue(member.Name, out var c) ? c : (XPBaseCollection)member.GetValue(this);

        protected T GetDelayedPropertyValue<T>(string propertyName)
        {
            if (!DelayedLoaded.Contains(propertyName))
            {
                DelayedLoaded.Add(propertyName);
                if (!_session.IsNewObject(this)) Values[propertyName] = _session.LoadDelayed(this, ClassInfo.GetMember(propertyName));
            }
            return Values.TryGetValue(propertyName, out var v) && v != null ? (T)v : default(T);
        }

        protected bool SetDelayedPropertyValue<T>(string propertyName, T value)
        {
            if (_isLoading) { Values[propertyName] = value; DelayedLoaded.Add(propertyName); return false; }
            var old = GetDelayedPropertyValue<T>(propertyName);
            Values[propertyName] = value;
            if (EqualityComparer<T>.Default.Equals(old, value)) return false;
            ValueChanged(propertyName, old, value);
            return true;
        }

        /// <summary>Evaluates the member's [PersistentAlias] expression on this object.</summary>
        protected object EvaluateAlias(string memberName)
        {
            var member = ClassInfo.GetMember(memberName);
            if (member.AliasExpression == null) throw new InvalidOperationException($"{memberName} has no PersistentAlias");
            var value = Evaluate(XpoCriteriaCache.Get(member.AliasExpression));
            // The result takes the member's type when it is a number or an enum (e.g. Iif(..., 4, Stato)).
            var t = Nullable.GetUnderlyingType(member.MemberType) ?? member.MemberType;
            // XPO's EvaluateAlias returns the evaluator's result without converting it. The number
            // and enum conversions below are this stub's own behaviour, so code that relies on
            // them may get a different type from XPO.
            if (value == null || t.IsInstanceOfType(value)) return value;
            if (t.IsEnum && (value is Enum || value is IConvertible)) return Enum.ToObject(t, Convert.ToInt64(value));
            if ((t.IsPrimitive || t == typeof(decimal)) && value is IConvertible && !(value is string)) return Convert.ChangeType(value, t);
            return value;
        }

        public object Evaluate(CriteriaOperator expression) => new ExpressionEvaluator(expression).Evaluate(this);
        public object Evaluate(string expression) => Evaluate(XpoCriteriaCache.Get(expression));

        public object GetMemberValue(string propertyName) => ClassInfo.GetMember(propertyName).GetValue(this);
        public void SetMemberValue(string propertyName, object newValue) => ClassInfo.GetMember(propertyName).SetValue(this, newValue);

        public virtual void Save() => _session.Save(this);
        public virtual void Delete() => _session.Delete(this);
        public virtual void Reload() => _session.Reload(this);
    }

    internal static class XpoCriteriaCache
    {
        static readonly Dictionary<string, CriteriaOperator> _cache = new Dictionary<string, CriteriaOperator>();
        public static CriteriaOperator Get(string text)
        {
            lock (_cache)
            {
                if (!_cache.TryGetValue(text, out var c)) _cache[text] = c = CriteriaOperator.Parse(text);
                return c;
            }
        }
    }

    public delegate void ObjectChangeEventHandler(object sender, ObjectChangeEventArgs e);

    public class ObjectChangeEventArgs : EventArgs
    {
        public ObjectChangeEventArgs(string propertyName, object oldValue, object newValue) { PropertyName = propertyName; OldValue = oldValue; NewValue = newValue; }
        public string PropertyName { get; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    [NonPersistent]
    public abstract class XPBaseObject : PersistentBase
    {
        protected XPBaseObject() { }
        protected XPBaseObject(Session session) : base(session) { }
    }

    [NonPersistent]
    public abstract class XPCustomObject : XPBaseObject
    {
        protected XPCustomObject() { }
        protected XPCustomObject(Session session) : base(session) { }
    }

    [NonPersistent]
    public abstract class XPObject : XPCustomObject
    {
        int _oid = -1;
        protected XPObject() { }
        protected XPObject(Session session) : base(session) { }

        [Key(true)]
        public int Oid { get => _oid; set => SetPropertyValue("Oid", ref _oid, value); }
    }

    [NonPersistent]
    public abstract class XPLiteObject : XPBaseObject
    {
        protected XPLiteObject() { }
        protected XPLiteObject(Session session) : base(session) { }
    }
}

namespace DevExpress.Xpo.Helpers
{
    /// <summary>Something that belongs to a session.</summary>
    public interface ISessionProvider
    {
        Session Session { get; }
    }
}
