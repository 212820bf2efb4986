// Stand-in for DevExpress XPO's metadata (XPDictionary, XPClassInfo, XPMemberInfo, ValueConverter): class and
// member mapping read from the attributes by reflection, written from how this code calls XPO.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo.Metadata
{
    public abstract class ValueConverter
    {
        public abstract Type StorageType { get; }
        public abstract object ConvertToStorageType(object value);
        public abstract object ConvertFromStorageType(object value);
    }

    public abstract class XPDictionary
    {
        /// <summary>
        /// One static cache holds a single class info per type for the whole process, so every
        /// dictionary instance here shares the same metadata; in XPO each dictionary keeps its own
        /// set of class infos.
        /// </summary>
        static readonly Dictionary<Type, XPClassInfo> _cache = new Dictionary<Type, XPClassInfo>();
        static readonly object _lock = new object();

        public XPClassInfo GetClassInfo(Type type) => XPClassInfo.Get(type);
        public XPClassInfo GetClassInfo(object obj) => XPClassInfo.Get(obj.GetType());
        public XPClassInfo QueryClassInfo(Type type) => XPClassInfo.IsPersistentType(type) ? XPClassInfo.Get(type) : null;

        /// <summary>Reads the persistent classes of the given assemblies.</summary>
        public void CollectClassInfos(params Assembly[] assemblies)
        {
            foreach (var a in assemblies) foreach (var t in XPClassInfo.PersistentTypesOf(a)) XPClassInfo.Get(t);
        }

        public IEnumerable<XPClassInfo> Classes => XPClassInfo.All;

        /// <summary>Class infos of the persistent classes of the given assemblies (used to update the schema).</summary>
        public XPClassInfo[] GetDataStoreSchema(params Assembly[] assemblies) =>
            assemblies.SelectMany(XPClassInfo.PersistentTypesOf).Select(XPClassInfo.Get).ToArray();

        public XPClassInfo[] GetDataStoreSchema(params Type[] types) =>
            types.Where(XPClassInfo.IsPersistentType).Select(XPClassInfo.Get).ToArray();

        internal static XPClassInfo GetCached(Type type, Func<Type, XPClassInfo> create)
        {
            lock (_lock)
            {
                if (_cache.TryGetValue(type, out var ci)) return ci;
                ci = create(type);
                _cache[type] = ci;
                ci.Initialize();
                return ci;
            }
        }
        internal static IEnumerable<XPClassInfo> AllCached { get { lock (_lock) return _cache.Values.ToList(); } }
    }

    public class ReflectionDictionary : XPDictionary { }

    public class XPClassInfo
    {
        readonly List<XPMemberInfo> _own = new List<XPMemberInfo>();
        List<XPMemberInfo> _members;

        internal XPClassInfo(Type type) { ClassType = type; }

        public static XPClassInfo Get(Type type) => XPDictionary.GetCached(type, t => new XPClassInfo(t));
        internal static IEnumerable<XPClassInfo> All => XPDictionary.AllCached;

        public Type ClassType { get; }
        public string FullName => ClassType.FullName;
        public string AssemblyName => ClassType.Assembly.GetName().Name;
        public XPClassInfo BaseClass { get; private set; }
        public bool IsPersistent { get; private set; }
        public bool IsAbstract => ClassType.IsAbstract;
        /// <summary>
        /// Each class info creates a new, empty ReflectionDictionary here, whereas XPO gives back
        /// the dictionary the class info belongs to. Lookups through it still reach the shared
        /// static cache, so results match for the types it holds.
        /// </summary>
        public XPDictionary Dictionary { get; } = new ReflectionDictionary();
        public XPMemberInfo KeyProperty { get; private set; }
        public string TableName => TableOwner?.OwnTableName;
        internal string OwnTableName { get; private set; }
        /// <summary>The class whose table holds this class's own columns.</summary>
        internal XPClassInfo TableOwner { get; private set; }
        internal XPClassInfo Root { get; private set; }
        internal bool HasObjectType { get; private set; }
        internal bool HasOptimisticLock { get; private set; }

        public IEnumerable<XPMemberInfo> Members => _members;
        public IEnumerable<XPMemberInfo> OwnMembers => _own;
        public IEnumerable<XPMemberInfo> PersistentProperties => _members.Where(m => m.IsPersistent);
        public IEnumerable<XPMemberInfo> CollectionProperties => _members.Where(m => m.IsAssociationList);
        public IEnumerable<XPMemberInfo> ObjectProperties => _members.Where(m => m.IsPersistent && m.ReferenceType != null);
        public IEnumerable<XPMemberInfo> AssociationListProperties => CollectionProperties;

        public XPMemberInfo FindMember(string name) => _members.FirstOrDefault(m => m.Name == name);
        public XPMemberInfo GetMember(string name) => FindMember(name) ?? throw new InvalidOperationException($"Member '{name}' not found in {FullName}");
        public XPMemberInfo GetPersistentMember(string name) => PersistentProperties.FirstOrDefault(m => m.Name == name);

        public bool HasAttribute(Type attributeType) => ClassType.IsDefined(attributeType, true);
        public Attribute FindAttributeInfo(Type attributeType) => (Attribute)ClassType.GetCustomAttributes(attributeType, true).FirstOrDefault();
        public bool IsAssignableTo(XPClassInfo other) => other.ClassType.IsAssignableFrom(ClassType);

        public object CreateNewObject(Session session) => session.CreateObject(ClassType);
        public object GetId(object obj) => KeyProperty?.GetValue(obj);
        public object CreateObject(Session session) => CreateNewObject(session);

        public override string ToString() => FullName;

        internal static bool IsPersistentType(Type t) =>
            t != null && typeof(PersistentBase).IsAssignableFrom(t) && t.Assembly != typeof(PersistentBase).Assembly && !t.IsGenericType
            && !t.IsDefined(typeof(NonPersistentAttribute), false) && !t.ContainsGenericParameters;

        static readonly Dictionary<Assembly, Type[]> _persistentTypes = new Dictionary<Assembly, Type[]>();

        internal static IEnumerable<Type> PersistentTypesOf(Assembly a)
        {
            lock (_persistentTypes)
            {
                if (_persistentTypes.TryGetValue(a, out var found)) return found;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                return _persistentTypes[a] = types.Where(IsPersistentType).ToArray();
            }
        }

        /// <summary>Persistent classes of the same assembly derived from this one.</summary>
        List<XPClassInfo> _descendants;
        internal IEnumerable<XPClassInfo> Descendants =>
            _descendants ?? (_descendants = PersistentTypesOf(ClassType.Assembly).Where(t => t != ClassType && ClassType.IsAssignableFrom(t)).Select(Get).ToList());

        internal void Initialize()
        {
            IsPersistent = IsPersistentType(ClassType);
            var baseType = ClassType.BaseType;
            while (baseType != null && !IsPersistentType(baseType)) baseType = baseType.BaseType;
            BaseClass = baseType != null ? Get(baseType) : null;
            Root = BaseClass?.Root ?? this;

            // Own members: properties declared on this class and on the non-persistent classes between it and the
            // persistent base, leaving out the framework's own classes.
            var seen = new HashSet<string>(BaseClass?.Members.Select(m => m.Name) ?? Enumerable.Empty<string>());
            for (var t = ClassType; t != null && t != BaseClass?.ClassType; t = t.BaseType)
            {
                bool framework = t.Assembly == typeof(PersistentBase).Assembly;
                foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (p.GetIndexParameters().Length > 0 || (framework && !p.IsDefined(typeof(KeyAttribute), false)) || !seen.Add(p.Name)) continue;
                    _own.Add(new XPMemberInfo(this, p));
                }
            }
            _members = (BaseClass?.Members ?? Enumerable.Empty<XPMemberInfo>()).Concat(_own).ToList();
            KeyProperty = _members.FirstOrDefault(m => m.IsKey)
                ?? _members.FirstOrDefault(m => m.Name == "Oid" && m.IsPersistent);
            if (KeyProperty != null) KeyProperty.IsKey = true;

            var map = ClassType.GetCustomAttribute<MapInheritanceAttribute>(false);
            if (!IsPersistent) TableOwner = BaseClass?.TableOwner;
            else if (BaseClass != null && map != null && map.MapType == MapInheritanceType.ParentTable) TableOwner = BaseClass.TableOwner;
            else TableOwner = this;
            var persistent = ClassType.GetCustomAttribute<PersistentAttribute>(false);
            OwnTableName = persistent?.MapTo ?? ClassType.Name;
            if (Root == this)
            {
                HasOptimisticLock = !typeof(XPLiteObject).IsAssignableFrom(ClassType)
                    && (ClassType.GetCustomAttributes(typeof(OptimisticLockingAttribute), true).FirstOrDefault() as OptimisticLockingAttribute)?.Enabled != false;
                HasObjectType = IsPersistent && Descendants.Any();
            }
        }

        /// <summary>Persistent columns stored in the given table owner's table.</summary>
        internal IEnumerable<XPMemberInfo> ColumnsIn(XPClassInfo tableOwner) =>
            PersistentProperties.Where(m => !m.IsDelayed || true).Where(m => m.Owner.TableOwner == tableOwner || (m.IsKey && tableOwner.ClassType.IsAssignableFrom(ClassType)));

        /// <summary>Tables holding this class's data, root table first.</summary>
        internal IEnumerable<XPClassInfo> TableOwners
        {
            get
            {
                var list = new List<XPClassInfo>();
                for (var c = this; c != null; c = c.BaseClass) if (c.TableOwner == c) list.Insert(0, c);
                return list;
            }
        }
    }

    public class XPMemberInfo
    {
        readonly PropertyInfo _prop;

        /// <summary>For framework columns (ServiceField) that have no property.</summary>
        protected XPMemberInfo(XPClassInfo owner, string name, Type memberType)
        { Owner = owner; Name = name; MemberType = memberType; Attributes = new Attribute[0]; MappingField = name; }
        XPMemberInfo _associated;
        bool _associatedResolved;

        internal XPMemberInfo(XPClassInfo owner, PropertyInfo prop)
        {
            Owner = owner; _prop = prop; Name = prop.Name; MemberType = prop.PropertyType;
            Attributes = prop.GetCustomAttributes(true).OfType<Attribute>().ToArray();
            var key = Find<KeyAttribute>();
            IsKey = key != null; IsAutoGenerate = key?.AutoGenerate ?? false;
            var conv = Find<ValueConverterAttribute>();
            Converter = conv?.Converter;
            var alias = Find<PersistentAliasAttribute>();
            AliasExpression = alias?.AliasExpression;
            IsDelayed = Find<DelayedAttribute>() != null;
            IsAggregated = Find<Aggregated>() != null;
            var assoc = Find<AssociationAttribute>();
            AssociationName = assoc?.Name;
            IsCollection = typeof(XPBaseCollection).IsAssignableFrom(MemberType) || (assoc != null && typeof(IEnumerable).IsAssignableFrom(MemberType) && MemberType != typeof(string));
            if (IsCollection && MemberType.IsGenericType) CollectionElementTypeRaw = MemberType.GetGenericArguments()[0];
            if (IsCollection && assoc?.ElementType != null) CollectionElementTypeRaw = assoc.ElementType;
            var persistentAttr = Find<PersistentAttribute>();
            var storage = Converter?.StorageType ?? MemberType;
            bool storable = IsStorableType(storage) || XPClassInfo.IsPersistentType(storage);
            IsPersistent = !IsCollection && alias == null && Find<NonPersistentAttribute>() == null
                && (persistentAttr != null || (prop.CanWrite && prop.GetSetMethod(false) != null && prop.CanRead)) && storable;
            MappingField = persistentAttr?.MapTo ?? Name;
            var size = Find<SizeAttribute>();
            MappingFieldSize = size?.Size ?? SizeAttribute.DefaultStringMappingFieldSize;
            DbTypeName = Find<DbTypeAttribute>()?.DbColumnTypeName;
        }

        internal static bool IsStorableType(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(Guid)
                || t == typeof(TimeSpan) || t == typeof(byte[]) || t == typeof(DateTimeOffset);
        }

        T Find<T>() where T : Attribute => Attributes.OfType<T>().FirstOrDefault();

        public string Name { get; }
        public XPClassInfo Owner { get; }
        public Type MemberType { get; }
        public Attribute[] Attributes { get; }
        public bool IsKey { get; internal set; }
        public bool IsAutoGenerate { get; }
        public bool IsPersistent { get; }
        public bool IsCollection { get; }
        public bool IsAssociationList => IsCollection && AssociationName != null;
        public bool IsAssociation => AssociationName != null;
        public string AssociationName { get; }
        public bool IsAggregated { get; }
        public bool IsDelayed { get; }
        public bool IsAliased => AliasExpression != null;
        public string AliasExpression { get; }
        public string MappingField { get; }
        public int MappingFieldSize { get; }
        public string DbTypeName { get; }
        public ValueConverter Converter { get; }
        public bool IsReadOnly => _prop?.CanWrite != true;
        /// <summary>
        /// This is always true in this stub, while XPO reports whether the mapped member is public.
        /// Only public instance properties become members here, so the fixed value fits what this
        /// stub collects.
        /// </summary>
        public bool IsPublic => true;
        public bool IsNullable => (Find<NullableAttribute>()?.IsNullable) ?? true;
        public string DisplayName => Find<DisplayNameAttribute>()?.DisplayName ?? Find<System.ComponentModel.DisplayNameAttribute>()?.DisplayName ?? Name;
        public Type StorageType => Converter?.StorageType ?? (ReferenceType != null ? ReferenceType.KeyProperty.StorageType : MemberType);
        internal Type CollectionElementTypeRaw { get; }
        public XPClassInfo CollectionElementType => CollectionElementTypeRaw != null ? XPClassInfo.Get(CollectionElementTypeRaw) : null;
        public XPClassInfo ReferenceType => !IsCollection && XPClassInfo.IsPersistentType(MemberType) ? XPClassInfo.Get(MemberType) : null;
        public bool IsManyToMany => IsAssociationList && GetAssociatedMember()?.IsAssociationList == true;

        public bool HasAttribute(Type attributeType) => Attributes.Any(attributeType.IsInstanceOfType);
        public Attribute FindAttributeInfo(Type attributeType) => Attributes.FirstOrDefault(attributeType.IsInstanceOfType);

        public virtual object GetValue(object theObject) => _prop != null ? _prop.GetValue(theObject, null) : (theObject as PersistentBase)?.GetPropertyValue(Name);
        public virtual void SetValue(object theObject, object theValue)
        {
            if (_prop != null && _prop.CanWrite) _prop.SetValue(theObject, theValue, null);
            else if (theObject is PersistentBase pb) pb.SetMemberValueRaw(Name, theValue);
        }

        /// <summary>The member on the other side of the association.</summary>
        public XPMemberInfo GetAssociatedMember()
        {
            if (_associatedResolved) return _associated;
            if (AssociationName != null)
            {
                var other = IsCollection ? CollectionElementType : ReferenceType;
                _associated = other?.Members.FirstOrDefault(m => m.AssociationName == AssociationName && m != this
                    && (m.IsCollection ? m.CollectionElementTypeRaw.IsAssignableFrom(Owner.ClassType) || Owner.ClassType.IsAssignableFrom(m.CollectionElementTypeRaw)
                                       : m.MemberType.IsAssignableFrom(Owner.ClassType) || Owner.ClassType.IsAssignableFrom(m.MemberType)));
            }
            _associatedResolved = true;
            return _associated;
        }

        /// <summary>Stored value of the member: converter applied, references as their keys.</summary>
        internal object ToStorage(object value)
        {
            if (Converter != null) value = Converter.ConvertToStorageType(value);
            if (value is PersistentBase pb) value = pb.ClassInfo.KeyProperty.GetValue(pb);
            return value;
        }

        public override string ToString() => Owner.FullName + "." + Name;
    }
}

namespace DevExpress.Xpo.Metadata.Helpers
{
    /// <summary>Marker of classes that give their class info.</summary>
    public interface IXPClassInfoProvider
    {
        XPClassInfo ClassInfo { get; }
    }

    /// <summary>A framework column such as ObjectType or OptimisticLockField. The stand-in keeps these columns out of
    /// PersistentProperties, so callers that skip service fields see the same members.</summary>
    public abstract class ServiceField : XPMemberInfo
    {
        protected ServiceField(XPClassInfo owner, string name, Type memberType) : base(owner, name, memberType) { }
    }
}
