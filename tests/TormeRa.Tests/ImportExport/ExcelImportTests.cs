/*
 * Builds Excel workbooks with EPPlus, saves them under the test environment and runs the import
 * classes on them, then checks what lands in the default XPO database. ScriviModello writes the
 * single-condominium layout (CONDOMINIO, GESTIONE, CORPI, UNITA, INTESTATARI) that three tests
 * share, and its parameters let a test break or drop the holder rows. The massive-import test
 * writes its own multi-condominium layout inline. Each test runs the importer inside
 * Dialoghi.Conferma and reads only committed data through a fresh UnitOfWork. It then checks
 * either the saved objects or the importer's Segnalazioni and log lines.
 */
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using OfficeOpenXml;
using TormeRa.Forms;
using TormeRa.ImportExport.Import.Excel;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Tests.ImportExport
{
    [Collection("XpoDefault")]
    public class ExcelImportTests
    {
        /// <summary>The condominium template's sheets with one building, two units and two holders.</summary>
        static void ScriviModello(string file, string codiceUnitaSecondo = "A2", bool conIntestatari = true)
        {
            using (var p = new ExcelPackage())
            {
                var c = p.Workbook.Worksheets.Add("CONDOMINIO");
                // Row 3 holds the condominium's fields by position, with name and tax code in the
                // second and third cells as asserted later. Empty strings fill the unused columns
                // up to the twelfth.
                object[] condominio = { "COND. AURORA", "Condominio Aurora", "90000000001", "Via Roma", "10", "", "20100", "Milano", "mi", "", "", "" };
                for (int i = 0; i < condominio.Length; i++) c.Cells[3, i + 1].Value = condominio[i];
                var g = p.Workbook.Worksheets.Add("GESTIONE");
                g.Cells[2, 1].Value = "ordinaria"; g.Cells[2, 2].Value = "Ordinaria 2024";
                g.Cells[2, 3].Value = new DateTime(2024, 1, 1); g.Cells[2, 4].Value = new DateTime(2024, 12, 31);
                var co = p.Workbook.Worksheets.Add("CORPI");
                co.Cells[2, 1].Value = 1; co.Cells[2, 2].Value = "A"; co.Cells[2, 3].Value = "Scala A";
                var u = p.Workbook.Worksheets.Add("UNITA");
                // Row 1 of UNITA names a millesimal table over column 12. The 600 and 400 below
                // are the two units' shares in it, and the test expects them to add up to 1000 on
                // table "Generale".
                u.Cells[1, 12].Value = "Generale";
                u.Cells[2, 1].Value = "A1"; u.Cells[2, 2].Value = "A"; u.Cells[2, 3].Value = "Appartamento 1"; u.Cells[2, 12].Value = 600;
                u.Cells[3, 1].Value = "A2"; u.Cells[3, 2].Value = "A"; u.Cells[3, 3].Value = "Appartamento 2"; u.Cells[3, 12].Value = 400;
                var t = p.Workbook.Worksheets.Add("INTESTATARI");
                // INTESTATARI names the same table in row 2, column 44, so holder data starts on
                // row 3.
                t.Cells[2, 44].Value = "Generale";
                // With conIntestatari false the sheet keeps only that header row, which must stop
                // the import with "Nessun intestatario individuato".
                if (conIntestatari)
                {
                    // This is the first holder's row: unit A1 and role "P/I", expected back as
                    // ProprietarioInquilino. The 150.5 in the eleventh column is expected as the
                    // single previous-management balance.
                    object[] rossi = { 1, "A1", null, null, 100, "P/I", 100, 100, 0, 0, 150.5, "", 0, "", "Rossi Mario", "", "RSSMRA70A01F205X" };
                    // The second holder's unit code comes from the caller. A code absent from
                    // UNITA, such as "Z9", makes this sheet row 4 invalid, which is the row the
                    // expected error message names.
                    object[] bianchi = { 2, codiceUnitaSecondo, null, null, 100, "P", 0, 100, 0, 0, 0, "", 0, "", "Bianchi Anna" };
                    for (int i = 0; i < rossi.Length; i++) t.Cells[3, i + 1].Value = rossi[i];
                    for (int i = 0; i < bianchi.Length; i++) t.Cells[4, i + 1].Value = bianchi[i];
                    // Columns 31 and 32 give a contact type and its value, which are expected
                    // among the first holder's Contatti.
                    t.Cells[3, 31].Value = "email"; t.Cells[3, 32].Value = "mario.rossi@example.it";
                }
                p.SaveAs(new FileInfo(file));
            }
        }

        [Fact]
        public void IE1_ModelloExcelCreaCondominio()
        {
            using (var amb = new Ambiente())
            {
                var file = amb.File("condominio.xlsx");
                ScriviModello(file);
                var log = new ExecutionLogDialog("Importazione dati");
                // This UnitOfWork only supplies the environment's studio to the importer. The
                // results are checked through a new UnitOfWork afterwards, so only committed data
                // counts.
                using (var uow = new UnitOfWork())
                    Dialoghi.Conferma(() => new ExcelImporter(log).Execute(file, amb.Studio(uow)));

                using (var uow = new UnitOfWork())
                {
                    var c = uow.Query<Condominio>().Single();
                    Assert.Equal("Condominio Aurora", c.Denominazione);
                    Assert.Equal("Via Roma", c.Indirizzo.Via);
                    Assert.Equal(amb.IdStudio, c.Studio.Id);
                    Assert.Equal(new[] { "A1", "A2" }, c.UnitaImmobiliari.Select(x => x.Codice).OrderBy(x => x));
                    Assert.Equal("Scala A", c.Corpi.Single().Descrizione);
                    var g = c.Gestioni.Single();
                    Assert.Equal(new DateTime(2024, 12, 31), g.Fine);
                    var tabella = g.TabelleMillesimali.Single();
                    Assert.Equal("Generale", tabella.Descrizione);
                    // The 600 + 400 shares from UNITA must arrive unchanged on the table's units.
                    Assert.Equal(1000m, tabella.MillesimiUnita.Sum(m => m.Millesimi));
                    var rossi = g.Intestatari.Single(i => i.Soggetto.Denominazione == "Rossi Mario");
                    Assert.Equal("A1", rossi.UnitaImmobiliare.Codice);
                    Assert.Equal(RuoloIntestatario.ProprietarioInquilino, rossi.RegistriPercentuali.Single().TipoRuolo);
                    Assert.Equal(150.5m, rossi.SaldiGestioniPrecedenti.Single().Importo);
                    Assert.Contains(rossi.Soggetto.Contatti, x => x.Riferimento == "mario.rossi@example.it");
                    Assert.Equal(2, g.Intestatari.Count);
                }
                // The log dialog collects the import's progress lines, and "Importazione
                // terminata" shows the run reached its end.
                Assert.Contains("Importazione terminata", log.Righe);
            }
        }

        [Fact]
        public void IE1_ColonneSenzaNomeTabellaIgnorate()
        {
            using (var amb = new Ambiente())
            {
                var file = amb.File("colonne.xlsx");
                ScriviModello(file);
                // A zero in column 14 takes two header-less columns (13 and 14) into the used range of UNITA.
                using (var p = new ExcelPackage(new FileInfo(file)))
                {
                    p.Workbook.Worksheets["UNITA"].Cells[2, 14].Value = 0;
                    p.Save();
                }
                var importer = new ExcelImporter(new ExecutionLogDialog("Importazione dati"));
                using (var uow = new UnitOfWork())
                    Dialoghi.Conferma(() => importer.Execute(file, amb.Studio(uow)));

                // The header-less columns must produce no Error-level report and no extra table,
                // leaving "Generale" as the only one.
                Assert.DoesNotContain(importer.Segnalazioni, s => s.Livello == TormeRa.Common.Segnalazioni.LivelloSegnalazione.Errore);
                using (var uow = new UnitOfWork())
                    Assert.Equal("Generale", uow.Query<Condominio>().Single().Gestioni.Single().TabelleMillesimali.Single().Descrizione);
            }
        }

        [Theory]
        [InlineData("Z9", "Codice unità immobiliare errato alla riga 4")]
        [InlineData(null, "Nessun intestatario individuato")]
        public void ExcelImporter_ErroriBloccanoIlSalvataggio(string codiceUnita, string errore)
        {
            using (var amb = new Ambiente())
            {
                var file = amb.File("errato.xlsx");
                // For "Z9" the holder rows are written with an unknown unit. For null the holder
                // rows are left out altogether, because conIntestatari becomes false.
                ScriviModello(file, codiceUnita, codiceUnita != null);
                var importer = new ExcelImporter(new ExecutionLogDialog("Importazione dati"));
                using (var uow = new UnitOfWork())
                    Dialoghi.Conferma(() => importer.Execute(file, amb.Studio(uow)));

                // Either error must leave the database without any condominium, so a failed import
                // commits nothing.
                using (var uow = new UnitOfWork())
                    Assert.Empty(uow.Query<Condominio>());
                Assert.Contains(importer.Segnalazioni, s => s.Messaggio == errore && s.Livello == TormeRa.Common.Segnalazioni.LivelloSegnalazione.Errore);
            }
        }

        [Fact]
        public void IE1_ExcelMassiveImporterPiuCondomini()
        {
            using (var amb = new Ambiente())
            {
                // Every sheet after CONDOMINIO names its condominium; owners' share tables start after the notes column.
                var file = amb.File("massivo.xlsx");
                using (var p = new ExcelPackage())
                {
                    // Unlike the single template, the condominium name sits in column B here. The
                    // other sheets refer to the condominium by that name in their first column.
                    p.Workbook.Worksheets.Add("CONDOMINIO").Cells["A3"].LoadFromArrays(new[] { new object[] { "COND.", "Aurora", "90000000001", "Via Roma" }, new object[] { "COND.", "Borea", "90000000002", "Via Po" } });
                    var g = p.Workbook.Worksheets.Add("GESTIONE");
                    // Start and end are OLE Automation date serials in number-formatted cells; the
                    // assertion below converts the end values with DateTime.FromOADate. The type
                    // text "ordinaria" or "riscaldamento" is expected as TipoGestione.Ordinaria or
                    // Riscaldamento.
                    g.Cells["A2"].LoadFromArrays(new[] { new object[] { "Aurora", "ordinaria", "Aurora 2024", 45292, 45657 }, new object[] { "Borea", "riscaldamento", "Borea 24/25", 45566, 45930 } });
                    g.Cells["D2:E3"].Style.Numberformat.Format = "dd/mm/yyyy";
                    p.Workbook.Worksheets.Add("CORPI").Cells["A2"].LoadFromArrays(new[] { new object[] { "Aurora", 1, "A", "Scala A" }, new object[] { "Borea", 1, "A", "Scala unica" } });
                    var u = p.Workbook.Worksheets.Add("UNITA");
                    // Every sheet gains the condominium column. So the table header moves here
                    // from column 12 to 13, and on INTESTATARI from 44 to 46.
                    u.Cells[1, 13].Value = "Generale";
                    // Both units use the code U1, which the import must accept because they belong
                    // to different condominiums.
                    u.Cells["A2"].LoadFromArrays(new[] { new object[] { "U1", "Aurora", "A", "Negozio", null, 0, null, null, null, null, null, null, 1000 }, new object[] { "U1", "Borea", "A", "Box", null, -1, null, null, null, null, null, null, 1000 } });
                    var t = p.Workbook.Worksheets.Add("INTESTATARI");
                    t.Cells[2, 46].Value = "Generale";
                    // Each tuple gives the target row, condominium, holder name, previous balance
                    // and owners' table value. The second tuple's zero balance must create no
                    // SaldiGestioniPrecedenti entry.
                    foreach (var (riga, condominio, nome, saldo, quota) in new[] { (3, "Aurora", "Rossi Mario", 80.5, 1000), (4, "Borea", "Verdi Luca", 0, 700) })
                    {
                        object[] valori = { 1, condominio, "U1", "A", null, null, 100, "P", 0, 100, 0, 0, saldo, "", 0, "", nome };
                        for (int i = 0; i < valori.Length; i++) t.Cells[riga, i + 1].Value = valori[i];
                        t.Cells[riga, 46].Value = quota;
                    }
                    p.SaveAs(new FileInfo(file));
                }
                var log = new ExecutionLogDialog("Importazione massiva");
                using (var uow = new UnitOfWork())
                    Dialoghi.Conferma(() => new ExcelMassiveImporter(log).Execute(file, amb.Studio(uow)));

                using (var uow = new UnitOfWork())
                {
                    // Sorting by name puts Aurora first, so every list built below lines up with
                    // the tuples written above.
                    var condomini = uow.Query<Condominio>().OrderBy(c => c.Denominazione).ToList();
                    Assert.Equal(new[] { "Aurora", "Borea" }, condomini.Select(c => c.Denominazione));
                    Assert.All(condomini, c => Assert.Equal(amb.IdStudio, c.Studio.Id));
                    Assert.Equal(new[] { ("Aurora 2024", TipoGestione.Ordinaria, DateTime.FromOADate(45657)), ("Borea 24/25", TipoGestione.Riscaldamento, DateTime.FromOADate(45930)) },
                        condomini.Select(c => c.Gestioni.Single()).Select(x => (x.Descrizione, x.Tipo, x.Fine)));
                    Assert.Equal(new[] { "Negozio", "Box" }, condomini.Select(c => c.UnitaImmobiliari.Single().Descrizione));
                    var intestatari = condomini.Select(c => c.Gestioni.Single().Intestatari.Single()).ToList();
                    Assert.Equal(new[] { "Rossi Mario", "Verdi Luca" }, intestatari.Select(i => i.Soggetto.Denominazione));
                    Assert.Equal(80.5m, intestatari[0].SaldiGestioniPrecedenti.Single().Importo);
                    Assert.Empty(intestatari[1].SaldiGestioniPrecedenti);
                    // The owners' table values go to the property quota only (the other percentages are zero).
                    var quote = intestatari.Select(i => i.Gestione.TabelleMillesimali.Single().MillesimiIntestatari.Single()).ToList();
                    Assert.Equal(new[] { (0m, 1000m), (0m, 700m) }, quote.Select(m => (m.QuotaConduzione, m.QuotaProprieta)));
                }
                Assert.Contains("Importazione terminata", log.Righe);
            }
        }
    }
}
