/*
 * Exports a single condominium or a single assembly into a standalone SQLite archive, then reads
 * the archive back through a separate XPO data layer to check what was copied. Each test commits
 * its source objects through the default UnitOfWork, keeps the root Id, runs the exporter on that
 * Id, and opens the file with XpoUtils.CreateDataLayer to query it. The assembly test must also
 * set the configuration data layer on SuiteApp before the export and clear it afterwards.
 */
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Common.Utils;
using TormeRa.ImportExport.Export.Suite;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Tests.ImportExport
{
    /// <summary>
    /// Tests in the XpoDefault collection never run in parallel with each other. This matters
    /// because the parameterless UnitOfWork used here works on the shared default XPO data layer.
    /// </summary>
    [Collection("XpoDefault")]
    public class EsportazioniSuiteTests
    {
        [Fact]
        public void IE10_CondominioClonatoInArchivioSqlite()
        {
            using (var amb = new Ambiente())
            {
                Guid id;
                using (var uow = new UnitOfWork())
                {
                    var c = new Condominio(uow) { Denominazione = "Condominio Aurora", CodiceFiscale = "90000000001", Studio = amb.Studio(uow) };
                    // This is a second condominium in the same source database. The Single() on
                    // the archive later proves that the export copies only the requested one.
                    new Condominio(uow) { Denominazione = "Condominio Borea", Studio = amb.Studio(uow) };
                    var g = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria 2024", Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
                    var u = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1", Descrizione = "Appartamento 1" };
                    new IntestatarioUnitaImmobiliare(uow) { Gestione = g, UnitaImmobiliare = u, Soggetto = new Soggetto(uow) { Denominazione = "Rossi Mario", Studio = amb.Studio(uow) }, Codice = 1 };
                    uow.CommitChanges();
                    // The Id is read after CommitChanges and compared with the archived object, so
                    // the export must keep the primary key rather than assign a new one.
                    id = c.Id;
                }
                var archivio = amb.File("condominio.sqlite");

                new CondominioExporter(archivio).Execute(id, null);

                using (var dl = XpoUtils.CreateDataLayer(SQLiteConnectionProvider.GetConnectionString(archivio), typeof(Condominio).Assembly, false))
                using (var uow = new UnitOfWork(dl))
                {
                    // The query runs on the archive's own data layer. So everything asserted
                    // below, including the studio, management, unit and holder reached through
                    // references, must have been written into the file.
                    var c = uow.Query<Condominio>().Single();
                    Assert.Equal((id, "Condominio Aurora", "90000000001"), (c.Id, c.Denominazione, c.CodiceFiscale));
                    Assert.Equal("Studio Rossi", c.Studio.Denominazione);
                    var g = c.Gestioni.Single();
                    Assert.Equal("Ordinaria 2024", g.Descrizione);
                    var i = g.Intestatari.Single();
                    Assert.Equal(("A1", "Rossi Mario"), (i.UnitaImmobiliare.Codice, i.Soggetto.Denominazione));
                }
            }
        }
    
        [Fact]
        public void IE10_AssembleaClonataConCodiciDelegati()
        {
            using (var amb = new Ambiente())
            using (var cfg = new ConfigDb())
            {
                // The source assembly never sets CodiciDelegati, yet the archived copy must hold
                // the configured "DLG1;DLG2". The exporter therefore has to reach this
                // configuration layer through the static SuiteApp.ConfigDataLayer.
                SuiteApp.ConfigDataLayer = cfg.Dl;
                using (var uow = new UnitOfWork(cfg.Dl))
                {
                    new TechnicalConfigurations(uow) { Categoria = CategoryTC.ASSEMBLEA_CODICI, Valore = "DLG1;DLG2" };
                    uow.CommitChanges();
                }
                Guid id;
                using (var uow = new UnitOfWork())
                {
                    var c = new Condominio(uow) { Denominazione = "Condominio Aurora", Studio = amb.Studio(uow) };
                    var g = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria 2024", Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
                    var a = new Assemblea(uow) { Gestione = g, Descrizione = "Assemblea ordinaria", DataPreparazione = new DateTime(2024, 3, 1), PrimaConvocazioneSede = "Studio" };
                    new ConvocazioneSoggetto(uow) { Assemblea = a, Soggetto = new Soggetto(uow) { Denominazione = "Rossi Mario" }, Convocato = true, CodiceConvocazione = "12345" };
                    uow.CommitChanges();
                    id = a.Id;
                }
                var archivio = amb.File("assemblea.sqlite");

                // The finally clears the static ConfigDataLayer even if the export throws. Without
                // it, later tests would still see this test's configuration database.
                try { new AssembleaExporter(archivio).Execute(id, null); }
                finally { SuiteApp.ConfigDataLayer = null; }

                using (var dl = XpoUtils.CreateDataLayer(SQLiteConnectionProvider.GetConnectionString(archivio), typeof(Condominio).Assembly, false))
                using (var uow = new UnitOfWork(dl))
                {
                    var a = uow.Query<Assemblea>().Single();
                    Assert.Equal((id, "Assemblea ordinaria", "DLG1;DLG2"), (a.Id, a.Descrizione, a.CodiciDelegati));
                    Assert.Equal("Condominio Aurora", a.Gestione.Condominio.Denominazione);
                    Assert.Equal(("Rossi Mario", "12345"), (a.Convocazioni.Single().Soggetto.Denominazione, a.Convocazioni.Single().CodiceConvocazione));
                }
            }
        }
    }
}
