/*
 * Renders a 2015 Certificazione Unica, loaded from the XML stored on the model entity, onto PNG
 * form backgrounds through the drawing calls inherited from BasePDFGenerator. GeneraPdf builds a
 * single document: a cover page, then two pages for each certification, sorted by surname and then
 * name: a certificate page and a self-employment income page. GeneraPdfFornitori draws the same
 * two pages into a separate document for each certification that carries a supplier id, and
 * returns the saved paths keyed by that id. Both methods look up an optional signature image the
 * same way. Both hand back the inherited TempFileName as the path of what Save produced.
 */
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2015;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    public class CUPdf2015 : BasePDFGenerator, ICUPdfWriter
    {
        /// <summary>
        /// Folder of the background images. Path.Combine keeps the trailing separator of the
        /// literal, and the three properties below rely on it because they join it with plain
        /// string formatting, e.g. BASE_FOLDER followed by "02.PNG" for the certificate page.
        /// </summary>
        string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"CU\2015\");

        private string FRONTESPIZIO
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_FOLDER, "01");
            }
        }

        private string CERTIFICAZIONE
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_FOLDER, "02");
            }
        }

        private string LAVORO_AUTONOMO
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_FOLDER, "03");
            }
        }

        /// <summary>
        /// Cuts an amount to decimalDigits places without rounding, then formats it: 12.349 becomes
        /// 1234.9, is truncated to 1234, is divided back to 12.34 and prints as "12.34". No format
        /// provider is given, so the current culture's decimal separator is used. Truncation goes
        /// toward zero, so -12.349 gives -12.34, and zero amounts still print as 0.00.
        /// </summary>
        private string TruncAndFormat(decimal value)
        {
            // Math.Pow works on double, and the cast back to decimal is exact for small powers of
            // ten such as 100.
            var factor = (decimal)Math.Pow(10, decimalDigits);
            var inta = Math.Truncate(value * factor);
            inta /= factor;
            return string.Format(numberFormat, inta);
        }

        /// <summary>
        /// Builds the combined PDF and returns its path. Calls follow a fixed order: CreateDocument
        /// before the first background, AddPage before every further background, and Save only
        /// once, after the loop.
        /// </summary>
        public string GeneraPdf(Model.AgenziaEntrate.CU.CertificazioneUnica modello, bool aggiungiFirmaDigitale)
        {
            // A name already set on the instance is reused. Otherwise a fresh temporary .pdf path
            // is assigned, and that is also the value returned at the end.
            if (string.IsNullOrWhiteSpace(TempFileName))
            {
                TempFileName = Utils.FileUtils.GetTempFile(".pdf");
            }

            CU_2015 model = CU_2015.LoadFromXml(modello.XmlData);

            Image firma = null;
            if (aggiungiFirmaDigitale)
            {
                // The signature belongs to an administrator whose tax code matches the signer in
                // the XML and whose studio is the condominium's studio. FirstOrDefault yields null
                // when none matches, and then firma stays null and no signature is drawn.
                var amm = modello.Session.Query<Model.Studi.Amministratore>().Where(a => a.CodiceFiscale == model.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
                if (amm != null && amm.FirmaDigitale != null)
                {
                    // Scaled once here and reused on every certificate page of the document.
                    firma = Utils.ImageUtils.ScaleImage(amm.FirmaDigitale, 250, 70);
                }
            }

            CreateDocument();

            AddBackgroundImage(FRONTESPIZIO);

            WriteChar(332, 123, model.Sostituto.CodiceFiscale, 14.5, 0, true);

            WriteText(181, 157, "X", PdfTextAlign.Center, model.Annullamento);
            WriteText(361, 157, "X", PdfTextAlign.Center, model.Sostituzione);

            WriteText(117, 195, model.Sostituto.CodiceFiscale);
            WriteText(117, 230, model.Sostituto.Denominazione);

            // The phone box joins the short description of the phone type with the number, and its
            // condition argument is false when the number is blank.
            WriteText(117, 265, $"{model.Sostituto.TipoTelefono.GetDescrizioneBreve()}{model.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(model.Sostituto.Telefono));
            WriteText(247, 265, model.Sostituto.Email);
            WriteText(117, 303, model.Firmatario.CodiceFiscale);
            WriteText(335, 303, model.Firmatario.CodiceCarica);
            WriteChar(405, 303, model.Firmatario.CodiceFiscaleSocieta, 14.5, 0, true);
            WriteText(117, 337, model.Firmatario.Cognome);
            WriteText(354, 337, model.Firmatario.Nome);

            WriteText(155, 373, "0", PdfTextAlign.Center);
            // The count covers every certification in the model, which matches the number of
            // certificate pages added below; the box beside it gets a literal 0.
            WriteText(244, 373, $"{model.Certificazioni.Count}", PdfTextAlign.Center);
            WriteText(370, 373, $"{model.Firmatario.Cognome} {model.Firmatario.Nome}");

            WriteText(218, 409, model.PresentazioneTelematica.CodiceFiscaleIntermediario);
            WriteText(549, 434, $"{model.PresentazioneTelematica.Impegno}", PdfTextAlign.Center);
            WriteText(174, 460, $"{model.PresentazioneTelematica.DataImpegno:dd}");
            WriteText(197, 460, $"{model.PresentazioneTelematica.DataImpegno:MM}");
            WriteText(218, 460, $"{model.PresentazioneTelematica.DataImpegno:yyyy}");
            WriteText(371, 458, model.PresentazioneTelematica.FirmaIntermediario);

            // Each certification adds two pages, so the document has 1 + 2n pages: with 3
            // certifications that is 7. OrderBy is stable, so people with the same surname and
            // name keep their XML order.
            foreach (var cf in model.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                AddPage();

                AddBackgroundImage(CERTIFICAZIONE);

                // The withholding agent's block is written again on every certificate page,
                // because each page is drawn as a complete form of its own.
                WriteText(492, 87, $"{model.AnnoRiferimento}", PdfTextAlign.Center);

                WriteText(125, 160, model.Sostituto.CodiceFiscale); //CODICE FISCALE SOSTITUTO
                WriteText(268, 160, model.Sostituto.Denominazione);
                WriteText(125, 182, model.Sostituto.Comune);
                WriteText(326, 182, model.Sostituto.Provincia, PdfTextAlign.Center);
                WriteText(365, 182, model.Sostituto.Cap, PdfTextAlign.Center);
                WriteText(397, 182, model.Sostituto.Indirizzo);
                WriteText(125, 207, $"{model.Sostituto.TipoTelefono.GetDescrizioneBreve()}{model.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(model.Sostituto.Telefono));
                WriteText(268, 207, model.Sostituto.Email);
                // Dots are removed from the activity code, so a value like 12.34.56 is written as
                // 123456.
                WriteText(489, 207, model.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center);

                WriteText(125, 232, cf.CodiceFiscale); //CODICE FISCALE CERIFICATO
                WriteText(268, 232, cf.Cognome);
                WriteText(441, 232, cf.Nome);
                WriteText(127, 265, cf.Sesso, PdfTextAlign.Center);
                // When DataNascita is null, the interpolated string is empty and the condition
                // argument is false as well.
                WriteText(152, 265, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita != null);
                WriteText(174, 265, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita != null);
                WriteText(203, 265, $"{cf.DataNascita:yyyy}", PdfTextAlign.Center, cf.DataNascita != null);

                WriteText(233, 265, cf.ComuneNascita);
                WriteText(372, 265, cf.ProvinciaNascita, PdfTextAlign.Center);

                WriteText(125, 373, cf.CodiceFiscaleRappresentante);

                WriteText(133, 484, $"{model.DataCertificazione:dd}", PdfTextAlign.Center);
                WriteText(156, 484, $"{model.DataCertificazione:MM}", PdfTextAlign.Center);
                WriteText(183, 484, $"{model.DataCertificazione:yyyy}", PdfTextAlign.Center);
                WriteText(376, 484, $"{model.Firmatario.Cognome} {model.Firmatario.Nome}", PdfTextAlign.Center);

                if (aggiungiFirmaDigitale && firma != null)
                {
                    // Centres the signature on x = 375: an image 250 wide starts at 375 - 125 =
                    // 250. Integer division drops half a unit for odd widths.
                    AddImage("firma", firma, 375 - firma.Width / 2, 485);
                }

                // Second page of the pair, drawn on the self-employment background.
                AddPage();
                AddBackgroundImage(LAVORO_AUTONOMO);

                CU_2015_Certificazione cert = cf;
                WriteText(125, 39, cf.CodiceFiscale); //CODICE FISCALE CERIFICATO
                // The module number is fixed at "01", because only one self-employment page is
                // written per certification.
                WriteChar(542, 39, "01", 14.5, 0, true);

                WriteText(138, 133, cert.Causale, PdfTextAlign.Center);
                // GetValueOrDefault turns a missing year into 0, so null and 0 both give a false
                // condition.
                WriteText(185, 171, $"{cert.AnnoRiferimento}", PdfTextAlign.Center, cert.AnnoRiferimento.GetValueOrDefault() != 0);
                WriteText(228, 171, "x", PdfTextAlign.Center, cert.Anticipazione);
                WriteText(410, 171, TruncAndFormat(cert.AmmontareLordoCorrisposto), PdfTextAlign.Right);
                WriteText(555, 171, TruncAndFormat(cert.SommeNSRRegimeConvenzionale), PdfTextAlign.Right);

                // The condition for the code of other non-taxed sums depends on the amount, not on
                // the code: with AltreSommeNSR at 0 the condition is false even if a code is set.
                WriteText(138, 207, $"{cert.AltreSommeNSRCodice}", PdfTextAlign.Center, cert.AltreSommeNSR != 0);
                WriteText(265, 207, TruncAndFormat(cert.AltreSommeNSR), PdfTextAlign.Right);
                WriteText(410, 207, TruncAndFormat(cert.Imponibile), PdfTextAlign.Right);
                WriteText(555, 207, TruncAndFormat(cert.RitenuteAcconto), PdfTextAlign.Right);

                WriteText(265, 243, TruncAndFormat(cert.RitenuteImposta), PdfTextAlign.Right);
                WriteText(410, 243, TruncAndFormat(cert.RitenuteSospese), PdfTextAlign.Right);
                WriteText(555, 243, TruncAndFormat(cert.AddRegAcconto), PdfTextAlign.Right);

                WriteText(265, 279, TruncAndFormat(cert.AddRegImposta), PdfTextAlign.Right);
                WriteText(410, 279, TruncAndFormat(cert.AddRegSospesa), PdfTextAlign.Right);
                WriteText(555, 279, TruncAndFormat(cert.AddComAcconto), PdfTextAlign.Right);

                WriteText(265, 315, TruncAndFormat(cert.AddComImposta), PdfTextAlign.Right);
                WriteText(410, 315, TruncAndFormat(cert.AddComSospesa), PdfTextAlign.Right);
                WriteText(555, 315, TruncAndFormat(cert.ImponibileAnniPrecedenti), PdfTextAlign.Right);

                WriteText(265, 351, TruncAndFormat(cert.RitenuteAnniPrecedenti), PdfTextAlign.Right);
                WriteText(410, 351, TruncAndFormat(cert.ContrPrevErogante), PdfTextAlign.Right);
                WriteText(555, 351, TruncAndFormat(cert.ContrPrevPercipiente), PdfTextAlign.Right);

                WriteText(265, 387, TruncAndFormat(cert.SpeseRimborsate), PdfTextAlign.Right);
                WriteText(410, 387, TruncAndFormat(cert.RitenuteRimborsate), PdfTextAlign.Right);
            }

            // Runs once, after every page has been added; TempFileName is then returned as the
            // document's path.
            Save();

            return TempFileName;
        }

        /// <summary>
        /// Format used by TruncAndFormat. Its two decimals must match decimalDigits; otherwise the
        /// already truncated value would be rounded again or padded when printed.
        /// </summary>
        string numberFormat = "{0:0.00}";


        /// <summary>
        /// Number of decimals kept by TruncAndFormat; 2 gives the factor 100.
        /// </summary>
        int decimalDigits = 2;


        /// <summary>
        /// Produces one PDF per supplier certification, without a cover page, and maps each
        /// supplier id to its file path. log may be null: every call on it goes through ?., so
        /// progress reporting is optional.
        /// </summary>
        public System.Collections.Generic.Dictionary<Guid, string> GeneraPdfFornitori(Model.AgenziaEntrate.CU.CertificazioneUnica modello, bool aggiungiFirmaDigitale, Common.Interfaces.IProgressReporter log = null, bool stampapersonalizzata = false)
        {
            CU_2015 model = CU_2015.LoadFromXml(modello.XmlData);
            System.Collections.Generic.Dictionary<Guid, string> retVal = new System.Collections.Generic.Dictionary<Guid, string>();
            Image firma = null;
            if (aggiungiFirmaDigitale)
            {
                var amm = modello.Session.Query<Model.Studi.Amministratore>().Where(a => a.CodiceFiscale == model.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
                if (amm != null && amm.FirmaDigitale != null)
                {
                    firma = Utils.ImageUtils.ScaleImage(amm.FirmaDigitale, 250, 70);
                }
            }
            // Certifications with an empty IdFornitore are skipped because the id is the
            // dictionary key. When none qualify, the result is an empty dictionary.
            foreach (var cf in model.Certificazioni.Where(x => x.IdFornitore != Guid.Empty).OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                log?.Step("generazione certificazione {0}...", cf.Denominazione);
                // Paired with the Outdent just before Save, so messages for one certification nest
                // under its step line.
                log?.Indent();
                // A new document for each certification. Unlike GeneraPdf, this method does not
                // assign TempFileName before drawing.
                CreateDocument();

                AddBackgroundImage(CERTIFICAZIONE);

                WriteText(492, 87, $"{model.AnnoRiferimento}", PdfTextAlign.Center);

                WriteText(125, 160, model.Sostituto.CodiceFiscale); //CODICE FISCALE SOSTITUTO
                WriteText(268, 160, model.Sostituto.Denominazione);
                WriteText(125, 182, model.Sostituto.Comune);
                WriteText(326, 182, model.Sostituto.Provincia, PdfTextAlign.Center);
                WriteText(365, 182, model.Sostituto.Cap, PdfTextAlign.Center);
                WriteText(397, 182, model.Sostituto.Indirizzo);
                WriteText(125, 207, $"{model.Sostituto.TipoTelefono.GetDescrizioneBreve()}{model.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(model.Sostituto.Telefono));
                WriteText(268, 207, model.Sostituto.Email);
                WriteText(489, 207, model.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center);

                WriteText(125, 232, cf.CodiceFiscale); //CODICE FISCALE CERIFICATO
                WriteText(268, 232, cf.Cognome);
                WriteText(441, 232, cf.Nome);
                WriteText(127, 265, cf.Sesso, PdfTextAlign.Center);
                WriteText(152, 265, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita != null);
                WriteText(174, 265, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita != null);
                WriteText(203, 265, $"{cf.DataNascita:yyyy}", PdfTextAlign.Center, cf.DataNascita != null);

                WriteText(233, 265, cf.ComuneNascita);
                WriteText(372, 265, cf.ProvinciaNascita, PdfTextAlign.Center);

                WriteText(125, 373, cf.CodiceFiscaleRappresentante);

                WriteText(133, 484, $"{model.DataCertificazione:dd}", PdfTextAlign.Center);
                WriteText(156, 484, $"{model.DataCertificazione:MM}", PdfTextAlign.Center);
                WriteText(183, 484, $"{model.DataCertificazione:yyyy}", PdfTextAlign.Center);
                WriteText(376, 484, $"{model.Firmatario.Cognome} {model.Firmatario.Nome}", PdfTextAlign.Center);

                if (aggiungiFirmaDigitale && firma != null)
                {
                    AddImage("firma", firma, 375 - firma.Width / 2, 485);
                }

                // Second page of the same document, using the same self-employment layout as in
                // GeneraPdf.
                AddPage();
                AddBackgroundImage(LAVORO_AUTONOMO);

                CU_2015_Certificazione cert = cf;
                WriteText(125, 39, cf.CodiceFiscale); //CODICE FISCALE CERIFICATO
                WriteChar(542, 39, "01", 14.5, 0, true);

                WriteText(138, 133, cert.Causale, PdfTextAlign.Center);
                WriteText(185, 171, $"{cert.AnnoRiferimento}", PdfTextAlign.Center, cert.AnnoRiferimento.GetValueOrDefault() != 0);
                WriteText(228, 171, "x", PdfTextAlign.Center, cert.Anticipazione);
                WriteText(410, 171, TruncAndFormat(cert.AmmontareLordoCorrisposto), PdfTextAlign.Right);
                WriteText(555, 171, TruncAndFormat(cert.SommeNSRRegimeConvenzionale), PdfTextAlign.Right);

                WriteText(138, 207, $"{cert.AltreSommeNSRCodice}", PdfTextAlign.Center, cert.AltreSommeNSR != 0);
                WriteText(265, 207, TruncAndFormat(cert.AltreSommeNSR), PdfTextAlign.Right);
                WriteText(410, 207, TruncAndFormat(cert.Imponibile), PdfTextAlign.Right);
                WriteText(555, 207, TruncAndFormat(cert.RitenuteAcconto), PdfTextAlign.Right);

                WriteText(265, 243, TruncAndFormat(cert.RitenuteImposta), PdfTextAlign.Right);
                WriteText(410, 243, TruncAndFormat(cert.RitenuteSospese), PdfTextAlign.Right);
                WriteText(555, 243, TruncAndFormat(cert.AddRegAcconto), PdfTextAlign.Right);

                WriteText(265, 279, TruncAndFormat(cert.AddRegImposta), PdfTextAlign.Right);
                WriteText(410, 279, TruncAndFormat(cert.AddRegSospesa), PdfTextAlign.Right);
                WriteText(555, 279, TruncAndFormat(cert.AddComAcconto), PdfTextAlign.Right);

                WriteText(265, 315, TruncAndFormat(cert.AddComImposta), PdfTextAlign.Right);
                WriteText(410, 315, TruncAndFormat(cert.AddComSospesa), PdfTextAlign.Right);
                WriteText(555, 315, TruncAndFormat(cert.ImponibileAnniPrecedenti), PdfTextAlign.Right);

                WriteText(265, 351, TruncAndFormat(cert.RitenuteAnniPrecedenti), PdfTextAlign.Right);
                WriteText(410, 351, TruncAndFormat(cert.ContrPrevErogante), PdfTextAlign.Right);
                WriteText(555, 351, TruncAndFormat(cert.ContrPrevPercipiente), PdfTextAlign.Right);

                WriteText(265, 387, TruncAndFormat(cert.SpeseRimborsate), PdfTextAlign.Right);
                WriteText(410, 387, TruncAndFormat(cert.RitenuteRimborsate), PdfTextAlign.Right);
                log?.Outdent();
                Save();
                // Dictionary.Add throws ArgumentException if two certifications share an
                // IdFornitore, and by then the second file has already been saved.
                retVal.Add(cert.IdFornitore, TempFileName);
                // Clearing the name keeps the path stored for this supplier from carrying over to
                // the next document. It also leaves the instance empty, so a later GeneraPdf call
                // picks a new temporary file.
                TempFileName = string.Empty;
            }
            // Keys are supplier ids and values are the saved paths, in the surname and name order
            // of the loop.
            return retVal;
        }
    }
}
