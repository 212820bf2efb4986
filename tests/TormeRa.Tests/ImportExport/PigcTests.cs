/*
 * Tests the PIGC archive import from end to end. ScriviArchivio uses XPO to build a small SQLite
 * database of PIGC_* rows, zips it under the entry name pigc/pigc.tmf and returns the path of the
 * zip. Each test runs PigcImporter on that zip for the office given by an Ambiente. It then
 * reopens fresh UnitOfWorks to read back the imported condominium, management, holders, shares and
 * supplier. The optional variante callback lets a test add rows or change unit 10 before the
 * single commit.
 */
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using Ionic.Zip;
using TormeRa.Common.Utils;
using TormeRa.Forms;
using TormeRa.ImportExport.Import.Pigc;
using TormeRa.ImportExport.Pigc;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Tests.ImportExport
{
    /// <summary>
    /// The parameterless UnitOfWork instances below use XPO's default data layer. The shared xUnit
    /// collection therefore keeps these tests from running in parallel with the other tests in it.
    /// </summary>
    [Collection("XpoDefault")]
    public class PigcTests
    {
        /// <summary>A PIGC archive: zip with pigc/pigc.tmf/pigc.sql, a SQLite file with the t_* tables.</summary>
        static string ScriviArchivio(string cartella, Action<UnitOfWork, PIGC_Unita> variante = null)
        {
            // The SQLite file lives in the test folder. It is stored in the zip under another
            // name, so the entry pigc/pigc.tmf holds the database itself.
            var sql = Path.Combine(cartella, "pigc.sql");
            // The data layer is built from the assembly of PIGC_Condominio, so the mapped PIGC_*
            // classes get their tables. Both using blocks close before the file is zipped.
            using (var dl = XpoUtils.CreateDatabaseAndDataLayer(SQLiteConnectionProvider.GetConnectionString(sql), typeof(PIGC_Condominio).Assembly))
            using (var uow = new UnitOfWork(dl))
            {
                // CapComune packs postal code and town into one field as "20100/Milano". The first
                // test expects it split into Cap 20100 and Comune Milano.
                new PIGC_Condominio(uow) { ID = 1, Denominazione = "Condominio Aurora", CodiceFiscale = "90000000001", Indirizzo = "Via Roma 10", Provincia = "MI", CapComune = "20100/Milano" };
                new PIGC_Corpo(uow) { ID = 1, ID_SCALA = 1, Codice = "A", Tipologia = "Scala", NumeroUnita = 2 };
                // Proprietario and Inquilino hold ID_ANAGRAFICA values of the subjects below, not
                // their ID. Unit 10 has only an owner, Rossi, and the first test expects him to
                // come out as ProprietarioInquilino. Unit 11 has owner 101 and tenant 102.
                var unita10 = new PIGC_Unita(uow) { ID = 1, ID_UNITA = 10, Proprietario = 100 };
                new PIGC_Unita(uow) { ID = 2, ID_UNITA = 11, Proprietario = 101, Inquilino = 102 };
                new PIGC_Soggetto(uow) { ID = 1, ID_ANAGRAFICA = 100, Denominazione = "Rossi Mario" };
                new PIGC_Soggetto(uow) { ID = 2, ID_ANAGRAFICA = 101, Denominazione = "Bianchi Anna" };
                new PIGC_Soggetto(uow) { ID = 3, ID_ANAGRAFICA = 102, Denominazione = "Neri Paolo" };
                // Start and end are integers such as 20240101. The first test expects them as 1
                // January and 31 December 2024.
                new PIGC_Gestione(uow) { ID = 1, ID_GESTIONE = 5, Descrizione = "2024", Inizio = 20240101, Fine = 20241231 };
                new PIGC_TabellaMillesimale(uow) { ID = 1, ID_TABELLA = 7, Nome = "Generale" };
                // Shares point at units through ID_UNITA. Unit 10, with 700, is expected to come
                // back with code 001, and unit 11, with 300, as 002.
                new PIGC_MillesimiUnita(uow) { ID = 1, ID_TABELLA = 7, ID_UNITA = 10, Millesimi = 700 };
                new PIGC_MillesimiUnita(uow) { ID = 2, ID_TABELLA = 7, ID_UNITA = 11, Millesimi = 300 };
                new PIGC_Fornitore(uow) { ID = 1, Denominazione = "Idraulica Verdi", PartitaIva = "01234567890", CapCitta = "10100/Torino" };
                // The callback runs after the base rows and before the commit, so whatever it adds
                // or changes is saved with the rest.
                variante?.Invoke(uow, unita10);
                uow.CommitChanges();
            }
            var zip = Path.Combine(cartella, "pigc.zip");
            using (var z = new ZipFile())
            {
                z.AddFile(sql, "pigc/pigc.tmf");
                z.Save(zip);
            }
            return zip;
        }

        [Fact]
        public void IE5_ArchivioPigc()
        {
            using (var amb = new Ambiente())
            {
                // Ambiente supplies the folder for the archive and, through Studio, the office the
                // data is imported into.
                var zip = ScriviArchivio(amb.Cartella);
                // The log dialog collects the lines of the run. The assertion below looks for its
                // closing line.
                var log = new ExecutionLogDialog("Importazione dati");
                using (var uow = new UnitOfWork())
                    Dialoghi.Conferma(() => new PigcImporter(log).Execute(zip, amb.Studio(uow), TipoImportazionePigc.Tutto));

                // The checks below open a new UnitOfWork, so they read what the import committed
                // rather than objects still in memory.
                Assert.Contains("Importazione terminata", log.Righe);
                using (var uow = new UnitOfWork())
                {
                    var c = uow.Query<Condominio>().Single();
                    Assert.Equal(("Condominio Aurora", "20100", "Milano"), (c.Denominazione, c.Indirizzo.Cap, c.Indirizzo.Comune));
                    // Two PIGC units give the codes 001 and 002. Ordering makes the check
                    // independent of collection order.
                    Assert.Equal(new[] { "001", "002" }, c.UnitaImmobiliari.Select(u => u.Codice).OrderBy(x => x));
                    var g = c.Gestioni.Single();
                    Assert.Equal((new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)), (g.Inizio, g.Fine));
                    // Each holder must have exactly one RegistriPercentuali entry, or Single
                    // throws. Its TipoRuolo is keyed here by the person's name.
                    var ruoli = g.Intestatari.ToDictionary(i => i.Soggetto.Denominazione, i => i.RegistriPercentuali.Single().TipoRuolo);
                    Assert.Equal(RuoloIntestatario.ProprietarioInquilino, ruoli["Rossi Mario"]);
                    Assert.Equal(RuoloIntestatario.Proprietario, ruoli["Bianchi Anna"]);
                    Assert.Equal(RuoloIntestatario.Inquilino, ruoli["Neri Paolo"]);
                    Assert.Equal(700m, g.TabelleMillesimali.Single().MillesimiUnita.Single(m => m.UnitaImmobiliare.Codice == "001").Millesimi);
                    // The supplier's "10100/Torino" is split the same way as the condominium's
                    // CapComune.
                    Assert.Equal("Torino", uow.Query<Fornitore>().Single().Indirizzo.Comune);
                }
            }
        }

        [Fact]
        public void IE5_ComproprietariEGruppoGiaPresente()
        {
            using (var amb = new Ambiente())
            {
                // unit 001 without expense split: owner Rossi 60% as co-owner too, Gialli 40%, Blu usufructuary
                var zip = ScriviArchivio(amb.Cartella, (pigc, u) =>
                {
                    // Comp01 and Comp02 reference ID_ANAGRAFICA 100 and 103 at 60 and 40, and
                    // Usufr01 references 104 at 100. These are the Proprieta and Usufrutto values
                    // asserted below.
                    u.Comp01 = 100; u.Comp01Perc = 60;
                    u.Comp02 = 103; u.Comp02Perc = 40;
                    u.Usufr01 = 104; u.Usufr01Perc = 100;
                    new PIGC_Soggetto(pigc) { ID = 4, ID_ANAGRAFICA = 103, Denominazione = "Gialli Carla" };
                    new PIGC_Soggetto(pigc) { ID = 5, ID_ANAGRAFICA = 104, Denominazione = "Blu Piero" };
                    // unit 002 with expense split and no co-owners; its owner is a group already in the office
                    new PIGC_SuddivisioneSpeseGestione(pigc) { ID = 1, ID_GESTIONE = 5, ID_UNITA = 11, SuddivisioneSpese = 1 };
                });
                // Before the import, the office already holds a virtual subject named Bianchi Anna
                // with one real linked person. The last assertion checks that the import leaves it
                // Virtuale.
                using (var uow = new UnitOfWork())
                {
                    var gruppo = new Soggetto(uow) { Denominazione = "Bianchi Anna", Studio = amb.Studio(uow), Tipo = TipoSoggetto.Virtuale };
                    new SoggettoCollegato(uow) { Origine = gruppo, Destinazione = new Soggetto(uow) { Denominazione = "Bianchi Luca", Studio = amb.Studio(uow) }, SoggettoReale = true };
                    uow.CommitChanges();
                }
                var log = new ExecutionLogDialog("Importazione dati");
                using (var uow = new UnitOfWork())
                    Dialoghi.Conferma(() => new PigcImporter(log).Execute(zip, amb.Studio(uow), TipoImportazionePigc.Tutto));

                Assert.Contains("Importazione terminata", log.Righe);
                using (var uow = new UnitOfWork())
                {
                    // ToList runs the query, and the unit-code filter then works in memory.
                    // ToDictionary throws on a duplicate name, so each person must appear only
                    // once on unit 001.
                    var unita = uow.Query<IntestatarioUnitaImmobiliare>().ToList().Where(i => i.UnitaImmobiliare.Codice == "001")
                        .ToDictionary(i => i.Soggetto.Denominazione, i => i.RegistriPercentuali.Single());
                    // Rossi is both owner and first co-owner of 001 but appears once, carrying the
                    // 60 from Comp01Perc as Proprieta.
                    Assert.Equal(new[] { "Blu Piero", "Gialli Carla", "Rossi Mario" }, unita.Keys.OrderBy(x => x));
                    Assert.Equal((60m, 40m, 100m), (unita["Rossi Mario"].Proprieta, unita["Gialli Carla"].Proprieta, unita["Blu Piero"].Usufrutto));
                    Assert.Equal(TipoSoggetto.Virtuale, uow.Query<Soggetto>().Single(s => s.Denominazione == "Bianchi Anna").Tipo);
                }
            }
        }
    }
}
