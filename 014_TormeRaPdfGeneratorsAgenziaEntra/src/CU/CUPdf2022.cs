/*
 * Renders the 2022 single certification tax form ("Certificazione Unica") as PDF pages by drawing
 * values over scanned background images of each form page. Both public methods first parse the XML
 * stored on the model into a CU_2022 object, optionally look up the signer's scanned signature,
 * and then write each field at fixed page coordinates through the base generator's CreateDocument,
 * AddPage, AddBackgroundImage, WriteText, WriteChar, AddImage and Save calls. GeneraPdf builds one
 * document with a cover page followed by every recipient's pages. GeneraPdfFornitori builds a
 * separate document for each recipient linked to a supplier and returns the file paths keyed by
 * supplier id. Both methods share the mutable TempFileName of the base class, so calls on one
 * instance must not overlap.
 */
namespace TormeRa.PdfGenerators.AgenziaEntrate.CU {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2022;
    using TormeRa.Common.Extensions;
    using TormeRa.Common.Interfaces;
    using TormeRa.Model.AgenziaEntrate.CU;
    using TormeRa.Utils;
    using DevExpress.Xpo;

    /// <summary>
    /// Implements ICUPdfWriter for the 2022 layout. Page coordinates are in the units of the base
    /// generator and are tied to the background images in BASE_FOLDER, so a new form layout needs
    /// both new images and new coordinates.
    /// </summary>
    public class CUPdf2022 : BasePDFGenerator, ICUPdfWriter {

