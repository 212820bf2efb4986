/*
 * Tests two Excel exports, the address book and the SOL export. Both read the configuration
 * database and the current user, so each test sets SuiteApp.ConfigDataLayer and a super-admin
 * CurrentUtente before running. They reset both in finally because these are static values every
 * later test would see. Each test builds its data, runs the exporter through Dialoghi.Rispondi to
 * answer its forms, and returns the list of forms it saw. It then opens the single export file in
 * FileUtils.DirectoryExport with EPPlus and checks cells by row and column.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using OfficeOpenXml;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using TormeRa.Forms;
using TormeRa.ImportExport.Export.Rubrica;
using TormeRa.ImportExport.Export.Sol;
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
                        // The user is saved in the configuration database and kept as the current
                        // user for the export.
                        SuiteApp.CurrentUtente = new Utente(uow) { Username = "admin", SuperAdmin = true };
                        uow.CommitChanges();
                    }
                    using (var uow = new UnitOfWork())
                    {
                        var c = new Condominio(uow) { Denominazione = "Condominio Aurora", Studio = amb.Studio(uow) };
                        // One period is open around today and one closed a year ago, so the
                        // question about closed periods decides whether Verdi Luca is exported.
                        var aperta = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria", Inizio = DateTime.Today.AddMonths(-6), Fine = DateTime.Today.AddMonths(6) };
                        var chiusa = new Gestione(uow) { Condominio = c, Descrizione = "Precedente", Inizio = DateTime.Today.AddYears(-2), Fine = DateTime.Today.AddYears(-1) };
                        var u = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1" };
                        var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario", Studio = amb.Studio(uow) };
                        new ContattoSoggetto(uow) { Soggetto = rossi, Tipologia = TipoContatto.Email, Riferimento = "mario@example.it" };
                        var i = new IntestatarioUnitaImmobiliare(uow) { Gestione = aperta, UnitaImmobiliare = u, Soggetto = rossi, Codice = 1 };
                        // The role record is what puts "Proprietario" in column 12 of the export.
                        new RegistroPercentuali(uow) { Intestatario = i, NumeroRiga = 1, TipoRuolo = RuoloIntestatario.Proprietario, Ruolo = 100, Proprieta = 100, DataRiferimento = aperta.Inizio };
                        new IntestatarioUnitaImmobiliare(uow) { Gestione = chiusa, UnitaImmobiliare = u, Soggetto = new Soggetto(uow) { Denominazione = "Verdi Luca" }, Codice = 1 };
                        uow.CommitChanges();
                    }

                    // Every office checked in the picker; "No" to the closed periods.
                    var visti = Dialoghi.Rispondi(() => new RubricaExporter(new ExecutionLogDialog("Rubrica")).Execute(), f =>
                    {
                        // Answering No to the message box leaves out closed periods, so only the
                        // holder of the open period is exported.
                        if (f.GetType().Name.StartsWith("MessageBox")) return DialogResult.No;
                        var lista = (CheckedListBox)f.Controls.Find("clbElementi", true).Single();
                        for (int k = 0; k < lista.Items.Count; k++) lista.SetItemChecked(k, true);
                        return DialogResult.OK;
                    });

                    // Two forms appear: the office picker and the question about closed periods.
                    Assert.Equal(2, visti.Count);
                    var file = Directory.GetFiles(FileUtils.DirectoryExport, "EXPORT_RUBRICA_del_*.xls").Single();
                    using (var p = new ExcelPackage(new FileInfo(file)))
                    {
                        var ws = p.Workbook.Worksheets["RUBRICA"];
                        // A header row and a single data row: only Rossi Mario is exported.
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

        [Fact]
        public void IE9_SolCondominiETecnici()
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
                        // The disabled condominium must not produce any row of its own.
                        new Condominio(uow) { Denominazione = "Condominio Chiuso", Studio = amb.Studio(uow), Disattivato = true };
                        var g = new Gestione(uow) { Condominio = c, Descrizione = "Ordinaria", Tipo = TipoGestione.Ordinaria, Inizio = DateTime.Today.AddMonths(-6), Fine = DateTime.Today.AddMonths(6) };
                        var u = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1", Corpo = new Corpo(uow) { Condominio = c, Codice = "A", Descrizione = "Scala A" } };
                        var rossi = new Soggetto(uow) { Denominazione = "Rossi Mario" };
                        // The linked subject Rossi Anna is exported on the same unit and role as
                        // Rossi Mario.
                        new SoggettoCollegato(uow) { Origine = rossi, Destinazione = new Soggetto(uow) { Denominazione = "Rossi Anna" } };
                        var i = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, UnitaImmobiliare = u, Soggetto = rossi, Codice = 1 };
                        new RegistroPercentuali(uow) { Intestatario = i, NumeroRiga = 1, TipoRuolo = RuoloIntestatario.Proprietario, Ruolo = 100, Proprieta = 100, DataRiferimento = g.Inizio };
                        // Sectors: one under its own title, one through its external category, and a second supplier on
                        // the first sector and priority (a duplicate, reported and left out).
                        var idraulico = new SettoreAttivita(uow) { Titolo = "Idraulico" };
                        var elettrico = new SettoreAttivita(uow) { Titolo = "Elettricista" };
                        new SettoreAttivitaCategoriaEsterna(uow) { SettoreAttivita = elettrico, CategoriaEsterna = "Manutenzione" };
                        // Tubi Neri repeats the sector and priority of Idraulica Verdi, and this
                        // is what triggers the duplicate report.
                        foreach (var (nome, settore, priorita) in new[] { ("Idraulica Verdi", idraulico, 1), ("Elettrica Sud", elettrico, 2), ("Tubi Neri", idraulico, 1) })
                        {
                            var f = new Fornitore(uow) { Denominazione = nome };
                            new SettoreAttivitaFornitoreCondominio(uow) { FornitoreCondominio = new FornitoreCondominio(uow) { Condominio = c, Fornitore = f }, SettoreAttivita = settore, Priorita = priorita };
                            // The priority is built into the phone and e-mail text, so each
                            // contact shows which supplier it belongs to in the Tecnici sheet.
                            new ContattoFornitore(uow) { Fornitore = f, Tipologia = TipoContatto.Telefono, Riferimento = "011 " + priorita };
                            new ContattoFornitore(uow) { Fornitore = f, Tipologia = TipoContatto.Email, Riferimento = "info@" + priorita + ".example" };
                        }
                        uow.CommitChanges();
                    }

                    var exporter = new SolExporter(new ExecutionLogDialog("Sol"));
                    var visti = Dialoghi.Rispondi(exporter.Execute, f =>
                    {
                        // SingleOrDefault, because one of the forms has no clbElementi; in that
                        // case the loop does nothing and the form is just confirmed.
                        var lista = (CheckedListBox)f.Controls.Find("clbElementi", true).SingleOrDefault();
                        for (int k = 0; k < (lista?.Items.Count ?? 0); k++) lista.SetItemChecked(k, true);
                        return DialogResult.OK;
                    });

                    Assert.Equal(2, visti.Count);
                    // Exactly one report names the duplicate supplier, which is left out of the
                    // sheets.
                    Assert.Single(exporter.Segnalazioni, x => x.Messaggio.Contains("ELEMENTO DUPLICATO NON ESPORTATO") && x.Messaggio.Contains("Tubi Neri"));
                    var file = Directory.GetFiles(FileUtils.DirectoryExport, "esportazione SOL del *.xls").Single();
                    using (var p = new ExcelPackage(new FileInfo(file)))
                    {
                        var ws = p.Workbook.Worksheets["Condominio"];
                        Assert.Equal(("CONDOMINIO", "CONDOMINO", "CATEGORIE e TECNICI"), (ws.Cells[1, 1].Text, ws.Cells[1, 8].Text, ws.Cells[1, 18].Text));
                        // Each sector column header is the sector title, or its external category,
                        // followed by the priority in two digits.
                        Assert.Equal(("Idraulico - P01", "Manutenzione - P02"), (ws.Cells[2, 18].Text, ws.Cells[2, 19].Text));
                        // The holder and the person linked to it, on the same unit with its role.
                        Assert.Equal(4, ws.Dimension.End.Row);
                        // Rossi Anna comes on row 3 and Rossi Mario on row 4. Each row shows
                        // building, unit, name, the "P" role code and the two suppliers under
                        // their sector columns.
                        foreach (var (riga, nome) in new[] { (3, "Rossi Anna"), (4, "Rossi Mario") })
                            Assert.Equal(("Studio Rossi", "Condominio Aurora", "Scala A", "A1", nome, "P", "Idraulica Verdi", "Elettrica Sud"),
                                (ws.Cells[riga, 1].Text, ws.Cells[riga, 2].Text, ws.Cells[riga, 8].Text, ws.Cells[riga, 9].Text, ws.Cells[riga, 10].Text, ws.Cells[riga, 17].Text, ws.Cells[riga, 18].Text, ws.Cells[riga, 19].Text));
                        var tecnici = p.Workbook.Worksheets["Tecnici"];
                        // A header and two suppliers; Tubi Neri is absent. Elettrica Sud is on row
                        // 2 with its phone in column 4 and its e-mail in column 26.
                        Assert.Equal(3, tecnici.Dimension.End.Row);
                        Assert.Equal(("Elettrica Sud", "011 2", "info@2.example"), (tecnici.Cells[2, 2].Text, tecnici.Cells[2, 4].Text, tecnici.Cells[2, 26].Text));
                        Assert.Equal("Idraulica Verdi", tecnici.Cells[3, 2].Text);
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
