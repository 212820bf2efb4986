/*
 * Exercises the accounting prints on one management built by Crea: a 2024 building with two owners
 * at 60% and 40%, two accounts whose budget and final amounts are split by those shares, and a
 * manual instalment of 2000 split the same way. Most tests run a print through Stampa, which
 * confirms the settings window with "Stampa", takes the report from the newest preview window,
 * exports it to PDF and returns each page's text; assertions then look for names and amounts
 * formatted by Euro. Tests that open previews call Amministratore first. The final-statement split
 * and the payment-slip ordering are checked on their data sources, with no window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;
using TormeRa.Authorization;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Gestioni.Avvisi;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Spese;
using TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi;
using TormeRa.Reporting.Stampe.Etichette;
using GestioneIncassiPrintUtils = TormeRa.Reporting.Stampe.GestioneIncassi.GestioneIncassiPrintUtils;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi;
using TormeRa.Reporting.Stampe.Rate;
using TormeRa.Tests.ImportExport;
using TormeRa.Tests.PdfGenerators;
using TormeRa.Utils;
using static TormeRa.Tests.UI.Finestre;

namespace TormeRa.Tests.Reporting
{
    /// <summary>
    /// RE3: the accounting prints, each through its settings window (ConfiguraStampaDialog, confirmed
    /// with "Stampa") and the preview it opens, on a 2024 management of a building with two owners
    /// (Rossi 60%, Verdi 40%), its budget, final statement and a manual instalment.
    /// </summary>
    public class StampeContabiliTests
    {
        /// <summary>The objects of the management, loaded in one unit of work.</summary>
        internal sealed class Dati
        {
            /// <summary>
            /// The unit of work everything was created in; tests add further objects to it and
            /// commit through it.
            /// </summary>
            public UnitOfWork Uow;
            public Gestione Gestione;
            public Preventivo Preventivo;
            public Consuntivo Consuntivo;
            public GruppoRate GruppoRate;
            public List<IntestatarioUnitaImmobiliare> Intestatari;
        }

        /// <summary>
        /// Quota is a fraction of 1; Crea turns it into millesimi, 0.6 giving 600 and 0.4 giving
        /// 400.
        /// </summary>
        internal static readonly (string Nome, string Unita, decimal Quota)[] Proprietari = { ("Rossi Mario", "A1", 0.6m), ("Verdi Luca", "A2", 0.4m) };
        /// <summary>
        /// Budget total 1500 and final total 1650, the figures the print tests look for.
        /// </summary>
        internal static readonly (string Conto, decimal Preventivo, decimal Consuntivo)[] Conti = { ("Pulizie scale", 1000m, 1200m), ("Luce comune", 500m, 450m) };

        /// <summary>
        /// Builds and commits the structure first (building, owners, units, table, ledger,
        /// accounts), then the budget, final statement, their per-owner splits and the instalments,
        /// and returns the unit of work open with everything loaded.
        /// </summary>
        internal static Dati Crea(Ambiente amb)
        {
            var uow = new UnitOfWork();
            var condominio = new Condominio(uow) { Denominazione = "Condominio Aurora", Studio = amb.Studio(uow) };
            var g = new Gestione(uow) { Condominio = condominio, Descrizione = "Ordinaria 2024", Inizio = new DateTime(2024, 1, 1), Fine = new DateTime(2024, 12, 31) };
            var intestatari = Proprietari.Select((p, i) =>
            {
                var soggetto = new Soggetto(uow) { Denominazione = p.Nome, Studio = condominio.Studio };
                // Gives "Via Roma 1" and "Via Roma 2", which the address-label test looks for.
                soggetto.Indirizzo.Via = "Via Roma " + (i + 1);
                soggetto.Indirizzo.Cap = "20100";
                soggetto.Indirizzo.Comune = "Milano";
                var u = new UnitaImmobiliare(uow) { Condominio = condominio, Codice = p.Unita };
                // Codice is 1 and 2 in the order of Proprietari, and CodiceUnitaInGestione copies
                // the unit code, A1 and A2, which the slip ordering test changes.
                var it = new IntestatarioUnitaImmobiliare(uow) { Gestione = g, UnitaImmobiliare = u, Soggetto = soggetto, Codice = i + 1, CodiceUnitaInGestione = p.Unita };
                // Each holder is 100% owner, tenant and role holder of its own unit from the first
                // day of the management.
                new RegistroPercentuali(uow) { Intestatario = it, DataRiferimento = g.Inizio, NumeroRiga = 1, Conduzione = 100, Proprieta = 100, Ruolo = 100, TipoRuolo = RuoloIntestatario.Proprietario };
                return it;
            }).ToList();
            var tabella = new TabellaMillesimale(uow) { Gestione = g, Descrizione = "Proprietà", Ordinamento = 1 };
            // The ledger splits by shares on the one table, which holds both accounts.
            var mastro = new Mastro(uow) { Gestione = g, Codice = 1, Descrizione = "Spese generali", CriterioRiparto = CriterioRiparto.Quote, Tabella = tabella };
            var conti = Conti.Select((c, i) => new Conto(uow) { Mastro = mastro, Codice = i + 1, Descrizione = c.Conto }).ToList();
            uow.CommitChanges();

            var p = new Preventivo(uow) { Gestione = g, Descrizione = "Preventivo 2024" };
            var mp = new MastroPreventivo(uow) { Preventivo = p, Mastro = mastro };
            var k = new Consuntivo(uow) { Gestione = g, Descrizione = "Consuntivo 2024" };
            var mk = new MastroConsuntivo(uow) { Consuntivo = k, Mastro = mastro };
            for (int c = 0; c < Conti.Length; c++)
            {
                var cp = new ContoPreventivo(uow) { MastroPreventivo = mp, Conto = conti[c], Importo = Conti[c].Preventivo };
                var ck = new ContoConsuntivo(uow) { MastroConsuntivo = mk, Conto = conti[c], Importo = Conti[c].Consuntivo };
                for (int i = 0; i < intestatari.Count; i++)
                {
                    // Each split is the account amount times the owner's share: for "Pulizie
                    // scale" the budget gives Rossi 600 and Verdi 400, the final statement 720 and
                    // 480.
                    new DettaglioRipartizione(uow) { ContoPreventivo = cp, Intestatario = intestatari[i], Importo = Conti[c].Preventivo * Proprietari[i].Quota, Millesimi = Proprietari[i].Quota * 1000 };
                    new DettaglioRipartizione(uow) { ContoConsuntivo = ck, Intestatario = intestatari[i], Importo = Conti[c].Consuntivo * Proprietari[i].Quota, Millesimi = Proprietari[i].Quota * 1000 };
                }
            }
            var gruppo = new GruppoRate(uow) { Gestione = g, Descrizione = "Rata straordinaria tetto", DescrizioneBreve = "Tetto", TipoRata = TipoRata.Straordinaria, DataEmissione = new DateTime(2024, 3, 1), DataScadenza = new DateTime(2024, 3, 31) };
            for (int i = 0; i < intestatari.Count; i++)
            {
                // Rossi's budget total is 1500 × 0.6 = 900, Verdi's 600; the final-statement rows
                // carry no totals.
                var pi = new ProspettoIntestatario(uow) { Preventivo = p, Intestatario = intestatari[i], TotalePreventivo = Conti.Sum(c => c.Preventivo) * Proprietari[i].Quota };
                new ProspettoIntestatarioConsuntivo(uow) { Consuntivo = k, Intestatario = intestatari[i] };
                // Rossi owes 1200 of the 2000 instalment and Verdi 800, both due 31 March 2024.
                new Rata(uow) { Gruppo = gruppo, Intestatario = intestatari[i], DataScadenza = gruppo.DataScadenza, Importo = 2000m * Proprietari[i].Quota };
            }
            uow.CommitChanges();
            return new Dati { Uow = uow, Gestione = g, Preventivo = p, Consuntivo = k, GruppoRate = gruppo, Intestatari = intestatari };
        }

        /// <summary>Admin rights (the merge preview offers archiving only to those who may write documents).</summary>
        internal static void Amministratore()
        {
            SuiteApp.Auth = new AuthManager(null, Guid.Empty, false);
            SuiteApp.Auth.SetUser(Guid.NewGuid(), true, false);
        }

        /// <summary>The report of the preview window the print opened (the window is closed).</summary>
        internal static XtraReport Anteprima()
        {
            // Last() takes the most recently opened preview; earlier ones were closed by previous
            // calls, so it is the one the current print opened.
            var form = Application.OpenForms.OfType<PrintPreviewRibbonForm>().Last();
            // The preview form exposes no report, so its private "_report" field is read by
            // reflection; if the field were absent, GetField would return null and GetValue would
            // throw.
            var report = (XtraReport)typeof(PrintPreviewRibbonForm).GetField("_report", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Closed so the next print's Last() cannot return this window.
            form.Close();
            return report;
        }

        /// <summary>Runs the print, confirming its settings window; the text of each page of its preview.</summary>
        static List<string> Stampa(Action stampa, params Action<Form>[] poi)
        {
            // Dialogs are answered in order: "Stampa" on the settings window, then each extra
            // answer in poi; visti lists the dialogs seen, the settings window first.
            var visti = Esegui(stampa, new Action<Form>[] { f => Premi(f, "Stampa") }.Concat(poi).ToArray());
            Assert.StartsWith("ConfiguraStampaDialog", visti[0]);
            // Exporting to PDF lets PdfText split the report text by page.
            var file = FileUtils.GetTempFile(".pdf");
            Anteprima().ExportToPdf(file);
            return PdfText.Pages(file);
        }

        /// <summary>
        /// N2 follows the current culture, e.g. 1650 gives "1,650.00" under en-US and "1.650,00"
        /// under it-IT; a match needs the report to format amounts the same way.
        /// </summary>
        static string Euro(decimal importo) => importo.ToString("N2");

        [Fact]
        public void RE3_PreventivoEConsuntivo_ContiEImportiRipartiti()
        {
            using (var amb = new Ambiente())
            {
                Amministratore();
                var d = Crea(amb);

                // Pages are joined so a search covers the whole print; the budget total looked for
                // is 1500.
                var preventivo = string.Concat(Stampa(() => PreventivoPrintUtils.StampaConti(d.Preventivo)));
                Assert.Contains("Preventivo", preventivo);
                foreach (var c in Conti) Assert.Contains(c.Conto, preventivo);
                Assert.Contains(Euro(Conti.Sum(c => c.Preventivo)), preventivo);

                var consuntivo = string.Concat(Stampa(() => ConsuntivoPrintUtils.StampaRiepilogoConsuntivo(d.Consuntivo)));
                Assert.Contains("Spese generali", consuntivo);
                // Final total 1200 + 450 = 1650.
                Assert.Contains(Euro(Conti.Sum(c => c.Consuntivo)), consuntivo);

                // Riparto: each owner's share of every account and his total.
                var riparto = string.Concat(Stampa(() => ConsuntivoPrintUtils.StampaProspettoRiparto(d.Consuntivo)));
                foreach (var p in Proprietari)
                {
                    Assert.Contains(p.Nome, riparto);
                    // Rossi's total is 1650 × 0.6 = 990, Verdi's 660.
                    Assert.Contains(Euro(Conti.Sum(c => c.Consuntivo) * p.Quota), riparto);
                }
            }
        }

        /// <summary>A final statement printed with no budget, per holding and merged per person: each owner's personal
        /// statement shows only its own final-account share.</summary>
        [Fact]
        public void RE3_RipartizionePersonaleConsuntivoSenzaPreventivo()
        {
            using (var amb = new Ambiente())
            {
                var d = Crea(amb);

                foreach (var accorpata in new[] { false, true })
                {
                    // Runs with no budget, first per holding, then merged per person; each owner
                    // has one holding, so both runs must give the same two entries in owner order.
                    var ds = RipartizionePersonaleConsuntivo.GeneraDataSource(d.Consuntivo, null, d.Consuntivo.Prospetti.ToList(), accorpata);

                    Assert.Equal(Proprietari.Select(p => p.Nome), ds.Select(x => x.Soggetto.Denominazione));
                    foreach (var (p, x) in Proprietari.Zip(ds, (p, x) => (p, x)))
                    {
                        var mastro = Assert.Single(x.DataSource.Mastri);
                        // One ledger per owner: Rossi's final share is 990 and Verdi's 660, with a
                        // budget share of 0 since none was passed.
                        Assert.Equal(Conti.Sum(c => c.Consuntivo) * p.Quota, mastro.ImportoConsuntivo);
                        Assert.Equal(0m, mastro.ImportoPreventivo);
                    }
                }
            }
        }

        /// <summary>The detailed final statement by table, asked with its default option: each account with its expenses' total.</summary>
        [Fact]
        public void RE3_DettaglioConsuntivoTabella_ContiConSpese()
        {
            using (var amb = new Ambiente())
            {
                Amministratore();
                var d = Crea(amb);
                foreach (var conto in d.Consuntivo.Mastri.SelectMany(m => m.ContiConsuntivo))
                {
                    // One expense per final account, dated inside 2024, equal to that account's
                    // amount and charged entirely to it, so each account's expense total is 1200
                    // or 450.
                    var sg = new SpesaGestione(d.Uow) { Spesa = new SpesaManuale(d.Uow) { DataRiferimento = new DateTime(2024, 5, 2) }, Gestione = d.Gestione, Importo = conto.Importo };
                    new RipartizioneSpesaGestione(d.Uow) { SpesaGestione = sg, Conto = conto.Conto, Importo = conto.Importo };
                }
                d.Uow.CommitChanges();

                var dettaglio = string.Concat(Stampa(() => ConsuntivoPrintUtils.StampaDettaglioConsuntivoTABELLA(d.Consuntivo)));
                foreach (var c in Conti)
                {
                    Assert.Contains(c.Conto, dettaglio);
                    Assert.Contains(Euro(c.Consuntivo), dettaglio);
                }
            }
        }

        /// <summary>Payment slips ordered by unit follow the unit codes, ordered by subject the names.</summary>
        [Fact]
        public void RE3_BollettiniOrdinatiPerUnitaOSoggetto()
        {
            using (var amb = new Ambiente())
            {
                var d = Crea(amb);
                // Set on the loaded object without committing: by unit the order becomes A2
                // (Verdi) before B1 (Rossi), by name it stays Rossi before Verdi.
                d.Intestatari[0].CodiceUnitaInGestione = "B1";   // Rossi: first by name, second by unit
                var rate = d.GruppoRate.Rate.ToList();
                List<string> Ordine(TormeRa.Common.Enums.ModalitaGenerica ordinamento) =>
                    TormeRa.Reporting.Stampe.Rate.DataSources.BollettinoDS.GetReportDs(d.Gestione.Condominio, rate, false, false, "", "", "", ordinamento).Select(b => b.Soggetto.Denominazione).ToList();

                Assert.Equal(new[] { "Verdi Luca", "Rossi Mario" }, Ordine(TormeRa.Common.Enums.ModalitaGenerica.Unita));
                Assert.Equal(new[] { "Rossi Mario", "Verdi Luca" }, Ordine(TormeRa.Common.Enums.ModalitaGenerica.Soggetto));
            }
        }

        [Fact]
        public void RE3_RataManualeEEtichette_UnaRigaPerIntestatario()
        {
            using (var amb = new Ambiente())
            {
                Amministratore();
                var d = Crea(amb);

                // The summary must show the group's description and each owner's share, 1200 and
                // 800.
                var rata = string.Concat(Stampa(() => RatePrintUtils.StampaRiepilogoRataManuale(d.GruppoRate)));
                Assert.Contains("Rata straordinaria tetto", rata);
                foreach (var p in Proprietari)
                {
                    Assert.Contains(p.Nome, rata);
                    Assert.Contains(Euro(2000m * p.Quota), rata);
                }

                // After "Stampa" the label print shows one more dialog, answered No here.
                var etichette = string.Concat(Stampa(() => EtichettePrintUtils.StampaEtichetteIndirizzo(d.Intestatari), Rispondi(DialogResult.No)));
                foreach (var (p, i) in Proprietari.Select((p, i) => (p, i)))
                {
                    Assert.Contains(p.Nome, etichette);
                    Assert.Contains("Via Roma " + (i + 1), etichette);
                }
            }
        }

        [Fact]
        public void RE3_FoglioRiscossioniEDistintaIncassi_ImportiPerSoggetto()
        {
            using (var amb = new Ambiente())
            {
                Amministratore();
                var d = Crea(amb);
                var uow = d.Uow;
                var condominio = d.Gestione.Condominio;

                // Notices of the manual instalment: each owner owes what is still unpaid at the notice date.
                var gruppoAvvisi = new GruppoAvvisiPagamento(uow) { Condominio = condominio, NumeroGruppo = 1, DataGenerazione = new DateTime(2024, 3, 15), Descrizione = "Avvisi marzo" };
                // One notice per instalment, numbered 1 and 2 in instalment order, each tied to
                // the holder's subject.
                var avvisi = d.GruppoRate.Rate.Select((r, i) =>
                {
                    var a = new AvvisoPagamento(uow) { GruppoAvvisi = gruppoAvvisi, Soggetto = r.Intestatario.Soggetto, NumeroAvviso = i + 1 };
                    new AvvisoRata(uow) { Avviso = a, Rata = r };
                    return a;
                }).ToList();
                uow.CommitChanges();
                var foglio = string.Concat(Stampa(() => AvvisiPrintUtils.StampaFoglioRiscossioni(avvisi)));
                foreach (var p in Proprietari)
                {
                    Assert.Contains(p.Nome, foglio);
                    // Nothing is paid by the notice date, so each notice shows the whole
                    // instalment: 1200 for Rossi, 800 for Verdi.
                    Assert.Contains(Euro(2000m * p.Quota), foglio);
                }

                // Paying-in slip of the payments collected: one line per payer and the slip's number.
                var fondo = new Fondo(uow) { Condominio = condominio, Descrizione = "Cassa contanti" };
                var distinta = new DistintaGestioneIncassi(uow) { Condominio = condominio, FondoDestinazione = fondo, Numero = 3, Anno = 2024, Data = new DateTime(2024, 4, 2), DescrizioneMovimento = "Versamento rate" };
                // Rossi pays 100 on 20 March and Verdi 200 on 21 March, so the slip's total is
                // 300.
                foreach (var (it, i) in d.Intestatari.Select((it, i) => (it, i)))
                    new Versamento(uow) { DistintaGestioneIncassi = distinta, Soggetto = it.Soggetto, Data = new DateTime(2024, 3, 20 + i), ImportoComplessivo = 100m * (i + 1) };
                uow.CommitChanges();
                var incassi = string.Concat(Stampa(() => GestioneIncassiPrintUtils.StampaDistinta(new List<DistintaGestioneIncassi> { distinta })));
                // The slip is identified by Numero/Anno, printed as "3/2024".
                Assert.Contains("3/2024", incassi);
                Assert.Contains("Cassa contanti", incassi);
                foreach (var p in Proprietari) Assert.Contains(p.Nome, incassi);
                Assert.Contains(Euro(300m), incassi);
            }
        }
    }
}
