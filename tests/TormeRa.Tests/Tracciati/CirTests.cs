/*
 * Builds a condominium credit-transfer request for the 2021 and the 2023 CIR layouts and compiles
 * it with the matching TracciatoCIR writer. It then checks both outputs that one Compila call
 * feeds: the fixed-width file from GeneraFile and the key/value JSON from GeneraJsonFile. Both
 * layouts go through one shared verification helper, so they must place the same data at the same
 * offsets and under the same keys. The constructor switches the thread culture to Italian and
 * Dispose restores it, because amount formatting depends on culture. Two further tests check
 * single-field rules: upper-casing of a code and truncation of unit codes to 16 characters.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali.CIR_2021;
using TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali.CIR_2023;

namespace TormeRa.Tests.Tracciati
{
    /// <summary>
    /// Credit-transfer notices (TR2): TracciatoCIR2021/2023 compiled from a condominium transfer with two owners on one
    /// unit and one transferee; the fixed-width file (A, B, C…, Z, 1898 characters) and the JSON with the same data.
    /// </summary>
    public class CirTests : IDisposable
    {
        /// <summary>
        /// The condominium's 11-character code appears both as declarant and as building, the two
        /// 16-character codes are the owners, and the last 11-character code is the transferee of
        /// both credits.
        /// </summary>
        const string CfCondominio = "97012345678", CfAmministratore = "BNCNNA70C45L219X", CfRossi = "RSSMRA60A01L219K", CfVerdi = "VRDLGU65B02L219P", CfBanca = "01234567890";

        // The program runs with the Italian culture: amounts are grouped with dots, which the writers strip.
        readonly CultureInfo _cultura = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// xUnit builds a fresh instance for every test, so this runs before each one; the field
        /// initializer above has already captured the culture that Dispose puts back.
        /// </summary>
        public CirTests() => Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
        public void Dispose() => Thread.CurrentThread.CurrentCulture = _cultura;

        /// <summary>
        /// Blank lines, such as a trailing empty line, are dropped so that each element is exactly
        /// one record.
        /// </summary>
        static string[] Righe(string file) => File.ReadAllLines(file).Where(r => r.Length > 0).ToArray();

        /// <summary>
        /// The credit parameter is the first owner's credit; it is expected both in that owner's
        /// C-record field and in the first transferee entry of the JSON.
        /// </summary>
        static void VerificaFileEJson(string file, string json, int creditoRossi)
        {
            var righe = Righe(file);
            // There is exactly one each of A, B, C and Z, because both owners fit in a single C
            // record.
            Assert.Equal("ABCZ", string.Concat(righe.Select(r => r[0])));
            Assert.All(righe, r => Assert.Equal(1898, r.Length));
            Assert.Equal(CfCondominio, righe[0].Substring(22, 16).Trim());              // supplier type 01: the declarant
            // The B record holds the condominium code twice, at offset 1 and again at offset 238.
            Assert.Equal(CfCondominio, righe[1].Substring(1, 16).Trim());
            Assert.Equal(CfCondominio, righe[1].Substring(238, 16).Trim());
            // The C record's field area starts at offset 89. It is made of 24-character cells,
            // each an 8-character field code followed by a 16-character value, so 1800 characters
            // hold 75 cells.
            var c = righe[2].Substring(89, 1800);
            // Text values are left-aligned and padded to 16 characters, so the unit code is "A1"
            // followed by 14 spaces.
            Assert.Contains("BB001000" + "A1".PadRight(16), c);
            Assert.Contains("CC001001" + CfRossi, c);
            Assert.Contains("CC002001" + CfVerdi, c);
            // Amounts are right-aligned in 16 characters. The spending field and the credit field
            // are adjacent in the expected text, so this check also fixes their order.
            Assert.Contains("CC001003" + "18000".PadLeft(16) + "CC001004" + creditoRossi.ToString().PadLeft(16), c);   // spent, credit
            Assert.Contains("DD001001" + CfBanca.PadRight(16), c);
            // The Z record holds 18 digits at offset 15, read as two zero-padded nine-digit
            // counters.
            Assert.Equal("000000001000000001", righe[3].Substring(15, 18));              // one B, one C

            // JSON keys are the field code followed by an 8-digit module number, here 00000001;
            // header fields use keys that start with '#'.
            var j = JObject.Parse(json);
            Assert.Equal(CfCondominio, (string)j["#B015"]);
            Assert.Equal("A1", (string)j["BB00100000000001"]);
            Assert.Equal(CfVerdi, (string)j["CC00200100000001"]);
            // With the Italian culture active, this confirms that 18000 reaches the JSON as plain
            // "18000".
            Assert.Equal(("18000", creditoRossi.ToString()), ((string)j["CC00100300000001"], (string)j["CC00100400000001"]));
            Assert.Equal(creditoRossi.ToString(), (string)j["DD00100300000001"]);            // one transferee entry per owner
            // The second transferee entry carries the second owner's credit of 1000.
            Assert.Equal("1000", (string)j["DD00200300000001"]);
        }

        [Fact]
        public void TR2_Cir2021FileEJson()
        {
            // A total expense of 30000 is split between two owners, 18000 and 12000, on the same
            // unit; the credits of 1500 and 1000 both go to the same bank code.
            var cessione = new CessioneCreditoRiqualificazioneEnergetica2021
            {
                TipologiaFornitore = "01", CodiceFiscaleCondominio = CfCondominio, CodiceFiscaleAmministratoreOIncaricato = CfAmministratore, EMailAmministratoreOIncaricato = "anna@studio.it",
                TipologiaInterventoDetrazione = TipologiaInterventoDetrazione.TIPO_1, ImportoComplessivaSpesaSostenuta = 30000, AnnoSostenimentoSpesa = 2023, PrimoAnnoSostenimentoSpesa = 2023,
            };
            // Both owners share this one cadastral object, so both fall under the single unit code
            // A1 checked in BB001.
            var dc = new CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali { CodiceUnita = "A1", CodiceComune = "L219", Foglio = "12", ParticellaA = "345", Subalterno = "6" };
            cessione.Beneficiari.Add(new CessioneCreditoRiqualificazioneEnergetica2021Beneficiario(dc) { CodiceFiscaleCondominoBeneficiario = CfRossi, TipologiaOpzione = "C", SpesaSostenuta = 18000, AmmontareCreditoCedutoOScontatoBeneficiario = 1500, CodiceFiscaleCessionarioOFornitoreSconto = CfBanca, DataEsercizioOpzione = new DateTime(2024, 3, 1) });
            cessione.Beneficiari.Add(new CessioneCreditoRiqualificazioneEnergetica2021Beneficiario(dc) { CodiceFiscaleCondominoBeneficiario = CfVerdi, TipologiaOpzione = "C", SpesaSostenuta = 12000, AmmontareCreditoCedutoOScontatoBeneficiario = 1000, CodiceFiscaleCessionarioOFornitoreSconto = CfBanca, DataEsercizioOpzione = new DateTime(2024, 3, 1) });
            var tracciato = new TracciatoCIR2021();
            var file = Path.GetTempFileName();

            // Compila fills the writer from the request, and both outputs below are generated from
            // that state.
            tracciato.Compila(cessione);
            tracciato.GeneraFile(file);

            VerificaFileEJson(file, tracciato.GeneraJsonFile(), 1500);
        }

        [Fact]
        public void TR2_Cir2023FileEJson()
        {
            // The data are the same as in the 2021 test but use the 2023 types, so the shared
            // helper confirms that the two layouts agree on every checked field.
            var cessione = new CessioneCreditoRiqualificazioneEnergetica2023
            {
                TipologiaFornitore = "01", CodiceFiscaleCondominio = CfCondominio, CodiceFiscaleAmministratoreOIncaricato = CfAmministratore, EMailAmministratoreOIncaricato = "anna@studio.it",
                TipologiaInterventoDetrazione = TipologiaInterventoDetrazione.TIPO_1, ImportoComplessivaSpesaSostenuta = 30000, AnnoSostenimentoSpesa = 2023, PrimoAnnoSostenimentoSpesa = 2023,
            };
            var dc = new CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali { CodiceUnita = "A1", CodiceComune = "L219", Foglio = "12", ParticellaA = "345", Subalterno = "6" };
            cessione.Beneficiari.Add(new CessioneCreditoRiqualificazioneEnergetica2023Beneficiario(dc) { CodiceFiscaleCondominoBeneficiario = CfRossi, TipologiaOpzione = "C", SpesaSostenuta = 18000, AmmontareCreditoCedutoOScontatoBeneficiario = 1500, CodiceFiscaleCessionarioOFornitoreSconto = CfBanca, DataEsercizioOpzione = new DateTime(2024, 3, 1) });
            cessione.Beneficiari.Add(new CessioneCreditoRiqualificazioneEnergetica2023Beneficiario(dc) { CodiceFiscaleCondominoBeneficiario = CfVerdi, TipologiaOpzione = "C", SpesaSostenuta = 12000, AmmontareCreditoCedutoOScontatoBeneficiario = 1000, CodiceFiscaleCessionarioOFornitoreSconto = CfBanca, DataEsercizioOpzione = new DateTime(2024, 3, 1) });
            var tracciato = new TracciatoCIR2023();
            var file = Path.GetTempFileName();

            tracciato.Compila(cessione);
            tracciato.GeneraFile(file);

            VerificaFileEJson(file, tracciato.GeneraJsonFile(), 1500);
        }

        /// <summary>A 2021 Superbonus intervention on a building with restrictions carries its ENEA code, upper-cased.</summary>
        [Fact]
        public void Cir2021SuperbonusConRestrizioniPortaCodiceEnea()
        {
            // A type 5 intervention flagged as Superbonus on a building with restrictions, with
            // the ENEA code written in lower case.
            var cessione = new CessioneCreditoRiqualificazioneEnergetica2021
            {
                TipologiaFornitore = "01", CodiceFiscaleCondominio = CfCondominio, TipologiaInterventoDetrazione = TipologiaInterventoDetrazione.TIPO_5, AnnoSostenimentoSpesa = 2021, PrimoAnnoSostenimentoSpesa = 2021,
                InterventoSuperbonus = true, ImmobileConRestrizioniEdilizie = true, CodiceIdentificativoENEA = "enea5sb",
            };
            cessione.Beneficiari.Add(new CessioneCreditoRiqualificazioneEnergetica2021Beneficiario(new CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali { CodiceUnita = "A1", CodiceComune = "L219" }) { CodiceFiscaleCondominoBeneficiario = CfRossi, TipologiaOpzione = "C", SpesaSostenuta = 18000, AmmontareCreditoCedutoOScontatoBeneficiario = 1500, CodiceFiscaleCessionarioOFornitoreSconto = CfBanca });
            var tracciato = new TracciatoCIR2021();

            tracciato.Compila(cessione);

            var j = JObject.Parse(tracciato.GeneraJsonFile());
            // Both boolean flags are written as "1".
            Assert.Equal(("1", "1"), ((string)j["#B036"], (string)j["#B037"]));
            // The lower-case input comes out upper-cased.
            Assert.Equal("ENEA5SB", (string)j["#B027"]);
        }

        /// <summary>A unit code over 16 characters with no backslash keeps its first 16 characters.</summary>
        [Fact]
        public void CodiceUnitaLungoSenzaBarraTroncatoA16()
        {
            // This code is 19 characters long and has no backslash, so the expected value is its
            // first 16 characters, "FOGLIO12PART345S".
            const string codice = "FOGLIO12PART345SUB6";
            var c2021 = new CessioneCreditoRiqualificazioneEnergetica2021
            {
                TipologiaFornitore = "01", CodiceFiscaleCondominio = CfCondominio, TipologiaInterventoDetrazione = TipologiaInterventoDetrazione.TIPO_1, AnnoSostenimentoSpesa = 2023, PrimoAnnoSostenimentoSpesa = 2023,
            };
            c2021.Beneficiari.Add(new CessioneCreditoRiqualificazioneEnergetica2021Beneficiario(new CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali { CodiceUnita = codice, CodiceComune = "L219" }) { CodiceFiscaleCondominoBeneficiario = CfRossi, TipologiaOpzione = "C", SpesaSostenuta = 18000, AmmontareCreditoCedutoOScontatoBeneficiario = 1500, CodiceFiscaleCessionarioOFornitoreSconto = CfBanca });
            var c2023 = new CessioneCreditoRiqualificazioneEnergetica2023
            {
                TipologiaFornitore = "01", CodiceFiscaleCondominio = CfCondominio, TipologiaInterventoDetrazione = TipologiaInterventoDetrazione.TIPO_1, AnnoSostenimentoSpesa = 2023, PrimoAnnoSostenimentoSpesa = 2023,
            };
            c2023.Beneficiari.Add(new CessioneCreditoRiqualificazioneEnergetica2023Beneficiario(new CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali { CodiceUnita = codice, CodiceComune = "L219" }) { CodiceFiscaleCondominoBeneficiario = CfRossi, TipologiaOpzione = "C", SpesaSostenuta = 18000, AmmontareCreditoCedutoOScontatoBeneficiario = 1500, CodiceFiscaleCessionarioOFornitoreSconto = CfBanca });
            var t2021 = new TracciatoCIR2021();
            var t2023 = new TracciatoCIR2023();

            t2021.Compila(c2021);
            t2023.Compila(c2023);

            // Both layouts must truncate in the same way, so the same expected value is used for
            // each.
            Assert.Equal(codice.Substring(0, 16), (string)JObject.Parse(t2021.GeneraJsonFile())["BB00100000000001"]);
            Assert.Equal(codice.Substring(0, 16), (string)JObject.Parse(t2023.GeneraJsonFile())["BB00100000000001"]);
        }
    }
}
