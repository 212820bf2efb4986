/*
 * Tests the DOCX merge of ModelliUtils by writing templates as DOCX files under a fresh temp
 * folder (its MODELLI tree) or as office records in a new model database, running a merge or a
 * default-template lookup, and reading the output back as text through RichEdit or PDF extraction.
 * Assertions look for merged values and for any "[[" left from an unfilled tag. The constructor
 * points both the app temp folder and ModelliUtils at the same folder and swaps in a new XPO data
 * layer before opening the shared unit of work, then commits one office and one building used by
 * every test; Dispose puts the previous data layer back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.XtraRichEdit;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Modelli;
using TormeRa.Model.Studi;
using TormeRa.Reporting.DocGen;
using TormeRa.Reporting.MODELLI;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.ProcessoStampa;
using TormeRa.Tests.ImportExport;
using TormeRa.Tests.Model;
using TormeRa.Tests.PdfGenerators;
using Soggetto = TormeRa.Model.Anagrafiche.Soggetto;
using Condominio = TormeRa.Model.Condomini.Condominio;
using StudioAmministratori = TormeRa.Model.Studi.StudioAmministratori;

namespace TormeRa.Tests.Reporting
{
    /// <summary>
    /// DOCX mail-merge (RE4): ModelliUtils over the NGS.Templater and RichEdit stand-ins, templates from a
    /// temp startup folder (MODELLI) and from the office's records on a fresh model database.
    /// </summary>
    public class ModelliUtilsTests : IDisposable
    {
        /// <summary>
        /// XpoDefault.DataLayer is static, so the previous layer is kept here and restored in
        /// Dispose for the test classes that run afterwards.
        /// </summary>
        readonly IDataLayer _precedente = XpoDefault.DataLayer;
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own folder and the files one
        /// test writes under MODELLI never count as built-in templates for another.
        /// </summary>
        readonly string _cartella = Path.Combine(Path.GetTempPath(), "re4-" + Guid.NewGuid().ToString("N"));
        readonly UnitOfWork _uow;
        readonly StudioAmministratori _studio;
        readonly Condominio _condominio;

        public ModelliUtilsTests()
        {
            Directory.CreateDirectory(_cartella);
            SuiteApp.AppTempFolder = _cartella;
            // Must come before new UnitOfWork() below, which takes XpoDefault.DataLayer at
            // construction.
            XpoDefault.DataLayer = ModelDb.Crea();
            // Makes folder\MODELLI\<TipoModello> the place built-in templates are read from, so
            // Docx and ModelliPredefiniti.Crea write straight into it.
            ModelliUtils.Configure(_cartella);
            _uow = new UnitOfWork();
            _studio = new StudioAmministratori(_uow) { Denominazione = "Studio Bianchi" };
            _condominio = new Condominio(_uow) { Denominazione = "Condominio Aurora", Studio = _studio };
            // Committed so the office and building exist in the database for the queries
            // ModelliUtils makes.
            _uow.CommitChanges();
        }

        public void Dispose() => XpoDefault.DataLayer = _precedente;

        /// <summary>
        /// Left uncommitted in the shared unit of work; each caller commits once after building all
        /// its subjects and links.
        /// </summary>
        Soggetto Soggetto(string nome, string via)
        {
            var s = new Soggetto(_uow) { Denominazione = nome };
            s.Indirizzo.Via = via;
            return s;
        }

        /// <summary>A DOCX under MODELLI\tipo made of the given lines.</summary>
        string Docx(string tipo, string nome, params string[] righe)
        {
            // A TipoModello containing '\' still gives nested folders here, because backslash is
            // the path separator on Windows.
            var file = Path.Combine(_cartella, "MODELLI", tipo, nome + ".docx");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var server = new RichEditDocumentServer())
            {
                // Each entry becomes its own paragraph, so a tag written on one line is merged on
                // its own line.
                server.Text = string.Join("\n", righe);
                server.SaveDocument(file, DocumentFormat.OpenXml);
            }
            return file;
        }

        /// <summary>
        /// Loads merged DOCX bytes and returns the plain text, where merged values and any tag left
        /// unfilled can be matched with Contains.
        /// </summary>
        static string Testo(byte[] docx)
        {
            using (var server = new RichEditDocumentServer())
            {
                server.LoadDocument(new MemoryStream(docx), DocumentFormat.OpenXml);
                return server.Text;
            }
        }

        [Fact]
        public void RE4_ComunicazionePersonaleUnaLetteraPerDestinatario()
        {
            ModelliPredefiniti.Crea(_cartella, DefinizioneModello.COMUNICAZIONEPERSONALE);
            // Holds exactly one [[CONTENUTO_DOCUMENTO]] placeholder, so the letterhead is applied
            // around the built-in letter.
            Docx(DefinizioneModello.CARTA_INTESTATA_CONDOMINIO.TipoModello, "Carta", "Intestazione [[Condominio.Descrizione]]", "[[CONTENUTO_DOCUMENTO]]", "Firma");
            var rossi = Soggetto("Rossi Mario", "Via Roma");
            var verdi = Soggetto("Verdi Anna", "Via Po");
            // Only Rossi has a link marked for communications, so three letters are expected from
            // two chosen recipients.
            new SoggettoCollegato(_uow) { Origine = rossi, Destinazione = verdi, PerComunicazioni = true };
            var bianchi = Soggetto("Bianchi Luca", "Corso Dante");
            _uow.CommitChanges();

            // the built-in template, put into the condominium's letterhead
            var modello = ModelliUtils.GetModelloPredefinitoStudio(_studio, DefinizioneModello.COMUNICAZIONEPERSONALE, null);
            var generatore = new DocGenPersonaleSoggetto(new ConfigComunicazioneSoggetto { Condominio = _condominio, Destinatari = new List<Soggetto> { rossi, bianchi } });
            // Answers every dialog with OK and returns the ones seen; only the title prompt may
            // appear, and its answer becomes the title of the viewer.
            var visti = Dialoghi.Rispondi(() => generatore.GeneraDocumenti(modello.DocumentData, "Convocazione"), f => DialogResult.OK);
            Assert.Equal(new[] { "DescrizioneInputDialog: Titolo della stampa" }, visti);

            // The viewer is still open after GeneraDocumenti returns; the finally block closes it
            // so later tests don't find it in OpenForms.
            var elenco = Application.OpenForms.OfType<RtfDestinatarioListViewerDialog>().Single();
            try
            {
                Assert.Equal("Convocazione", elenco.Text);
                var bundle = elenco.CreaBundle();
                // the additional recipient of Rossi gets its own letter, right after him
                Assert.Equal(new[] { "Rossi Mario", "Verdi Anna", "Bianchi Luca" }, bundle.ReportContainers.Select(c => c.Denominazione));
                // Pairs each letter, in bundle order, with the street of its recipient.
                foreach (var (container, via) in bundle.ReportContainers.Zip(new[] { "Via Roma", "Via Po", "Corso Dante" }, (c, v) => (c, v)))
                {
                    var testo = PdfText.All(container.GetReports().Single().FileName);
                    Assert.Contains("Intestazione Condominio Aurora", testo);
                    Assert.Contains("Denominazione: " + container.Denominazione, testo);
                    Assert.Contains("Via: " + via, testo);
                    Assert.Contains("Data: " + DateTime.Today.ToString("dd/MM/yyyy"), testo);
                    Assert.DoesNotContain("[[", testo);
                }
            }
            finally { elenco.Close(); }
        }

        /// <summary>
        /// Office default for a type and key first, else the first built-in template by file name; an unknown
        /// template id removes the default; a letterhead without exactly one content placeholder is not applied.
        /// </summary>
        [Fact]
        public void GetModelloPredefinitoStudio_DefaultStudioPoiPredefinito()
        {
            var definizione = DefinizioneModello.COMUNICAZIONEGENERICA;
            Docx(definizione.TipoModello, "B_lettera", "Seconda [[Condominio.Descrizione]]");
            // B is written before A, yet A must win: built-in templates are ordered by file name,
            // not by creation.
            Docx(definizione.TipoModello, "A_lettera", "Prima [[Condominio.Descrizione]]");
            Docx(DefinizioneModello.CARTA_INTESTATA_CONDOMINIO.TipoModello, "Carta", "Senza segnaposto");
            // Saved as an office record; its bytes come from the ALTRO folder, so it is not also a
            // built-in template of this type.
            var proprio = new ModelloDocumento(_uow)
            {
                Studio = _studio, TipoModello = definizione.TipoModello, Descrizione = "Lettera dello studio", ModalitaGenerazione = ModalitaGenerazione.Semplice,
                StreamData = File.ReadAllBytes(Docx("ALTRO", "Proprio", "Propria [[Condominio.Descrizione]]")),
            };
            _uow.CommitChanges();

            var predefinito = ModelliUtils.GetModelloPredefinitoStudio(_studio, definizione, null);
            // The file name "A_lettera" gives the description, with the underscore shown as a
            // space.
            Assert.Equal("A lettera", predefinito.Descrizione);
            Assert.Equal(CategoriaModello.Predefinito, predefinito.Categoria);
            Assert.Equal(ModalitaGenerazione.CartaIntestata, predefinito.ModalitaGenerazione);
            Assert.StartsWith("Prima", Testo(predefinito.DocumentData));          // letterhead left out: no placeholder

            // The default is set for the key "ASSEMBLEA" only, so a lookup with a null key still
            // gets the built-in template.
            ModelliUtils.ImpostaModelloPredefinitoStudio(_studio, definizione, "ASSEMBLEA", proprio.Id);
            Assert.Equal("A lettera", ModelliUtils.GetModelloPredefinitoStudio(_studio, definizione, null).Descrizione);   // other key
            var studio = ModelliUtils.GetModelloPredefinitoStudio(_studio, definizione, "ASSEMBLEA");
            Assert.Equal(proprio.Id, studio.Id);
            Assert.Equal("Propria [[Condominio.Descrizione]]", Testo(studio.DocumentData).Trim());

            // The PDF comes back as bytes and is written to disk only because PdfText reads from a
            // file.
            var pdf = ModelliUtils.GeneraDocumentoPdfInMemoria(studio.DocumentData, new ComunicazioneGenericaCondominio(_condominio));
            var file = Path.Combine(_cartella, "lettera.pdf");
            File.WriteAllBytes(file, pdf);
            Assert.Contains("Propria Condominio Aurora", PdfText.All(file));

            // An id with no matching template: the lookup falls back to the built-in one and the
            // default record is gone, which a fresh unit of work confirms by finding no rows.
            ModelliUtils.ImpostaModelloPredefinitoStudio(_studio, definizione, "ASSEMBLEA", Guid.NewGuid());
            Assert.Equal("A lettera", ModelliUtils.GetModelloPredefinitoStudio(_studio, definizione, "ASSEMBLEA").Descrizione);
            Assert.Empty(new UnitOfWork().Query<ModelloPredefinitoDocumento>());
        }

        /// <summary>The main recipient's letter first, then one per additional recipient, which keeps the first addressee as the original.</summary>
        [Fact]
        public void GeneraDocumentiPerTuttiDestinatari_DestinatariAggiuntivi()
        {
            var rossi = Soggetto("Rossi Mario", "Via Roma");
            new SoggettoCollegato(_uow) { Origine = rossi, Destinazione = Soggetto("Verdi Anna", "Via Po"), PerComunicazioni = true };
            // PerComunicazioni is false, so Neri gets no letter.
            new SoggettoCollegato(_uow) { Origine = rossi, Destinazione = Soggetto("Neri Ugo", "Via Po"), PerComunicazioni = false };
            _uow.CommitChanges();
            var modello = File.ReadAllBytes(Docx("ALTRO", "Lettera", "A [[Soggetto.Denominazione]] ([[DestinatarioOriginale.Denominazione]])"));
            var dati = new TormeRa.Reporting.ModelloDataSources.CertificazioniBeniImmobili.LetteraPersonale(0) { Soggetto = new DestinatarioComunicazione(rossi) };

            var documenti = ModelliUtils.GeneraDocumentiPerTuttiDestinatari(rossi, modello, dati);

            Assert.Equal(new[] { "Rossi Mario", "Verdi Anna" }, documenti.Select(d => d.Denominazione));
            // Rossi's own letter leaves DestinatarioOriginale empty, giving "()"; Verdi's names
            // Rossi as the first addressee.
            Assert.Equal(new[] { "A Rossi Mario ()", "A Verdi Anna (Rossi Mario)" }, documenti.Select(d => Testo(File.ReadAllBytes(d.FileName)).Trim()));
        }

        /// <summary>Without a data source the template is copied unmerged; without a built-in folder there is no default.</summary>
        [Fact]
        public void GeneraDocumento_SenzaDatiCopiaIlModello()
        {
            var modello = File.ReadAllBytes(Docx("ALTRO", "Lettera", "Gentile [[Soggetto.Denominazione]]"));
            // A null data source returns a file byte-for-byte equal to the template.
            Assert.Equal(modello, File.ReadAllBytes(ModelliUtils.GeneraDocumento(modello, null)));
            // The data source has no value for the tag, so the merge blanks it and only "Gentile"
            // remains.
            Assert.Equal("Gentile", Testo(File.ReadAllBytes(ModelliUtils.GeneraDocumento(modello, new ComunicazionePersonaleCondominio(_condominio, null)))).Trim());
            // No folder for this type was written under MODELLI, and no office default exists, so
            // the lookup returns null.
            Assert.Null(ModelliUtils.GetModelloPredefinitoStudio(_studio, DefinizioneModello.COMUNICAZIONEGENERICA_STUDIO, null));
        }

        /// <summary>Each field offered for a template is a path of its data: merged with the sample data, every tag is filled.</summary>
        [Fact]
        public void CampiDelModello_PercorsiDeiDati()
        {
            // The definition carries its own sample data, used here as the merge source.
            var registro = (TormeRa.Reporting.ModelloDataSources.RegistroAmministratori.RegistroAmministratori)DefinizioneModello.REGISTROAMMINISTRATORI.DataSource;
            var gestione = new TormeRa.Reporting.ModelloDataSources.Rate.InfoGestione(0);
            // The second case is a definition made in the test from InfoGestione's field list and
            // an InfoGestione sample; "messa in mora" must appear among its merged values.
            foreach (var (definizione, dati, atteso) in new (DefinizioneModello, BaseModelloDataSource, string)[]
            {
                (DefinizioneModello.REGISTROAMMINISTRATORI, registro, registro.Condominio.Descrizione),
                (new DefinizioneModello("RATE", "Rate", TormeRa.Reporting.ModelloDataSources.Rate.InfoGestione.FillMergeFields, gestione), gestione, "messa in mora"),
            })
            {
                // One "Label: [[Tag]]" line per field, so a leftover "[[" marks a field path the
                // sample data cannot resolve.
                var modello = File.ReadAllBytes(ModelliPredefiniti.Crea(_cartella, definizione));
                var testo = Testo(File.ReadAllBytes(ModelliUtils.GeneraDocumento(modello, dati)));
                Assert.Contains(atteso, testo);
                Assert.DoesNotContain("[[", testo);
            }
        }
    }
}
