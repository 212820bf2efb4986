/*
 * Runs QueryCommonService queries against two kinds of database and maps the rows onto view
 * classes. In the constructor, the environment variable XPO_MSSQL_SQLITE_DIR is pointed at a
 * per-test folder, which Dispose restores and deletes. xUnit builds a new instance per test, so
 * every test gets its own folder. The first test creates the SMTP table by hand in the
 * configuration database and an installation database holding two subjects, then queries both. The
 * second shows that a failing query or a missing installation gives an empty list.
 */
using System.Configuration;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Common.Utils;
using TormeRa.ConfigModel;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Anagrafiche.DTO;
using TormeRa.Model.Condomini;
using TormeRa.Utility;

namespace TormeRa.Tests.Utility
{
    /// <summary>
    /// UT2: SQL run against the configuration database named by AppSettings["ConfigDb"] and against an installation's
    /// SQL Server database, both on the SQL Server stand-in (SQLite files in a folder of this test); the rows come back
    /// as the query-view objects; a query that fails gives an empty list.
    /// </summary>
    public class QueryCommonServiceTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), "ut2-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saves the variable's previous value so that Dispose can put it back.
        /// </summary>
        readonly string _prima = Environment.GetEnvironmentVariable("XPO_MSSQL_SQLITE_DIR");

        public QueryCommonServiceTests() => Environment.SetEnvironmentVariable("XPO_MSSQL_SQLITE_DIR", _dir);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XPO_MSSQL_SQLITE_DIR", _prima);
            // A folder still in use is left behind rather than failing the test.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Written in SQL Server syntax, with [dbo] and WITH (NOLOCK), as the service's queries
        /// are.
        /// </summary>
        const string QuerySmtp = "SELECT SS.SmtpServer, SS.Username, SS.Password FROM [dbo].[Smtp_server] SS WITH (NOLOCK) WHERE SS.Attivo = 1";

        [Fact]
        public void UT2_QueryConfigEInstallazione()
        {
            using (var dl = XpoUtils.CreateDataLayer(ConfigurationManager.AppSettings["ConfigDb"], typeof(Smtp_server).Assembly, false))
            using (var uow = new UnitOfWork(dl))
            {
                // The table is created with plain SQL, so its columns match the query exactly.
                uow.ExecuteNonQuery("CREATE TABLE Smtp_server (SmtpServer TEXT, Username TEXT, Password TEXT, Attivo INT)");
                // Only one row has Attivo = 1, so Assert.Single below proves the WHERE clause
                // filtered the inactive server.
                uow.ExecuteNonQuery("INSERT INTO Smtp_server VALUES ('smtp.studio.local', 'studio', 'segreta', 1), ('smtp.vecchio.local', 'old', 'x', 0)");
            }
            var srv = new QueryCommonService();

            var smtp = Assert.Single(srv.ExecuteQueryConfig<Smtp_server>(QuerySmtp));
            Assert.Equal(("smtp.studio.local", "studio", "segreta"), (smtp.SmtpServer, smtp.Username, smtp.Password));

            Guid idRossi;
            using (var cfg = new ConfigDb())
            using (var cuow = new UnitOfWork(cfg.Dl))
            {
                var installazione = new Installazione(cuow) { NomeServer = "127.0.0.1", NomeDatabase = "suite_ut2" };
                // Builds the installation's database from its server and database names; the
                // service later queries it through the same Installazione object.
                using (var dl = XpoUtils.CreateDatabaseAndDataLayer(MSSqlConnectionProvider.GetConnectionString(installazione.NomeServer, installazione.NomeDatabase), typeof(Condominio).Assembly))
                using (var uow = new UnitOfWork(dl))
                {
                    // The key is read before the commit and matched later against the queried row.
                    idRossi = new Soggetto(uow) { Denominazione = "Rossi Mario" }.Id;
                    new Soggetto(uow) { Denominazione = "Bianchi Anna" };
                    uow.CommitChanges();
                }
                // The alias maps the column onto IdSoggetto of the view class.
                const string query = "SELECT Id AS IdSoggetto FROM Soggetto WHERE Denominazione LIKE 'Rossi%'";

                Assert.Equal(idRossi, Assert.Single(srv.ExecuteQueryInstallazione<CondominioAssociatoSoggettoView>(installazione, query)).IdSoggetto);
                // With credentials the other connection string is built; the stand-in serves the same database.
                installazione.Username = "sa";
                installazione.Password = "segreta";
                Assert.Equal(idRossi, Assert.Single(srv.ExecuteQueryInstallazione<CondominioAssociatoSoggettoView>(installazione, query)).IdSoggetto);
            }
        }

        [Fact]
        public void UT2_QueryFallitaOSenzaInstallazioneListaVuota()
        {
            var srv = new QueryCommonService();
            Assert.Empty(srv.ExecuteQueryConfig<Smtp_server>("SELECT SmtpServer FROM TabellaInesistente"));
            // A null installation returns an empty list without running the query.
            Assert.Empty(srv.ExecuteQueryInstallazione<CondominioAssociatoSoggettoView>(null, QuerySmtp));
        }
    }
}