        /// <summary>
        /// Ends with a backslash so that the page properties below can append the file name
        /// directly. For example, FRONTESPIZIO becomes the sfondi folder plus "CU\2022\01.PNG".
        /// </summary>
        private string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"CU\2022\");
        /// <summary>
        /// Expression-bodied, so the path is rebuilt from BASE_FOLDER on every access. Pages 01, 02
        /// and 03 are the cover, the per-recipient certification and the self-employment income
        /// page.
        /// </summary>
        private string FRONTESPIZIO => $"{this.BASE_FOLDER}{"01"}.PNG";
        private string CERTIFICAZIONE => $"{this.BASE_FOLDER}{"02"}.PNG";
        private string LAVORO_AUTONOMO => $"{this.BASE_FOLDER}{"03"}.PNG";
        /// <summary>
        /// Cuts an amount to decimalDigits places toward zero instead of rounding, then formats it
        /// with numberFormat using the current culture's decimal separator. For example, 12.349 *
        /// 100 = 1234.9, truncated to 1234, divided back to 12.34, giving "12.34". For -12.349 the
        /// result is -12.34, because Math.Truncate moves toward zero.
        /// </summary>
        private string TruncAndFormat(decimal value)
        {
            var factor = (decimal)Math.Pow(10, this.decimalDigits);
            var truncated = Math.Truncate(value * factor);
            truncated = truncated / factor;
            return string.Format(this.numberFormat, truncated);
        }
        /// <summary>
        /// Must agree with decimalDigits. If decimalDigits were 3 while this stays "{0:0.00}",
        /// 12.349 would be truncated to 12.349 and then rounded by the format to "12.35".
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;
        /// <summary>
        /// Produces one PDF holding the cover page and, for each certification, its certification
        /// page plus one or two income pages, and returns the file path. Amounts come only from the
        /// XML snapshot in modello.XmlData. The persisted session and condominium are used only to
        /// find the signer's signature.
        /// </summary>
        public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale )
        {
            // Reuses a file name the caller already set. A temporary ".pdf" name is generated only
            // when the name is null, empty or whitespace.
            if ( string.IsNullOrWhiteSpace(this.TempFileName))
            {
                this.TempFileName = FileUtils.GetTempFile(".pdf");
            }

            // Every printed value after this line comes from this parsed object, so the PDF
            // reflects the XML as it was stored, not the current database records.
            var obj = CU_2022.LoadFromXml(modello.XmlData);

            Image fd = null;
            if (aggiungiFirmaDigitale)
            {

                // Finds the administrator whose tax code matches the signer and who belongs to the
                // same studio as the condominium. If no one matches, amc is null and no signature
                // is drawn. This query runs before the prompt below, so the prompt appears even
                // when no signature exists.
                var amc = modello.Session.Query<Model.Studi.Amministratore>().Where(a => a.CodiceFiscale == obj.Firmatario.CodiceFiscale
                                                                        && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
                // Asks the user interactively, which makes this method depend on a UI. "Yes"
                // scales the stored signature to half of its saved width and height. "No" forces
                // it to 250 by 70.
                if ( Msg.Confirm("Vuoi ridimensionare la firma perchè risulta troppo grande?"))
                {
                    if (amc != null && amc.FirmaDigitale != null)
                    {
                        fd = Utils.ImageUtils.ScaleImage(amc.FirmaDigitale, amc.FirmaDigitaleLarghezza / 2, amc.FirmaDigialeAltezza / 2);
                    }
                }else
                {
                    if (amc != null && amc.FirmaDigitale != null)
                    {
                        fd = Utils.ImageUtils.ScaleImage(amc.FirmaDigitale, 250, 70);
                    }
                }
                
            }

            // Order matters: CreateDocument must come before any page drawing, and each
            // AddBackgroundImage is followed by the writes for that page.
            this.CreateDocument();
            this.AddBackgroundImage(this.FRONTESPIZIO);
            // The last argument of each WriteText and WriteChar call is the field's condition. It
            // is true for boxes that are always filled, and for the others it is a flag such as
            // Annullamento or a test such as HasValue or a non-blank phone.
            this.WriteChar(332f, 123f, obj.Sostituto.CodiceFiscale, 14.5, 0d, true);
            this.WriteText(181f, 157f, "X", PdfTextAlign.Center, obj.Annullamento);
            this.WriteText(361f, 157f, "X", PdfTextAlign.Center, obj.Sostituzione);
            this.WriteText(117f, 195f, obj.Sostituto.CodiceFiscale, true);
            this.WriteText(117f, 230f, obj.Sostituto.Denominazione, true);
            this.WriteText(117f, 268f, $"{obj.Sostituto.TipoTelefono.GetDescrizioneBreve()}{obj.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(obj.Sostituto.Telefono));
            this.WriteText(247f, 268f, obj.Sostituto.Email, true);
            this.WriteText(117f, 303f, obj.Firmatario.CodiceFiscale, true);
            this.WriteText(335f, 303f, obj.Firmatario.CodiceCarica, true);
            this.WriteChar(405f, 303f, obj.Firmatario.CodiceFiscaleSocieta, 14.5, 0d, true);
            this.WriteText(54f, 337f, obj.Firmatario.CasiParticolari ? "X" : "", true);
            this.WriteText(117f, 337f, obj.Firmatario.Cognome, true);
            this.WriteText(354f, 337f, obj.Firmatario.Nome, true);
            // Counts all certifications in the XML, including those with no supplier id, which
            // GeneraPdfFornitori skips.
            this.WriteText(155f, 373f, $"{obj.Certificazioni.Count}", PdfTextAlign.Center, true);
            this.WriteText(370f, 373f, $"{obj.Firmatario.Cognome} {obj.Firmatario.Nome}", true);
            this.WriteText(218f, 409f, obj.PresentazioneTelematica.CodiceFiscaleIntermediario, true);
            this.WriteText(549f, 434f, $"{obj.PresentazioneTelematica.Impegno}", PdfTextAlign.Center, true);
            this.WriteText(174f, 460f, $"{obj.PresentazioneTelematica.DataImpegno:dd}", true);
            this.WriteText(197f, 460f, $"{obj.PresentazioneTelematica.DataImpegno:MM}", true);
            this.WriteText(218f, 460f, $"{obj.PresentazioneTelematica.DataImpegno:yyyy}", true);
            this.WriteText(371f, 458f, obj.PresentazioneTelematica.FirmaIntermediario, true);
            // Sorts recipients by surname, then by first name, so page order is alphabetical
            // regardless of the order in the XML. Each recipient then starts on a new page.
            foreach (var cf in obj.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x=>x.Nome))
            {

                this.AddPage();
                this.AddBackgroundImage(this.CERTIFICAZIONE);
                this.WriteText(492f, 87f, $"{obj.AnnoRiferimento}", PdfTextAlign.Center, true);
                this.WriteText(125f, 170f, obj.Sostituto.CodiceFiscale, true);
                this.WriteText(268f, 170f, obj.Sostituto.Denominazione, true);
                this.WriteText(125f, 206f, obj.Sostituto.Comune, true);
                this.WriteText(326f, 206f, obj.Sostituto.Provincia, PdfTextAlign.Center, true);
                this.WriteText(365f, 206f, obj.Sostituto.Cap, PdfTextAlign.Center, true);
                this.WriteText(397f, 206f, obj.Sostituto.Indirizzo, true);
                this.WriteText(125f, 245f, $"{obj.Sostituto.TipoTelefono.GetDescrizioneBreve()}{obj.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(obj.Sostituto.Telefono));
                this.WriteText(268f, 245f, obj.Sostituto.Email, true);
                // Strips dots from the activity code before printing. For example, "12.34.56" is
                // printed as "123456".
                this.WriteText(489f, 245f, obj.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);
                this.WriteText(125f, 314f, cf.CodiceFiscale, true);
                this.WriteText(268f, 314f, cf.Cognome, true);
                this.WriteText(441f, 314f, cf.Nome, true);
                this.WriteText(127f, 352f, cf.Sesso, PdfTextAlign.Center, true);
                // The day, month and year of birth are written only when DataNascita has a value.
                // With no value, the interpolated text would be empty anyway.
                this.WriteText(152f, 352f, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                this.WriteText(174f, 352f, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                this.WriteText(203f, 352f, $"{cf.DataNascita:yyyy}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                this.WriteText(233f, 352f, cf.ComuneNascita, true);
                this.WriteText(372f, 352f, cf.ProvinciaNascita, PdfTextAlign.Center, true);
                this.WriteText(125f, 460f, cf.CodiceFiscaleRappresentante, true);
                this.WriteText(133f, 570f, $"{obj.DataCertificazione:dd}", PdfTextAlign.Center, true);
                this.WriteText(156f, 570f, $"{obj.DataCertificazione:MM}", PdfTextAlign.Center, true);
                this.WriteText(183f, 570f, $"{obj.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
                this.WriteText(376f, 570f, $"{obj.Firmatario.Cognome} {obj.Firmatario.Nome}", PdfTextAlign.Center, true);

                if (aggiungiFirmaDigitale && fd != null)
                {
                    // Centers the signature horizontally on x = 375 using integer division of the
                    // image width. A 250-wide image therefore starts at 375 - 125 = 250, with its
                    // top at 575.
                    this.AddImage("firma", fd, 375 - fd.Width / 2, 575);
                }

                var c = cf;
                // Decides whether the main income page is printed. It is printed when both "other
                // non-taxed" amounts are zero, when AltreSommeNSR is non-zero, or when the gross
                // amount is non-zero. For example, with RM = 0 and NSR = 0 the page prints with
                // zeros. With RM = 100, NSR = 0 and gross = 0 it is skipped and only the RM page
                // below appears. With RM = 100 and gross = 500 both pages print.
                if ((c.AltreSommeNSRRM == 0 && c.AltreSommeNSR == 0) || (c.AltreSommeNSR != 0 || c.AmmontareLordoCorrisposto != 0))
                {
                    this.AddPage();
                    this.AddBackgroundImage(this.LAVORO_AUTONOMO);
                    this.WriteText(125f, 39f, cf.CodiceFiscale, true);
                    // The module box always receives the fixed text "01", also on the RM page
                    // below.
                    this.WriteChar(542f, 39f, "01", 14.5, 0d, true);
                    this.WriteText(130f, 110f, cf.Causale, PdfTextAlign.Center, true);
                    // A zero or missing reference year leaves the box blank instead of printing
                    // "0".
                    this.WriteText(177f, 145f, $"{c.AnnoRiferimento}", PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault(0) != 0);
                    this.WriteText(225f, 145f, "x", PdfTextAlign.Center, c.Anticipazione);
                    this.WriteText(405f, 145f, this.TruncAndFormat(c.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                    this.WriteText(555f, 145f, this.TruncAndFormat(c.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);
                    // The code of the other sums is printed only when their amount is non-zero,
                    // while the amount box itself is always printed, even as "0.00".
                    this.WriteText(134f, 180f, $"{c.AltreSommeNSRCodice}", PdfTextAlign.Center, c.AltreSommeNSR != 0);
                    this.WriteText(260f, 180f, this.TruncAndFormat(c.AltreSommeNSR), PdfTextAlign.Right, true);
                    this.WriteText(405f, 180f, this.TruncAndFormat(c.Imponibile), PdfTextAlign.Right, true);
                    this.WriteText(555f, 180f, this.TruncAndFormat(c.RitenuteAcconto), PdfTextAlign.Right, true);
                    this.WriteText(260f, 217f, this.TruncAndFormat(c.RitenuteImposta), PdfTextAlign.Right, true);
                    this.WriteText(405f, 217f, this.TruncAndFormat(c.RitenuteSospese), PdfTextAlign.Right, true);
                    this.WriteText(555f, 217f, this.TruncAndFormat(c.AddRegAcconto), PdfTextAlign.Right, true);
                    this.WriteText(260f, 254f, this.TruncAndFormat(c.AddRegImposta), PdfTextAlign.Right, true);
                    this.WriteText(405f, 254f, this.TruncAndFormat(c.AddRegSospesa), PdfTextAlign.Right, true);
                    this.WriteText(555f, 254f, this.TruncAndFormat(c.AddComAcconto), PdfTextAlign.Right, true);
                    this.WriteText(260f, 289f, this.TruncAndFormat(c.AddComImposta), PdfTextAlign.Right, true);
                    this.WriteText(405f, 289f, this.TruncAndFormat(c.AddComSospesa), PdfTextAlign.Right, true);
                    this.WriteText(555f, 289f, this.TruncAndFormat(c.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);
                    this.WriteText(260f, 325f, this.TruncAndFormat(c.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                    this.WriteText(405f, 325f, this.TruncAndFormat(c.SpeseRimborsate), PdfTextAlign.Right, true);
                    this.WriteText(555f, 325f, this.TruncAndFormat(c.RitenuteRimborsate), PdfTextAlign.Right, true);
                    this.WriteText(260f, 360f, this.TruncAndFormat(c.SommeRestituiteAlNettoDellaRitenutaSubita), PdfTextAlign.Right, true);
                }

                // A second income page is added for the RM amount. It repeats the header fields
                // but carries only the RM code and amount, written in the same boxes the main page
                // uses for AltreSommeNSR.
                if (c.AltreSommeNSRRM != 0)
                {
                    this.AddPage();
                    this.AddBackgroundImage(this.LAVORO_AUTONOMO);
                    this.WriteText(125f, 39f, cf.CodiceFiscale, true);
                    this.WriteChar(542f, 39f, "01", 14.5, 0d, true);
                    this.WriteText(130f, 110f, cf.Causale, PdfTextAlign.Center, true);
                    this.WriteText(177f, 145f, $"{c.AnnoRiferimento}", PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault(0) != 0);
                    this.WriteText(225f, 145f, "x", PdfTextAlign.Center, c.Anticipazione);
                    this.WriteText(134f, 180f, $"{c.AltreSommeNSRCodiceRM}", PdfTextAlign.Center, c.AltreSommeNSRRM != 0);
                    this.WriteText(260f, 180f, this.TruncAndFormat(c.AltreSommeNSRRM), PdfTextAlign.Right, true);
                }
            }

            // Writes the document to TempFileName. The same path is then returned, and the caller
            // owns the file.
            this.Save();

            return this.TempFileName;
        }

        /// <summary>
        /// Builds one PDF for each certification whose IdFornitore is not Guid.Empty and returns a
        /// map from supplier id to file path. Recipients without a supplier are skipped, and no
        /// cover page is produced. The same supplier id appearing twice makes Dictionary.Add throw,
        /// so at most one certification per supplier is allowed.
        /// </summary>
        public Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool aggiungiFirmaDigitale, IProgressReporter log=null, bool stampapersonalizzata = false)
        {
            var obj = CU_2022.LoadFromXml(modello.XmlData);

            Dictionary<Guid,string> tempf = new Dictionary<Guid, string>();

            Image fd = null;
            if (aggiungiFirmaDigitale)
            {

                var amc = modello.Session.Query<Model.Studi.Amministratore>().Where(a => a.CodiceFiscale == obj.Firmatario.CodiceFiscale
                                                                        && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
                // Unlike GeneraPdf, no prompt is shown here. The caller's stampapersonalizzata
                // flag picks half of the stored size when true, and 250 by 70 otherwise.
                if (stampapersonalizzata)
                {
                    if (amc != null && amc.FirmaDigitale != null)
                    {
                        fd = Utils.ImageUtils.ScaleImage(amc.FirmaDigitale, amc.FirmaDigitaleLarghezza / 2, amc.FirmaDigialeAltezza / 2);
                    }
                }
                else
                {
                    if (amc != null && amc.FirmaDigitale != null)
                    {
                        fd = Utils.ImageUtils.ScaleImage(amc.FirmaDigitale, 250, 70);
                    }
                }

            }
            foreach (var cf in obj.Certificazioni.Where(x => x.IdFornitore != Guid.Empty).OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                // The progress reporter is optional. Step and Indent here are paired with Outdent
                // before Save, so the two calls must stay balanced inside each iteration.
                if (log!=null)
                {
                    log.Step("generazione certificazione {0}...",cf.Denominazione);
                    log.Indent();
                }
                
                // Starts a fresh document for each recipient, so each file holds only that
                // recipient's certification and income pages.
                this.CreateDocument();
                this.AddBackgroundImage(this.CERTIFICAZIONE);
                // The vertical positions on this page differ slightly from those used in GeneraPdf
                // (for example 90 and 175 here versus 87 and 170). Layout edits must be made in
                // both methods.
                this.WriteText(492f, 90f, $"{obj.AnnoRiferimento}", PdfTextAlign.Center, true);
                this.WriteText(125f, 175f, obj.Sostituto.CodiceFiscale, true);
                this.WriteText(268f, 175f, obj.Sostituto.Denominazione, true);
                this.WriteText(125f, 210f, obj.Sostituto.Comune, true);
                this.WriteText(326f, 210f, obj.Sostituto.Provincia, PdfTextAlign.Center, true);
                this.WriteText(365f, 210f, obj.Sostituto.Cap, PdfTextAlign.Center, true);
                this.WriteText(397f, 210f, obj.Sostituto.Indirizzo, true);
                this.WriteText(125f, 245f, $"{obj.Sostituto.TipoTelefono.GetDescrizioneBreve()}{obj.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(obj.Sostituto.Telefono));
                this.WriteText(268f, 245f, obj.Sostituto.Email, true);
                this.WriteText(489f, 245f, obj.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);
                this.WriteText(125f, 318f, cf.CodiceFiscale, true);
                this.WriteText(268f, 318f, cf.Cognome, true);
                this.WriteText(441f, 318f, cf.Nome, true);
                this.WriteText(127f, 353f, cf.Sesso, PdfTextAlign.Center, true);
                this.WriteText(152f, 353f, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                this.WriteText(174f, 353f, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                this.WriteText(203f, 353f, $"{cf.DataNascita:yyyy}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                this.WriteText(233f, 353f, cf.ComuneNascita, true);
                this.WriteText(372f, 353f, cf.ProvinciaNascita, PdfTextAlign.Center, true);
                this.WriteText(125f, 460f, cf.CodiceFiscaleRappresentante, true);
                this.WriteText(133f, 570f, $"{obj.DataCertificazione:dd}", PdfTextAlign.Center, true);
                this.WriteText(156f, 570f, $"{obj.DataCertificazione:MM}", PdfTextAlign.Center, true);
                this.WriteText(183f, 570f, $"{obj.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
                this.WriteText(376f, 570f, $"{obj.Firmatario.Cognome} {obj.Firmatario.Nome}", PdfTextAlign.Center, true);

                if (aggiungiFirmaDigitale && fd != null)
                {
                    this.AddImage("firma", fd, 375 - fd.Width / 2, 575);
                }

                var c = cf;
                // Uses the same page-selection rule as GeneraPdf. Non-zero RM amounts add a second
                // income page, and the main page is skipped only when RM is non-zero while both
                // AltreSommeNSR and the gross amount are zero.
                if ((c.AltreSommeNSRRM == 0 && c.AltreSommeNSR == 0) || (c.AltreSommeNSR != 0 || c.AmmontareLordoCorrisposto != 0))
                {
                    this.AddPage();
                    this.AddBackgroundImage(this.LAVORO_AUTONOMO);
                    this.WriteText(125f, 39f, cf.CodiceFiscale, true);
                    this.WriteChar(542f, 39f, "01", 14.5, 0d, true);
                    this.WriteText(130f, 110f, cf.Causale, PdfTextAlign.Center, true);
                    this.WriteText(177f, 145f, $"{c.AnnoRiferimento}", PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault(0) != 0);
                    this.WriteText(225f, 145f, "x", PdfTextAlign.Center, c.Anticipazione);
                    this.WriteText(405f, 145f, this.TruncAndFormat(c.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                    this.WriteText(555f, 145f, this.TruncAndFormat(c.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);
                    this.WriteText(134f, 180f, $"{c.AltreSommeNSRCodice}", PdfTextAlign.Center, c.AltreSommeNSR != 0);
                    this.WriteText(260f, 180f, this.TruncAndFormat(c.AltreSommeNSR), PdfTextAlign.Right, true);
                    this.WriteText(405f, 180f, this.TruncAndFormat(c.Imponibile), PdfTextAlign.Right, true);
                    this.WriteText(555f, 180f, this.TruncAndFormat(c.RitenuteAcconto), PdfTextAlign.Right, true);
                    this.WriteText(260f, 217f, this.TruncAndFormat(c.RitenuteImposta), PdfTextAlign.Right, true);
                    this.WriteText(405f, 217f, this.TruncAndFormat(c.RitenuteSospese), PdfTextAlign.Right, true);
                    this.WriteText(555f, 217f, this.TruncAndFormat(c.AddRegAcconto), PdfTextAlign.Right, true);
                    this.WriteText(260f, 254f, this.TruncAndFormat(c.AddRegImposta), PdfTextAlign.Right, true);
                    this.WriteText(405f, 254f, this.TruncAndFormat(c.AddRegSospesa), PdfTextAlign.Right, true);
                    this.WriteText(555f, 254f, this.TruncAndFormat(c.AddComAcconto), PdfTextAlign.Right, true);
                    this.WriteText(260f, 289f, this.TruncAndFormat(c.AddComImposta), PdfTextAlign.Right, true);
                    this.WriteText(405f, 289f, this.TruncAndFormat(c.AddComSospesa), PdfTextAlign.Right, true);
                    this.WriteText(555f, 289f, this.TruncAndFormat(c.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);
                    this.WriteText(260f, 325f, this.TruncAndFormat(c.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                    this.WriteText(405f, 325f, this.TruncAndFormat(c.SpeseRimborsate), PdfTextAlign.Right, true);
                    this.WriteText(555f, 325f, this.TruncAndFormat(c.RitenuteRimborsate), PdfTextAlign.Right, true);
                    this.WriteText(260f, 360f, this.TruncAndFormat(c.SommeRestituiteAlNettoDellaRitenutaSubita), PdfTextAlign.Right, true);
                }

                if (c.AltreSommeNSRRM != 0)
                {
                    this.AddPage();
                    this.AddBackgroundImage(this.LAVORO_AUTONOMO);
                    this.WriteText(125f, 39f, cf.CodiceFiscale, true);
                    this.WriteChar(542f, 39f, "01", 14.5, 0d, true);
                    this.WriteText(130f, 110f, cf.Causale, PdfTextAlign.Center, true);
                    this.WriteText(177f, 145f, $"{c.AnnoRiferimento}", PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault(0) != 0);
                    this.WriteText(225f, 145f, "x", PdfTextAlign.Center, c.Anticipazione);
                    this.WriteText(134f, 180f, $"{c.AltreSommeNSRCodiceRM}", PdfTextAlign.Center, c.AltreSommeNSRRM != 0);
                    this.WriteText(260f, 180f, this.TruncAndFormat(c.AltreSommeNSRRM), PdfTextAlign.Right, true);
                }
                if (log != null)
                {
                    log.Outdent();
                }
                // Saves this recipient's document to the current TempFileName before the path is
                // recorded below.
                this.Save();

                // Records the saved path under the supplier id. A repeated IdFornitore throws
                // ArgumentException here, after that recipient's file has already been saved.
                tempf.Add(cf.IdFornitore,this.TempFileName);
                // Empties the shared file name so this recorded path is not carried over to the
                // next recipient's document, and so the instance ends without a leftover name.
                this.TempFileName = string.Empty;

            }

            
            
            return tempf;
        }
    }
}
