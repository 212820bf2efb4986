/*
 * Runs each tax-form, F24 and privacy PDF generator on in-memory model objects and reads the
 * produced file back through PdfText, checking page counts, which page a value lands on, merged or
 * totalled amounts and text positions. The year factories are checked for the layout class they
 * pick and for the null result outside their years. Most objects live in a session with no data
 * layer. The signature test commits to a temporary SQLite file and uses Answering, a WinForms
 * timer that closes the modal confirmation boxes the generator opens. ImageWidths and CountOf
 * inspect the resulting PDF and its text.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using PdfSharp.Pdf.IO;
using TormeRa.Common.Utils;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2025;
using TormeRa.Model.AgenziaEntrate.AA5_6;
using TormeRa.Model.AgenziaEntrate.AC;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.AgenziaEntrate.Fisconline;
using TormeRa.Model.AgenziaEntrate.ISA;
using TormeRa.Model.AgenziaEntrate.M770.A2025;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Pagamenti.F24;
using TormeRa.Model.Privacy;
using TormeRa.Model.Studi;
using TormeRa.PdfGenerators;
using TormeRa.PdfGenerators.AgenziaEntrate.AC;
using TormeRa.PdfGenerators.AgenziaEntrate.CU;
using TormeRa.PdfGenerators.AgenziaEntrate.F24;
using TormeRa.PdfGenerators.AgenziaEntrate.ISA;
using TormeRa.PdfGenerators.AgenziaEntrate.RiqualificazioneEnergetica;
using TormeRa.PdfGenerators.AgenziaEntrate.M770;
using TormeRa.PdfGenerators.Privacy;

namespace TormeRa.Tests.PdfGenerators
{
    /// <summary>
    /// The generators run the way the program runs them: PdfTools.Configure(startup folder) first (the
    /// backgrounds under SFONDI are blank placeholders shipped by 014), then a factory, then GeneraPdf.
    /// </summary>
    public class PdfGeneratorsTests
    {
        /// <summary>
        /// A session with no data layer keeps objects in memory only. No test commits through it.
        /// </summary>
        readonly Session _session = new Session((IDataLayer)null);

        /// <summary>
        /// xUnit builds a new instance for each test, so the background folder is configured before
        /// every test.
        /// </summary>
        public PdfGeneratorsTests() => PdfTools.Configure(AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>
        /// Several assertions look for this tax code and "MILANO", which come from here.
        /// </summary>
        Condominio NuovoCondominio()
        {
            return new Condominio(_session)
            {
                Denominazione = "CONDOMINIO VIA ROMA 1",
                CodiceFiscale = "80012345678",
                IndirizzoFiscale = new Indirizzo(_session) { Via = "VIA ROMA", Civico = "1", Comune = "MILANO", SiglaProvincia = "MI", Cap = "20100" },
            };
        }

        /// <summary>
        /// Always two decimals with the current culture's separator. For example, 150.5 becomes
        /// "150.50", or "150,50" under an Italian culture.
        /// </summary>
        static string Importo(decimal value) => string.Format("{0:0.00}", value);

        [Fact]
        public void PG1_CuWholeAndPerSupplier()
        {
            var cu = new CU_2025 { AnnoRiferimento = 2024, DataCertificazione = new DateTime(2025, 3, 10) };
            cu.Sostituto.CodiceFiscale = "80012345678";
            cu.Sostituto.Denominazione = "CONDOMINIO VIA ROMA 1";
            cu.Firmatario.CodiceFiscale = "RSSMRA80A01F205X";
            cu.Firmatario.Cognome = "ROSSI";
            cu.Firmatario.Nome = "MARIO";
            var idVerdi = Guid.NewGuid();
            // 1000.999 has a third decimal on purpose, so that rounding and truncation print
            // differently.
            cu.Certificazioni.Add(new CU_2025_Certificazione { IdFornitore = idVerdi, CodiceFiscale = "VRDLGU70B02F205Y", Cognome = "VERDI", Nome = "LUIGI", AmmontareLordoCorrisposto = 1000.999m, RitenuteAcconto = 200m });
            // No IdFornitore, so this payee is left out of the per-supplier files.
            cu.Certificazioni.Add(new CU_2025_Certificazione { CodiceFiscale = "BNCNNA75C41F205Z", Cognome = "BIANCHI", Nome = "ANNA", AmmontareLordoCorrisposto = 500m });
            // The certificate reaches the writer only as XML inside the model.
            var modello = new CertificazioneUnica(_session) { Condominio = NuovoCondominio(), AnnoRiferimento = 2024, XmlData = cu.SaveToXml() };

            // Income year 2024 is printed on the 2025 layout.
            ICUPdfWriter writer = CUPdfWriter.GetGeneratorePdf(2024);
            Assert.IsType<CUPdf2025>(writer);
            // The second argument is false here. In the signature test, true leads to one
            // confirmation box.
            List<string> pages = PdfText.Pages(writer.GeneraPdf(modello, false));

            // Cover, then per payee (by surname) the certificate and the self-employment page.
            Assert.Equal(5, pages.Count);
            Assert.Contains("80012345678", pages[0]);
            Assert.Contains("ROSSI MARIO", pages[0]);
            Assert.Contains("BIANCHI", pages[1]);
            Assert.Contains("VERDI", pages[3]);
            // Amounts are truncated, not rounded: 1000.999 prints as 1000.99.
            Assert.Contains(Importo(1000.99m), pages[4]);
            Assert.Contains(Importo(200m), pages[4]);

            // Per supplier: one file for each payee linked to a supplier.
            Dictionary<Guid, string> perFornitore = CUPdfWriter.GetGeneratorePdf(2024).GeneraPdfFornitori(modello, false);
            // The keys are the IdFornitore values of the linked payees: only VERDI's.
            Assert.Equal(new[] { idVerdi }, perFornitore.Keys.ToArray());
            string verdi = PdfText.All(perFornitore[idVerdi]);
            Assert.Contains("VRDLGU70B02F205Y", verdi);
            Assert.DoesNotContain("BIANCHI", verdi);
        }

        [Fact]
        public void PG1_CuPerSupplierOnlyRmAmount()
        {
            var cu = new CU_2025 { AnnoRiferimento = 2024, DataCertificazione = new DateTime(2025, 3, 10) };
            cu.Sostituto.CodiceFiscale = "80012345678";
            cu.Firmatario.CodiceFiscale = "RSSMRA80A01F205X";
            var idVerdi = Guid.NewGuid();
            // The only amount is the RM one (code 22, 300), and the payee has a representative.
            cu.Certificazioni.Add(new CU_2025_Certificazione { IdFornitore = idVerdi, CodiceFiscale = "VRDLGU70B02F205Y", Cognome = "VERDI", CodiceFiscaleRappresentante = "BNCNNA75C41F205Z", AltreSommeNSRCodiceRM = 22, AltreSommeNSRRM = 300m });
            var modello = new CertificazioneUnica(_session) { Condominio = NuovoCondominio(), AnnoRiferimento = 2024, XmlData = cu.SaveToXml() };

            string intero = CUPdfWriter.GetGeneratorePdf(2024).GeneraPdf(modello, false);
            string verdi = CUPdfWriter.GetGeneratorePdf(2024).GeneraPdfFornitori(modello, false)[idVerdi];

            // Only an RM amount: the certificate, then a self-employment page of its own for it.
            List<string> pages = PdfText.Pages(verdi);
            // The 300 must stay off the certificate page and appear on the second page only.
            Assert.Equal(2, pages.Count);
            Assert.DoesNotContain(Importo(300m), pages[0]);
            Assert.Contains(Importo(300m), pages[1]);
            // The representative's tax code sits in the same box as in the whole document.
            Assert.Equal(PdfText.Placed(intero, 1).Single(x => x.Text == "BNCNNA75C41F205Z").Start,
                PdfText.Placed(verdi, 0).Single(x => x.Text == "BNCNNA75C41F205Z").Start);
        }

        /// <summary>
        /// Runs the call while answering every modal box it shows (the generators' Msg.Confirm) with the
        /// given button; returns the result and how many boxes were answered.
        /// </summary>
        static (T Result, int Asked) Answering<T>(DialogResult answer, Func<T> call)
        {
            // The counter is captured by the Tick handler and read once the call has returned.
            int asked = 0;
            // A WinForms timer ticks only while a message loop runs. The loop that ShowDialog runs
            // while the call is blocked is the one that fires it.
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // ToList takes a snapshot, because setting DialogResult closes the box and
                    // changes Application.OpenForms.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        asked++;
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                // Tuple elements are evaluated left to right, so asked is read after call() has
                // finished. Leaving the using stops and disposes the timer.
                return (call(), asked);
            }
        }

        /// <summary>Pixel widths of the images placed on the second page (the certificate), widest first.</summary>
        static List<int> ImageWidths(string file)
        {
            // Import mode is enough to read the resource dictionaries of a page.
            using (var doc = PdfReader.Open(file, PdfDocumentOpenMode.Import))
            {
                // Page index 1 is the certificate, because page 0 is the cover.
                var xObjects = doc.Pages[1].Resources.Elements.GetDictionary("/XObject");
                // Keeps only XObjects whose subtype is Image and sorts their widths descending, so
                // index 0 is the widest image on the page.
                return xObjects.Elements.Keys.Select(k => xObjects.Elements.GetDictionary(k))
                    .Where(x => x.Elements.GetName("/Subtype") == "/Image")
                    .Select(x => x.Elements.GetInteger("/Width")).OrderByDescending(w => w).ToList();
            }
        }

        [Fact]
        public void PG1_CuSignatureSizeFollowsTheAnswer()
        {
            // A unique file name per run, so runs do not share a database.
            string db = Path.Combine(Path.GetTempPath(), "pg1-" + Guid.NewGuid().ToString("N") + ".sqlite");
            // Creates the schema for the persistent classes of the model assembly in the new file.
            IDataLayer layer = XpoUtils.CreateDatabaseAndDataLayer(SQLiteConnectionProvider.GetConnectionString(db), typeof(CertificazioneUnica).Assembly);
            using (var uow = new UnitOfWork(layer))
            {
                var studio = new StudioAmministratori(uow) { PartitaIva = "01234567890" };
                // A blank 600 × 160 bitmap whose stored size is set to match.
                new Amministratore(uow) { Studio = studio, CodiceFiscale = "RSSMRA80A01F205X", FirmaDigitale = new Bitmap(600, 160), FirmaDigitaleLarghezza = 600, FirmaDigialeAltezza = 160 };
                var condominio = new Condominio(uow) { Studio = studio, Denominazione = "CONDOMINIO VIA ROMA 1", CodiceFiscale = "80012345678" };
                var cu = new CU_2025 { AnnoRiferimento = 2024 };
                cu.Sostituto.CodiceFiscale = "80012345678";
                cu.Firmatario.CodiceFiscale = "RSSMRA80A01F205X";
                cu.Certificazioni.Add(new CU_2025_Certificazione { CodiceFiscale = "VRDLGU70B02F205Y", Cognome = "VERDI", AmmontareLordoCorrisposto = 100m });
                var modello = new CertificazioneUnica(uow) { Condominio = condominio, AnnoRiferimento = 2024, XmlData = cu.SaveToXml() };
                // Committed, so the office, administrator and condominium exist in the database as
                // well as in the unit of work.
                uow.CommitChanges();

                // "Yes, resize": half the stored 600 x 160; "no": fitted into 250 x 70.
                var yes = Answering(DialogResult.Yes, () => CUPdfWriter.GetGeneratorePdf(2024).GeneraPdf(modello, true));
                // One box per generation: each run is asked exactly once.
                Assert.Equal(1, yes.Asked);
                // 600 / 2 = 300 pixels wide.
                Assert.Equal(300, ImageWidths(yes.Result)[0]);
                var no = Answering(DialogResult.No, () => CUPdfWriter.GetGeneratorePdf(2024).GeneraPdf(modello, true));
                Assert.Equal(1, no.Asked);
                // Fitting 600 × 160 into 250 × 70 uses the smaller scale, min(250/600, 70/160) ≈
                // 0.417, which gives a width of 250 and a height of about 67.
                Assert.Equal(250, ImageWidths(no.Result)[0]);
            }
            // The data layer is disposed first, so the connection no longer holds the file when it
            // is deleted.
            layer.Dispose();
            File.Delete(db);
        }

        [Fact]
        public void PG2_M770WithStAndSx()
        {
            // The model's Condominio and Amministratore are used without being assigned, so the
            // constructor provides them.
            var mod = new Modello770_2025(_session);
            mod.Condominio.CodiceFiscale = "80012345678";
            mod.Condominio.Denominazione = "CONDOMINIO VIA ROMA 1";
            mod.Amministratore.Cognome = "ROSSI";
            mod.Amministratore.CodiceFiscaleEnte = "01234567890";
            // 13 payment rows: twelve fit on an ST page, the 13th opens a second one.
            for (int mese = 1; mese <= 13; mese++)
                mod.RigheST.Add(new Modello770_2025_RighaST(_session) { Anno = mese <= 12 ? 2024 : 2025, Mese = mese <= 12 ? mese : 1, RitenuteOperate = 100.555m, ImportoVersato = 100.555m, CodiceTributo = "1040" });
            // SX is refreshed only after all thirteen ST rows exist.
            mod.AggiornaSX();

            IM770PdfWriter writer = M770PdfWriter.GetGeneratorePdf(2024);
            Assert.IsType<M770Pdf2025>(writer);
            List<string> pages = PdfText.Pages(writer.GeneraPdf(mod));

            // Cover, two front pages, two ST pages, two SX pages.
            Assert.Equal(7, pages.Count);
            Assert.Contains("CONDOMINIO VIA ROMA 1", pages[1]);
            Assert.Contains("ROSSI", pages[1]);
            Assert.Contains("01234567890", pages[1]);
            // The first ST page holds the twelve 2024 rows and the second the January 2025 row.
            Assert.Equal(12, CountOf(pages[3], "1040"));
            Assert.Equal(1, CountOf(pages[4], "1040"));
            Assert.Contains(Importo(100.55m), pages[4]);
            Assert.Contains("2025", pages[4]);
            Assert.Contains("80012345678", pages[5]);
            // A 770 of another year gets no file from this layout.
            Assert.Null(M770PdfWriter.GetGeneratorePdf(2023).GeneraPdf(mod));
        }

        [Fact]
        public void PG3_AcPerYearAndType()
        {
            var condominio = NuovoCondominio();
            condominio.Studio = new StudioAmministratori(_session) { PartitaIva = "01234567890" };
            condominio.Amministratore = new Amministratore(_session) { CodiceFiscale = "RSSMRA80A01F205X" };
            var ac = new ModelloAc(_session) { Condominio = condominio, Anno = 2023, CodiceFiscale = "80012345678", Denominazione = "CONDOMINIO VIA ROMA 1", Foglio = "12" };
            for (int i = 1; i <= 7; i++)
                ac.Righe.Add(new RigaModelloAc(_session) { CognomeDenominazione = "FORNITORE " + i, CodiceFiscale = "0000000000" + i, Importo = 1000m * i });

            // 2023 uses the versioned layout (backgrounds of 2024); PF holds 6 suppliers a page, SC 7.
            IAcPdfWriter writer = AcPdfWriter.GetGeneratorePdf(2023);
            Assert.IsType<AcPdfVersione1>(writer);
            List<string> pf = PdfText.Pages(writer.GeneraPdf(ac, ModelloAcTipoPdf.PF));
            Assert.Equal(2, pf.Count);
            Assert.Contains("RSSMRA80A01F205X", pf[0]);
            Assert.Contains("FORNITORE 6", pf[0]);
            Assert.Contains("FORNITORE 7", pf[1]);
            // The amount is printed as whole euros with a thousands separator.
            Assert.Contains(string.Format("{0:€ #,##0}", 7000m), pf[1]);

            List<string> sc = PdfText.Pages(AcPdfWriter.GetGeneratorePdf(2023).GeneraPdf(ac, ModelloAcTipoPdf.SC));
            Assert.Single(sc);
            Assert.Contains("01234567890", sc[0]);
            // The SC print carries the office's VAT number but not the administrator's tax code.
            Assert.DoesNotContain("RSSMRA80A01F205X", sc[0]);

            // An older year keeps its own layout class.
            IAcPdfWriter writer2017 = AcPdfWriter.GetGeneratorePdf(2017);
            Assert.IsType<AcPdf2018>(writer2017);
            Assert.Equal(2, PdfText.Pages(writer2017.GeneraPdf(ac, ModelloAcTipoPdf.PF)).Count);

            // A building with no payees still gets its own data on the 2012 layout (years 2010-2011).
            var vuoto = new ModelloAc(_session) { Condominio = condominio, Anno = 2011, CodiceFiscale = "80012345678", Denominazione = "CONDOMINIO VIA ROMA 1", Foglio = "12" };
            IAcPdfWriter writer2011 = AcPdfWriter.GetGeneratorePdf(2011);
            Assert.IsType<AcPdf2012>(writer2011);
            // Even with no rows, the 2012 layout produces exactly one page.
            string vuotoText = Assert.Single(PdfText.Pages(writer2011.GeneraPdf(vuoto, ModelloAcTipoPdf.PF)));
            Assert.Contains("80012345678", vuotoText);
            Assert.Contains("CONDOMINIO VIA ROMA 1", vuotoText);
        }

        [Fact]
        public void PG4_IsaAa56AndFisconline()
        {
            var isa = new ModelloISA { CodiceFiscale = "80012345678", AnnoRiferimento = 2023 };
            isa.Righe.Add(new StudiSettoreRigaRisultato { Codice = "C08", Valore = 12 });
            isa.Righe.Add(new StudiSettoreRigaRisultato { Codice = "C10", Valore = 3500 });
            IISAPdfWriter isaWriter = ISAPdfWriterFactory.GetInstance(2023);
            Assert.IsType<ISAPdfV1>(isaWriter);
            string isaText = PdfText.All(isaWriter.GeneraPdf(isa));
            Assert.Contains("80012345678", isaText);
            Assert.Contains("12", isaText);
            // Money values print as whole euros, while the count 12 prints as a plain number.
            Assert.Contains(string.Format("{0:€ #,0}", 3500m), isaText);
            // No ISA writer exists for 2019: the factory returns null.
            Assert.Null(ISAPdfWriterFactory.GetInstance(2019));

            var aa = new ModelloAA
            {
                CodiceFiscale = "80012345678", operazione = 2, Data = new DateTime(2021, 5, 4), BDenominazione = "CONDOMINIO VIA ROMA 1",
                Intermediario = true, CFIntermediario = "RSSMRA80A01F205X", TipoPredisposizione = TipoPredisposizione.Contribuente,
            };
            List<string> aaPages = PdfText.Pages(TormeRa.PdfGenerators.AgenziaEntrate.AA5_6.PdfWriterFactory.GetInstance(2021).GeneraPdf(aa));
            Assert.Equal(2, aaPages.Count);
            Assert.Contains("CONDOMINIO VIA ROMA 1", aaPages[0]);
            // The date is printed as ddMMyyyy.
            Assert.Contains("04052021", aaPages[0]);
            // The intermediary's tax code goes on the second page.
            Assert.Contains("RSSMRA80A01F205X", aaPages[1]);

            var adesione = new ModelloAdesione { CodiceFiscale = "80012345678", CognomeNome = "ROSSI MARIO", LCodiceFiscale = "01234567890", operazione = "1,3" };
            for (int i = 1; i <= 5; i++)
                adesione.GestoriIncaricati.Add(new GestoreIncaricato { CodiceFiscale = "GSTCF0000000000" + i, Cognome = "GESTORE" + i, DataNascita = new DateTime(1970, 1, i) });
            // Four managers a page after the request page: 5 managers give 1 + 2 pages.
            List<string> fisconline = PdfText.Pages(TormeRa.PdfGenerators.AgenziaEntrate.Fisconline.PdfWriterFactory.GetInstance(2021).GeneraPdf(adesione));
            Assert.Equal(3, fisconline.Count);
            Assert.Contains("ROSSI MARIO", fisconline[0]);
            Assert.Contains("GESTORE4", fisconline[1]);
            Assert.Contains("GESTORE5", fisconline[2]);
            Assert.Contains("05011970", fisconline[2]);
        }

        [Fact]
        public void PG5_CreditTransferPerUnitPages()
        {
            var cessione = new CessioneCreditoRiqualificazioneEnergetica2024
            {
                CodiceFiscaleCondominio = "80012345678",
                TipologiaInterventoDetrazione = TipologiaInterventoDetrazione.TIPO_1,
                DataImpegno = new DateTime(2025, 3, 1),
            };
            // One cadastral unit shared by all five beneficiaries.
            var unita = new CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali { CodiceComune = "F205", Foglio = "12", ParticellaA = "34" };
            for (int i = 1; i <= 5; i++)
                cessione.Beneficiari.Add(new CessioneCreditoRiqualificazioneEnergetica2024Beneficiario(unita)
                {
                    CodiceFiscaleCondominoBeneficiario = "BENEFICIARIO000" + i, TipologiaOpzione = "B", SpesaSostenuta = 10000 * i,
                    AmmontareCreditoCedutoOScontatoBeneficiario = 6500 * i, CodiceFiscaleCessionarioOFornitoreSconto = "01234567890",
                    DataEsercizioOpzione = new DateTime(2025, 2, 10), TipologiaCessionario = TipologiaCessionario.TIPO_2,
                });

            IRiqualificazioneEnergeticaPdfWriter writer = RiqualificazioneEnergeticaPdfWriter.GetGeneratorePdf(2025);
            Assert.IsType<RiqualificazioneEnergeticaPdf2024>(writer);
            List<string> pages = PdfText.Pages(writer.GeneraPdf((ICessioneCreditoRiqualificazioneEnergetica)cessione));

            // Cover, then per unit one page for every 4 owners by every 4 transferees: 1 + 2 x 2.
            Assert.Equal(5, pages.Count);
            Assert.Contains("80012345678", pages[0]);
            Assert.Contains("01032025", pages[0]);
            Assert.Contains("F205", pages[1]);
            Assert.Contains("BENEFICIARIO0004", pages[1]);
            // Beneficiary 4 spent 10000 × 4 = 40000, printed with the current culture's thousands
            // separator.
            Assert.Contains((40000).ToString("N0"), pages[1]);
            Assert.Contains("10022025", pages[1]);
            Assert.DoesNotContain("BENEFICIARIO0005", pages[1]);
            Assert.Contains("BENEFICIARIO0005", pages[4]);
            // Beneficiary 5's transferred credit is 6500 × 5 = 32500.
            Assert.Contains((32500).ToString("N0"), pages[4]);
            // No writer for 2019: the factory returns null.
            Assert.Null(RiqualificazioneEnergeticaPdfWriter.GetGeneratorePdf(2019));
        }

        [Fact]
        public void PG6_F24AndPrivacyQuestionnaire()
        {
            var f24 = new ModelloF24(_session)
            {
                Condominio = NuovoCondominio(),
                ContoCorrente = new ContoCorrenteCondominio(_session) { Istituto = "BANCA DI PROVA", Abi = "03069", Cab = "09606" },
                DataVersamento = new DateTime(2025, 3, 17),
            };
            f24.RigheErario.Add(new RigaErario(_session) { CodiceTributo = "1040", AnnoRiferimento = 2025, Rateazione = "0002", ImportoDebito = 100m });
            // Same code, year and instalment as the row above, so the two are expected to merge:
            // 100 + 50.5 = 150.50.
            f24.RigheErario.Add(new RigaErario(_session) { CodiceTributo = "1040", AnnoRiferimento = 2025, Rateazione = "0002", ImportoDebito = 50.5m });

            string file = new F24PdfWriter().GeneraPdf(f24);

            List<string> pages = PdfText.Pages(file);
            // Three pages, each checked for the same bank, condominium, row and date.
            Assert.Equal(3, pages.Count);
            foreach (string page in pages)
            {
                Assert.Contains("BANCA DI PROVA", page);
                Assert.Contains("80012345678", page);
                Assert.Contains("MILANO", page);
                // The two rows with the same code, year and instalment print as one line of 150.50.
                Assert.Equal(1, CountOf(page, "1040"));
                Assert.Contains(Importo(150.50m), page);
                Assert.Contains("17032025", page);
            }

            var questionario = new QuestionarioAdeguamentoGiuridicoModel { Denominazione = "Studio Rossi", PartitaIVA = "01234567890", NumDipendenti = 3 };
            // Only the first data controller is filled in.
            questionario.TitolariTrattamento[0] = new DatiAnagraficiBaseNominePrivacy { Nome = "Mario Rossi", Indirizzo = "Via Po 2", CodiceFiscale = "RSSMRA80A01F205X" };
            List<string> privacy = PdfText.Pages(new QuestionarioAdeguamentoGiuridico().GeneraPdf(questionario));
            Assert.Equal(4, privacy.Count);
            // The name is printed in upper case on the first page.
            Assert.Contains("STUDIO ROSSI", privacy[0]);
            Assert.Contains("Mario Rossi - Via Po 2 - RSSMRA80A01F205X", privacy[1]);

            // Each data category has its own box on page 3: the special-category flag ticks one box only.
            int Spunte(int pagina = 2) => PdfText.Placed(new QuestionarioAdeguamentoGiuridico().GeneraPdf(questionario), pagina).Count(x => x.Text == "X");
            // A baseline, so the checks count only the ticks added by each flag, whatever the
            // defaults print.
            int senzaCategorie = Spunte();
            questionario.DatiParticolariChecked = true;
            Assert.Equal(senzaCategorie + 1, Spunte());
            questionario.DatiGiudiziariChecked = questionario.DatiMinoriChecked = true;
            // Two more flags give two more ticks: 3 over the baseline.
            Assert.Equal(senzaCategorie + 3, Spunte());
            // Electronic processing and surveillance tick their own box only (pages 3 and 4).
            questionario.ElettronicaModalitaTrattamento = true;
            Assert.Equal(senzaCategorie + 4, Spunte());
            // The surveillance tick is counted against its own baseline on page index 3.
            int senzaMisure = Spunte(3);
            questionario.VigilanzaMisureGeneraliChecked = true;
            Assert.Equal(senzaMisure + 1, Spunte(3));
        }

        [Fact]
        public void PG6_F24IciDeductionOnce()
        {
            var f24 = new ModelloF24(_session)
            {
                Condominio = NuovoCondominio(),
                ContoCorrente = new ContoCorrenteCondominio(_session) { Istituto = "BANCA DI PROVA", Abi = "03069", Cab = "09606" },
                DataVersamento = new DateTime(2025, 6, 16),
            };
            f24.RigheIci.Add(new RigaIci(_session) { CodiceEnte = "F205", CodiceTributo = "3918", AnnoRiferimento = "2025", ImportoDebito = 300m, DetrazioneIci = 40m });
            // Deductions 40 and 35 are expected only as their total, 75.
            f24.RigheIci.Add(new RigaIci(_session) { CodiceEnte = "F205", CodiceTributo = "3918", AnnoRiferimento = "2025", ImportoDebito = 500m, DetrazioneIci = 35m });

            string file = new F24PdfWriter().GeneraPdf(f24);

            // The section has one deduction box: it shows the rows' total, once.
            List<string> testi = PdfText.Placed(file, 0).Select(x => x.Text).ToList();
            Assert.Single(testi, Importo(75m));
            Assert.DoesNotContain(Importo(40m), testi);
            Assert.DoesNotContain(Importo(35m), testi);
        }

        /// <summary>
        /// Counts non-overlapping occurrences from the length removed by Replace. For example,
        /// "1040 x 1040" loses 8 characters, and 8 / 4 = 2.
        /// </summary>
        static int CountOf(string text, string value) => (text.Length - text.Replace(value, "").Length) / value.Length;
    }
}
