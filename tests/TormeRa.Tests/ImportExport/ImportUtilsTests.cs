/*
 * Exercises ImportUtils once it is pointed at a startup folder: copying the condominium Excel
 * templates and instructions to the transit folder, opening the import menu, and converting Excel
 * date serials. Configure is called after the MODELLI tree is written and before the methods that
 * read it.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using OfficeOpenXml;
using TormeRa.ImportExport;
using TormeRa.ImportExport.Import.Excel;
using TormeRa.Utils;

namespace TormeRa.Tests.ImportExport
{
    [Collection("XpoDefault")]
    public class ImportUtilsTests
    {
        [Fact]
        public void IE11_MenuImportazioneECopiaModelli()
        {
            using (var amb = new Ambiente())
            {
                // The program's MODELLI folder with the condominium templates (sheets the importer reads).
                var modelli = Path.Combine(amb.Cartella, "startup", "MODELLI", "Importazione", "Excel");
                Directory.CreateDirectory(modelli);
                foreach (var nome in new[] { "template.xlsx", "template.xls", "esempio.xlsx", "esempio.xls" })
                    using (var p = new ExcelPackage())
                    {
                        // Every template gets the same five sheets and writes its own file name in
                        // A1. The copied file's content therefore shows which source file was
                        // picked.
                        foreach (var foglio in new[] { "CONDOMINIO", "GESTIONE", "CORPI", "UNITA", "INTESTATARI" })
                            p.Workbook.Worksheets.Add(foglio).Cells[1, 1].Value = nome;
                        p.SaveAs(new FileInfo(Path.Combine(modelli, nome)));
                    }
                File.WriteAllText(Path.Combine(modelli, "istruzioni.pdf"), "%PDF-1.4");
                ImportUtils.Configure(Path.Combine(amb.Cartella, "startup"));

                var visti = Dialoghi.Conferma(ImportUtils.EsportaModelliCondominioExcel);

                var copiato = Path.Combine(FileUtils.DirectoryTransito, "Importazione", "modello-vuoto.xlsx");
                using (var p = new ExcelPackage(new FileInfo(copiato)))
                    Assert.Equal("template.xlsx", p.Workbook.Worksheets["UNITA"].Cells[1, 1].Value);
                Assert.True(File.Exists(Path.Combine(FileUtils.DirectoryTransito, "Importazione", "istruzioni.pdf")));
                // Exactly one message box is shown, captioned with the program name.
                Assert.Equal(new[] { "MessageBoxForm: TormeRa" }, visti);

                // The menu: the user confirms the preselected Excel templates; the import window opens
                // and closes with its file box still empty.
                visti = UI.Finestre.Esegui(ImportUtils.AvviaImportazioneDati, f => UI.Finestre.Premi(f, "Conferma"));
                Assert.Equal(new[] { "EnumPickerDialog`1: Metodo di importazione" }, visti);
                var finestra = Application.OpenForms.OfType<ImportExcelDialog>().Single();
                // The dialog stays open after the call returns, so it is closed here to leave no
                // form behind.
                finestra.Close();
                Assert.Empty(Application.OpenForms.OfType<ImportExcelDialog>());
            }
        }

        /// <summary>
        /// Serials follow Excel's 1900 date system, which counts a nonexistent leap day as serial
        /// 60. Serial 61 is therefore the first of March, not the last day of February.
        /// </summary>
        [Theory]
        [InlineData(61, 1900, 3, 1)]
        [InlineData(45000, 2023, 3, 15)]
        public void GetDataGiorni_SerialeExcel(int giorni, int anno, int mese, int giorno) =>
            Assert.Equal(new DateTime(anno, mese, giorno), ImportUtils.GetDataGiorni(giorni));
    }
}
