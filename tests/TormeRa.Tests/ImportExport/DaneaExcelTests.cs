/*
 * Drives the Danea Excel imports in two ways. The first fills the import dialog, which writes a
 * template from the MODELLI folder and creates a condominium with its units, management period,
 * thousandths table and holders. The second runs ExcelImportRateSaldi on a budget built in memory
 * by Prospetto, which reads each holder's balance and instalments from a sheet. Both tests write
 * their input workbooks with Scrivi into files supplied by Ambiente. The class joins the
 * XpoDefault collection, so xUnit does not run it in parallel with other classes in that
 * collection.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using OfficeOpenXml;
using TormeRa.Forms;
using TormeRa.ImportExport.Import.Danea.DaneaExcel;
using TormeRa.ImportExport.Import.ExcelDanea;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;

namespace TormeRa.Tests.ImportExport
{
    [Collection("XpoDefault")]
    public class DaneaExcelTests
    {
        /// <summary>
        /// Writes each inner array as one row of sheet Foglio1, starting at A1; the first array is
        /// the header row.
        /// </summary>
        static void Scrivi(string file, params object[][] righe)
        {
            using (var p = new ExcelPackage())
            {
                p.Workbook.Worksheets.Add("Foglio1").Cells["A1"].LoadFromArrays(righe);
                p.SaveAs(new FileInfo(file));
            }
        }

        /// <summary>
        /// Searches the whole control tree for the named editor; Single throws unless exactly one
        /// control has that name.
        /// </summary>
        static void Imposta(Control form, string nome, object valore) =>
            ((DevExpress.XtraEditors.BaseEdit)form.Controls.Find(nome, true).Single()).EditValue = valore;

        [Fact]
        public void IE3_ExcelDaneaRiempieModelloEImporta()
        {
            // The template the dialog fills is read from the program folder (MODELLI under Application.StartupPath).
            var radice = Path.Combine(Application.StartupPath, "MODELLI");
            // Remembers whether MODELLI already existed, so the finally block deletes the folder
            // only if this test created it.
            var creata = !Directory.Exists(radice);
            var modelli = Path.Combine(radice, "Importazione", "Excel");
            var modello = Path.Combine(modelli, "template.xlsx");
            Directory.CreateDirectory(modelli);
            using (var amb = new Ambiente())
            using (var p = new ExcelPackage())
            {
                try
                {
                    // The template only needs its five named sheets; each gets its own name in A1.
                    foreach (var foglio in new[] { "CONDOMINIO", "GESTIONE", "CORPI", "UNITA", "INTESTATARI" })
                        p.Workbook.Worksheets.Add(foglio).Cells[1, 1].Value = foglio;
                    p.SaveAs(new FileInfo(modello));
                    // Unit 1 has its owner alone (owner and occupant); unit 2 an owner and a usufructuary.
                    var elenco = amb.File("elenco.xlsx");
                    // Column order per row: building, group, progressive, then fixed fields,
                    // description, unit type, role code, balance and holder name. Group A with
                    // progressives 1 and 2 yields unit codes A001 and A002.
                    var riga = new Func<string, string, string, decimal, object[]>((prog, ruolo, nome, saldo) =>
                        new object[] { "P1", "A", prog, "1", "", "Int. " + prog, "Appartamento", ruolo, saldo, nome });
                    // Role codes differ in case ("pr" and "PR"). An owner alone on unit 1 becomes
                    // owner-occupant, while an owner beside a usufructuary on unit 2 becomes bare
                    // owner.
                    Scrivi(elenco, new object[] { "Palazzina" }, riga("1", "pr", "Rossi Mario", 150m), riga("2", "PR", "Bianchi Anna", 0m), riga("2", "us", "Verdi Luca", 0m));
                    var tabelle = amb.File("tabelle.xlsx");
                    // The thousandths 600 and 400 must add up to the 1000 checked on the Generale
                    // table.
                    Scrivi(tabelle, new object[] { "Palazzina", "Gruppo", "Progressivo", "Proprietario", "Generale" },
                        new object[] { "P1", "A", "1", "Rossi Mario", 600 }, new object[] { "P1", "A", "2", "Bianchi Anna", 400 });

                    var dialogo = new ImportExcelDaneaDialog { FileXlsx_Elenco = elenco, FileXlsx_Tabelle = tabelle };
                    using (var uow = new UnitOfWork())
                        dialogo.Studio = amb.Studio(uow);
                    Imposta(dialogo, "txtDenominazioneCondominio", "Condominio Aurora");
                    Imposta(dialogo, "txtCodiceFiscale", "90000000001");
                    Imposta(dialogo, "icbeTipoGestione", TipoGestione.Ordinaria);
                    Imposta(dialogo, "txtDescrizioneGestione", "Ordinaria 2024");
                    Imposta(dialogo, "dtInizioGestione", new DateTime(2024, 1, 1));
                    Imposta(dialogo, "dtFineGestione", new DateTime(2024, 12, 31));
                    dialogo.Show();
                    // PerformClick on the execute button starts the import; it is passed to
                    // Dialoghi.Conferma instead of being called directly.
                    Dialoghi.Conferma(((Button)dialogo.Controls.Find("bbElencoCondominiExecute", true).Single()).PerformClick);

                    using (var uow = new UnitOfWork())
                    {
                        var c = uow.Query<Condominio>().Single();
                        Assert.Equal("Condominio Aurora", c.Denominazione);
                        Assert.Equal(new[] { "A001", "A002" }, c.UnitaImmobiliari.Select(u => u.Codice).OrderBy(x => x));
                        var g = c.Gestioni.Single();
                        Assert.Equal(new DateTime(2024, 12, 31), g.Fine);
                        Assert.Equal(1000m, g.TabelleMillesimali.Single(t => t.Descrizione == "Generale").MillesimiUnita.Sum(m => m.Millesimi));
                        var ruoli = g.Intestatari.ToDictionary(i => i.Soggetto.Denominazione, i => (i.UnitaImmobiliare.Codice, i.RegistriPercentuali.Single().TipoRuolo));
                        Assert.Equal(("A001", RuoloIntestatario.ProprietarioInquilino), ruoli["Rossi Mario"]);
                        Assert.Equal(("A002", RuoloIntestatario.NudoProprietario), ruoli["Bianchi Anna"]);
                        Assert.Equal(("A002", RuoloIntestatario.Usufruttuario), ruoli["Verdi Luca"]);
                        // The list's balance is stored with its sign flipped.
                        Assert.Equal(-150m, g.Intestatari.Single(i => i.Soggetto.Denominazione == "Rossi Mario").SaldiGestioniPrecedenti.Single().Importo);
                    }
                    // Closes the dialog and every log window the import opened, so later tests do
                    // not find them among the open forms.
                    dialogo.Close();
                    foreach (var f in Application.OpenForms.OfType<ExecutionLogDialog>().ToList()) f.Close();
                }
                finally
                {
                    // The template is always deleted; the MODELLI folder is deleted only when this
                    // test created it.
                    File.Delete(modello);
                    if (creata) Directory.Delete(radice, true);
                }
            }
        }

        /// <summary>A budget with one holder (Rossi Mario, unit A1) and one ordinary instalment per percentage given.</summary>
        static ProspettoIntestatario Prospetto(UnitOfWork uow, ParametriPreventivo parametri, params decimal[] percentuali)
        {
            var c = new Condominio(uow) { Denominazione = "Condominio Aurora" };
            var g = new Gestione(uow) { Condominio = c, Descrizione = "2024", Tipo = TipoGestione.Ordinaria };
            var prospetto = new ProspettoIntestatario(uow)
            {
                Preventivo = new Preventivo(uow) { Gestione = g, Parametri = parametri },
                Intestatario = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, UnitaImmobiliare = new UnitaImmobiliare(uow) { Condominio = c, Codice = "A1" }, Soggetto = new Soggetto(uow) { Denominazione = "Rossi Mario" } }
            };
            // Instalments are numbered from 1, and each takes its percentage from the matching
            // position in percentuali.
            for (int n = 1; n <= percentuali.Length; n++)
            {
                // Both balance flags are set, so every instalment takes part in the split whether
                // the balance is a debit or a credit.
                new ParametriRata(uow) { ParametriPreventivo = parametri, NumeroRata = n, SaldoPositivo = true, SaldoNegativo = true, PercentualeSuddivisione = percentuali[n - 1] };
                // The amount 999 is a starting value that the import replaces, which the
                // assertions on ImportoRata rely on.
                new ProspettoRata(uow) { ProspettoIntestatario = prospetto, NumeroRata = n, TipoRata = TipoRata.Ordinaria, ImportoRata = 999m };
            }
            return prospetto;
        }

        /// <summary>
        /// Data starts on row 2 (row 1 is the header); the balance is in column 3 and the
        /// instalments in columns 4 to 5.
        /// </summary>
        static ConfigImportRateSaldi Config(string file) =>
            new ConfigImportRateSaldi { File = file, PrimaRigaProspetti = 2, ImportaSaldi = true, ColonnaSaldo = 3, ColonnaPrimaRata = 4, ColonnaUltimaRata = 5 };

        [Fact]
        public void IE3_RateESaldiDanea()
        {
            using (var amb = new Ambiente())
            using (var uow = new UnitOfWork())
            {
                var prospetto = Prospetto(uow, new ParametriPreventivo(uow) { UtilizzoSaldoPositivo = UtilizzoSaldoPositivo.PartiUguali }, 50, 50);
                // Subject, unit, balance (debit shown negative), instalments 1 and 2; the second row matches nobody.
                var file = amb.File("rate.xlsx");
                // "ROSSI MARIO" still matches "Rossi Mario", so the match ignores case. The
                // -100.01 debit is stored as +100.01.
                Scrivi(file, new object[] { "Soggetto" }, new object[] { "ROSSI MARIO", "A1", -100.01, 300, 200 }, new object[] { "Neri Ugo", "A9", 5, 1, 1 });
                var log = new ExecutionLogDialog("Rate e saldi");

                new ExcelImportRateSaldi(log).Execute(Config(file), prospetto.Preventivo);

                Assert.Equal(100.01m, prospetto.Intestatario.SaldiGestioniPrecedenti.Single().Importo);
                Assert.Equal(100.01m, prospetto.SaldoGestionePrecedente);
                // The balance is split in equal parts; the rounding remainder goes to the first instalment.
                var rate = prospetto.Rate.OrderBy(r => r.NumeroRata).ToList();
                // Math.Round(50.005, 2) gives 50.00, so instalment 1 takes 50.01 and instalment 2
                // takes 50.00. The amounts become 300 − 50.01 = 249.99 and 200 − 50.00 = 150.00.
                var quota = Math.Round(100.01m / 2, 2);
                Assert.Equal(new[] { 100.01m - quota, quota }, rate.Select(r => r.Conguaglio));
                Assert.Equal(new[] { 300m - (100.01m - quota), 200m - quota }, rate.Select(r => r.ImportoRata));
                // The unmatched row (Neri Ugo, A9) produces a tab-indented line in the log instead
                // of an error.
                Assert.Contains("\tprospetto non individuato", log.Righe);
            }
        }

        /// <summary>
        /// How the imported balance is spread on the instalments flagged for it (50/30/20 %): equal parts or by the
        /// instalments' percentage, rounding remainder on the first; a credit used "scalare" meets instalments the
        /// import has just zeroed, so it all lands on the first.
        /// </summary>
        [Theory]
        [InlineData(-100, UtilizzoSaldoPositivo.PartiUguali, UtilizzoSaldoNegativo.Scalare, "33.34,33.33,33.33")]
        [InlineData(-100, UtilizzoSaldoPositivo.QuotaRata, UtilizzoSaldoNegativo.Scalare, "50,30,20")]
        [InlineData(10.01, UtilizzoSaldoPositivo.PartiUguali, UtilizzoSaldoNegativo.QuotaRata, "-5.01,-3,-2")]
        [InlineData(100, UtilizzoSaldoPositivo.PartiUguali, UtilizzoSaldoNegativo.Scalare, "-100,0,0")]
        public void RateSaldi_SuddivisioneDelSaldo(double saldoFoglio, UtilizzoSaldoPositivo positivo, UtilizzoSaldoNegativo negativo, string attesi)
        {
            // Worked cases: −100 in equal parts gives 3 × 33.33 = 99.99, and the leftover 0.01
            // goes to the first instalment. A credit of 10.01 split by share gives 3.003 → −3 and
            // 2.002 → −2, leaving −5.01 on the first.
            using (var amb = new Ambiente())
            using (var uow = new UnitOfWork())
            {
                var prospetto = Prospetto(uow, new ParametriPreventivo(uow) { UtilizzoSaldoPositivo = positivo, UtilizzoSaldoNegativo = negativo }, 50, 30, 20);
                var file = amb.File("rate.xlsx");
                // The row has no instalment columns, so the import zeroes the instalments, and
                // only the balance split is left to compare.
                Scrivi(file, new object[] { "Soggetto" }, new object[] { "Rossi Mario", "A1", saldoFoglio });

                new ExcelImportRateSaldi(new ExecutionLogDialog("Rate e saldi")).Execute(Config(file), prospetto.Preventivo);

                Assert.Equal(attesi.Split(',').Select(x => decimal.Parse(x, System.Globalization.CultureInfo.InvariantCulture)),
                    prospetto.Rate.OrderBy(r => r.NumeroRata).Select(r => r.Conguaglio));
            }
        }
    }
}
