using System.IO;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Common.Utils;
using TormeRa.Model.Condomini;

namespace TormeRa.Tests.Model
{
    /// <summary>A fresh SQLite file with the schema of every persistent class of the model (013).</summary>
    static class ModelDb
    {
        public static IDataLayer Crea()
        {
            var file = Path.Combine(Path.GetTempPath(), "model-" + Guid.NewGuid().ToString("N") + ".sqlite");
            return XpoUtils.CreateDatabaseAndDataLayer(SQLiteConnectionProvider.GetConnectionString(file), typeof(Condominio).Assembly);
        }
    }
}
