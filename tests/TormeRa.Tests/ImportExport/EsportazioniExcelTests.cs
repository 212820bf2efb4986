using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using OfficeOpenXml;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using TormeRa.Forms;
using TormeRa.ImportExport.Export.Rubrica;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Utils;

namespace TormeRa.Tests.ImportExport
{
    [Collection("XpoDefault")]
    public class EsportazioniExcelTests
    {
        [Fact]
        public void IE9_RubricaDegliStudiScelti()
        {
            using (var amb = new Ambiente())
            using (var cfg = new ConfigDb())
            {
                try
                {
                    SuiteApp.ConfigDataLayer = cfg.Dl;
                    using (var uow = new UnitOfWork(cfg.Dl))
                    {
                        SuiteApp.CurrentUtente = new Utente(uow) { Username = "admin", SuperAdmin = true };
                        uow.CommitChanges();
                    }
                    using (var uow = new UnitOfWork())
                    {
                        var c = new Condominio(uow) { Denominazione = "Condominio Aurora", Studio = amb.Studio(uow) };
                        var aperta = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria", Inizio = DateTime.Today.AddMonths(-6), Fine = DateTime.Today.AddMonths(6) };
                        var chiusa = new Gestione(uow) { Condominio = c, Descrizione = "Precedente", Inizio = DateTime.Today.AddYears(-2), Fine = DateTime.Today.AddYears(-1) };
                        var u = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1" };
                        var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario", Studio = amb.Studio(uow) };
                        new ContattoSoggetto(uow) { Soggetto = rossi, Tipologia = TipoContatto.Email, Riferimento = "mario@example.it" };
                        var i = new IntestatarioUnitaImmobiliare(uow) { Gestione = aperta, UnitaImmobiliare = u, Soggetto = rossi, Codice = 1 };
                        new RegistroPercentuali(uow) { Intestatario = i, NumeroRiga = 1, TipoRuolo = RuoloIntestatario.Proprietario, Ruolo = 100, Proprieta = 100, DataRiferimento = aperta.Inizio };
                        new IntestatarioUnitaImmobiliare(uow) { Gestione = chiusa, UnitaImmobiliare = u, Soggetto = new Soggetto(uow) { Denominazione = "Verdi Luca" }, Codice = 1 };
                        uow.CommitChanges();
                    }

                    // Every office checked in the picker; "No" to the closed periods.
                    var visti = Dialoghi.Rispondi(() => new RubricaExporter(new ExecutionLogDialog("Rubrica")).Execute(), f =>
                    {
                        if (f.GetType().Name.StartsWith("MessageBox")) return DialogResult.No;
                        var lista = (CheckedListBox)f.Controls.Find("clbElementi", true).Single();
                        for (int k = 0; k < lista.Items.Count; k++) lista.SetItemChecked(k, true);
                        return DialogResult.OK;
                    });

                    Assert.Equal(2, visti.Count);
                    var file = Directory.GetFiles(FileUtils.DirectoryExport, "EXPORT_RUBRICA_del_*.xls").Single();
                    using (var p = new ExcelPackage(new FileInfo(file)))
                    {
                        var ws = p.Workbook.Worksheets["RUBRICA"];
                        Assert.Equal(2, ws.Dimension.End.Row);
                        Assert.Equal(("Studio Rossi", "Condominio Aurora", "Rossi Mario", "Proprietario"), (ws.Cells[2, 1].Text, ws.Cells[2, 2].Text, ws.Cells[2, 3].Text, ws.Cells[2, 12].Text));
                        Assert.Equal("EMAIL", ws.Cells[1, 15].Text);
                        Assert.Equal("mario@example.it", ws.Cells[2, 15].Text);
                        Assert.Equal("WEB User name", ws.Cells[1, 20].Text);
                    }
                }
                finally
                {
                    SuiteApp.CurrentUtente = null;
                    SuiteApp.ConfigDataLayer = null;
                }
            }
        }
    }
}
