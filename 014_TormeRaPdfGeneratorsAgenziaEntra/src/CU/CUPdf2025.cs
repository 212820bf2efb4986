/*
 * Renders a 2025 CU certification model as PDF pages by drawing text at fixed coordinates over
 * background images, one image per page type. GeneraPdf builds a single document: a cover page,
 * then for each certification, sorted by surname and name, a certificate page plus up to two
 * self-employment pages. GeneraPdfFornitori builds one document per certification that has a
 * supplier id, without the cover page, and returns a map from supplier id to file path. Every
 * document follows the same call order: CreateDocument, AddBackgroundImage, the Write calls,
 * AddPage for each further page, then Save. TruncAndFormat and WriteTextDatiFiscali share the
 * decimalDigits and numberFormat fields, and every amount on a page is printed through them.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2025;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Utils;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    /// <summary>
    /// Generatore pdf dei dichiarativi modelli CU 2025
    /// </summary>
    public class CUPdf2025 : BasePDFGenerator, ICUPdfWriter
    {
        /// <summary>
        /// Immagine dello sfondo della pagina frontespezio
        /// </summary>
        private string FRONTESPIZIO => $"{BASE_FOLDER}{"01"}.PNG";

        /// <summary>
        /// Immagine dello sfondo della pagina riguardante la certificazione
        /// </summary>
        private string CERTIFICAZIONE => $"{BASE_FOLDER}{"02"}.PNG";

        /// <summary>
        /// Immagine dello sfondo della pagina riguardante il reddito di lavoro autonomo
        /// </summary>
        private string LAVORO_AUTONOMO => $"{BASE_FOLDER}{"03"}.PNG";

        /// <summary>
        /// Directory immagini
        /// </summary>
        private string BASE_FOLDER = System.IO.Path.Combine(PdfTools.DirectorySfondi, @"CU\2025\");

        /// <summary>
        /// Formato dei valori da stampare
        /// </summary>
        private string numberFormat = "{0:0.00}";

        /// <summary>
        /// Digit decimali
        /// </summary>
        private int decimalDigits = 2;

        /// <summary>
        /// Tronca e poi formatta un valore
        /// </summary>
        /// <param name="value"> </param>
        /// <returns> </returns>
        private string TruncAndFormat(decimal value)
        {
            // Math.Pow returns a double, so the result is cast to decimal. With 2 digits the
            // factor is 100.
            decimal factor = (decimal)(Math.Pow(10, this.decimalDigits));
            // Math.Truncate drops the fraction toward zero, so values are cut, not rounded. For
            // example 12.349 becomes 1234.9 and then 1234, while -12.349 becomes -1234.
            decimal temp = Math.Truncate(value * factor);
            // Dividing back gives 12.34, which numberFormat prints as "12.34". Zero prints as
            // "0.00", so amount fields are never blank.
            temp = temp / factor;
            return string.Format(this.numberFormat, temp);
        }

        /// <summary>
        /// Genera il pdf del modello CU 2025 a partire del modello della CertificazioneUnica
        /// </summary>
        /// <param name="modello"> </param>
        /// <param name="aggiungiFirmaDigitale"> </param>
        /// <returns> </returns>
        public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale)
        {
            // A TempFileName that is already set is reused. A new temporary .pdf path is created
            // only when it is blank.
            if (string.IsNullOrWhiteSpace(TempFileName))
            {
                TempFileName = FileUtils.GetTempFile(".pdf");
            }
            // All printed values come from this CU_2025 object, read from the model. The modello
            // argument itself is only used here and for the signature lookup.
            var mod = modello.LoadFromXml<CU_2025>();

            System.Drawing.Image image = null;
            if (aggiungiFirmaDigitale)
            {
                // Finds the administrator whose tax code matches the signer and who belongs to the
                // same studio as the condominium. FirstOrDefault gives null when none matches, and
                // then no signature image is made.
                var amministratore = modello.Session.Query<Model.Studi.Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();

                // The user is asked this question before the administrator and signature are
                // checked. The prompt therefore appears even when no signature will be printed.
                if (Msg.Confirm("Vuoi ridimensionare la firma perchè risulta troppo grande?") == true)
                {
                    if (amministratore != null && amministratore.FirmaDigitale != null)
                    {
                        // Answering yes scales the stored signature to half its recorded width and
                        // height.
                        image = ImageUtils.ScaleImage(amministratore.FirmaDigitale, Convert.ToInt32(amministratore.FirmaDigitaleLarghezza / 2), Convert.ToInt32(amministratore.FirmaDigialeAltezza / 2));
                    }
                }
                else
                {
                    if (amministratore != null && amministratore.FirmaDigitale != null)
                    {
                        // Any other answer, including a dialog that returns no value, scales the
                        // signature to a fixed 250 by 70.
                        image = ImageUtils.ScaleImage(amministratore.FirmaDigitale, Convert.ToInt32(250), Convert.ToInt32(70));
                    }
                }
            }
            // Must run before any background or text call. Everything up to the first AddPage
            // lands on the cover page.
            this.CreateDocument();

            AddBackgroundImage(FRONTESPIZIO);

            // The substitute's tax code appears twice on the cover: here through WriteChar in the
            // header, and again below through WriteText.
            WriteChar(332f, 123f, mod.Sostituto.CodiceFiscale, 14.5, 0d, true);

            // The "X" marks are drawn only when the matching boolean on the model is true. That
            // flag is the last argument.
            WriteText(181, 157, "X", PdfTextAlign.Center, mod.Annullamento);
            WriteText(361, 157, "X", PdfTextAlign.Center, mod.Sostituzione);

            WriteText(117, 195, mod.Sostituto.CodiceFiscale, true);
            WriteText(117, 230, mod.Sostituto.Denominazione, true);

            // The phone type's short description and the number are joined with no separator. The
            // flag stops a lone prefix from being printed when the number is blank.
            WriteText(117, 268, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
            WriteText(247, 268, mod.Sostituto.Email, true);

            WriteText(117, 303, mod.Firmatario.CodiceFiscale, true);
            WriteText(335, 303, mod.Firmatario.CodiceCarica, true);
            WriteChar(405f, 303f, mod.Firmatario.CodiceFiscaleSocieta, 14.5, 0d, true);

            // Unlike the other fields, this one uses an empty string for false instead of a false
            // flag. The write call is still made in both cases.
            WriteText(54, 337, mod.Firmatario.CasiParticolari ? "X" : "", true);
            WriteText(117, 337, mod.Firmatario.Cognome, true);
            WriteText(354, 337, mod.Firmatario.Nome, true);

            // Counts every certification in the model, so it matches the number of certificate
            // pages added by the loop below.
            WriteText(155, 373, $"{mod.Certificazioni.Count}", PdfTextAlign.Center, true);
            WriteText(370, 373, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", true);

            WriteText(218, 409, mod.PresentazioneTelematica.CodiceFiscaleIntermediario, true);

            WriteText(549, 434, $"{mod.PresentazioneTelematica.Impegno}", PdfTextAlign.Center, true);
            // Day, month and year are written into three separate boxes, each formatted from the
            // same date.
            WriteText(174, 460, $"{mod.PresentazioneTelematica.DataImpegno:dd}", true);
            WriteText(197, 460, $"{mod.PresentazioneTelematica.DataImpegno:MM}", true);
            WriteText(218, 460, $"{mod.PresentazioneTelematica.DataImpegno:yyyy}", true);
            WriteText(371, 458, mod.PresentazioneTelematica.FirmaIntermediario, true);

            // Sorting by surname and then name fixes the page order. Each certification starts on
            // a new page, so the cover keeps only the data written above.
            foreach (var certificazione in mod.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                AddPage();

                AddBackgroundImage(CERTIFICAZIONE);

                // The model's reference year is written on every certificate page, not the
                // per-certification year.
                WriteText(492, 87, $"{mod.AnnoRiferimento}", PdfTextAlign.Center, true);

                WriteText(125, 170, mod.Sostituto.CodiceFiscale, true);
                WriteText(268, 170, mod.Sostituto.Denominazione, true);
                WriteText(125, 206, mod.Sostituto.Comune, true);
                WriteText(326, 206, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
                WriteText(365, 206, mod.Sostituto.Cap, PdfTextAlign.Center, true);
                WriteText(397, 206, mod.Sostituto.Indirizzo, true);

                WriteText(125, 245, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268, 245, mod.Sostituto.Email, true);
                // Dots are removed from the activity code before printing, so "12.34.56" would
                // print as "123456".
                WriteText(489, 245, mod.Sostituto.CodiceAttivita.SafeReplace(@".", ""), PdfTextAlign.Center, true);

                WriteText(125, 314, certificazione.CodiceFiscale, true);

                WriteText(268, 314, certificazione.Cognome, true);
                WriteText(441, 314, certificazione.Nome, true);

                WriteText(127, 352, certificazione.Sesso, PdfTextAlign.Center, true);
                // The birth date parts are written only when DataNascita is not null. A null date
                // would print as an empty string anyway.
                WriteText(152, 352, $"{certificazione.DataNascita:dd}", PdfTextAlign.Center, certificazione.DataNascita != null);
                WriteText(174, 352, $"{certificazione.DataNascita:MM}", PdfTextAlign.Center, certificazione.DataNascita != null);
                WriteText(203, 352, $"{certificazione.DataNascita:yyyy}", PdfTextAlign.Center, certificazione.DataNascita != null);

                WriteText(233, 352, certificazione.ComuneNascita, true);
                WriteText(372, 352, certificazione.ProvinciaNascita, PdfTextAlign.Center, true);

                WriteText(125, 460, certificazione.CodiceFiscaleRappresentante, true);

                WriteText(133, 570, $"{mod.DataCertificazione:dd}", PdfTextAlign.Center, true);
                WriteText(156, 570, $"{mod.DataCertificazione:MM}", PdfTextAlign.Center, true);
                WriteText(183, 570, $"{mod.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
                WriteText(376, 570, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", PdfTextAlign.Center, true);

                // The signature is drawn only when it was requested and the lookup and scaling
                // produced an image.
                if (aggiungiFirmaDigitale)
                {
                    if (image != null)
                    {
                        // Subtracting half the width centres the image on x = 375, the same x as
                        // the signer's name. A 250-wide image starts at x = 250. The y of 575 is
                        // just below the date row at 570.
                        AddImage("firma", image, x: 375 - image.Width / 2, y: 575);
                    }
                }

                // Worked out case by case, this page is skipped only when the RM amount is
                // non-zero while both the other amount and the gross amount are zero. In every
                // other case it is added, including when all three are zero.
                if ((certificazione.AltreSommeNSRRM == 0 && certificazione.AltreSommeNSR == 0) ||
                        (certificazione.AltreSommeNSR != 0 || certificazione.AmmontareLordoCorrisposto != 0))
                {
                    AddPage();

                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125, 39, certificazione.CodiceFiscale, true);

                    // The fixed string "01" is written at the top right with the same WriteChar
                    // parameters used for the tax codes.
                    WriteChar(542f, 39f, "01", 14.5, 0d, true);

                    WriteText(130, 110, certificazione.Causale, PdfTextAlign.Center, true);

                    // GetValueOrDefault turns a null year into 0, so the year is printed only when
                    // it is set and non-zero.
                    WriteText(177, 145, $"{certificazione.AnnoRiferimento}", PdfTextAlign.Center, certificazione.AnnoRiferimento.GetValueOrDefault() != 0);
                    WriteText(225, 145, "x", PdfTextAlign.Center, certificazione.Anticipazione);

                    // Amounts are right-aligned on the column edges at x 260, 405 and 555. A zero
                    // amount prints as "0.00".
                    WriteText(405, 145, TruncAndFormat(certificazione.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                    WriteText(555, 145, TruncAndFormat(certificazione.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);

                    // The code is shown only when its amount is non-zero, but the amount on the
                    // next line is always printed.
                    WriteText(134, 180, $"{certificazione.AltreSommeNSRCodice}", PdfTextAlign.Center, certificazione.AltreSommeNSR != 0);
                    WriteText(260, 180, TruncAndFormat(certificazione.AltreSommeNSR), PdfTextAlign.Right, true);
                    WriteText(405, 180, TruncAndFormat(certificazione.Imponibile), PdfTextAlign.Right, true);
                    WriteText(555, 180, TruncAndFormat(certificazione.RitenuteAcconto), PdfTextAlign.Right, true);

                    WriteText(260, 217, TruncAndFormat(certificazione.RitenuteImposta), PdfTextAlign.Right, true);
                    WriteText(405, 217, TruncAndFormat(certificazione.RitenuteSospese), PdfTextAlign.Right, true);
                    WriteText(555, 217, TruncAndFormat(certificazione.AddRegAcconto), PdfTextAlign.Right, true);

                    WriteText(260, 254, TruncAndFormat(certificazione.AddRegImposta), PdfTextAlign.Right, true);
                    WriteText(405, 254, TruncAndFormat(certificazione.AddRegSospesa), PdfTextAlign.Right, true);
                    WriteText(555, 254, TruncAndFormat(certificazione.AddComAcconto), PdfTextAlign.Right, true);

                    WriteText(260, 289, TruncAndFormat(certificazione.AddComImposta), PdfTextAlign.Right, true);
                    WriteText(405, 289, TruncAndFormat(certificazione.AddComSospesa), PdfTextAlign.Right, true);
                    WriteText(555, 289, TruncAndFormat(certificazione.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);

                    WriteText(260, 325, TruncAndFormat(certificazione.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                    WriteText(405, 325, TruncAndFormat(certificazione.SpeseRimborsate), PdfTextAlign.Right, true);
                    WriteText(555, 325, TruncAndFormat(certificazione.RitenuteRimborsate), PdfTextAlign.Right, true);

                    WriteText(260, 360, TruncAndFormat(certificazione.SommeRestituiteAlNettoDellaRitenutaSubita), PdfTextAlign.Right, true);
                }

                // Checked on its own, separately from the page above. A certification with both
                // amounts can therefore get two self-employment pages, the second holding only the
                // RM code and amount in row 180.
                if (certificazione.AltreSommeNSRRM != 0)
                {
                    AddPage();

                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125, 39, certificazione.CodiceFiscale, true);

                    WriteChar(542f, 39f, "01", 14.5, 0d, true);

                    WriteText(130, 110, certificazione.Causale, PdfTextAlign.Center, true);

                    WriteText(177, 145, $"{certificazione.AnnoRiferimento}", PdfTextAlign.Center, certificazione.AnnoRiferimento.GetValueOrDefault() != 0);
                    WriteText(225, 145, "x", PdfTextAlign.Center, certificazione.Anticipazione);

                    WriteText(134, 180, $"{certificazione.AltreSommeNSRCodiceRM}", PdfTextAlign.Center, certificazione.AltreSommeNSRRM != 0);
                    WriteText(260, 180, TruncAndFormat(certificazione.AltreSommeNSRRM), PdfTextAlign.Right, true);
                }
            }

            // Saves the document and returns TempFileName, so the caller gets the path that was
            // used. That is either the one passed in or the one created above.
            Save();

            return TempFileName;
        }

        /// <summary>
        /// Genera il pdf del modello CU 2025 a partire del modello della CertificazioneUnica per ogni singolo fornitore
        /// </summary>
        /// <param name="modello"></param>
        /// <param name="aggiungiFirmaDigitale"></param>
        /// <param name="log"></param>
        /// <param name="stampapersonalizzata"></param>
        /// <returns></returns>
        public Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool aggiungiFirmaDigitale, IProgressReporter log = null, bool stampapersonalizzata = false)
        {
            // Each call starts an empty result. Only certifications that pass the filter below get
            // an entry.
            var mod = modello.LoadFromXml<CU_2025>();
            Dictionary<Guid, string> result = new Dictionary<Guid, string>();
            System.Drawing.Image image = null;
            if (aggiungiFirmaDigitale)
            {
                var amministratore = modello.Session.Query<Model.Studi.Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();

                // Here the caller's stampapersonalizzata flag makes the same half-size or 250 by
                // 70 choice that GeneraPdf asks the user about, so no dialog is shown.
                if (stampapersonalizzata == true)
                {
                    if (amministratore != null && amministratore.FirmaDigitale != null)
                    {
                        image = ImageUtils.ScaleImage(amministratore.FirmaDigitale, Convert.ToInt32(amministratore.FirmaDigitaleLarghezza / 2), Convert.ToInt32(amministratore.FirmaDigialeAltezza / 2));
                    }
                }
                else
                {
                    if (amministratore != null && amministratore.FirmaDigitale != null)
                    {
                        image = ImageUtils.ScaleImage(amministratore.FirmaDigitale, Convert.ToInt32(250), Convert.ToInt32(70));
                    }
                }
            }

            // Certifications with an empty supplier id are skipped, since they would have no key
            // in the result. Two certifications with the same supplier id would make
            // Dictionary.Add throw on the second one.
            foreach (var certificazione in mod.Certificazioni.Where(x => x.IdFornitore != Guid.Empty).OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                // Step and Indent are paired with the Outdent at the end of the loop body. Both
                // happen only when a progress reporter was passed.
                if (log != null)
                {
                    log.Step("generazione certificazione {0}...", certificazione.Denominazione);
                    log.Indent();
                }

                // Each supplier gets its own document. The first page is the certificate page, and
                // there is no cover page.
                this.CreateDocument();

                AddBackgroundImage(CERTIFICAZIONE);

                // This standalone certificate page uses y values a few points lower than those in
                // GeneraPdf, for example 90 instead of 87 and 175 instead of 170. Change each
                // method separately.
                WriteText(492, 90, $"{mod.AnnoRiferimento}", PdfTextAlign.Center, true);

                WriteText(125, 175, mod.Sostituto.CodiceFiscale, true);
                WriteText(268, 175, mod.Sostituto.Denominazione, true);
                WriteText(125, 210, mod.Sostituto.Comune, true);
                WriteText(326, 210, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
                WriteText(365, 210, mod.Sostituto.Cap, PdfTextAlign.Center, true);
                WriteText(397, 210, mod.Sostituto.Indirizzo, true);

                WriteText(125, 245, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268, 245, mod.Sostituto.Email, true);
                WriteText(489, 245, mod.Sostituto.CodiceAttivita.SafeReplace(@".", ""), PdfTextAlign.Center, true);

                WriteText(125, 318, certificazione.CodiceFiscale, true);

                WriteText(268, 318, certificazione.Cognome, true);
                WriteText(441, 318, certificazione.Nome, true);

                WriteText(127, 353, certificazione.Sesso, PdfTextAlign.Center, true);
                WriteText(152, 353, $"{certificazione.DataNascita:dd}", PdfTextAlign.Center, certificazione.DataNascita != null);
                WriteText(174, 353, $"{certificazione.DataNascita:MM}", PdfTextAlign.Center, certificazione.DataNascita != null);
                WriteText(203, 353, $"{certificazione.DataNascita:yyyy}", PdfTextAlign.Center, certificazione.DataNascita != null);

                WriteText(233, 353, certificazione.ComuneNascita, true);
                WriteText(372, 353, certificazione.ProvinciaNascita, PdfTextAlign.Center, true);

                WriteText(125, 460, certificazione.CodiceFiscaleRappresentante, true);

                WriteText(133, 570, $"{mod.DataCertificazione:dd}", PdfTextAlign.Center, true);
                WriteText(156, 570, $"{mod.DataCertificazione:MM}", PdfTextAlign.Center, true);
                WriteText(183, 570, $"{mod.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
                WriteText(376, 570, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", PdfTextAlign.Center, true);

                if (aggiungiFirmaDigitale)
                {
                    if (image != null)
                    {
                        AddImage("firma", image, x: 375 - image.Width / 2, y: 575);
                    }
                }
                // This second name refers to the current certification. Both names are used in the
                // RM page block below.
                var certificazioneUnica = certificazione;

                // The two flags record whether row 180 of the self-employment page has been filled
                // and whether that page was added. The RM branch below reads them.
                var datiFiscaliInseriti = false;
                var paginaLavoroAutonomo = false;
                if ((certificazioneUnica.AltreSommeNSRRM == 0 && certificazioneUnica.AltreSommeNSR == 0) ||
                        (certificazioneUnica.AltreSommeNSR != 0 || certificazioneUnica.AmmontareLordoCorrisposto != 0))
                {
                    // Same page condition as in GeneraPdf, traced there. The flag remembers the
                    // outcome for the RM placement.
                    paginaLavoroAutonomo = true;
                    AddPage();

                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125, 39, certificazione.CodiceFiscale, true);

                    WriteChar(542f, 39f, "01", 14.5, 0d, true);

                    WriteText(130, 110, certificazione.Causale, PdfTextAlign.Center, true);

                    WriteText(177, 145, $"{certificazione.AnnoRiferimento}", PdfTextAlign.Center, certificazione.AnnoRiferimento.GetValueOrDefault() != 0);
                    WriteText(225, 145, "x", PdfTextAlign.Center, certificazione.Anticipazione);

                    WriteText(405, 145, TruncAndFormat(certificazione.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                    WriteText(555, 145, TruncAndFormat(certificazione.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);

                    // Unlike GeneraPdf, the ordinary code and amount are written only when the
                    // code is non-zero. When the code is zero, row 180 is left free for the RM
                    // values.
                    if (certificazione.AltreSommeNSRCodice != 0)
                    {
                        WriteTextDatiFiscali(certificazione.AltreSommeNSRCodice, FieldNameDatiFiscali.Codice);
                        WriteTextDatiFiscali(certificazione.AltreSommeNSR, FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta);
                        datiFiscaliInseriti = true;
                    }

                    WriteText(405, 180, TruncAndFormat(certificazione.Imponibile), PdfTextAlign.Right, true);
                    WriteText(555, 180, TruncAndFormat(certificazione.RitenuteAcconto), PdfTextAlign.Right, true);

                    WriteText(260, 217, TruncAndFormat(certificazione.RitenuteImposta), PdfTextAlign.Right, true);
                    WriteText(405, 217, TruncAndFormat(certificazione.RitenuteSospese), PdfTextAlign.Right, true);
                    WriteText(555, 217, TruncAndFormat(certificazione.AddRegAcconto), PdfTextAlign.Right, true);

                    WriteText(260, 254, TruncAndFormat(certificazione.AddRegImposta), PdfTextAlign.Right, true);
                    WriteText(405, 254, TruncAndFormat(certificazione.AddRegSospesa), PdfTextAlign.Right, true);
                    WriteText(555, 254, TruncAndFormat(certificazione.AddComAcconto), PdfTextAlign.Right, true);

                    WriteText(260, 289, TruncAndFormat(certificazione.AddComImposta), PdfTextAlign.Right, true);
                    WriteText(405, 289, TruncAndFormat(certificazione.AddComSospesa), PdfTextAlign.Right, true);
                    WriteText(555, 289, TruncAndFormat(certificazione.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);

                    WriteText(260, 325, TruncAndFormat(certificazione.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                    WriteText(405, 325, TruncAndFormat(certificazione.SpeseRimborsate), PdfTextAlign.Right, true);
                    WriteText(555, 325, TruncAndFormat(certificazione.RitenuteRimborsate), PdfTextAlign.Right, true);

                    WriteText(260, 360, TruncAndFormat(certificazione.SommeRestituiteAlNettoDellaRitenutaSubita), PdfTextAlign.Right, true);
                }

                // If row 180 on the page above is still free, the RM code and amount go there.
                // This avoids an extra page. That page exists only if the condition above held;
                // otherwise the values go on a self-employment page of their own.
                if (certificazione.AltreSommeNSRCodiceRM != 0 && !datiFiscaliInseriti && paginaLavoroAutonomo)
                {
                    WriteTextDatiFiscali(certificazione.AltreSommeNSRCodiceRM, FieldNameDatiFiscali.Codice);
                    WriteTextDatiFiscali(certificazione.AltreSommeNSRRM, FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta);
                }
                else if (certificazione.AltreSommeNSRRM != 0)
                {
                    AddPage();

                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125, 39, certificazioneUnica.CodiceFiscale, true);

                    WriteChar(542f, 39f, "01", 14.5, 0d, true);

                    WriteText(130, 110, certificazione.Causale, PdfTextAlign.Center, true);

                    WriteText(177, 145, $"{certificazioneUnica.AnnoRiferimento}", PdfTextAlign.Center, certificazioneUnica.AnnoRiferimento.GetValueOrDefault() != 0);
                    WriteText(225, 145, "x", PdfTextAlign.Center, certificazioneUnica.Anticipazione);

                    WriteTextDatiFiscali(certificazione.AltreSommeNSRCodiceRM, FieldNameDatiFiscali.Codice);
                    WriteTextDatiFiscali(certificazione.AltreSommeNSRRM, FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta);
                }
                if (log != null)
                {
                    log.Outdent();
                }

                // The whole per-supplier document, certificate page plus any self-employment
                // pages, is saved before its path is recorded.
                Save();

                result.Add(certificazione.IdFornitore, TempFileName);

                // The path is added to the result before TempFileName is cleared, so each entry
                // keeps the value it had when Save ran.
                TempFileName = string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Funzione che scrive dati fiscali all'interno del pdf precedentemento generato
        /// </summary>
        /// <param name="content"></param>
        /// <param name="fieldName"></param>
        private void WriteTextDatiFiscali(decimal content, FieldNameDatiFiscali fieldName)
        {
            // Both cases write into row 180 of the current page, in the columns used for the code
            // and the other-sums amount. Any other enum value writes nothing.
            switch (fieldName)
            {
                case FieldNameDatiFiscali.Codice:
                    {
                        // The code is printed with default decimal formatting, not TruncAndFormat,
                        // so it is not forced to two decimals or right-aligned.
                        WriteText(134, 180, $"{content}", PdfTextAlign.Center, true);
                        break;
                    }
                case FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta:
                    {
                        // The amount is truncated to two decimals and right-aligned at x = 260,
                        // the same position GeneraPdf uses for the amount.
                        WriteText(260, 180, TruncAndFormat(content), PdfTextAlign.Right, true);
                        break;
                    }

            }
        }

        /// <summary>
        /// Nomi dei dati che possono essere scritti all'interno del pdf
        /// </summary>
        private enum FieldNameDatiFiscali
        {
            /// <summary>
            /// Selects the centred code column at x = 134.
            /// </summary>
            Codice,
            /// <summary>
            /// Selects the right-aligned amount column at x = 260.
            /// </summary>
            AltreSommeNonSoggetteARitenuta
        }
    }
}
