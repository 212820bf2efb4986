// Stand-in for DevExpress XPO's data layers and connection providers over SQLite (Mono.Data.Sqlite): XpoDefault,
// SimpleDataLayer, ThreadSafeDataLayer, SQLiteConnectionProvider, MSSqlConnectionProvider, AutoCreateOption,
// SelectedData, and the schema create/update from the class metadata. Written from how this code calls XPO.
//
// SQL Server is not available here: MSSqlConnectionProvider connection strings are served from SQLite files.
// The database name (Initial Catalog) becomes "<name>.sqlite" in the folder named by the environment variable
// XPO_MSSQL_SQLITE_DIR, or in "<temp>/xpo-mssql" when it is not set. Raw T-SQL is passed to SQLite after only
// dropping "[dbo]."/"dbo." prefixes and "WITH (NOLOCK)" hints and mapping GETDATE(); other T-SQL fails there.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Mono.Data.Sqlite;

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption { DatabaseAndSchema, SchemaOnly, None, SchemaAlreadyExists }

    public interface IDataStore
    {
        AutoCreateOption AutoCreateOption { get; }
    }

    public class SelectStatementResultRow
    {
        public SelectStatementResultRow(object[] values) { Values = values; }
        public object[] Values { get; }
    }

    public class SelectStatementResult
    {
        public SelectStatementResult(SelectStatementResultRow[] rows) { Rows = rows; }
        public SelectStatementResultRow[] Rows { get; }
    }

    public class SelectedData
    {
        public SelectedData(params SelectStatementResult[] resultSet) { ResultSet = resultSet; }
        public SelectStatementResult[] ResultSet { get; }
    }

    /// <summary>A provider over one open SQLite connection; every statement runs under its lock.</summary>
    public abstract class ConnectionProviderSql : IDataStore, IDisposable
    {
        readonly Dictionary<string, HashSet<string>> _columns = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        internal readonly object SyncRoot = new object();
        SqliteTransaction _tx;

        protected ConnectionProviderSql(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            Connection = connection;
            AutoCreateOption = autoCreateOption;
            if (connection.State != ConnectionState.Open) connection.Open();
        }

        public IDbConnection Connection { get; }
        public AutoCreateOption AutoCreateOption { get; }
        internal bool CanCreateSchema => AutoCreateOption == AutoCreateOption.DatabaseAndSchema || AutoCreateOption == AutoCreateOption.SchemaOnly;

        public void Dispose() => Connection.Dispose();

        internal static string BuildSqliteConnectionString(string path) =>
            new SqliteConnectionStringBuilder { DataSource = path, Version = 3, BinaryGUID = false }.ConnectionString;

        /// <summary>T-SQL spellings that SQLite reads differently.</summary>
        internal static string AdaptSql(string sql)
        {
            sql = Regex.Replace(sql, @"\[dbo\]\.|\bdbo\.", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bWITH\s*\(\s*NOLOCK\s*\)", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
            return sql;
        }

        SqliteCommand Command(string sql, object[] args)
        {
            var cmd = (SqliteCommand)Connection.CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = _tx;
            for (int i = 0; i < (args?.Length ?? 0); i++) cmd.Parameters.Add(new SqliteParameter("@p" + i, ToDb(args[i])));
            return cmd;
        }

        internal int Exec(string sql, params object[] args)
        {
            lock (SyncRoot) using (var cmd = Command(sql, args)) return cmd.ExecuteNonQuery();
        }

        internal object Scalar(string sql, params object[] args)
        {
            lock (SyncRoot) using (var cmd = Command(sql, args)) { var v = cmd.ExecuteScalar(); return v is DBNull ? null : v; }
        }

        internal List<Dictionary<string, object>> Select(string sql, params object[] args)
        {
            var rows = new List<Dictionary<string, object>>();
            lock (SyncRoot)
                using (var cmd = Command(sql, args))
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = Read(r, i);
                        rows.Add(row);
                    }
            return rows;
        }

        internal SelectedData SelectData(string sql, out string[] names)
        {
            var rows = new List<SelectStatementResultRow>();
            lock (SyncRoot)
                using (var cmd = Command(sql, null))
                using (var r = cmd.ExecuteReader())
                {
                    names = Enumerable.Range(0, r.FieldCount).Select(r.GetName).ToArray();
                    while (r.Read())
                    {
                        var values = new object[r.FieldCount];
                        for (int i = 0; i < values.Length; i++) values[i] = Read(r, i);
                        rows.Add(new SelectStatementResultRow(values));
                    }
                }
            return new SelectedData(new SelectStatementResult(rows.ToArray()));
        }

        object Read(IDataReader r, int i)
        {
            if (r.IsDBNull(i)) return null;
            // SQL Server gives money columns back with four decimals (250.5 reads 250.5000).
            if (this is MSSqlConnectionProvider && "money".Equals(r.GetDataTypeName(i), StringComparison.OrdinalIgnoreCase) && r.GetValue(i) is decimal m)
                return decimal.Round(m, 4) + 0.0000m;
            try { return r.GetValue(i); }
            catch (Exception) { try { return r.GetString(i); } catch (Exception) { return null; } }
        }

        /// <summary>Runs the action in one transaction, holding the lock.</summary>
        internal void InTransaction(Action action)
        {
            lock (SyncRoot)
            {
                if (_tx != null) { action(); return; }
                _tx = (SqliteTransaction)Connection.BeginTransaction();
                try { action(); _tx.Commit(); }
                catch { _tx.Rollback(); throw; }
                finally { _tx.Dispose(); _tx = null; }
            }
        }

        internal HashSet<string> Columns(string table)
        {
            lock (SyncRoot)
            {
                if (_columns.TryGetValue(table, out var cols)) return cols;
                cols = new HashSet<string>(Select($"PRAGMA table_info([{table}])").Select(r => (string)r["name"]), StringComparer.OrdinalIgnoreCase);
                if (cols.Count > 0) _columns[table] = cols;
                return cols;
            }
        }

        internal void ForgetColumns(string table) { lock (SyncRoot) _columns.Remove(table); }

        internal static object ToDb(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case Enum e: return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case bool b: return b ? 1L : 0L;
                case Guid g: return g.ToString();
                case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                // Decimals are stored here as double, so a value that needs more significant
                // digits than a double holds reads back rounded, unlike a SQL Server money column,
                // which keeps four exact decimal places.
                case decimal m: return (double)m;
                case TimeSpan t: return t.TotalSeconds;
                case char c: return c.ToString();
                // Mono.Data.Sqlite reads text back only up to its first NUL: NUL is stored as the noncharacter U+FFFF (FromDb turns it back).
                case string s when s.IndexOf('\0') >= 0: return s.Replace('\0', '\uFFFF');
                case PersistentBase pb: return ToDb(pb.ClassInfo.KeyProperty.GetValue(pb));
            }
            return v;
        }

        internal static object FromDb(object raw, Type target)
        {
            var t = Nullable.GetUnderlyingType(target) ?? target;
            if (raw is string nul && nul.IndexOf('\uFFFF') >= 0) raw = nul.Replace('\uFFFF', '\0');
            if (raw == null || raw is DBNull) return target.IsValueType && Nullable.GetUnderlyingType(target) == null ? Activator.CreateInstance(target) : null;
            if (t.IsInstanceOfType(raw)) return raw;
            var inv = CultureInfo.InvariantCulture;
            if (t.IsEnum) return raw is string es ? Enum.Parse(t, es) : Enum.ToObject(t, Convert.ToInt64(raw, inv));
            if (t == typeof(Guid)) return raw is byte[] gb ? new Guid(gb) : Guid.Parse(raw.ToString());
            if (t == typeof(DateTime)) return raw is string ds ? DateTime.Parse(ds, inv) : raw is double od ? DateTime.FromOADate(od) : new DateTime(Convert.ToInt64(raw, inv));
            if (t == typeof(bool)) return raw is string bs ? (bs == "1" || bs.Equals("true", StringComparison.OrdinalIgnoreCase)) : Convert.ToInt64(raw, inv) != 0;
            if (t == typeof(TimeSpan)) return TimeSpan.FromSeconds(Convert.ToDouble(raw, inv));
            if (t == typeof(char)) { var cs = raw.ToString(); return cs.Length > 0 ? cs[0] : '\0'; }
            if (t == typeof(string)) return raw is byte[] sb ? Encoding.UTF8.GetString(sb) : raw is IFormattable f ? f.ToString(null, inv) : raw.ToString();
            if (t == typeof(byte[])) return raw is string s ? Encoding.UTF8.GetBytes(s) : raw;
            if (t == typeof(decimal) && raw is string ms) return decimal.Parse(ms, NumberStyles.Float, inv);
            if (t == typeof(object)) return raw;
            return Convert.ChangeType(raw, t, inv);
        }
    }

    public class SQLiteConnectionProvider : ConnectionProviderSql
    {
        public const string XpoProviderTypeString = "SQLite";
        public SQLiteConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption) : base(connection, autoCreateOption) { }
        public static string GetConnectionString(string database) => $"XpoProvider={XpoProviderTypeString};Data Source={database}";
        /// <summary>
        /// The password is ignored in this stub, unlike XPO, which adds it to the SQLite connection
        /// string it returns.
        /// </summary>
        public static string GetConnectionString(string database, string password) => GetConnectionString(database);
        public static IDbConnection CreateConnection(string connectionString) => new SqliteConnection(connectionString);
    }

    /// <summary>SQL Server stand-in: the database is a SQLite file named after the catalog (see the file header).</summary>
    public class MSSqlConnectionProvider : ConnectionProviderSql
    {
        public const string XpoProviderTypeString = "MSSqlServer";
        public MSSqlConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption) : base(connection, autoCreateOption) { }

        public static string GetConnectionString(string server, string database) =>
            $"XpoProvider={XpoProviderTypeString};data source={server};integrated security=SSPI;initial catalog={database}";
        public static string GetConnectionString(string server, string userId, string password, string database) =>
            $"XpoProvider={XpoProviderTypeString};data source={server};user id={userId};password={password};initial catalog={database};Persist Security Info=true";

        /// <summary>The SQLite file standing for the given database name.</summary>
        public static string GetDatabaseFile(string database)
        {
            var dir = Environment.GetEnvironmentVariable("XPO_MSSQL_SQLITE_DIR");
            if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "xpo-mssql");
            Directory.CreateDirectory(dir);
            foreach (var c in Path.GetInvalidFileNameChars()) database = database.Replace(c, '_');
            return Path.Combine(dir, database + ".sqlite");
        }
    }
}

