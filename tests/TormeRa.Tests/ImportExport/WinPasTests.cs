using System.IO;
using System.Linq;
using DevExpress.Xpo;
using OfficeOpenXml;
using TormeRa.Forms;
using TormeRa.ImportExport.Import.WinPas;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Tests.ImportExport
{
    [Collection("XpoDefault")]
    public class WinPasTests
    {
        [Fact]
        public void IE7_RaggruppamentiMavWinPas()
        {
            using (var amb = new Ambiente())
            {
                using (var uow = new UnitOfWork())
                {
                    var c = new Condominio(uow) { Denominazione = "Condominio Aurora", OldId = 30 };
                    var g = new Gestione(uow) { Condominio = c, Descrizione = "2024" };
                    for (int k = 1; k <= 3; k++)
                        new IntestatarioUnitaImmobiliare(uow) { Gestione = g, Codice = k, OldId = 500 + k, UnitaImmobiliare = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A" + k, OldId = 40 + k }, Soggetto = new Soggetto(uow) { Denominazione = "S" + k } };
                    uow.CommitChanges();
                }
                // Building, unit, holder, grouping: the second holder (grouping 0) stays as it is.
                var file = amb.File("raggruppamenti.xlsx");
                using (var p = new ExcelPackage())
                {
                    p.Workbook.Worksheets.Add("MAV").Cells["A1"].LoadFromArrays(new[] { new object[] { 30, 41, 501, 7 }, new object[] { 30, 42, 502, 0 }, new object[] { 30, 43, 503, 7 } });
                    p.SaveAs(new FileInfo(file));
                }

                new ExcelImportRaggruppamentiMavWinPas(new ExecutionLogDialog("WinPas")).Execute(file);

                using (var uow = new UnitOfWork())
                    Assert.Equal(new int?[] { 7, null, 7 }, uow.Query<IntestatarioUnitaImmobiliare>().OrderBy(i => i.Codice).Select(i => i.RaggruppamentoMav).ToArray());
            }
        }
    }
}
