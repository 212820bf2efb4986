/*
 * Tests the offline meeting program end to end. AO1 runs the real exe under Mono in a fresh
 * folder, polls the X window tree until its main window appears, and then checks the folders and
 * the empty index it created. The other tests build an Offline environment with temp folders,
 * settings and archives exported from a model database, and show the main window. They press its
 * buttons through Ui, which hands each modal window to a Risposte answer function. Afterwards they
 * read the archive files back with Offline.Apri and compare them with the grid rows. Offline swaps
 * the process-wide XpoDefault.DataLayer, so the tests share the XpoDefault collection, which xUnit
 * never runs in parallel.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using Ionic.Zip;
using TormeRa.AssembleaOffline;
using TormeRa.Common.Utils;
using TormeRa.Dto.Assemblee;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Gestioni;
using TormeRa.Utils;

namespace TormeRa.Tests.AssembleaOffline
{
    /// <summary>
    /// The offline assembly program (002): its start, and each button of the main window driven
    /// through the program's own windows on archives exported by AssembleaExporter.
    /// </summary>
    [Collection("XpoDefault")]
    public class AssembleaOfflineTests
    {
        /// <summary>
        /// Runs the program as a separate process rather than in the test host, so its own startup
        /// code creates the folders and the index.
        /// </summary>
        [Fact]
        public void AO1_AvvioCreaCartelleIndiceEFinestra()
        {
            // The exe alone in a new folder (its libraries found through MONO_PATH), started as the README says.
            var bin = Path.GetDirectoryName(typeof(ArchivioCondominio).Assembly.Location);
            // A new random folder ensures TEMP, EXPORT, ARCHIVI and DATA are absent before the
            // start, so their presence afterwards is the program's doing.
            var dir = Path.Combine(Path.GetTempPath(), "ao1-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var exe = Path.Combine(dir, "TormeRa.AssembleaOffline.exe");
            File.Copy(typeof(ArchivioCondominio).Assembly.Location, exe);
            // The working directory is the temp path, not dir, so the later checks on dir show
            // that the folders are made beside the exe rather than in the current directory.
            var psi = new ProcessStartInfo("mono", $"\"{exe}\"") { UseShellExecute = false, WorkingDirectory = Path.GetTempPath() };
            psi.EnvironmentVariables["MONO_PATH"] = bin;
            // Makes Mono map Windows-style paths (backslashes, letter case) used by the program
            // onto the Linux file system.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";

            // Starts empty so the loop's Contains check fails until a window list has been read.
            string finestre = "";
            using (var p = Process.Start(psi))
            {
                try
                {
                    // At most 120 polls of 500 ms, about a minute; the loop stops early once the
                    // title is listed or the process exits, and in that second case the title
                    // assert below fails.
                    for (var i = 0; i < 120 && !finestre.Contains("Assemblee Offline") && !p.HasExited; i++)
                    {
                        System.Threading.Thread.Sleep(500);
                        // xwininfo lists every X window with its title, so this needs a running X
                        // display.
                        finestre = Esegui("xwininfo", "-root -tree");
                    }
                }
                finally
                {
                    // The program keeps running with its window open, so it is killed once polling
                    // ends, including when polling throws.
                    if (!p.HasExited) p.Kill();
                }
            }

            Assert.Contains("RaldaVik Suite ~ Assemblee Offline", finestre);
            Assert.All(new[] { "TEMP", "EXPORT", "ARCHIVI", "DATA" }, d => Assert.True(Directory.Exists(Path.Combine(dir, d)), d));
            // The local index is an XPO database of ArchivioCondominio, empty on the first start.
            using (var dl = XpoUtils.CreateDataLayer(DevExpress.Xpo.DB.SQLiteConnectionProvider.GetConnectionString(Path.Combine(dir, "DATA", "db.sql")), typeof(ArchivioCondominio).Assembly, false))
            using (var uow = new UnitOfWork(dl))
                Assert.Empty(uow.Query<ArchivioCondominio>().ToList());
        }

        /// <summary>
        /// Runs a command and returns its standard output.
        /// </summary>
        static string Esegui(string cmd, string args)
        {
            using (var p = Process.Start(new ProcessStartInfo(cmd, args) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // The output is read to its end before waiting, so a long listing cannot fill the
                // pipe and leave both processes blocked.
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// Imports a .chsdb zip that the test builds itself, first with the program's own password
        /// and encryption and then with another password.
        /// </summary>
        [Fact]
        public void AO2_ImportaArchivioChsdb()
        {
            using (var o = new Offline())
            {
                var sqlite = Path.Combine(o.Cartella, "aurora.sqlite");
                var id = o.CreaArchivio(sqlite, "Condominio Aurora");
                var chsdb = Path.Combine(o.Cartella, "aurora.chsdb");
                using (var zip = new ZipFile())
                {
                    zip.Password = FileUtils.GetZipPsw;
                    zip.Encryption = FileUtils.GetZipEncryptionAlgorithm;
                    zip.AddFile(sqlite, "");
                    // A second entry whose name climbs one level: extracted under ARCHIVI it would
                    // land at Cartella\fuori.sqlite, which the asserts below require to be absent.
                    zip.AddEntry("../fuori.sqlite", File.ReadAllBytes(sqlite));
                    zip.Save(chsdb);
                }
                // Removing the source leaves the imported copy under ARCHIVI as the only file the
                // later File.Exists can find.
                File.Delete(sqlite);
                var m = o.Manager();

                // The open dialog gets the chsdb path, and message boxes are answered Yes.
                var visti = Ui.Premi(m, "bbImportaArchivio", Ui.Risposte(chsdb));

                // Single requires exactly one row: the climbing entry adds none.
                var riga = Ui.Elenco(m).Single();
                // Expected values come from CreaArchivio: the studio, the gestione, the 20 March
                // 2024 18:00 first call and the subject; "DLG1;DLG2" is the ASSEMBLEA_CODICI
                // configuration value written there.
                Assert.Equal((Path.Combine(o.Archivi, "aurora.sqlite"), id, "Condominio Aurora", "Studio Verdi", "Ordinaria 2024"),
                    (riga.NomeFile, riga.IdAssemblea, riga.Condominio, riga.Studio, riga.Gestione));
                Assert.Equal((new DateTime(2024, 3, 20, 18, 0, 0), "Rendiconto 2024", "DLG1;DLG2"), (riga.PrimaConvocazione, riga.Oggetto, riga.CodiciDelegati));
                Assert.True(File.Exists(riga.NomeFile));
                Assert.False(File.Exists(Path.Combine(o.Cartella, "fuori.sqlite")));
                // At least one message box is shown on a successful import.
                Assert.Contains(visti, v => v.StartsWith("MessageBox"));

                // An archive zipped with another password: nothing is imported and the user is told why.
                using (var zip = new ZipFile { Password = "sbagliata", Encryption = FileUtils.GetZipEncryptionAlgorithm })
                {
                    zip.AddEntry("borea.sqlite", "archivio");
                    zip.Save(chsdb);
                }
                // Filled from inside the answer function, which runs on the error form while it is
                // open.
                string errore = null;
                // The form that is neither a message box nor a file dialog is the error window;
                // its only TextBox is read and the window is closed.
                visti = Ui.Premi(m, "bbImportaArchivio", Ui.Risposte(chsdb, f => { errore = f.Controls.OfType<TextBox>().Single().Text; f.Close(); }));
                // Exactly these two windows open, in this order: the file dialog, then the error
                // form, with no message box.
                Assert.Equal(new[] { "DialogForm: Open", "Form: IMPORTAZIONE ARCHIVIO CHSDB" }, visti);
                Assert.Equal("bad password", errore);
                // Still one row: the earlier import stays and the failed one adds nothing.
                Assert.Single(Ui.Elenco(m));
            }
        }

        /// <summary>
        /// Two archive files exist on disk, while the index holds only a row for a file that does
        /// not.
        /// </summary>
        [Fact]
        public void AO3_AggiornaArchiviRicostruisceElenco()
        {
            using (var o = new Offline())
            {
                o.CreaArchivio(Path.Combine(o.Archivi, "aurora.sqlite"), "Condominio Aurora");
                o.CreaArchivio(Path.Combine(o.Archivi, "borea.sqlite"), "Condominio Borea");
                using (var uow = new UnitOfWork(o.Settings.AppDataLayer))
                {
                    new ArchivioCondominio(uow) { NomeFile = Path.Combine(o.Archivi, "rimosso.sqlite"), Condominio = "Condominio Rimosso" };
                    uow.CommitChanges();
                }
                var m = o.Manager();
                // On opening, the list shows the index as stored, not the folder's contents.
                Assert.Equal(new[] { "Condominio Rimosso" }, Ui.Elenco(m).Select(r => r.Condominio));

                // The rebuild reads the folder: the row without a file is dropped and both files
                // are listed.
                Ui.Premi(m, "bbAggiornaArchivi", Ui.Risposte());

                // Sorted because the order of the rebuilt list is not asserted.
                Assert.Equal(new[] { "Condominio Aurora", "Condominio Borea" }, Ui.Elenco(m).Select(r => r.Condominio).OrderBy(c => c));
            }
        }

        /// <summary>A built-in template of the verbale part under MODELLI, with the given text.</summary>
        static void Modello(Offline o, string parte, string testo)
        {
            // ModelliUtils was configured with Cartella as root, so the program looks for the
            // part's Standard.docx here.
            var dir = Path.Combine(o.Cartella, "MODELLI", "ASSEMBLEE", "VERBALE", parte);
            Directory.CreateDirectory(dir);
            using (var server = new RichEditDocumentServer())
            {
                // Tags written as [[Name]] are filled in when the part is added to the verbale.
                server.Text = testo;
                server.SaveDocument(Path.Combine(dir, "Standard.docx"), DocumentFormat.OpenXml);
            }
        }

        /// <summary>
        /// Opens the verbale of the first call, takes the roll call and the closing, adds a line,
        /// saves, and checks both the archive file and the refreshed list.
        /// </summary>
        [Fact]
        public void AO4_ApriVerbaleAppelloChiusuraESalvataggio()
        {
            using (var o = new Offline())
            {
                o.CreaArchivio(Path.Combine(o.Archivi, "aurora.sqlite"), "Condominio Aurora");
                o.CreaArchivio(Path.Combine(o.Archivi, "borea.sqlite"), "Condominio Borea");
                Modello(o, "APPELLO", "Presidente [[Presidente]], segretario [[Segretario]].");
                Modello(o, "CHIUSURA", "Seduta chiusa in [[LuogoSvolgimento]].");
                Modello(o, "FIRMA", "Firmato [[Segretario]]");
                var m = o.Manager();
                // The list starts from the empty index, so it is rebuilt before a meeting can be
                // chosen.
                Ui.Premi(m, "bbAggiornaArchivi", Ui.Risposte());
                // The first listed meeting: saving rebuilds its row at the end of the list.
                var (file, id) = (Ui.Elenco(m)[0].NomeFile, Ui.Elenco(m)[0].IdAssemblea);
                Ui.Seleziona(m, id);
                // Captured inside AppelloDialog, since the window is gone when the button press
                // returns.
                string[] quorum = null, capi = null;

                // Each modal window is answered once, by its type. Buttons pressed inside an
                // answer block until the windows they open are themselves answered, so the roll
                // call runs within the bbAppello press.
                var visti = Ui.Premi(m, "bbApriVerbale", Ui.Risposte(altro: f =>
                {
                    switch (f)
                    {
                        case TipoSvolgimentoDialog t:
                            Ui.Premi(t, "bbPrimaConvocazione");
                            break;
                        case VerbaleAssembleaDialog v:
                            Ui.Premi(v, "bbAppello");
                            Ui.Premi(v, "bbChiusura");
                            var testo = Ui.Trova<RichTextBox>(v, "txtVerbale");
                            testo.Text += "\nSi approva il rendiconto.";
                            // Set by hand, as typing would, so saving treats the text as changed.
                            testo.Modified = true;
                            Ui.Premi(v, "bbSalva");
                            break;
                        case AppelloDialog a:
                            // What the roll call shows on opening: its quorum, and no chair or secretary.
                            quorum = Ui.Trova<DevExpress.XtraGrid.GridControl>(a, "gridCostituzione").Controls.OfType<DataGridView>().Single()
                                .Rows[0].Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray();
                            capi = new[] { "cmbPresidente", "cmbSegretario" }.Select(n => Ui.Trova<ComboBoxEdit>(a, n).Controls.OfType<ComboBox>().Single().Text).ToArray();
                            var g = Ui.Vista(a);
                            var rossi = Enumerable.Range(0, g.RowCount).Single(i => ((RigaAppello)g.GetRow(i)).Soggetto.Denominazione == "Rossi Mario");
                            // A proxy whose delegate input is cancelled leaves Bianchi absent (the saved presences below).
                            var bianchi = Enumerable.Range(0, g.RowCount).Single(i => i != rossi);
                            // Bianchi is checked only for the delegate press; the delegate input
                            // opened there falls to the default case and is cancelled.
                            g.SetRowCellValue(bianchi, g.Columns["CheckMarkSelection"], true);
                            Ui.Premi(a, "bbDelega");
                            g.SetRowCellValue(bianchi, g.Columns["CheckMarkSelection"], false);
                            // Only Rossi is checked when marking presences.
                            g.SetRowCellValue(rossi, g.Columns["CheckMarkSelection"], true);
                            Ui.Premi(a, "bbPresenti");
                            Ui.Trova<ComboBoxEdit>(a, "cmbPresidente").Text = "Rossi Mario";
                            Ui.Trova<ComboBoxEdit>(a, "cmbSegretario").Text = "Bianchi Luca";
                            Ui.Premi(a, "bbConferma");
                            break;
                        case ChiusuraAssembleaDialog c:
                            Ui.Trova<ImageComboBoxEdit>(c, "icbePosizioneFirma").EditValue = 1;
                            Ui.Premi(c, "bbConferma");
                            break;
                        default:
                            // Any other window, including the delegate input, is cancelled.
                            f.DialogResult = DialogResult.Cancel;
                            break;
                    }
                }));

                // Reads the saved meeting straight from its archive file.
                var salvato = o.Apri(file, uow =>
                {
                    var a = uow.GetObjectByKey<Assemblea>(id);
                    return (Presenze: a.Presenze.Select(p => (p.Soggetto.Denominazione, p.Stato, p.Unita.Sum(u => u.Millesimi))).OrderBy(p => p.Denominazione).ToList(),
                        a.Presidente, a.Segretario, a.AppelloCompletato, a.VerbalePrimaConvocazionePresente, a.VerbalePrimaConvocazione, a.VerbaleSecondaConvocazione);
                });
                // Sorted by name, with millesimi summed per presence: 400 for A2 and 600 for A1,
                // matching CreaArchivio.
                Assert.Equal(new[] { ("Bianchi Luca", StatoPresenza.Assente, 400m), ("Rossi Mario", StatoPresenza.Presente, 600m) }, salvato.Presenze);
                Assert.Equal(("Rossi Mario", "Bianchi Luca", true, true), (salvato.Presidente, salvato.Segretario, salvato.AppelloCompletato, salvato.VerbalePrimaConvocazionePresente));
                // Only the first-call verbale is written, because the first call was chosen.
                Assert.Null(salvato.VerbaleSecondaConvocazione);
                // At opening, 0 of 2 present and 0 of 1000 millesimi; the decimals are formatted
                // in the current culture, as the grid shows them.
                Assert.Equal(new[] { "Ordinaria", "0/2", $"{0m:0.0000}/{1000m:0.0000}", "NON COSTITUITA" }, quorum);
                Assert.Equal(new[] { "", "" }, capi);
                // Each part appended starts a paragraph of its own.
                Assert.Equal(new[] { "Presidente Rossi Mario, segretario Bianchi Luca.", "Seduta chiusa in Studio.", "Firmato Bianchi Luca", "Si approva il rendiconto." },
                    Ui.Testo(salvato.VerbalePrimaConvocazione).Split(new[] { "\r\n" }, StringSplitOptions.None));
                var riga = Ui.Elenco(m).Single(r => r.IdAssemblea == id);
                Assert.Equal((true, false), (riga.VerbalePrima, riga.VerbaleSeconda));
                // Same requires that the row focused after saving is this exact rebuilt row
                // object.
                Assert.Same(riga, Ui.Vista(m).GetFocusedRow());
                Assert.Contains(visti, v => v.StartsWith(nameof(VerbaleAssembleaDialog)));
            }
        }

        [Fact]
        public void AO5_EsportaVerbaliChsvx()
        {
            using (var o = new Offline())
            {
                var file = Path.Combine(o.Archivi, "aurora.sqlite");
                var id = o.CreaArchivio(file, "Condominio Aurora");
                var documento = new byte[] { 80, 75, 3, 4, 1, 2, 3 };
                // Writes into the archive what the verbale dialog would save for the second call:
                // Rossi by proxy to Neri Anna on A1 with 600 millesimi.
                var (idRossi, idA1) = o.Apri(file, uow =>
                {
                    // What the verbale dialog saves for the second call.
                    var a = uow.GetObjectByKey<Assemblea>(id);
                    var rossi = a.Convocazioni.Single(c => c.Soggetto.Denominazione == "Rossi Mario").Soggetto;
                    var a1 = a.Gestione.Condominio.UnitaImmobiliari.Single(u => u.Codice == "A1");
                    var p = new PresenzaSoggetto(uow) { Assemblea = a, Soggetto = rossi, Stato = StatoPresenza.Delega, Delegato = "Neri Anna" };
                    new RuoloVotazioneUnita(uow) { Presenza = p, Unita = a1, Millesimi = 600m, Ruolo = 100m, TipoRuolo = RuoloIntestatario.Proprietario, DelibereOrdinarie = true };
                    a.Presidente = "Neri Anna";
                    a.Segretario = "Bianchi Luca";
                    a.AppelloCompletato = true;
                    a.VerbaleSecondaConvocazione = documento;
                    a.VerbaleSecondaConvocazionePresente = true;
                    uow.CommitChanges();
                    return (rossi.Id, a1.Id);
                });
                var m = o.Manager();
                Ui.Premi(m, "bbAggiornaArchivi", Ui.Risposte());
                Ui.Seleziona(m, id);
                // The export goes to the EXPORT folder.
                var chsvx = Path.Combine(o.Settings.Folder_Documenti_Transito, "verbale.chsvx");

                // The save dialog gets the chsvx path.
                Ui.Premi(m, "bbEsportaVerbale", Ui.Risposte(chsvx));

                var x = XDocument.Load(chsvx).Root;
                Assert.Equal((id.ToString(), "Neri Anna", "Bianchi Luca", "true"), ((string)x.Element("IdAssemblea"), (string)x.Element("Presidente"), (string)x.Element("Segretario"), (string)x.Element("AppelloCompletato")));
                Assert.Equal(Convert.ToBase64String(documento), (string)x.Element("VerbaleSecondaConvocazioneBase64"));
                // An absent element converts to a null string, so the first-call verbale is not
                // written at all.
                Assert.Null((string)x.Element("VerbalePrimaConvocazioneBase64"));
                var presenza = x.Element("Presenze").Elements().Single();
                Assert.Equal((idRossi.ToString(), "Neri Anna", "Delega"), ((string)presenza.Element("IdSoggetto"), (string)presenza.Element("Delegato"), (string)presenza.Element("StatoPresenza")));
                var unita = presenza.Element("Unita").Elements().Single();
                // Millesimi is parsed with the invariant culture; DelibereStraordinarie is "false"
                // because only DelibereOrdinarie was set.
                Assert.Equal((idA1.ToString(), 600m, "true", "false"), ((string)unita.Element("IdUnita"), decimal.Parse((string)unita.Element("Millesimi"), System.Globalization.CultureInfo.InvariantCulture), (string)unita.Element("DelibereOrdinarie"), (string)unita.Element("DelibereStraordinarie")));
            }
        }

        [Fact]
        public void AO6_CambiaStato()
        {
            using (var o = new Offline())
            {
                var file = Path.Combine(o.Archivi, "aurora.sqlite");
                var id = o.CreaArchivio(file, "Condominio Aurora");
                var m = o.Manager();
                Ui.Premi(m, "bbAggiornaArchivi", Ui.Risposte());
                Ui.Seleziona(m, id);

                Ui.Premi(m, "bbCambiaStato", Ui.Risposte(altro: f =>
                {
                    // The state window's value is set to Stampata and then confirmed.
                    Ui.Trova<ImageComboBoxEdit>(f, "icbeValue").EditValue = StatoAssemblea.Stampata;
                    Ui.Premi(f, "bbConferma");
                }));

                Assert.Equal(StatoAssemblea.Stampata, o.Apri(file, uow => uow.GetObjectByKey<Assemblea>(id).Stato));
                // The listed row shows the new state without pressing bbAggiornaArchivi.
                Assert.Equal(StatoAssemblea.Stampata, Ui.Elenco(m).Single().Stato);
            }
        }

        [Fact]
        public void AO7_EliminaArchiviSelezionati()
        {
            using (var o = new Offline())
            {
                var aurora = Path.Combine(o.Archivi, "aurora.sqlite");
                var borea = Path.Combine(o.Archivi, "borea.sqlite");
                o.CreaArchivio(aurora, "Condominio Aurora");
                o.CreaArchivio(borea, "Condominio Borea");
                var m = o.Manager();
                Ui.Premi(m, "bbAggiornaArchivi", Ui.Risposte());
                // Checks Aurora's row with a real mouse click on its check cell, so the selection
                // goes through the grid's own mouse handling.
                Ui.Clicca(m, Ui.Elenco(m).FindIndex(r => r.NomeFile == aurora), "CheckMarkSelection");

                // The confirmation message box is answered Yes.
                var visti = Ui.Premi(m, "bbEliminaArchivio", Ui.Risposte());

                // Only the checked archive's file is deleted.
                Assert.Equal((false, true), (File.Exists(aurora), File.Exists(borea)));
                Assert.Equal(new[] { "Condominio Borea" }, Ui.Elenco(m).Select(r => r.Condominio));
                // Exactly one window opens: the confirmation.
                Assert.Single(visti);
            }
        }
    }
}