namespace DevExpress.Xpo
{
    public interface IDataLayer : IDisposable
    {
        XPDictionary Dictionary { get; }
        AutoCreateOption AutoCreateOption { get; }
        IDbConnection Connection { get; }
        UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types);
    }

    public enum UpdateSchemaResult { SchemaExists, FirstTableNotExists }

    public abstract class BaseDataLayer : IDataLayer
    {
        readonly HashSet<string> _ensured = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<int, Type> _typesById;
        Dictionary<Type, int> _idsByType;

        protected BaseDataLayer(XPDictionary dictionary, IDataStore provider)
        {
            Dictionary = dictionary ?? new ReflectionDictionary();
            ConnectionProvider = provider;
        }

        public XPDictionary Dictionary { get; }
        public IDataStore ConnectionProvider { get; }
        internal ConnectionProviderSql Store => (ConnectionProviderSql)ConnectionProvider;
        public AutoCreateOption AutoCreateOption => ConnectionProvider.AutoCreateOption;
        public IDbConnection Connection => Store.Connection;
        public void Dispose() => Store.Dispose();

        public UpdateSchemaResult UpdateSchema(bool dontCreateIfFirstTableNotExist, params XPClassInfo[] types)
        {
            if (dontCreateIfFirstTableNotExist && types.Length > 0 && types[0].TableName != null && Store.Columns(types[0].TableName).Count == 0)
                return UpdateSchemaResult.FirstTableNotExists;
            foreach (var ci in types) EnsureSchema(ci, true);
            return UpdateSchemaResult.SchemaExists;
        }

        /// <summary>Creates or completes the tables of the class's hierarchy, when the provider may create schema.</summary>
        internal void EnsureSchema(XPClassInfo ci, bool force = false)
        {
            if (!ci.IsPersistent || (!force && !Store.CanCreateSchema)) return;
            lock (_ensured)
            {
                foreach (var owner in ci.TableOwners)
                {
                    if (!_ensured.Add(owner.TableName)) continue;
                    EnsureTable(owner);
                }
                foreach (var m in ci.CollectionProperties.Where(m => m.IsManyToMany))
                {
                    var table = ManyToMany.Table(m);
                    if (!_ensured.Add(table)) continue;
                    var (a, b) = (ManyToMany.Column(m), ManyToMany.Column(m.GetAssociatedMember()));
                    Store.Exec($"CREATE TABLE IF NOT EXISTS [{table}] ([OID] integer PRIMARY KEY AUTOINCREMENT, [{a}] {ColumnType(m.Owner.KeyProperty)}, [{b}] {ColumnType(m.CollectionElementType.KeyProperty)}, [OptimisticLockField] int)");
                    Store.Exec($"CREATE INDEX IF NOT EXISTS [i{a}_{table}] ON [{table}] ([{a}])");
                    Store.Exec($"CREATE INDEX IF NOT EXISTS [i{b}_{table}] ON [{table}] ([{b}])");
                    Store.ForgetColumns(table);
                }
            }
        }

        void EnsureTable(XPClassInfo owner)
        {
            var table = owner.TableName;
            var key = owner.Root.KeyProperty;
            // Columns of the owner and of every subclass that stores its own members in this table.
            var classes = new[] { owner }.Concat(owner.Descendants.Where(d => d.TableOwner == owner));
            var cols = new List<(string name, string type, XPMemberInfo m)>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (key != null) seen.Add(key.MappingField);
            foreach (var c in classes)
                foreach (var m in c.PersistentProperties.Where(m => !m.IsKey && m.Owner.TableOwner == owner))
                    if (seen.Add(m.MappingField)) cols.Add((m.MappingField, ColumnType(m), m));
            if (owner == owner.Root)
            {
                if (owner.HasOptimisticLock && seen.Add("OptimisticLockField")) cols.Add(("OptimisticLockField", "int", null));
                if (owner.HasObjectType && seen.Add("ObjectType")) cols.Add(("ObjectType", "int", null));
            }
            var existing = Store.Columns(table);
            if (existing.Count == 0)
            {
                string keyDef;
                if (key == null) keyDef = "[OID] integer PRIMARY KEY AUTOINCREMENT";
                else if (key.IsAutoGenerate && IsInteger(key.StorageType) && owner == owner.Root) keyDef = $"[{key.MappingField}] integer PRIMARY KEY AUTOINCREMENT";
                else keyDef = $"[{key.MappingField}] {ColumnType(key)} PRIMARY KEY";
                var sb = new StringBuilder($"CREATE TABLE [{table}] ({keyDef}");
                foreach (var c in cols) sb.Append($", [{c.name}] {c.type}");
                Store.Exec(sb.Append(")").ToString());
            }
            else
                foreach (var c in cols.Where(c => !existing.Contains(c.name)))
                {
                    var def = DefaultOf(c.m);
                    Store.Exec($"ALTER TABLE [{table}] ADD COLUMN [{c.name}] {c.type}" + (def != null ? " DEFAULT " + def : ""));
                }
            Store.ForgetColumns(table);
            foreach (var c in cols.Where(c => c.m != null))
            {
                var idx = c.m.FindAttributeInfo(typeof(IndexedAttribute)) as IndexedAttribute;
                if (idx != null)
                {
                    var fields = new[] { c.name }.Concat(idx.AdditionalFields.Select(f => c.m.Owner.FindMember(f)?.MappingField ?? f));
                    // An index the data does not allow (duplicates, a field in another table) is left out.
                    try { Store.Exec($"CREATE {(idx.Unique ? "UNIQUE " : "")}INDEX IF NOT EXISTS [i{c.name}_{table}] ON [{table}] ({string.Join(", ", fields.Select(f => "[" + f + "]"))})"); }
                    catch (SqliteException) { }
                }
                else if (c.m.ReferenceType != null)
                    Store.Exec($"CREATE INDEX IF NOT EXISTS [i{c.name}_{table}] ON [{table}] ([{c.name}])");
            }
            if (cols.Any(c => c.name == "ObjectType")) Store.Exec($"CREATE INDEX IF NOT EXISTS [iObjectType_{table}] ON [{table}] ([ObjectType])");
        }

        /// <summary>SQL text of the default a new column gets on existing rows ([ColumnDefaultValue]/[ColumnDbDefaultValue]).</summary>
        static string DefaultOf(XPMemberInfo m)
        {
            if (m == null) return null;
            if (m.FindAttributeInfo(typeof(ColumnDbDefaultValueAttribute)) is ColumnDbDefaultValueAttribute db) return db.DefaultValue;
            if (m.FindAttributeInfo(typeof(ColumnDefaultValueAttribute)) is ColumnDefaultValueAttribute d)
            {
                var v = ConnectionProviderSql.ToDb(d.DefaultValue);
                return v is string s ? "'" + s.Replace("'", "''") + "'" : v is DBNull ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
            }
            return null;
        }

        static bool IsInteger(Type t) => t == typeof(int) || t == typeof(long) || t == typeof(short);

        internal static string ColumnType(XPMemberInfo m)
        {
            if (m.DbTypeName != null) return m.DbTypeName;
            var t = Nullable.GetUnderlyingType(m.StorageType) ?? m.StorageType;
            if (t.IsEnum) t = Enum.GetUnderlyingType(t);
            if (t == typeof(string)) return m.MappingFieldSize <= 0 || m.MappingFieldSize > 4000 ? "text" : $"nvarchar({m.MappingFieldSize})";
            if (t == typeof(bool)) return "bit";
            if (t == typeof(byte)) return "tinyint";
            if (t == typeof(short) || t == typeof(sbyte)) return "smallint";
            if (t == typeof(int) || t == typeof(ushort)) return "int";
            if (t == typeof(long) || t == typeof(uint) || t == typeof(ulong)) return "bigint";
            if (t == typeof(decimal)) return "money";
            if (t == typeof(double) || t == typeof(TimeSpan)) return "double";
            if (t == typeof(float)) return "float";
            if (t == typeof(DateTime)) return "datetime";
            if (t == typeof(Guid)) return "char(36)";
            if (t == typeof(char)) return "nchar(1)";
            if (t == typeof(byte[])) return "blob";
            return "text";
        }

        /// <summary>Id of the class in XPObjectType, adding the row when missing.</summary>
        internal int ObjectTypeId(Type type)
        {
            LoadObjectTypes();
            lock (_idsByType)
            {
                if (_idsByType.TryGetValue(type, out var id)) return id;
                Store.Exec("CREATE TABLE IF NOT EXISTS [XPObjectType] ([OID] integer PRIMARY KEY AUTOINCREMENT, [TypeName] nvarchar(254) UNIQUE, [AssemblyName] nvarchar(254))");
                Store.Exec("INSERT OR IGNORE INTO [XPObjectType] ([TypeName], [AssemblyName]) VALUES (@p0, @p1)", type.FullName, type.Assembly.GetName().Name);
                id = Convert.ToInt32(Store.Scalar("SELECT [OID] FROM [XPObjectType] WHERE [TypeName] = @p0", type.FullName));
                _idsByType[type] = id; _typesById[id] = type;
                return id;
            }
        }

        internal Type TypeOfObjectTypeId(int id)
        {
            LoadObjectTypes();
            lock (_idsByType)
            {
                if (_typesById.TryGetValue(id, out var t)) return t;
                var row = Store.Columns("XPObjectType").Count == 0 ? null : Store.Select("SELECT [TypeName], [AssemblyName] FROM [XPObjectType] WHERE [OID] = @p0", id).FirstOrDefault();
                t = row == null ? null : FindType((string)row["TypeName"], row["AssemblyName"] as string);
                if (t != null) { _typesById[id] = t; _idsByType[t] = id; }
                return t;
            }
        }

        void LoadObjectTypes()
        {
            if (_idsByType != null) return;
            _idsByType = new Dictionary<Type, int>(); _typesById = new Dictionary<int, Type>();
        }

        static Type FindType(string typeName, string assemblyName)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assemblyName != null && a.GetName().Name != assemblyName) continue;
                var t = a.GetType(typeName);
                if (t != null) return t;
            }
            return null;
        }
    }

    public class SimpleDataLayer : BaseDataLayer
    {
        public SimpleDataLayer(IDataStore provider) : base(null, provider) { }
        public SimpleDataLayer(XPDictionary dictionary, IDataStore provider) : base(dictionary, provider) { }
    }

    /// <summary>Every statement runs under the provider's lock, so sessions on several threads can share it.</summary>
    public class ThreadSafeDataLayer : BaseDataLayer
    {
        public ThreadSafeDataLayer(IDataStore provider) : base(null, provider) { }
        public ThreadSafeDataLayer(XPDictionary dictionary, IDataStore provider) : base(dictionary, provider) { }
        public ThreadSafeDataLayer(XPDictionary dictionary, IDataStore provider, params Assembly[] persistentObjectsAssemblies) : base(dictionary, provider)
        { Dictionary.CollectClassInfos(persistentObjectsAssemblies); }
    }

    internal static class ManyToMany
    {
        public static string Table(XPMemberInfo m) => m.AssociationName;
        public static string Column(XPMemberInfo m)
        {
            var other = m.GetAssociatedMember();
            if (other != null && other.Name == m.Name) return m.Name + (string.CompareOrdinal(m.Owner.FullName, other.Owner.FullName) <= 0 ? "1" : "2");
            return m.Name;
        }
    }

    public static class XpoDefault
    {
        static IDataLayer _dataLayer;
        static Session _session;

        public static string ConnectionString { get; set; }
        public static XPDictionary Dictionary { get; set; } = new ReflectionDictionary();

        /// <summary>The default layer; when unset, one is made from ConnectionString (or an in-memory database).</summary>
        public static IDataLayer DataLayer
        {
            get
            {
                if (_dataLayer == null)
                    _dataLayer = GetDataLayer(ConnectionString ?? SQLiteConnectionProvider.GetConnectionString(":memory:"), AutoCreateOption.DatabaseAndSchema);
                return _dataLayer;
            }
            set { _dataLayer = value; }
        }

        internal static IDataLayer DataLayerIfSet => _dataLayer;

        public static Session Session
        {
            get { if (_session == null) _session = new Session(); return _session; }
            set { _session = value; }
        }

        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption) =>
            new SimpleDataLayer(Dictionary, GetConnectionProvider(connectionString, autoCreateOption));
        public static IDataLayer GetDataLayer(string connectionString, XPDictionary dictionary, AutoCreateOption autoCreateOption) =>
            new SimpleDataLayer(dictionary, GetConnectionProvider(connectionString, autoCreateOption));
        public static IDataLayer GetDataLayer(IDbConnection connection, AutoCreateOption autoCreateOption) =>
            new SimpleDataLayer(Dictionary, GetConnectionProvider(connection, autoCreateOption));
        public static IDataLayer GetDataLayer(IDbConnection connection, XPDictionary dictionary, AutoCreateOption autoCreateOption) =>
            new SimpleDataLayer(dictionary, GetConnectionProvider(connection, autoCreateOption));

        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption) =>
            GetConnectionProvider(connectionString, autoCreateOption, out _);

        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            var parts = ParseConnectionString(connectionString);
            parts.TryGetValue("XpoProvider", out var provider);
            IDbConnection conn;
            bool sqlServer;
            if (string.Equals(provider, SQLiteConnectionProvider.XpoProviderTypeString, StringComparison.OrdinalIgnoreCase)
                || (provider == null && !parts.ContainsKey("initial catalog") && !parts.ContainsKey("database")))
            {
                parts.TryGetValue("data source", out var path);
                conn = new SqliteConnection(ConnectionProviderSql.BuildSqliteConnectionString(path));
                sqlServer = false;
            }
            else
            {
                if (!parts.TryGetValue("initial catalog", out var db)) parts.TryGetValue("database", out db);
                conn = new SqliteConnection(ConnectionProviderSql.BuildSqliteConnectionString(MSSqlConnectionProvider.GetDatabaseFile(db ?? "default")));
                sqlServer = true;
            }
            objectsToDisposeOnDisconnect = new IDisposable[] { conn };
            return sqlServer ? (IDataStore)new MSSqlConnectionProvider(conn, autoCreateOption) : new SQLiteConnectionProvider(conn, autoCreateOption);
        }

        public static IDataStore GetConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            if (connection is SqliteConnection) return new SQLiteConnectionProvider(connection, autoCreateOption);
            // A connection that is not a SqliteConnection is never opened or used here: only its
            // catalog (or database) name is read, to pick a SQLite file. XPO, by contrast, runs
            // its commands over the connection it is given.
            var parts = ParseConnectionString(connection.ConnectionString);
            if (!parts.TryGetValue("initial catalog", out var db)) parts.TryGetValue("database", out db);
            var conn = new SqliteConnection(ConnectionProviderSql.BuildSqliteConnectionString(MSSqlConnectionProvider.GetDatabaseFile(db ?? "default")));
            return new MSSqlConnectionProvider(conn, autoCreateOption);
        }

        static Dictionary<string, string> ParseConnectionString(string cs)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var part in (cs ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) d[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
            }
            if (d.TryGetValue("server", out var server) && !d.ContainsKey("data source")) d["data source"] = server;
            return d;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnDefaultValueAttribute : Attribute
    {
        public ColumnDefaultValueAttribute(object defaultValue) { DefaultValue = defaultValue; }
        public object DefaultValue { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnDbDefaultValueAttribute : Attribute
    {
        public ColumnDbDefaultValueAttribute(string defaultValue) { DefaultValue = defaultValue; }
        public string DefaultValue { get; }
    }
}
