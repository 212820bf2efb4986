/*
 * Drives the DevExpress ribbon preview the way a user would. A report is opened through
 * GenericReportManager, the single open PrintPreviewRibbonForm is found, a ribbon item is clicked
 * by caption, and the dialog it opens is answered through the Finestre helpers. Export is checked
 * by reading the written PDF's text. Merge is checked by the preview closing and a
 * ProcessoStampaDialog appearing with the picked owners. The finally block closes every open form
 * and clears SuiteApp.Auth, so later tests start with no windows and no user.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Preview;
using TormeRa.Reporting;
using TormeRa.Reporting.MergeHandlers;
using TormeRa.Reporting.ProcessoStampa;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi;
using TormeRa.Tests.ImportExport;
using TormeRa.Tests.PdfGenerators;
using TormeRa.Utils;
using static TormeRa.Tests.UI.Finestre;

namespace TormeRa.Tests.Reporting
{
    /// <summary>
    /// RE2: the report preview (GenericReportManager.ShowReport / ShowMergableReport) with its added
    /// commands, on the budget of StampeContabiliTests' management.
    /// </summary>
    public class AnteprimaTests
    {
        /// <summary>Presses the preview's ribbon command showing that caption.</summary>
        static void Comando(PrintPreviewRibbonForm anteprima, string testo) =>
            anteprima.RibbonControl.Pages.SelectMany(p => p.Groups).SelectMany(g => g.ItemLinks)
                .Select(l => l.Item).First(i => i.Caption == testo).PerformClick();

        [Fact]
        public void RE2_AnteprimaEsportaECombinaStampa()
        {
            using (var amb = new Ambiente())
            {
                StampeContabiliTests.Amministratore();
                // Crea builds the management, budget and owners that every assertion below reads
                // from StampeContabiliTests.
                var d = StampeContabiliTests.Crea(amb);
                try
                {
                    // Esporta: the name and format asked, the file written to the export folder.
                    var report = new PreventivoConti(d.Preventivo, new PreventivoContiPrintConfig { Titolo = "Preventivo" }) { DisplayName = "Preventivo 2024" };
                    GenericReportManager.ShowReport(report);
                    // Single requires exactly one preview to be open, which holds only if earlier
                    // tests closed theirs.
                    var anteprima = Application.OpenForms.OfType<PrintPreviewRibbonForm>().Single();
                    Assert.Equal("Preventivo 2024", anteprima.Text);
                    // The second lambda fills in and confirms the dialog that the clicked command
                    // opens.
                    Esegui(() => Comando(anteprima, "Esporta"), f =>
                    {
                        // The file name box starts out holding the report's DisplayName.
                        Assert.Equal("Preventivo 2024", Controllo<TextBox>(f, "teNomeFile").Text);
                        Digita(Controllo<TextBox>(f, "teNomeFile"), "Bilancio preventivo");
                        Premi(f, "Esporta");
                    });
                    // The file is written as the typed name plus ".pdf" in
                    // FileUtils.DirectoryExport.
                    var testo = PdfText.All(Path.Combine(FileUtils.DirectoryExport, "Bilancio preventivo.pdf"));
                    foreach (var c in StampeContabiliTests.Conti) Assert.Contains(c.Conto, testo);
                    // The total is formatted with the current culture, so this match depends on
                    // the culture the test runs under.
                    Assert.Contains(StampeContabiliTests.Conti.Sum(c => c.Preventivo).ToString("N2"), testo);
                    anteprima.Close();

                    // Combina Stampa: the owners picked get the report in a new print process window.
                    var riparto = new PreventivoConti(d.Preventivo, new PreventivoContiPrintConfig { Titolo = "Preventivo" }) { DisplayName = "Preventivo 2024" };
                    GenericReportManager.ShowMergableReport(new SoggettoMergingInformation(d.Gestione), riparto);
                    anteprima = Application.OpenForms.OfType<PrintPreviewRibbonForm>().Single();
                    Esegui(() => Comando(anteprima, "Combina Stampa"), f =>
                    {
                        // Voci must list exactly these two owners, in this order, before both are
                        // ticked.
                        Assert.Equal(new[] { "Rossi Mario", "Verdi Luca" }, Voci(f));
                        Spunta(f, "Rossi Mario", "Verdi Luca");
                        Premi(f, "Conferma");
                    });
                    // DoEvents processes queued window messages, so the preview's closing and the
                    // new dialog's opening are done before the checks below.
                    Application.DoEvents();
                    Assert.DoesNotContain(anteprima, Application.OpenForms.Cast<Form>());
                    var processo = Application.OpenForms.OfType<ProcessoStampaDialog>().Single();
                    Assert.Contains("Condominio Aurora \\ Preventivo 2024 (2)", processo.Text);
                    // Recipient names are sorted, so the check does not depend on the order the
                    // dialog holds them in.
                    Assert.Equal(new[] { "Rossi Mario", "Verdi Luca" }, processo.GetDestinatariPrincipaliPresenti().Select(x => x.Denominazione).OrderBy(x => x));
                }
                finally
                {
                    // OpenForms is copied with ToList because closing a form removes it from that
                    // collection while it is being enumerated.
                    foreach (var f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
                    SuiteApp.Auth = null;
                }
            }
        }
    }
}
