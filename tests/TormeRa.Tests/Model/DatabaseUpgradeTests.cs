using System.Linq;
using DevExpress.Xpo;
using TormeRa.Model.DatabaseUpgrade;
using TormeRa.Model.Studi;
using Xunit;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Database upgrade (MO1) on a SQLite model database: the "SUITE" version row and the steps newer than it.
    /// The new-database path (no version row: DbCreation's T-SQL) and T-SQL-only steps do not run on SQLite.
    /// </summary>
    public class DatabaseUpgradeTests
    {
        const string VecchioSondrio = "https://apigwinbound.popso.it/MavOnline_v1/MavFrecciaService.ws";

        // Highest IDbUpgrade version in the model: what a complete upgrade stamps.
        static readonly double UltimaVersione = typeof(DatabaseVersion).Assembly.GetTypes()
            .Where(t => t.GetInterface("IDbUpgrade") != null && !t.IsInterface && !t.IsAbstract)
            .Max(t => (double)t.GetProperty("Versione").GetValue(System.Activator.CreateInstance(t)));

        static (double versione, string sondrio) Aggiorna(double versioneSalvata)
        {
            var dl = ModelDb.Crea();
            using (var uow = new UnitOfWork(dl))
            {
                new DatabaseVersion(uow) { Application = "SUITE", Versione = versioneSalvata };
                new StudioAmministratori(uow) { Denominazione = "Studio Rossi", WebServiceSondrio = VecchioSondrio };
                uow.CommitChanges();
            }
            DatabaseUpgrade.Upgrade(dl);
            using (var uow = new UnitOfWork(dl))
                return (uow.GetObjectByKey<DatabaseVersion>("SUITE").Versione, new XPQuery<StudioAmministratori>(uow).Single().WebServiceSondrio);
        }

        [Fact]
        public void MO1_UpgradeEsegueIPassiPiuRecentiEAggiornaLaVersione()
        {
            // Stored at 20250206: the 20250224 step (plain UPDATE) rewrites the Sondrio URL; the later T-SQL steps
            // swallow their SQLite errors; the version row ends at the highest step.
            var (versione, sondrio) = Aggiorna(20250206);
            Assert.Equal(UltimaVersione, versione);
            Assert.Equal("https://apigwinbound.popso.it/Mav/MavOnline/v2", sondrio);
        }

        [Theory]
        [InlineData(20250224)]   // a step at the stored version does not run again
        [InlineData(20990101)]   // a stored version newer than the code: nothing runs, the version is not lowered
        public void Upgrade_NonRiesegueIPassiGiaApplicati(double salvata)
        {
            var (versione, sondrio) = Aggiorna(salvata);
            Assert.Equal(System.Math.Max(salvata, UltimaVersione), versione);
            Assert.Equal(VecchioSondrio, sondrio);
        }
    }
}
