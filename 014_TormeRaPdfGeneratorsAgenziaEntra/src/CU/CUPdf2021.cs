/*
 * Renders the 2021 Certificazione Unica from the XML stored on a CertificazioneUnica, drawing text
 * onto PNG page backgrounds through the inherited BasePDFGenerator calls. GeneraPdf builds a
 * single file: a cover page, then for each certification a certification page plus one or two
 * self-employment pages. GeneraPdfFornitori builds a separate file for each certification linked
 * to a supplier, with no cover page, and returns the paths keyed by supplier id. Both methods
 * resolve the optional signature image the same way before drawing. Each page must be started with
 * CreateDocument or AddPage and given its background before anything is written on it.
 */
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2021;
using TormeRa.Common.Extensions;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.Xpo;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    public class CUPdf2021 : BasePDFGenerator, ICUPdfWriter
    {
        /// <summary>
        /// The trailing backslash matters: the page properties below join this folder and the file
        /// name with string.Format, not Path.Combine, so without it the file name would be glued
        /// onto the folder name.
        /// </summary>
        private string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"CU\2021\");

        /// <summary>
        /// Background of the cover page, read from BASE_FOLDER plus "01.PNG"; it is drawn only by
        /// GeneraPdf.
        /// </summary>
        private string FRONTESPIZIO
        {
            get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "01"); }
        }

        /// <summary>
        /// Background of the per-recipient certification page ("02.PNG"), used by both generators.
        /// </summary>
        private string CERTIFICAZIONE
        {
            get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "02"); }
        }

        /// <summary>
        /// Background of the self-employment income page ("03.PNG"), drawn once or twice per
        /// certification depending on which amounts are non-zero.
        /// </summary>
        private string LAVORO_AUTONOMO
        {
            get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "03"); }
        }

        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;

        /// <summary>
        /// Cuts the value to decimalDigits places instead of rounding, then formats it with
        /// numberFormat in the current culture. Example: 12.349 × 100 = 1234.9, truncated to 1234,
        /// divided back to 12.34, giving "12.34" where rounding would give "12.35". Math.Truncate
        /// goes toward zero, so -12.349 becomes -12.34. Zero amounts are still printed as "0.00".
        /// </summary>
        private string TruncAndFormat(decimal value)
        {
            // decimalDigits is 2, so the factor is 100.
            decimal factor = (decimal)Math.Pow(10, decimalDigits);
            decimal temp = Math.Truncate(value * factor);
            temp = temp / factor;
            return string.Format(numberFormat, temp);
        }

        /// <summary>
        /// Builds one multi-page PDF for the whole declaration and returns the path held in
        /// TempFileName after Save. The certifications are sorted by surname, then first name, so
        /// page order does not depend on their order in the XML.
        /// </summary>
        public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale)
        {
            // A path set beforehand by the caller is kept. Otherwise a new temporary .pdf path is
            // created.
            if (string.IsNullOrWhiteSpace(TempFileName))
            {
                TempFileName = Utils.FileUtils.GetTempFile(".pdf");
            }

            // Every field drawn below comes from this deserialized XML, not from the persistent
            // object. Only the signer lookup goes back to the database session.
            CU_2021 mod = CU_2021.LoadFromXml(modello.XmlData);

            System.Drawing.Image firma = null;
            if (aggiungiFirmaDigitale)
            {
                // Takes the first administrator of the same Studio as the condominium whose fiscal
                // code equals the signer's. If none matches, or it has no stored signature, firma
                // stays null and no image is placed.
                var amminitratore = modello.Session.Query<Model.Studi.Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
                // The user's answer picks the size. Yes scales the stored signature to half its
                // recorded width and height; no scales it to a fixed 250 × 70. The question is
                // asked even when no administrator was found.
                if (Msg.Confirm("Vuoi ridimensionare la firma perchè risulta troppo grande?"))
                {
                    if (amminitratore != null && amminitratore.FirmaDigitale != null)
                    {
                        firma = ImageUtils.ScaleImage(amminitratore.FirmaDigitale, amminitratore.FirmaDigitaleLarghezza / 2, amminitratore.FirmaDigialeAltezza / 2);
                    }
                }
                else
                {
                    if (amminitratore != null && amminitratore.FirmaDigitale != null)
                    {
                        firma = Utils.ImageUtils.ScaleImage(amminitratore.FirmaDigitale, 250, 70);
                    }
                }
            }

            // The cover page is the first page of the document. The certifications that follow
            // each start with AddPage.
            CreateDocument();
            AddBackgroundImage(FRONTESPIZIO);

            WriteChar(332, 123, mod.Sostituto.CodiceFiscale, 14.5);

            WriteText(181, 157, "X", PdfTextAlign.Center, mod.Annullamento);
            WriteText(361, 157, "X", PdfTextAlign.Center, mod.Sostituzione);

            WriteText(117, 195, mod.Sostituto.CodiceFiscale, true);
            WriteText(117, 230, mod.Sostituto.Denominazione, true);
            WriteText(117, 265, string.Format("{0}{1}", mod.Sostituto.TipoTelefono.GetDescrizioneBreve(), mod.Sostituto.Telefono), !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
            WriteText(247, 265, mod.Sostituto.Email, true);

            WriteText(117, 303, mod.Firmatario.CodiceFiscale, true);
            WriteText(335, 303, mod.Firmatario.CodiceCarica, true);
            WriteChar(405, 303, mod.Firmatario.CodiceFiscaleSocieta, 14.5);
            WriteText(117, 337, mod.Firmatario.Cognome, true);
            WriteText(354, 337, mod.Firmatario.Nome, true);

            // Prints the total number of certifications in the model.
            WriteText(155, 373, string.Format("{0}", mod.Certificazioni.Count), PdfTextAlign.Center);
            WriteText(370, 373, string.Format("{0} {1}", mod.Firmatario.Cognome, mod.Firmatario.Nome), true);

            WriteText(218, 409, mod.PresentazioneTelematica.CodiceFiscaleIntermediario, true);
            WriteText(549, 434, string.Format("{0}", mod.PresentazioneTelematica.Impegno), PdfTextAlign.Center);
            // The intermediary's commitment date is split into separate day, month and year boxes.
            WriteText(174, 460, string.Format("{0:dd}", mod.PresentazioneTelematica.DataImpegno), true);
            WriteText(197, 460, string.Format("{0:MM}", mod.PresentazioneTelematica.DataImpegno), true);
            WriteText(218, 460, string.Format("{0:yyyy}", mod.PresentazioneTelematica.DataImpegno), true);
            WriteText(371, 458, mod.PresentazioneTelematica.FirmaIntermediario, true);

            foreach (var c in mod.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                AddPage();
                AddBackgroundImage(CERTIFICAZIONE);
                WriteText(492, 87, string.Format("{0}", mod.AnnoRiferimento), PdfTextAlign.Center);

                WriteText(125, 160, mod.Sostituto.CodiceFiscale, true);
                WriteText(268, 160, mod.Sostituto.Denominazione, true);

                WriteText(125, 182, mod.Sostituto.Comune, true);
                WriteText(326, 182, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
                WriteText(365, 182, mod.Sostituto.Cap, PdfTextAlign.Center, true);
                WriteText(397, 182, mod.Sostituto.Indirizzo, true);

                WriteText(125, 207, string.Format("{0}{1}", mod.Sostituto.TipoTelefono.GetDescrizioneBreve(), mod.Sostituto.Telefono), !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268, 207, mod.Sostituto.Email, true);
                WriteText(489, 207, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);

                WriteText(125, 232, c.CodiceFiscale, true);
                WriteText(268, 232, c.Cognome, true);
                WriteText(441, 232, c.Nome, true);
                WriteText(127, 265, c.Sesso, PdfTextAlign.Center, true);
                WriteText(152, 265, string.Format("{0:dd}", c.DataNascita), PdfTextAlign.Center, c.DataNascita.HasValue);
                WriteText(174, 265, string.Format("{0:MM}", c.DataNascita), PdfTextAlign.Center, c.DataNascita.HasValue);
                WriteText(203, 265, string.Format("{0:yyyy}", c.DataNascita), PdfTextAlign.Center, c.DataNascita.HasValue);
                WriteText(233, 265, c.ComuneNascita, true);
                WriteText(372, 265, c.ProvinciaNascita, PdfTextAlign.Center, true);
                WriteText(125, 373, c.CodiceFiscaleRappresentante, true);

                WriteText(133, 484, string.Format("{0:dd}", mod.DataCertificazione), PdfTextAlign.Center);
                WriteText(156, 484, string.Format("{0:MM}", mod.DataCertificazione), PdfTextAlign.Center);
                WriteText(183, 484, string.Format("{0:yyyy}", mod.DataCertificazione), PdfTextAlign.Center);
                WriteText(376, 484, string.Format("{0} {1}", mod.Firmatario.Cognome, mod.Firmatario.Nome), PdfTextAlign.Center);
                // Subtracting half the image width centres the signature on x = 375, next to the
                // signer's name centred at 376. A 250-pixel-wide image starts at x = 250.
                if (aggiungiFirmaDigitale && firma != null)
                {
                    AddImage("firma", firma, 375 - firma.Width / 2, 485);
                }

                // Draws the main self-employment page unless the only amount present is
                // AltreSommeNSRRM. If everything is zero, this page still prints, filled with
                // "0.00". If only AltreSommeNSRRM is non-zero, this page is skipped and only the
                // page below appears. If AltreSommeNSRRM and the gross amount are both non-zero,
                // both pages are drawn.
                if ((c.AltreSommeNSRRM == 0 && c.AltreSommeNSR == 0) || c.AltreSommeNSR != 0 || c.AmmontareLordoCorrisposto != 0)
                {
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);
                    WriteText(125, 39, c.CodiceFiscale, true);
                    // Prints the same "01" code on both self-employment pages.
                    WriteChar(542, 39, "01", 14.5);

                    WriteText(130, 110, c.Causale, PdfTextAlign.Center);
                    WriteText(177, 145, string.Format("{0}", c.AnnoRiferimento), PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault() != 0);
                    WriteText(225, 145, "x", PdfTextAlign.Center, c.Anticipazione);
                    WriteText(405, 145, TruncAndFormat(c.AmmontareLordoCorrisposto), PdfTextAlign.Right);
                    WriteText(555, 145, TruncAndFormat(c.SommeNSRRegimeConvenzionale), PdfTextAlign.Right);

                    // The other-sums code is passed AltreSommeNSR != 0 as its flag, in the same
                    // way the amount next to it is tested.
                    WriteText(134, 180, string.Format("{0}", c.AltreSommeNSRCodice), PdfTextAlign.Center, c.AltreSommeNSR != 0);
                    WriteText(260, 180, TruncAndFormat(c.AltreSommeNSR), PdfTextAlign.Right);
                    WriteText(405, 180, TruncAndFormat(c.Imponibile), PdfTextAlign.Right);
                    WriteText(555, 180, TruncAndFormat(c.RitenuteAcconto), PdfTextAlign.Right);

                    WriteText(260, 217, TruncAndFormat(c.RitenuteImposta), PdfTextAlign.Right);
                    WriteText(405, 217, TruncAndFormat(c.RitenuteSospese), PdfTextAlign.Right);
                    WriteText(555, 217, TruncAndFormat(c.AddRegAcconto), PdfTextAlign.Right);

                    WriteText(260, 254, TruncAndFormat(c.AddRegImposta), PdfTextAlign.Right);
                    WriteText(405, 254, TruncAndFormat(c.AddRegSospesa), PdfTextAlign.Right);
                    WriteText(555, 254, TruncAndFormat(c.AddComAcconto), PdfTextAlign.Right);

                    WriteText(260, 289, TruncAndFormat(c.AddComImposta), PdfTextAlign.Right);
                    WriteText(405, 289, TruncAndFormat(c.AddComSospesa), PdfTextAlign.Right);
                    WriteText(555, 289, TruncAndFormat(c.ImponibileAnniPrecedenti), PdfTextAlign.Right);

                    WriteText(260, 325, TruncAndFormat(c.RitenuteAnniPrecedenti), PdfTextAlign.Right);
                    WriteText(405, 325, TruncAndFormat(c.SpeseRimborsate), PdfTextAlign.Right);
                    WriteText(555, 325, TruncAndFormat(c.RitenuteRimborsate), PdfTextAlign.Right);

                    WriteText(260, 360, TruncAndFormat(c.SommeRestituiteAlNettoDellaRitenutaSubita), PdfTextAlign.Right);
                }

                // A second self-employment page with the same header fields. It holds only the
                // AltreSommeNSRRM code and amount, written in the boxes where the first page has
                // the other-sums code and amount.
                if (c.AltreSommeNSRRM != 0)
                {
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);
                    WriteText(125, 39, c.CodiceFiscale, true);
                    WriteChar(542, 39, "01", 14.5);

                    WriteText(130, 110, c.Causale, PdfTextAlign.Center);
                    WriteText(177, 145, string.Format("{0}", c.AnnoRiferimento), PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault() != 0);
                    WriteText(225, 145, "x", PdfTextAlign.Center, c.Anticipazione);

                    WriteText(134, 180, string.Format("{0}", c.AltreSommeNSRCodiceRM), PdfTextAlign.Center, c.AltreSommeNSRRM != 0);
                    WriteText(260, 180, TruncAndFormat(c.AltreSommeNSRRM), PdfTextAlign.Right);
                }
            }

            // Save runs once, after all certifications, so the single file holds every page.
            Save();

            return TempFileName;
        }

        /// <summary>
        /// Writes one PDF per certification whose IdFornitore is not Guid.Empty and returns a map
        /// from that id to the saved file path. The pages are built like the certification and
        /// self-employment pages in GeneraPdf. The signature size is chosen by stampapersonalizzata
        /// instead of a prompt: true gives half the stored size, false gives 250 × 70. If two
        /// certifications share an IdFornitore, Dictionary.Add throws on the second one.
        /// </summary>
        public Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool aggiungiFirmaDigitale, Common.Interfaces.IProgressReporter log = null, bool stampapersonalizzata = false)
        {
            CU_2021 mod = CU_2021.LoadFromXml(modello.XmlData);

            Dictionary<Guid, string> DictFile = new Dictionary<Guid, string>();

            System.Drawing.Image firma = null;
            if (aggiungiFirmaDigitale)
            {
                var amminitratore = modello.Session.Query<Model.Studi.Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
                if (stampapersonalizzata)
                {
                    if (amminitratore != null && amminitratore.FirmaDigitale != null)
                    {
                        firma = Utils.ImageUtils.ScaleImage(amminitratore.FirmaDigitale, amminitratore.FirmaDigitaleLarghezza / 2, amminitratore.FirmaDigialeAltezza / 2);
                    }
                }
                else
                {
                    if (amminitratore != null && amminitratore.FirmaDigitale != null)
                    {
                        firma = Utils.ImageUtils.ScaleImage(amminitratore.FirmaDigitale, 250, 70);
                    }
                }
            }

            // Certifications without a supplier id are left out entirely. The rest follow the same
            // surname-then-name order as GeneraPdf.
            foreach (var c in mod.Certificazioni.Where(x => x.IdFornitore != Guid.Empty).OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                // The optional progress reporter gets one step per certification. Indent here is
                // paired with the Outdent after the pages are drawn.
                if (log != null)
                {
                    log.Step("generazione certificazione {0}...", c.Denominazione);
                    log.Indent();
                }

                // A new document for every certification, each starting on the certification
                // background with no cover page.
                CreateDocument();

                AddBackgroundImage(CERTIFICAZIONE);
                WriteText(492, 87, string.Format("{0}", mod.AnnoRiferimento), PdfTextAlign.Center);

                WriteText(125, 160, mod.Sostituto.CodiceFiscale, true);
                WriteText(268, 160, mod.Sostituto.Denominazione, true);

                WriteText(125, 182, mod.Sostituto.Comune, true);
                WriteText(326, 182, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
                WriteText(365, 182, mod.Sostituto.Cap, PdfTextAlign.Center, true);
                WriteText(397, 182, mod.Sostituto.Indirizzo, true);

                WriteText(125, 207, string.Format("{0}{1}", mod.Sostituto.TipoTelefono.GetDescrizioneBreve(), mod.Sostituto.Telefono), !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268, 207, mod.Sostituto.Email, true);
                WriteText(489, 207, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);

                WriteText(125, 232, c.CodiceFiscale, true);
                WriteText(268, 232, c.Cognome, true);
                WriteText(441, 232, c.Nome, true);
                WriteText(127, 265, c.Sesso, PdfTextAlign.Center, true);
                WriteText(152, 265, string.Format("{0:dd}", c.DataNascita), PdfTextAlign.Center, c.DataNascita.HasValue);
                WriteText(174, 265, string.Format("{0:MM}", c.DataNascita), PdfTextAlign.Center, c.DataNascita.HasValue);
                WriteText(203, 265, string.Format("{0:yyyy}", c.DataNascita), PdfTextAlign.Center, c.DataNascita.HasValue);
                WriteText(233, 265, c.ComuneNascita, true);
                WriteText(372, 265, c.ProvinciaNascita, PdfTextAlign.Center, true);
                WriteText(125, 373, c.CodiceFiscaleRappresentante, true);

                WriteText(133, 484, string.Format("{0:dd}", mod.DataCertificazione), PdfTextAlign.Center);
                WriteText(156, 484, string.Format("{0:MM}", mod.DataCertificazione), PdfTextAlign.Center);
                WriteText(183, 484, string.Format("{0:yyyy}", mod.DataCertificazione), PdfTextAlign.Center);
                WriteText(376, 484, string.Format("{0} {1}", mod.Firmatario.Cognome, mod.Firmatario.Nome), PdfTextAlign.Center);
                if (aggiungiFirmaDigitale && firma != null)
                {
                    AddImage("firma", firma, 375 - firma.Width / 2, 485);
                }

                // Same page-selection rule as in GeneraPdf: the main page is skipped only when
                // AltreSommeNSRRM is the sole non-zero amount among the three tested.
                if ((c.AltreSommeNSRRM == 0 && c.AltreSommeNSR == 0) || c.AltreSommeNSR != 0 || c.AmmontareLordoCorrisposto != 0)
                {
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);
                    WriteText(125, 39, c.CodiceFiscale, true);
                    WriteChar(542, 39, "01", 14.5);

                    WriteText(130, 110, c.Causale, PdfTextAlign.Center);
                    WriteText(177, 145, string.Format("{0}", c.AnnoRiferimento), PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault() != 0);
                    WriteText(225, 145, "x", PdfTextAlign.Center, c.Anticipazione);
                    WriteText(405, 145, TruncAndFormat(c.AmmontareLordoCorrisposto), PdfTextAlign.Right);
                    WriteText(555, 145, TruncAndFormat(c.SommeNSRRegimeConvenzionale), PdfTextAlign.Right);

                    WriteText(134, 180, string.Format("{0}", c.AltreSommeNSRCodice), PdfTextAlign.Center, c.AltreSommeNSR != 0);
                    WriteText(260, 180, TruncAndFormat(c.AltreSommeNSR), PdfTextAlign.Right);
                    WriteText(405, 180, TruncAndFormat(c.Imponibile), PdfTextAlign.Right);
                    WriteText(555, 180, TruncAndFormat(c.RitenuteAcconto), PdfTextAlign.Right);

                    WriteText(260, 217, TruncAndFormat(c.RitenuteImposta), PdfTextAlign.Right);
                    WriteText(405, 217, TruncAndFormat(c.RitenuteSospese), PdfTextAlign.Right);
                    WriteText(555, 217, TruncAndFormat(c.AddRegAcconto), PdfTextAlign.Right);

                    WriteText(260, 254, TruncAndFormat(c.AddRegImposta), PdfTextAlign.Right);
                    WriteText(405, 254, TruncAndFormat(c.AddRegSospesa), PdfTextAlign.Right);
                    WriteText(555, 254, TruncAndFormat(c.AddComAcconto), PdfTextAlign.Right);

                    WriteText(260, 289, TruncAndFormat(c.AddComImposta), PdfTextAlign.Right);
                    WriteText(405, 289, TruncAndFormat(c.AddComSospesa), PdfTextAlign.Right);
                    WriteText(555, 289, TruncAndFormat(c.ImponibileAnniPrecedenti), PdfTextAlign.Right);

                    WriteText(260, 325, TruncAndFormat(c.RitenuteAnniPrecedenti), PdfTextAlign.Right);
                    WriteText(405, 325, TruncAndFormat(c.SpeseRimborsate), PdfTextAlign.Right);
                    WriteText(555, 325, TruncAndFormat(c.RitenuteRimborsate), PdfTextAlign.Right);

                    WriteText(260, 360, TruncAndFormat(c.SommeRestituiteAlNettoDellaRitenutaSubita), PdfTextAlign.Right);
                }

                if (c.AltreSommeNSRRM != 0)
                {
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);
                    WriteText(125, 39, c.CodiceFiscale, true);
                    WriteChar(542, 39, "01", 14.5);

                    WriteText(130, 110, c.Causale, PdfTextAlign.Center);
                    WriteText(177, 145, string.Format("{0}", c.AnnoRiferimento), PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault() != 0);
                    WriteText(225, 145, "x", PdfTextAlign.Center, c.Anticipazione);

                    WriteText(134, 180, string.Format("{0}", c.AltreSommeNSRCodiceRM), PdfTextAlign.Center, c.AltreSommeNSRRM != 0);
                    WriteText(260, 180, TruncAndFormat(c.AltreSommeNSRRM), PdfTextAlign.Right);
                }

                if (log != null)
                {
                    log.Outdent();
                }

                // Save must come before TempFileName is read, because the stored entry is the path
                // of the file just written.
                Save();

                DictFile.Add(c.IdFornitore, TempFileName);

                // Clears the path after it is stored, so the next certification does not begin
                // with this one's file name still set.
                TempFileName = string.Empty;
            }

            return DictFile;
        }
    }
}
