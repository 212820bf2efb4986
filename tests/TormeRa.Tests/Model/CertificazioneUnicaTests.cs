/*
 * Builds an in-memory CU_2024 with two certificates and checks its withholding total, its XML
 * round trip, its validation and the batch update of signer data. Crea is the shared arrange step,
 * and each test takes a fresh copy, so changes made by one test never reach another. Reading back
 * goes through CUBaseObject.GetCUObject, which picks the class from the year passed in and returns
 * null for a year it does not handle.
 */
using System.Linq;
using TormeRa.BusinessObjects.AgenziaEntrate.CU;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024;
using TormeRa.Common.Validation;

namespace TormeRa.Tests.Model
{
    /// <summary>
    /// BO1: the CU business objects (005) by year: built, validated, written to XML and read back
    /// through CUBaseObject.GetCUObject, signer data changed in batch, withholding totals.
    /// </summary>
    public class CertificazioneUnicaTests
    {
        /// <summary>
        /// Two certificates withholding 200.5 and 99.5, which add up to 300. That total is checked
        /// both before and after the XML round trip.
        /// </summary>
        static CU_2024 Crea()
        {
            var cu = new CU_2024 { AnnoRiferimento = 2023 };
            // The two dates are set through methods, and the commitment date is read back with
            // GetDataImpegno after the round trip.
            cu.SetDataCertificazione(new DateTime(2024, 3, 10));
            cu.SetDataImpegno(new DateTime(2024, 3, 12));
            // Each certificate has its own supplier id. After reading back, the first entry of
            // Fornitori must carry the first certificate's id.
            cu.Certificazioni.Add(new CU_2024_Certificazione { IdFornitore = Guid.NewGuid(), CodiceFiscale = "RSSMRA80A01H501U", Cognome = "Rossi", Nome = "Mario", AmmontareLordoCorrisposto = 1000m, Imponibile = 1000m, RitenuteAcconto = 200.5m });
            cu.Certificazioni.Add(new CU_2024_Certificazione { IdFornitore = Guid.NewGuid(), CodiceFiscale = "VRDLGU75B02F205X", Cognome = "Verdi", Nome = "Luigi", AmmontareLordoCorrisposto = 500m, Imponibile = 500m, RitenuteAcconto = 99.5m });
            return cu;
        }

        [Fact]
        public void BO1_CertificazioneUnicaXmlPerAnno()
        {
            var cu = Crea();
            Assert.Equal(300m, cu.GetTotaleRitenute());

            var xml = cu.SaveToXml();
            // Income year 2023 is read with the 2024 layout.
            var letta = CUBaseObject.GetCUObject(2023, xml);
            // IsType checks for the exact class and returns the object typed, so the asserts that
            // follow can read CU_2024 members.
            var cu2 = Assert.IsType<CU_2024>(letta);

            Assert.Equal(2023, cu2.AnnoRiferimento);
            Assert.Equal(new DateTime(2024, 3, 12), cu2.GetDataImpegno());
            Assert.Equal(2, cu2.Certificazioni.Count);
            // Index 1 is the second certificate added, so the XML keeps the order of the list.
            Assert.Equal("Verdi", cu2.Certificazioni[1].Cognome);
            Assert.Equal(cu.Certificazioni[0].IdFornitore, cu2.Fornitori[0].IdFornitore);
            // The total is recomputed from the certificates that were read, which also proves the
            // amounts survived the XML.
            Assert.Equal(300m, cu2.GetTotaleRitenute());
        }

        [Fact]
        public void CambiaDatiFirmatario_SoloSezioniScelte()
        {
            var cu = Crea();
            // An activity code set beforehand, to see whether the batch update overwrites it.
            cu.Sostituto.CodiceAttivita = "683200";
            // The condominium section is selected but its activity code is blank, and nothing
            // selects the telematic-submission section.
            cu.CambiaDatiFirmatario(new AggiornamentoBatchCU { AggiornaDatiCondominio = true, CodiceAttivita = " ", AggiornaDatiFirmatario = true, CodiceFiscale = "BNCLCU70C03L219Y", Cognome = "Bianchi", Nome = "Luca", CodiceCarica = "1" });

            // A blank value in a selected section leaves the existing field as it was.
            Assert.Equal("683200", cu.Sostituto.CodiceAttivita);
            Assert.Equal("Bianchi", cu.Firmatario.Cognome);
            // The section the batch did not select keeps its unset intermediary tax code.
            Assert.Null(cu.PresentazioneTelematica.CodiceFiscaleIntermediario);
        }

        [Fact]
        public void Validazione_AnnullamentoSenzaDati()
        {
            var cu = Crea();
            // A cancellation with no further data must fail validation. Only the message prefix is
            // checked, so the rest of the text may change.
            cu.Annullamento = true;
            var result = cu.GetValidationResult();
            Assert.False(result.IsValid);
            Assert.Contains(result.Errors, e => e.ErrorMessage.StartsWith("ANNULLAMENTO/SOSTITUZIONE"));
        }

        [Fact]
        public void Validazione_IdentificativiVuotiSenzaTipoOperazione()
        {
            // A certificate with no operation type must leave both identifiers blank; an empty
            // string, as a cleared field gives, is blank like null.
            var cert = Crea().Certificazioni[0];
            cert.IdentificativoInvio = "";
            cert.ProgressivoCertificazione = "";
            Assert.True(cert.GetValidationResult().IsValid);

            // The 2025 certificate class follows the same rule. A tax code and a surname, besides
            // the blank identifiers, are enough for it to validate.
            var cert2025 = new BusinessObjects.AgenziaEntrate.CU.CU2025.CU_2025_Certificazione { CodiceFiscale = "RSSMRA80A01H501U", Cognome = "Rossi", IdentificativoInvio = "", ProgressivoCertificazione = "" };
            Assert.True(cert2025.GetValidationResult().IsValid);
        }

        [Fact]
        public void AnnoNonGestito_Null()
        {
            // The 2024 XML is passed with a year that no class handles. The year alone decides,
            // and the answer is null rather than an exception.
            Assert.Null(CUBaseObject.GetCUObject(2013, Crea().SaveToXml()));
        }
    }
}
