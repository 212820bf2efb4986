/*
 * Checks that the supplier Excel importer creates new suppliers from the FORNITORI sheet and skips
 * one that is already stored. A supplier is committed first. A workbook with two data rows
 * starting at row 2 is then written, and the importer runs through Dialoghi.Conferma. A fresh unit
 * of work reads back what was saved.
 */
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using OfficeOpenXml;
using TormeRa.Common.Enums;
using TormeRa.Forms;
using TormeRa.ImportExport.Import.Excel;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Tests.ImportExport
{
    [Collection("XpoDefault")]
    public class FornitoriExcelTests
    {
        [Fact]
        public void IE2_FornitoriDaExcel()
        {
            using (var amb = new Ambiente())
            {
                using (var uow = new UnitOfWork())
                {
                    // The sheet repeats this supplier's tax code in lower case and the same VAT
                    // number. The expected total of two suppliers shows that the row is recognised
                    // as a duplicate and not added again.
                    new Fornitore(uow) { Denominazione = "Idraulica Verdi", CodiceFiscale = "VRDLGU60A01F205Z", PartitaIva = "01234567890" };
                    uow.CommitChanges();
                }
                var file = amb.File("fornitori.xlsx");
                using (var p = new ExcelPackage())
                {
                    var ws = p.Workbook.Worksheets.Add("FORNITORI");
                    // Column order is name first, VAT number in column 5, province in column 9
                    // (given in lower case), email in column 12, IBAN in column 14 and withholding
                    // percentage in column 15.
                    object[] elettrica = { "Elettrica Sud srl", "", "", "", "09876543210", "Via Po 3", "10100", "Torino", "to", "011 555", "", "info@elettrica.example", "", "IT60 X054 2811 1010 0000 0123 456", 20 };
                    object[] verdi = { "Idraulica Verdi", "", "", "vrdlgu60a01f205z", "01234567890" };
                    for (int i = 0; i < elettrica.Length; i++) ws.Cells[2, i + 1].Value = elettrica[i];
                    for (int i = 0; i < verdi.Length; i++) ws.Cells[3, i + 1].Value = verdi[i];
                    p.SaveAs(new FileInfo(file));
                }

                var importer = new ExcelFornitoriImporter(new ExecutionLogDialog("Importazione fornitori"));
                Dialoghi.Conferma(() => importer.Execute(file));

                using (var uow = new UnitOfWork())
                {
                    Assert.Equal(2, uow.Query<Fornitore>().Count());
                    var f = uow.Query<Fornitore>().Single(x => x.Denominazione == "Elettrica Sud srl");
                    Assert.Equal("09876543210", f.PartitaIva);
                    // The province code is stored upper-cased: "to" becomes "TO".
                    Assert.Equal("TO", f.Indirizzo.SiglaProvincia);
                    Assert.Equal(20, f.PercentualeRitenuta);
                    Assert.Contains(f.Contatti, c => c.Tipologia == TipoContatto.Email && c.Riferimento == "info@elettrica.example");
                    var cc = f.ContiCorrenti.Single();
                    // With spaces removed, the IBAN reads IT60X, then 05428, 11101 and
                    // 000000123456. Bank code, branch code and account number are the three
                    // fixed-width fields after the country, check digits and CIN.
                    Assert.Equal(("05428", "11101", "000000123456"), (cc.Abi, cc.Cab, cc.NumeroConto));
                }
                // The duplicate is reported as an entry in Segnalazioni rather than as an
                // exception.
                Assert.Contains(importer.Segnalazioni, s => s.Messaggio.Contains("Idraulica Verdi già presente"));
            }
        }
    }
}
