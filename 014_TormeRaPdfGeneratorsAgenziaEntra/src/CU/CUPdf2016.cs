/*
 * Fills in the 2016 CU forms as PDFs by parsing the model's XML and drawing its values at fixed
 * coordinates over PNG background pages, using drawing helpers inherited from BasePDFGenerator.
 * GeneraPdf builds a single document: a cover page, then two pages (certification and
 * self-employment income) for every certification, sorted by surname then name. GeneraPdfFornitori
 * builds a separate document for each certification that has a supplier id and returns their paths
 * keyed by that id. Both methods can place the signer administrator's stored signature image,
 * looked up in the same studio as the condominium. The instance's TempFileName and current
 * document are shared state, so CreateDocument must come before any drawing and Save closes each
 * document.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.BusinessObjects;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2016;
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    public class CUPdf2016 : BasePDFGenerator, ICUPdfWriter
    {
        #region Properties

        /// <summary>
        /// The trailing backslash lets the page properties below append a file name directly, e.g.
        /// "&lt;sfondi&gt;\CU\2016\" + "01" + ".PNG".
        /// </summary>
        private string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, "CU\\2016\\");

        /// <summary>
        /// Cover-page background, drawn only by GeneraPdf.
        /// </summary>
        private string FRONTESPIZIO { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "01"); } }
        /// <summary>
        /// Certification-page background, the first page written for each certification in both
        /// methods.
        /// </summary>
        private string CERTIFICAZIONE { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "02"); } }
        /// <summary>
        /// Background of the page that follows each certification page and holds the income
        /// amounts.
        /// </summary>
        private string LAVORO_AUTONOMO { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "03"); } }

        /// <summary>
        /// Shows two decimals to match decimalDigits; changing one without the other would make the
        /// output round or pad the truncated value.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;

        /// <summary>
        /// Truncates toward zero instead of rounding, then formats. For 12.349: multiple = 100,
        /// 1234.9 truncates to 1234, and 12.34 is formatted as "12.34". For -1.239 the result is
        /// "-1.23". string.Format uses the current culture, so the separator may be a comma. value
        /// * multiple throws OverflowException when it goes past the decimal range.
        /// </summary>
        private string TruncAndFormat(Decimal value)
        {
            decimal multiple = ((decimal)(Math.Pow(10, this.decimalDigits)));
            decimal truncedValue = Math.Truncate(value * multiple);
            truncedValue /= multiple;
            return string.Format(this.numberFormat, truncedValue);
        }

        #endregion

        #region GeneraPDF


        /// <summary>
        /// Writes every certification into one document and returns TempFileName after saving. An
        /// existing TempFileName is reused, so a value left on the instance sets where this output
        /// goes.
        /// </summary>
        public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale)
        {
            if (string.IsNullOrWhiteSpace(this.TempFileName))
            {
                TempFileName = FileUtils.GetTempFile(".pdf");
            }

            // The XML is parsed on every call; no parsed model is kept on the instance.
            CU_2016 modCU_2016 = CU_2016.LoadFromXml(modello.XmlData);
            Image imFirmaDigitale = null;
            if (aggiungiFirmaDigitale)
            {
                // Finds the administrator whose fiscal code equals the signer's and whose studio
                // is the condominium's. FirstOrDefault takes the first of several matches. When
                // there is no match or no stored signature, the pages are drawn without one.
                Amministratore amm = modello.Session.Query<Amministratore>().Where(a => a.CodiceFiscale == modCU_2016.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
                if (amm != null && amm.FirmaDigitale != null)
                {
                    imFirmaDigitale = ImageUtils.ScaleImage((Image)amm.FirmaDigitale, 250, 70);
                }
            }
            // Starts the document; the cover drawing below goes on its first page.
            this.CreateDocument();

            //Aggiunta Frontespizio
            this.AddBackgroundImage(FRONTESPIZIO);

            this.WriteChar(332, 123, modCU_2016.Sostituto.CodiceFiscale, 14.5, 0, true);
            // In these calls the final argument carries the write condition: true for fields
            // always written, a test for optional ones. Here the "X" appears only when
            // Annullamento is set.
            this.WriteText(181, 157, "X", PdfTextAlign.Center, modCU_2016.Annullamento);
            this.WriteText(361, 157, "X", PdfTextAlign.Center, modCU_2016.Sostituzione);
            this.WriteText(117, 195, modCU_2016.Sostituto.CodiceFiscale, true);
            this.WriteText(117, 230, modCU_2016.Sostituto.Denominazione, true);
            // The short phone-type prefix is written only when Telefono is not blank, so a lone
            // prefix never appears.
            this.WriteText(117, 265, string.Format("{0}{1}", modCU_2016.Sostituto.TipoTelefono.GetDescrizioneBreve(), modCU_2016.Sostituto.Telefono), !string.IsNullOrWhiteSpace(modCU_2016.Sostituto.Telefono));
            this.WriteText(247, 265, modCU_2016.Sostituto.Email, true);
            this.WriteText(117, 303, modCU_2016.Firmatario.CodiceFiscale, true);
            this.WriteText(335, 303, modCU_2016.Firmatario.CodiceCarica, true);
            this.WriteChar(405, 303, modCU_2016.Firmatario.CodiceFiscaleSocieta, 14.5, 0, true);
            this.WriteText(117, 337, modCU_2016.Firmatario.Cognome, true);
            this.WriteText(354, 337, modCU_2016.Firmatario.Nome, true);
            // Counts every certification in the model, including those that GeneraPdfFornitori
            // skips because they have no supplier id.
            this.WriteText(155, 373, string.Format("{0}", modCU_2016.Certificazioni.Count), PdfTextAlign.Center, true);
            this.WriteText(370, 373, string.Format("{0} {1}", modCU_2016.Firmatario.Cognome, modCU_2016.Firmatario.Nome), true);

            this.WriteText(218, 409, modCU_2016.PresentazioneTelematica.CodiceFiscaleIntermediario, true);
            this.WriteText(549, 434, string.Format("{0}", modCU_2016.PresentazioneTelematica.Impegno), PdfTextAlign.Center, true);
            // The commitment date is split into day, month and year boxes, e.g. 05/03/2016 becomes
            // "05", "03" and "2016".
            this.WriteText(174, 460, string.Format("{0:dd}", modCU_2016.PresentazioneTelematica.DataImpegno), true);
            this.WriteText(197, 460, string.Format("{0:MM}", modCU_2016.PresentazioneTelematica.DataImpegno), true);
            this.WriteText(218, 460, string.Format("{0:yyyy}", modCU_2016.PresentazioneTelematica.DataImpegno), true);

            this.WriteText(371, 458, modCU_2016.PresentazioneTelematica.FirmaIntermediario, true);

            // Each certification adds exactly two pages after the cover, so the page count is 1 +
            // 2 × Certificazioni.Count.
            foreach (CU_2016_Certificazione cert in modCU_2016.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                // Without this AddPage, the certification background would be drawn over the cover
                // page.
                this.AddPage();
                //Aggiunta Certificazioni
                this.AddBackgroundImage(CERTIFICAZIONE);

                //CUP - casella Anno riferimento	
                this.WriteText(492, 87, $"{modCU_2016.AnnoRiferimento}", PdfTextAlign.Center, true);

                // Dati Sostituto
                this.WriteText(125, 160, modCU_2016.Sostituto.CodiceFiscale, true);
                this.WriteText(268, 160, modCU_2016.Sostituto.Denominazione, true);
                this.WriteText(125, 182, modCU_2016.Sostituto.Comune, true);
                this.WriteText(326, 182, modCU_2016.Sostituto.Provincia, PdfTextAlign.Center, true);
                this.WriteText(365, 182, modCU_2016.Sostituto.Cap, PdfTextAlign.Center, true);
                this.WriteText(397, 182, modCU_2016.Sostituto.Indirizzo, true);
                this.WriteText(125, 207, $"{modCU_2016.Sostituto.TipoTelefono.GetDescrizioneBreve()}{modCU_2016.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(modCU_2016.Sostituto.Telefono));
                this.WriteText(268, 207, modCU_2016.Sostituto.Email, true);
                // Dots are removed from the activity code, e.g. "68.32.00" becomes "683200".
                this.WriteText(489, 207, modCU_2016.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);

                // Dati Percepiente
                this.WriteText(125, 232, cert.CodiceFiscale, true);
                this.WriteText(268, 232, cert.Cognome, true);
                this.WriteText(441, 232, cert.Nome, true);
                this.WriteText(127, 265, cert.Sesso, PdfTextAlign.Center, true);
                // Birth-date parts are written only when DataNascita is present.
                this.WriteText(152, 265, $"{cert.DataNascita:dd}", PdfTextAlign.Center, cert.DataNascita != null);
                this.WriteText(174, 265, $"{cert.DataNascita:MM}", PdfTextAlign.Center, cert.DataNascita != null);
                this.WriteText(203, 265, $"{cert.DataNascita:yyyy}", PdfTextAlign.Center, cert.DataNascita != null);
                this.WriteText(233, 265, cert.ComuneNascita, true);
                this.WriteText(372, 265, cert.ProvinciaNascita, PdfTextAlign.Center, true);
                this.WriteText(125, 373, cert.CodiceFiscaleRappresentante, true);

                // Data e firma
                this.WriteText(133, 484, $"{modCU_2016.DataCertificazione:dd}", PdfTextAlign.Center, true);
                this.WriteText(156, 484, $"{modCU_2016.DataCertificazione:MM}", PdfTextAlign.Center, true);
                this.WriteText(183, 484, $"{modCU_2016.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
                this.WriteText(376, 484, $"{modCU_2016.Firmatario.Cognome} {modCU_2016.Firmatario.Nome}", PdfTextAlign.Center, true);

                // Centers the signature horizontally on x = 375, under the signer's name written
                // at 376. With integer division, a width of 250 gives x = 250 and a width of 201
                // gives x = 275.
                if (aggiungiFirmaDigitale && imFirmaDigitale != null)
                {
                    AddImage("firma", imFirmaDigitale, 375 - (imFirmaDigitale.Width / 2), 485.0);
                }

                // Second page for the same certification; the per-certification fields below go on
                // this page.
                this.AddPage();
                this.AddBackgroundImage(LAVORO_AUTONOMO);
                CU_2016_Certificazione certAutonomo = cert;
                this.WriteText(125, 39, cert.CodiceFiscale, true);
                this.WriteChar(542, 39, "01", 14.5, 0, true);
                this.WriteText(130, 125, cert.Causale, PdfTextAlign.Center, true);
                // The year is written only when AnnoRiferimento has a non-zero value, so both null
                // and 0 leave the box empty.
                this.WriteText(177, 160, string.Format("{0}", certAutonomo.AnnoRiferimento), PdfTextAlign.Center, certAutonomo.AnnoRiferimento.GetValueOrDefault(0) != 0);
                this.WriteText(225, 160, "x", PdfTextAlign.Center, certAutonomo.Anticipazione);
                // Amounts are right-aligned and always written, so zero values appear as "0.00"
                // (or "0,00" under an Italian culture).
                this.WriteText(405, 160, this.TruncAndFormat(certAutonomo.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                this.WriteText(555, 160, this.TruncAndFormat(certAutonomo.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);
                // The code for other non-taxed sums is written only when the matching amount is
                // non-zero, while the amount itself is always written.
                this.WriteText(134, 195, string.Format("{0}", certAutonomo.AltreSommeNSRCodice), PdfTextAlign.Center, certAutonomo.AltreSommeNSR != 0);
                this.WriteText(260, 195, this.TruncAndFormat(certAutonomo.AltreSommeNSR), PdfTextAlign.Right, true);
                this.WriteText(405, 195, this.TruncAndFormat(certAutonomo.Imponibile), PdfTextAlign.Right, true);
                this.WriteText(555, 195, this.TruncAndFormat(certAutonomo.RitenuteAcconto), PdfTextAlign.Right, true);
                this.WriteText(260, 232, this.TruncAndFormat(certAutonomo.RitenuteImposta), PdfTextAlign.Right, true);
                this.WriteText(405, 232, this.TruncAndFormat(certAutonomo.RitenuteSospese), PdfTextAlign.Right, true);
                this.WriteText(555, 232, this.TruncAndFormat(certAutonomo.AddRegAcconto), PdfTextAlign.Right, true);
                this.WriteText(260, 269, this.TruncAndFormat(certAutonomo.AddRegImposta), PdfTextAlign.Right, true);
                this.WriteText(405, 269, this.TruncAndFormat(certAutonomo.AddRegSospesa), PdfTextAlign.Right, true);
                this.WriteText(555, 269, this.TruncAndFormat(certAutonomo.AddComAcconto), PdfTextAlign.Right, true);
                this.WriteText(260, 304, this.TruncAndFormat(certAutonomo.AddComImposta), PdfTextAlign.Right, true);
                this.WriteText(405, 304, this.TruncAndFormat(certAutonomo.AddComSospesa), PdfTextAlign.Right, true);
                this.WriteText(555, 304, this.TruncAndFormat(certAutonomo.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);
                this.WriteText(260, 340, this.TruncAndFormat(certAutonomo.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                this.WriteText(405, 340, this.TruncAndFormat(certAutonomo.SpeseRimborsate), PdfTextAlign.Right, true);
                this.WriteText(555, 340, this.TruncAndFormat(certAutonomo.RitenuteRimborsate), PdfTextAlign.Right, true);
            }
            // Saved once, after all certifications have been drawn into the same document.
            this.Save();

            return TempFileName;
        }


        /// <summary>
        /// Produces one document per certification with a non-empty IdFornitore, holding only its
        /// certification and income pages (no cover). The dictionary maps each supplier id to the
        /// saved TempFileName. Two certifications with the same IdFornitore make Dictionary.Add
        /// throw ArgumentException. When log is given, each certification is reported as an
        /// indented step.
        /// </summary>
        public Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool aggiungiFirmaDigitale, IProgressReporter log = null, bool stampapersonalizzata = false)
        {
            CU_2016 modCU_2016 = CU_2016.LoadFromXml(modello.XmlData);
            Dictionary<Guid, string> retVal = new Dictionary<Guid, string>();

            Image imFirmaDigitale = null;
            if (aggiungiFirmaDigitale)
            {
                // Same administrator signature lookup as in GeneraPdf; the image is loaded once
                // and reused for every supplier document.
                Amministratore amm = modello.Session.Query<Amministratore>().Where(a => a.CodiceFiscale == modCU_2016.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
                if (amm != null && amm.FirmaDigitale != null)
                {
                    imFirmaDigitale = ImageUtils.ScaleImage((Image)amm.FirmaDigitale, 250, 70);
                }
            }

            // Certifications without a supplier id are skipped, and the rest follow the same
            // surname-then-name order as GeneraPdf.
            foreach (CU_2016_Certificazione cert in modCU_2016.Certificazioni.Where(x => x.IdFornitore != Guid.Empty).OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                if (log != null)
                {
                    log.Step("generazione certificazione {0}...", cert.Denominazione);
                    log.Indent();
                }
                // A new document is started for each supplier, so its first page takes the
                // certification background with no AddPage before it.
                CreateDocument();

                //Aggiunta Certificazioni
                this.AddBackgroundImage(CERTIFICAZIONE);

                //CUP - casella Anno riferimento	
                this.WriteText(492, 87, $"{modCU_2016.AnnoRiferimento}", PdfTextAlign.Center, true);

                // Dati Sostituto
                this.WriteText(125, 160, modCU_2016.Sostituto.CodiceFiscale, true);
                this.WriteText(268, 160, modCU_2016.Sostituto.Denominazione, true);
                this.WriteText(125, 182, modCU_2016.Sostituto.Comune, true);
                this.WriteText(326, 182, modCU_2016.Sostituto.Provincia, PdfTextAlign.Center, true);
                this.WriteText(365, 182, modCU_2016.Sostituto.Cap, PdfTextAlign.Center, true);
                this.WriteText(397, 182, modCU_2016.Sostituto.Indirizzo, true);
                this.WriteText(125, 207, $"{modCU_2016.Sostituto.TipoTelefono.GetDescrizioneBreve()}{modCU_2016.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(modCU_2016.Sostituto.Telefono));
                this.WriteText(268, 207, modCU_2016.Sostituto.Email, true);
                this.WriteText(489, 207, modCU_2016.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);

                // Dati Percepiente
                this.WriteText(125, 232, cert.CodiceFiscale, true);
                this.WriteText(268, 232, cert.Cognome, true);
                this.WriteText(441, 232, cert.Nome, true);
                this.WriteText(127, 265, cert.Sesso, PdfTextAlign.Center, true);
                this.WriteText(152, 265, $"{cert.DataNascita:dd}", PdfTextAlign.Center, cert.DataNascita != null);
                this.WriteText(174, 265, $"{cert.DataNascita:MM}", PdfTextAlign.Center, cert.DataNascita != null);
                this.WriteText(203, 265, $"{cert.DataNascita:yyyy}", PdfTextAlign.Center, cert.DataNascita != null);
                this.WriteText(233, 265, cert.ComuneNascita, true);
                this.WriteText(372, 265, cert.ProvinciaNascita, PdfTextAlign.Center, true);
                this.WriteText(125, 373, cert.CodiceFiscaleRappresentante, true);

                // Data e firma
                this.WriteText(133, 484, $"{modCU_2016.DataCertificazione:dd}", PdfTextAlign.Center, true);
                this.WriteText(156, 484, $"{modCU_2016.DataCertificazione:MM}", PdfTextAlign.Center, true);
                this.WriteText(183, 484, $"{modCU_2016.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
                this.WriteText(376, 484, $"{modCU_2016.Firmatario.Cognome} {modCU_2016.Firmatario.Nome}", PdfTextAlign.Center, true);

                if (aggiungiFirmaDigitale && imFirmaDigitale != null)
                {
                    AddImage("firma", imFirmaDigitale, 375 - (imFirmaDigitale.Width / 2), 485.0);
                }

                // Second page of this supplier's document, filled exactly like the matching page
                // in GeneraPdf.
                this.AddPage();
                this.AddBackgroundImage(LAVORO_AUTONOMO);
                CU_2016_Certificazione certAutonomo = cert;
                this.WriteText(125, 39, cert.CodiceFiscale, true);
                this.WriteChar(542, 39, "01", 14.5, 0, true);
                this.WriteText(130, 125, cert.Causale, PdfTextAlign.Center, true);
                this.WriteText(177, 160, string.Format("{0}", certAutonomo.AnnoRiferimento), PdfTextAlign.Center, certAutonomo.AnnoRiferimento.GetValueOrDefault(0) != 0);
                this.WriteText(225, 160, "x", PdfTextAlign.Center, certAutonomo.Anticipazione);
                this.WriteText(405, 160, this.TruncAndFormat(certAutonomo.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                this.WriteText(555, 160, this.TruncAndFormat(certAutonomo.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);
                this.WriteText(134, 195, string.Format("{0}", certAutonomo.AltreSommeNSRCodice), PdfTextAlign.Center, certAutonomo.AltreSommeNSR != 0);
                this.WriteText(260, 195, this.TruncAndFormat(certAutonomo.AltreSommeNSR), PdfTextAlign.Right, true);
                this.WriteText(405, 195, this.TruncAndFormat(certAutonomo.Imponibile), PdfTextAlign.Right, true);
                this.WriteText(555, 195, this.TruncAndFormat(certAutonomo.RitenuteAcconto), PdfTextAlign.Right, true);
                this.WriteText(260, 232, this.TruncAndFormat(certAutonomo.RitenuteImposta), PdfTextAlign.Right, true);
                this.WriteText(405, 232, this.TruncAndFormat(certAutonomo.RitenuteSospese), PdfTextAlign.Right, true);
                this.WriteText(555, 232, this.TruncAndFormat(certAutonomo.AddRegAcconto), PdfTextAlign.Right, true);
                this.WriteText(260, 269, this.TruncAndFormat(certAutonomo.AddRegImposta), PdfTextAlign.Right, true);
                this.WriteText(405, 269, this.TruncAndFormat(certAutonomo.AddRegSospesa), PdfTextAlign.Right, true);
                this.WriteText(555, 269, this.TruncAndFormat(certAutonomo.AddComAcconto), PdfTextAlign.Right, true);
                this.WriteText(260, 304, this.TruncAndFormat(certAutonomo.AddComImposta), PdfTextAlign.Right, true);
                this.WriteText(405, 304, this.TruncAndFormat(certAutonomo.AddComSospesa), PdfTextAlign.Right, true);
                this.WriteText(555, 304, this.TruncAndFormat(certAutonomo.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);
                this.WriteText(260, 340, this.TruncAndFormat(certAutonomo.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                this.WriteText(405, 340, this.TruncAndFormat(certAutonomo.SpeseRimborsate), PdfTextAlign.Right, true);
                this.WriteText(555, 340, this.TruncAndFormat(certAutonomo.RitenuteRimborsate), PdfTextAlign.Right, true);

                if (log != null)
                {
                    // Closes the log indentation opened for this certification before the document
                    // is saved.
                    log.Outdent();
                }
                // Each supplier's document is saved inside the loop, before the next
                // CreateDocument call.
                this.Save();

                retVal.Add(cert.IdFornitore, this.TempFileName);
                // Clearing the path leaves none of this document's path on the instance, so a
                // later GeneraPdf call sees it empty and requests a new temp file.
                this.TempFileName = String.Empty;
            }

            // Empty when no certification has a supplier id; in that case no document is created.
            return retVal;
        }

        #endregion
    }
}
