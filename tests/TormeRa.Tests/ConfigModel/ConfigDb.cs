using System.IO;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Common.Utils;
using TormeRa.ConfigModel;

namespace TormeRa.Tests
{
    /// <summary>
    /// A new configuration database (the 007 model) on a SQLite file in the temp folder, deleted on
    /// Dispose.
    /// </summary>
    internal sealed class ConfigDb : IDisposable
    {
        readonly string _path = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N") + ".sqlite");

        public IDataLayer Dl { get; }

        public ConfigDb()
        {
            Dl = XpoUtils.CreateDatabaseAndDataLayer(SQLiteConnectionProvider.GetConnectionString(_path), typeof(Installazione).Assembly);
        }

        /// <summary>
        /// Writes an installation with IntId 1 in plain SQL, without going through Installazione.OnSaving.
        /// </summary>
        public Guid PrimaInstallazione(string identificativo)
        {
            var id = Guid.NewGuid();
            using (var uow = new UnitOfWork(Dl))
                uow.ExecuteNonQuery($"INSERT INTO Installazione (Id, IntId, Identificativo) VALUES ('{id}', 1, '{identificativo}')");
            return id;
        }

        public void Dispose()
        {
            Dl.Dispose();
            File.Delete(_path);
        }
    }
}
