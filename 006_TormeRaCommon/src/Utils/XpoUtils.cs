using System.Reflection;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace TormeRa.Common.Utils
{
    public static class XpoUtils
    {
        /// <summary>
        /// A thread-safe data layer over the database of the connection string, knowing the
        /// persistent classes of the assembly. With updateSchema the database and its tables are
        /// created or brought up to date; without it they must already exist.
        /// </summary>
        public static IDataLayer CreateDataLayer(string connectionString, Assembly assembly, bool updateSchema)
        {
            var dictionary = new ReflectionDictionary();
            var classes = dictionary.GetDataStoreSchema(assembly);

            var provider = XpoDefault.GetConnectionProvider(connectionString, updateSchema ? AutoCreateOption.DatabaseAndSchema : AutoCreateOption.SchemaAlreadyExists);
            var dataLayer = new ThreadSafeDataLayer(dictionary, provider);

            if (updateSchema)
            {
                using (var uow = new UnitOfWork(dataLayer))
                {
                    uow.UpdateSchema(false, classes);
                    uow.CreateObjectTypeRecords(classes);
                }
            }

            return dataLayer;
        }

        /// <summary>Creates the database if missing, with every table of the assembly's classes.</summary>
        public static IDataLayer CreateDatabaseAndDataLayer(string connectionString, Assembly assembly) => CreateDataLayer(connectionString, assembly, true);
    }
}
