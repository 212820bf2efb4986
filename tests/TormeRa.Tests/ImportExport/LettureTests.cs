/*
 * Round-trips meter readings through Excel. A reading with two holders is committed and exported
 * to a protected sheet built from the Letture template. The reading columns are then edited as a
 * user would, and the file is imported back. The template must exist under MODELLI/Letture in the
 * configured startup folder before the export runs.
 */
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using OfficeOpenXml;
using TormeRa.ImportExport;
using TormeRa.ImportExport.Import.Letture;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Letture;
using TormeRa.Utils;

namespace TormeRa.Tests.ImportExport
{
    [Collection("XpoDefault")]
    public class LettureTests
    {
        [Fact]
        public void IE6_LettureEsportateEReimportate()
        {
            using (var amb = new Ambiente())
            {
                var startup = Path.Combine(amb.Cartella, "startup");
                Directory.CreateDirectory(Path.Combine(startup, "MODELLI", "Letture"));
                using (var p = new ExcelPackage())
                {
                    p.Workbook.Worksheets.Add("Letture").Cells["A1:L1"].LoadFromArrays(new[] { new object[] { "Id", "Codice", "Corpo", "Unità", "Sub", "Matricola", "Nominativo", "Ingresso", "Uscita", "Iniziale", "Finale", "Consumo" } });
                    p.SaveAs(new FileInfo(Path.Combine(startup, "MODELLI", "Letture", "caricamento-manuale.xls")));
                }
                ImportUtils.Configure(startup);

                Guid idRossi, idBianchi;
                using (var uow = new UnitOfWork())
                {
                    var c = new Condominio(uow) { Denominazione = "Condominio Aurora", Studio = amb.Studio(uow) };
                    var g = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria 2024", DescrizioneBreve = "2024", Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
                    var lettura = new Lettura(uow) { Gestione = g, Descrizione = "Acqua" };
                    // Local helper that adds one holder row to the reading, each with its own
                    // unit, subject and holder code.
                    LetturaIntestatario Riga(string unita, string nome, int codice) => new LetturaIntestatario(uow)
                    {
                        Lettura = lettura,
                        Intestatario = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, Codice = codice, CodiceUnitaInGestione = unita, UnitaImmobiliare = new UnitaImmobiliare(uow) { Condominio = c, Codice = unita }, Soggetto = new Soggetto(uow) { Denominazione = nome } },
                    };
                    // The holder with code 2 is created first. The expected row order below (code
                    // 1 before code 2) therefore does not come from insertion order.
                    idBianchi = Riga("A2", "Bianchi Anna", 2).Id;
                    idRossi = Riga("A1", "Rossi Mario", 1).Id;
                    uow.CommitChanges();
                    // The export runs after the commit, while the unit of work is still open.
                    LettureXLS.EsportaLetturaExcel(lettura);
                }

                // The file name combines the condominium name, the gestione short description and
                // a fixed suffix.
                var esportato = FileUtils.GetNomeFileEsportazione("Condominio Aurora - 2024 - caricamento lettura.xls");
                using (var p = new ExcelPackage(new FileInfo(esportato)))
                {
                    var ws = p.Workbook.Worksheets[1];
                    Assert.True(ws.Protection.IsProtected);
                    // Column 1 holds the row id used to match rows on import, column 4 the unit
                    // code and column 7 the holder's name.
                    Assert.Equal((idRossi.ToString(), "A1", "Rossi Mario"), (ws.Cells[2, 1].Text, ws.Cells[2, 4].Text, ws.Cells[2, 7].Text));
                    Assert.Equal(idBianchi.ToString(), ws.Cells[3, 1].Text);
                    // Columns 10 to 12 are the initial, final and consumption values.
                    ws.Cells[2, 10].Value = 100; ws.Cells[2, 11].Value = 130.5; ws.Cells[2, 12].Value = 30.5;
                    // A non-numeric initial value is read back as 0 instead of failing the import.
                    ws.Cells[3, 10].Value = "n.d.";
                    p.Save();
                }

                var righe = LettureXLS.ImportaLettureExcel(esportato);

                // Rows come back in sheet order, identified by the exported ids.
                Assert.Equal(new[] { idRossi, idBianchi }, righe.Select(r => r.Id));
                Assert.Equal((100m, 130.5m, 30.5m), (righe[0].Iniziale, righe[0].Finale, righe[0].Consumo));
                Assert.Equal(0m, righe[1].Iniziale);
            }
        }
    }
}
