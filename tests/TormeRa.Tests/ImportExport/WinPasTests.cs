/*
 * Covers three WinPas Excel importers that find existing records through OldId values. Each test
 * stores condominium, gestione, units and holders with known OldId values, then writes a sheet.
 * Rows start either at A1 or after a single placeholder header row. After Execute, the tests check
 * MAV grouping codes per holder, the instalment amounts of a budget, and the split of a payment
 * between an instalment and an advance.
 */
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
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Versamenti;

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
                    // OldId 30 is the building key that the sheet's first column refers to. Units
                    // get OldId 41 to 43 and holders 501 to 503, matched by the second and third
                    // columns.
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
                    // No header row here: the first data row sits in A1.
                    p.Workbook.Worksheets.Add("MAV").Cells["A1"].LoadFromArrays(new[] { new object[] { 30, 41, 501, 7 }, new object[] { 30, 42, 502, 0 }, new object[] { 30, 43, 503, 7 } });
                    p.SaveAs(new FileInfo(file));
                }

                new ExcelImportRaggruppamentiMavWinPas(new ExecutionLogDialog("WinPas")).Execute(file);

                using (var uow = new UnitOfWork())
                    Assert.Equal(new int?[] { 7, null, 7 }, uow.Query<IntestatarioUnitaImmobiliare>().OrderBy(i => i.Codice).Select(i => i.RaggruppamentoMav).ToArray());
            }
        }

        [Fact]
        public void IE7_RateWinPas()
        {
            using (var amb = new Ambiente())
            using (var uow = new UnitOfWork())
            {
                var g = new Gestione(uow) { Condominio = new Condominio(uow) { Denominazione = "Condominio Aurora" }, Descrizione = "2024" };
                // SOldId "P" is the holder type that the sheet's fourth column is compared with,
                // together with unit OldId 41 and holder OldId 501.
                var intestatario = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, OldId = 501, SOldId = "P", UnitaImmobiliare = new UnitaImmobiliare(uow) { Codice = "A1", OldId = 41 }, Soggetto = new Soggetto(uow) { Denominazione = "Rossi Mario" } };
                var prospetto = new ProspettoIntestatario(uow) { Preventivo = new Preventivo(uow) { Gestione = g }, Intestatario = intestatario };
                // Three ordinary instalments of 50, each with conguaglio 5 and versamenti 10
                // already set, so the reset done by the import is visible.
                for (int n = 1; n <= 3; n++)
                    new ProspettoRata(uow) { ProspettoIntestatario = prospetto, NumeroRata = n, TipoRata = TipoRata.Ordinaria, ImportoRata = 50m, Conguaglio = 5m, Versamenti = 10m };
                // A takeover instalment that also has number 1. The import leaves its amount of 7
                // unchanged.
                var subentro = new ProspettoRata(uow) { ProspettoIntestatario = prospetto, NumeroRata = 1, TipoRata = TipoRata.Ordinaria, Ratasubentro = true, ImportoRata = 7m };
                // Instalment number, unit, holder, holder type, (unused), amount; the "I" row is another holder of the unit.
                var file = amb.File("rate.xlsx");
                using (var p = new ExcelPackage())
                {
                    // The third row names holder type I, which does not match this holder's P.
                    // Instalment 3 therefore gets no amount from the sheet.
                    p.Workbook.Worksheets.Add("RATE").Cells["A1"].LoadFromArrays(new[] { new object[] { 1, 41, 501, "P", "x", 120.5 }, new object[] { 2, 41, 501, "P", "x", 80 }, new object[] { 3, 41, 501, "I", "x", 99 } });
                    p.SaveAs(new FileInfo(file));
                }

                // Works on the objects of this unit of work, which is never committed; the
                // assertions read the same in-memory objects.
                new ExcelImportRateWinPas(new ExecutionLogDialog("WinPas")).Execute(prospetto.Preventivo, file);

                var rate = prospetto.Rate.Where(r => !r.Ratasubentro).OrderBy(r => r.NumeroRata).ToList();
                // Instalment 3 drops from 50 to 0 because its sheet row belongs to another holder
                // type.
                Assert.Equal(new[] { 120.5m, 80m, 0m }, rate.Select(r => r.ImportoRata));
                // Every ordinary instalment ends with conguaglio, rounding and versamenti at zero.
                // For number 1, the sheet's 120.5 replaces 50 plus a conguaglio of 5, and the 10
                // already paid is cleared.
                Assert.All(rate, r => Assert.Equal((0m, 0m, 0m), (r.Conguaglio, r.Arrotondamento, r.Versamenti)));
                Assert.Equal(7m, subentro.ImportoRata);
            }
        }

        [Fact]
        public void IE7_VersamentiWinPas()
        {
            using (var amb = new Ambiente())
            {
                // The same date is stored on the existing payment and written as an OLE Automation
                // serial in the TESTATE and RIGHE sheets, so the sheets refer to that payment.
                var dataIncasso = new DateTime(2024, 4, 2);
                using (var uow = new UnitOfWork())
                {
                    var c = new Condominio(uow) { Denominazione = "Condominio Aurora", OldId = 30 };
                    var g = new Gestione(uow) { Condominio = c, Descrizione = "2024", OldId = 7 };
                    var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario" };
                    var i = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, OldId = 501, SOldId = "P", UnitaImmobiliare = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1", OldId = 41 }, Soggetto = rossi };
                    // The only instalment, due on the same day as WinPas instalment 11 in the RATE
                    // sheet; the 100 paid on instalment 11 ends up on it.
                    new Rata(uow) { Intestatario = i, DataScadenza = new DateTime(2024, 3, 15), Descrizione = "Rata 1", Importo = 100m };
                    var v = new Versamento(uow) { Condominio = c, Soggetto = rossi, Data = dataIncasso, DataContabile = dataIncasso, ImportoComplessivo = 150m };
                    // Before the import, the whole 150 is a single advance split.
                    new RipartizioneVersamento(uow) { Versamento = v, Intestatario = i, TipoVersamento = TipoVersamento.Acconto, Importo = 150m };
                    uow.CommitChanges();
                }
                // Instalments; movement headers; movement rows: the bank row, one on instalment 11, one on an instalment
                // WinPas does not list (an advance: credit 60 less debit 10).
                var file = amb.File("versamenti.xlsx");
                using (var p = new ExcelPackage())
                {
                    // Each sheet starts with one header cell. In the data row, 30 and 7 match the
                    // condominium and gestione OldId values, 11 is the WinPas instalment number,
                    // and the due date is an OLE serial.
                    p.Workbook.Worksheets.Add("RATE").Cells["A1"].LoadFromArrays(new[] { new object[] { "imm" }, new object[] { 30, 7, 0, 0, 11, "N", new DateTime(2024, 3, 15).ToOADate() } });
                    p.Workbook.Worksheets.Add("TESTATE").Cells["A1"].LoadFromArrays(new[] { new object[] { "imm" }, new object[] { 30, dataIncasso.ToOADate(), 1, 0, 7 } });
                    // In RIGHE, columns 10 and 11 are debit and credit and column 12 is the WinPas
                    // instalment. The B row carries the 150 bank total, the U row on 11 credits
                    // 100, and the U row on 99 credits 60 and debits 10.
                    p.Workbook.Worksheets.Add("RIGHE").Cells["A1"].LoadFromArrays(new[]
                    {
                        new object[] { "imm" },
                        new object[] { 30, dataIncasso.ToOADate(), 1, 1, "B", 0, 0, 0, "", 150, 0, 0 },
                        new object[] { 30, dataIncasso.ToOADate(), 1, 2, "U", 0, 41, 501, "P", 0, 100, 11 },
                        new object[] { 30, dataIncasso.ToOADate(), 1, 3, "U", 0, 41, 501, "P", 10, 60, 99 },
                    });
                    p.SaveAs(new FileInfo(file));
                }

                // Rebuilds the splits of the existing payment instead of adding a payment, as the
                // Single call below shows.
                new ExcelSistemaVersamentiWinPas(new ExecutionLogDialog("WinPas")).Execute(file);

                using (var uow = new UnitOfWork())
                {
                    var ripartizioni = uow.Query<Versamento>().Single().Ripartizioni.OrderBy(r => r.TipoVersamento).ToList();
                    // The single advance of 150 becomes 100 on the instalment plus 50 as an
                    // advance, still adding up to the 150 paid.
                    Assert.Equal(new[] { (TipoVersamento.Rata, 100m, "Rata 1"), (TipoVersamento.Acconto, 60m - 10m, null) }.OrderBy(x => x.Item1),
                        ripartizioni.Select(r => (r.TipoVersamento, r.Importo, r.Rata?.Descrizione)));
                }
            }
        }
    }
}
