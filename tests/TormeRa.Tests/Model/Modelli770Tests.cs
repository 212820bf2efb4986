/*
 * Builds 770 returns, single-certification records and other tax models, then checks what they
 * compute and keep. This covers the SX summary derived from the ST rows, signer and intermediary
 * updates, the commitment date, the activity code, the communication type and the export file
 * names. Returns are filled through their update methods, committed in one UnitOfWork and read
 * back by key in another, so the assertions cover saved values. A reflection-built theory repeats
 * the save-and-read check on every concrete return type in the model assembly, while the smaller
 * tests exercise single rules on unsaved objects.
 */
using System.Linq;
using DevExpress.Xpo;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024;
using TormeRa.Common.Enums.CertificazioneUnica;
using TormeRa.Model.AgenziaEntrate.AA5_6;
using TormeRa.Model.AgenziaEntrate.AC;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.AgenziaEntrate.Fisconline;
using TormeRa.Model.AgenziaEntrate.ISA;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2020;
using TormeRa.Model.AgenziaEntrate.M770.A2025;
using TormeRa.Model.Condomini;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// Tax models (MO3): a 770 return saved with its ST rows and SX summary, signer and intermediary
    /// updates, the CU record read back by year, and the export file names of AC/ISA/AA/Adesione.
    /// </summary>
    public class Modelli770Tests
    {
        // One database per class: the tests of a class run one after another and use their own objects.
        static readonly IDataLayer _dl = ModelDb.Crea();

        [Fact]
        public void MO3_Modello770SxFirmatarioCuENomiFile()
        {
            Guid id;
            // Two ST rows as named tuples; the expected totals are computed from them below rather
            // than written out.
            var righe = new[] { (versato: 1000m, ritenute: 950m, interessi: 10m, eccesso: 50m), (versato: 300m, ritenute: 320m, interessi: 0m, eccesso: 0m) };
            using (var uow = new UnitOfWork(_dl))
            {
                var condominio = new Condominio(uow) { Denominazione = "Condominio: Aurora" };
                var m = new Modello770_2025(uow) { CondominioModello = condominio, AnnoRiferimento = 2024 };
                foreach (var r in righe)
                    m.RigheST.Add(new Modello770_2025_RighaST(uow) { ImportoVersato = r.versato, RitenuteOperate = r.ritenute, Interessi = r.interessi, VersamentoEccessoUtilizzato = r.eccesso });
                m.ProspettoSX.SX1_1 = 20m;
                m.ProspettoSX.SX4_1 = 7m;
                m.ProspettoSX.SX4_2 = 2m;
                // AggiornaSX runs after the rows and the SX1_1, SX4_1 and SX4_2 inputs are set, so
                // the derived fields are computed from them before the commit.
                m.AggiornaSX();
                m.AggiornaDatiFirmatario(new DatiFirmatario { CodiceFiscale = "RSSMRA80A01H501U", Cognome = "Rossi", Nome = "Mario", CodiceCarica = "13" });
                m.AggiornaDatiIntermediario(new DatiIntermediario { CodiceFiscale = "01234567890", InvioImpegno = "1", RicezioneAvvisoTelematico = true });
                m.SetDataImpegno(new DateTime(2025, 10, 1));
                uow.CommitChanges();
                id = m.Id;
            }

            // Worked: (1000 + 50 − 950 − 10) + (300 + 0 − 320 − 0) = 90 − 20 = 70.
            var netto = righe.Sum(r => r.versato + r.eccesso - r.ritenute - r.interessi);
            using (var uow = new UnitOfWork(_dl))
            {
                var m = uow.GetObjectByKey<Modello770_2025>(id);
                Assert.Equal(netto, m.ProspettoSX.SX1_2);
                // Worked: 20 + 70 + 7 − 2 = 95, so SX4_1 adds to the credit and SX4_2 takes from
                // it.
                Assert.Equal(20m + netto + 7m - 2m, m.CreditiDaUtilizzare);
                // Worked: (1000 − 950 − 10) + (300 − 320 − 0) = 40 − 20 = 20; the excess used is
                // not part of this total.
                Assert.Equal(righe.Sum(r => r.versato - r.ritenute - r.interessi), m.VersamentiInEccesso);
                Assert.Equal(2, m.NumeroRigheST);
                Assert.Equal("Rossi", m.Amministratore.Cognome);
                Assert.Equal("13", m.Amministratore.CodiceCarica);
                Assert.Equal("01234567890", m.CodiceFiscaleIntermediario);
                Assert.True(m.RicezioneAvvisoTelematico);
                Assert.Equal(new DateTime(2025, 10, 1), m.GetDataImpegno());
                // The colon in the condominium name is dropped from the file name.
                Assert.Equal("Condominio Aurora - 770-2024.pdf", m.NomeFileConEstensione);

                // CU of income year 2023 is stored as the 2024 layout and read back by year.
                var cu = new CU_2024 { AnnoRiferimento = 2023, Sostituzione = true };
                cu.Certificazioni.Add(new CU_2024_Certificazione { CodiceFiscale = "VRDLGU75B02F205X", Cognome = "Verdi", RitenuteAcconto = 40m });
                var cert = new CertificazioneUnica(uow) { Condominio = m.CondominioModello, AnnoRiferimento = 2023, XmlData = cu.SaveToXml() };
                // SetXmlData fills TipoComunicazione and Certificazioni from the XML, so both are
                // read only after this call.
                cert.SetXmlData();
                Assert.Equal(TipoComunicazione.Sostitutiva, cert.TipoComunicazione);
                var letta = Assert.Single(cert.Certificazioni);
                Assert.Equal("VRDLGU75B02F205X", letta.CodiceFiscale);
                Assert.Equal(40m, letta.RitenuteAcconto);
                // The certificate's file name uses its own reference year, 2023.
                Assert.Equal("Condominio Aurora - CU2023.pdf", cert.NomeFileConEstensione);

                Assert.Equal("Condominio Aurora - Modello AC - 2024.pdf", new ModelloAc(uow) { Condominio = m.CondominioModello, Anno = 2024 }.NomeFileConEstensione);
            }
            // These models are built without a session. The expected names show that a slash and a
            // question mark are dropped from the description.
            Assert.Equal("Studio ab - ISA-2024.pdf", new ModelloISA { Descrizione = "Studio a/b", AnnoRiferimento = 2024 }.NomeFileConEstensione);
            Assert.Equal("Studio - AA5_6-2024.pdf", new ModelloAA { Descrizione = "Studio", AnnoRiferimento = 2024 }.NomeFileConEstensione);
            Assert.Equal("Studio - AbilitazioneFisconline-2024.pdf", new ModelloAdesione { Descrizione = "Studio?", AnnoRiferimento = 2024 }.NomeFileConEstensione);
        }

        /// <summary>A summary with only SX4_1 filled counts as filled, so the SX section is not left out of the return.</summary>
        [Fact]
        public void ProspettoSX_SoloSX4_1_Compilato()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var m = new Modello770_2025(uow);
                m.ProspettoSX.SX4_1 = 7m;
                Assert.True(m.ProspettoSX.Compilato);
            }
        }

        /// <summary>
        /// Collects every non-abstract subclass of Modello770Base in the model assembly, sorted by
        /// name. A new year's type is therefore tested without edits here, and the case order stays
        /// stable.
        /// </summary>
        public static TheoryData<Type> Anni770()
        {
            var anni = new TheoryData<Type>();
            foreach (var t in typeof(Modello770Base).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Modello770Base)) && !t.IsAbstract).OrderBy(t => t.Name))
                anni.Add(t);
            return anni;
        }

        /// <summary>Every year's return: signer, commitment date and activity code survive a save; an empty return has no credit.</summary>
        [Theory]
        [MemberData(nameof(Anni770))]
        public void Modello770_OgniAnno_SalvaERilegge(Type tipo)
        {
            Guid id;
            using (var uow = new UnitOfWork(_dl))
            {
                // Each type is built through a constructor that takes the session; a type without
                // one makes CreateInstance throw.
                var m = (Modello770Base)Activator.CreateInstance(tipo, uow);
                m.CondominioModello = new Condominio(uow) { Denominazione = "Aurora" };
                m.AggiornaDatiFirmatario(new DatiFirmatario { CodiceFiscale = "RSSMRA80A01H501U", Cognome = "Rossi" });
                m.AggiornaDatiIntermediario(new DatiIntermediario { CodiceFiscale = "01234567890" });
                m.SetDataImpegno(new DateTime(2025, 3, 1));
                m.SetCodiceAttivita("683200");
                // Called with no ST rows, so every total checked after the reload must be zero.
                m.AggiornaSX();
                uow.CommitChanges();
                id = m.Id;
            }
            using (var uow = new UnitOfWork(_dl))
            {
                var m = (Modello770Base)uow.GetObjectByKey(tipo, id);
                Assert.Equal(new DateTime(2025, 3, 1), m.GetDataImpegno());
                Assert.Equal(0m, m.CreditiDaUtilizzare);
                Assert.Equal(0, m.NumeroRigheST);
                Assert.Equal(0m, m.VersamentiInEccesso);
                // Read by reflection on the concrete type, so each type must expose public
                // properties with these names. A missing one makes GetProperty return null and the
                // test fail.
                var amministratore = tipo.GetProperty("Amministratore").GetValue(m);
                Assert.Equal("Rossi", amministratore.GetType().GetProperty("Cognome").GetValue(amministratore));
                var condominio = tipo.GetProperty("Condominio").GetValue(m);
                Assert.Equal("683200", condominio.GetType().GetProperty("CodiceAttivita").GetValue(condominio));
            }
        }

        [Fact]
        public void AggiornaDatiIntermediario_CampiVuotiNonCancellano_FirmatarioSovrascriveTutto()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var m = new Modello770_2025(uow);
                m.AggiornaDatiIntermediario(new DatiIntermediario { CodiceFiscale = "01234567890", NumeroIscrizioneAlboCaf = "123", InvioAvvisoTelematicoIntermediario = true });
                // Worked: a blank tax code and an empty albo number leave the earlier values in
                // place. The notice flag, left false here, still overwrites the earlier true.
                m.AggiornaDatiIntermediario(new DatiIntermediario { CodiceFiscale = " ", NumeroIscrizioneAlboCaf = "" });
                Assert.Equal("01234567890", m.CodiceFiscaleIntermediario);
                Assert.Equal("123", m.NumeroIscrizioneAlboCaf);
                Assert.False(m.InvioAvvisoTelematicoIntermediario);

                m.AggiornaDatiFirmatario(new DatiFirmatario { Cognome = "Rossi", Nome = "Mario" });
                // The second signer update replaces every field, so the first name set before is
                // gone.
                m.AggiornaDatiFirmatario(new DatiFirmatario { Cognome = "Bianchi" });
                Assert.Equal("Bianchi", m.Amministratore.Cognome);
                Assert.Null(m.Amministratore.Nome);
            }
        }

        [Fact]
        public void AggiornaSX_2020NonContaEccessoUtilizzato()
        {
            using (var uow = new UnitOfWork(_dl))
            {
                var m = new Modello770_2020(uow);
                // Worked: (1200 − 1000 − 50) + (800 − 900) = 150 − 100 = 50 in SX1_2. With SX1_5
                // at 10, the credit is 50 − 10 = 40.
                m.RigheST.Add(new Modello770_2020_RighaST(uow) { ImportoVersato = 1200m, RitenuteOperate = 1000m, Interessi = 50m });
                m.RigheST.Add(new Modello770_2020_RighaST(uow) { ImportoVersato = 800m, RitenuteOperate = 900m });
                m.ProspettoSX.SX1_5 = 10m;
                m.AggiornaSX();
                Assert.Equal(50m, m.ProspettoSX.SX1_2);
                Assert.Equal(40m, m.CreditiDaUtilizzare);
            }
        }

        [Theory]
        [InlineData(false, false, TipoComunicazione.Ordinaria)]
        [InlineData(true, false, TipoComunicazione.Sostitutiva)]
        [InlineData(true, true, TipoComunicazione.Annullativa)]
        public void CertificazioneUnica_TipoComunicazione(bool sostitutiva, bool annullativa, TipoComunicazione atteso)
        {
            // When both flags are set the result is Annullativa, so the cancel flag wins over the
            // substitution flag.
            Assert.Equal(atteso, new CertificazioneUnica().GetTipoComunicazione(sostitutiva, annullativa));
        }

        [Fact]
        public void CertificazioneUnica_AnnoNonGestito_NessunaCertificazione()
        {
            // For 2013, SetXmlData neither throws nor fills Certificazioni, which stays null.
            var cert = new CertificazioneUnica { AnnoRiferimento = 2013, XmlData = new CU_2024 { AnnoRiferimento = 2013 }.SaveToXml() };
            cert.SetXmlData();
            Assert.Null(cert.Certificazioni);
        }
    }
}
