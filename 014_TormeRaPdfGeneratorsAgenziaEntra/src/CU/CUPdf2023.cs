/*
 * Fills the 2023 Certificazione Unica forms by drawing text and an optional signature image at
 * fixed coordinates over background PNGs from the CU\2023 folder. GeneraPdf builds one PDF. It
 * starts with a cover page for the whole model, then adds a certification page and one or two
 * self-employment pages for each certification, ordered by surname and then name.
 * GeneraPdfFornitori builds one PDF per certification linked to a supplier id, with no cover page,
 * and returns a map from supplier id to file path. Both methods call the inherited CreateDocument,
 * AddPage, AddBackgroundImage, write and Save methods in that order, and use TempFileName as the
 * output path. Amounts are cut to two decimals by TruncAndFormat.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using TormeRa.BusinessObjects.AgenziaEntrate.CU;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2023;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using DevExpress.Xpo;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    /// <summary>
    /// Implements ICUPdfWriter for the 2023 layout on top of BasePDFGenerator, whose drawing calls
    /// place every value by absolute x/y coordinates that match the background images.
    /// </summary>
    public class CUPdf2023 : BasePDFGenerator, ICUPdfWriter
    {
        #region Fields

        /// <summary>
        /// Picks which of the two cells in the shared row y = 180 of the self-employment page
        /// WriteTextDatiFiscali fills: the code cell or the amount cell.
        /// </summary>
        private enum FieldNameDatiFiscali
        {
            Codice,
            AltreSommeNonSoggetteARitenuta
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cover page background. Like the two properties below, it is rebuilt from BASE_FOLDER on
        /// each access, so with a base folder of ...\CU\2023\ it resolves to ...\CU\2023\01.PNG.
        /// </summary>
        private string FRONTESPIZIO => $@"{BASE_FOLDER}{"01"}.PNG";
        private string CERTIFICAZIONE => $@"{BASE_FOLDER}{"02"}.PNG";
        private string LAVORO_AUTONOMO => $@"{BASE_FOLDER}{"03"}.PNG";

        /// <summary>
        /// Computed once per instance. The trailing backslash is required because the page
        /// properties append the file name by plain string concatenation, not Path.Combine.
        /// </summary>
        private string BASE_FOLDER { get; } = Path.Combine(PdfTools.DirectorySfondi, @"CU\2023\");

        /// <summary>
        /// Composite format used by TruncAndFormat. Because string.Format gets no provider, the
        /// decimal separator follows the current culture.
        /// </summary>
        private string numberFormat { get; } = "{0:0.00}";

        /// <summary>
        /// Number of decimals kept by TruncAndFormat. It sets both the power of ten used for
        /// truncation and, with numberFormat, the digits printed.
        /// </summary>
        private int decimalDigits { get; } = 2;

        #endregion

        #region Methods

        /// <summary>
        /// Tronca il valore Decimale alla precisione di <see cref="decimalDigits "/>
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string TruncAndFormat(decimal value)
        {
            // Truncates toward zero instead of rounding: 12.349 becomes 1234.9, then 1234, then
            // 12.34, printed as "12.34". A negative value such as -1.239 becomes -123.9, then
            // -123, printed as "-1.23".
            var power = (decimal)Math.Pow(10, decimalDigits);
            var tmp = Math.Truncate(value * power);
            tmp = tmp / power;
            return string.Format(numberFormat, tmp);
        }

        /// <summary>
        /// Returns the path of a single PDF holding the cover page and every certification.
        /// aggiungiFirmaDigitale controls whether the administrator's stored signature is drawn on
        /// each certification page.
        /// </summary>
        public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale)
        {
            // A TempFileName already set by the caller is kept. A new temporary .pdf name is
            // created only when none is set.
            if (string.IsNullOrWhiteSpace(TempFileName))
                TempFileName = FileUtils.GetTempFile(".pdf");

            // All values on the pages come from this CU_2023 object read from the model, not from
            // the model's own properties.
            var mod = modello.LoadFromXml<TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2023.CU_2023>();

            System.Drawing.Image firmaDigitale = null;
            if (aggiungiFirmaDigitale)
            {
                // The signature belongs to the administrator whose fiscal code equals the signer's
                // and who is in the same studio as the model's condominium. When no such
                // administrator or no stored signature exists, firmaDigitale stays null and no
                // image is drawn.
                var amministratore = modello.Session.Query<Amministratore>()
                        .Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale
                                                    && a.Studio.Id == modello.Condominio.Studio.Id)
                        .FirstOrDefault();


                // This method asks the user at run time. Answering yes scales the signature to
                // half its stored width and height; answering no scales it to 250 by 70.
                // GeneraPdfFornitori takes the same choice from its stampapersonalizzata flag
                // instead.
                if (Msg.Confirm("Vuoi ridimensionare la firma perchè risulta troppo grande?"))
                {
                    if (amministratore != null && amministratore.FirmaDigitale != null)
                        firmaDigitale = ImageUtils.ScaleImage(amministratore.FirmaDigitale, amministratore.FirmaDigitaleLarghezza / 2, amministratore.FirmaDigialeAltezza / 2);
                }
                else
                if (amministratore != null && amministratore.FirmaDigitale != null)
                    firmaDigitale = ImageUtils.ScaleImage(amministratore.FirmaDigitale, 250, 70);
            }
            // The document must exist before the background image and text of the first page are
            // added. Each later page is opened with AddPage first.
            CreateDocument();
            AddBackgroundImage(FRONTESPIZIO);

            // SOSTITUTO
            WriteChar(332, 123, mod.Sostituto.CodiceFiscale, 14.5, 0, bold: true);
            // Both cancel and replacement marks are passed with their flags as the test argument,
            // so each X is tied to mod.Annullamento or mod.Sostituzione.
            WriteText(181, 157, "X", align: PdfTextAlign.Center, test: mod.Annullamento);
            WriteText(361, 157, "X", align: PdfTextAlign.Center, test: mod.Sostituzione);
            WriteText(117, 195, mod.Sostituto.CodiceFiscale, bold: true);
            WriteText(117, 230, mod.Sostituto.Denominazione, bold: true);
            // Phone type prefix and number are joined in one field. The test argument is false
            // when the phone number is null, empty or whitespace.
            WriteText(117, 268, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", test: !String.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
            WriteText(247, 268, mod.Sostituto.Email, bold: true);

            // FIRMATARIO
            WriteText(117, 303, mod.Firmatario.CodiceFiscale, bold: true);
            WriteText(335, 303, mod.Firmatario.CodiceCarica, bold: true);
            WriteChar(405, 303, mod.Firmatario.CodiceFiscaleSocieta, 14.5, 0, bold: true);

            WriteText(54, 337, mod.Firmatario.CasiParticolari ? "X" : "", bold: true);
            WriteText(117, 337, mod.Firmatario.Cognome, bold: true);
            WriteText(354, 337, mod.Firmatario.Nome, bold: true);

            // FRONTESPIZIO
            WriteText(155, 373, $"{mod.Certificazioni.Count}", align: PdfTextAlign.Center, bold: true);
            WriteText(370, 373, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", bold: true);
            WriteText(218, 409, mod.PresentazioneTelematica.CodiceFiscaleIntermediario, bold: true);
            WriteText(549, 434, $"{mod.PresentazioneTelematica.Impegno}", align: PdfTextAlign.Center, bold: true);
            // Day, month and year of the commitment date each go into a separate box.
            WriteText(174, 460, $"{mod.PresentazioneTelematica.DataImpegno:dd}", bold: true);
            WriteText(197, 460, $"{mod.PresentazioneTelematica.DataImpegno:MM}", bold: true);
            WriteText(218, 460, $"{mod.PresentazioneTelematica.DataImpegno:yyyy}", bold: true);
            WriteText(371, 458, mod.PresentazioneTelematica.FirmaIntermediario, bold: true);

            // One certification page, then one or two self-employment pages, are added for each
            // certification, in surname and then name order.
            foreach (var cf in mod.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                AddPage();
                AddBackgroundImage(CERTIFICAZIONE);
                // The certification pages repeat the withholding agent's data from the cover page,
                // at the coordinates of the 02 background.
                WriteText(492, 87, $"{mod.AnnoRiferimento}", align: PdfTextAlign.Center, bold: true);

                // SOSTITUTO
                WriteText(125, 170, mod.Sostituto.CodiceFiscale, bold: true);
                WriteText(268, 170, mod.Sostituto.Denominazione, bold: true);
                WriteText(125, 206, mod.Sostituto.Comune, bold: true);
                WriteText(326, 206, mod.Sostituto.Provincia, align: PdfTextAlign.Center, bold: true);
                WriteText(365, 206, mod.Sostituto.Cap, align: PdfTextAlign.Center, bold: true);
                WriteText(397, 206, mod.Sostituto.Indirizzo, bold: true);
                WriteText(125, 245, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", test: !String.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268, 245, mod.Sostituto.Email, bold: true);
                // Dots are removed from the activity code before it is written into its box.
                WriteText(489, 245, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), bold: true, align: PdfTextAlign.Center);

                // PERCIPIENTE
                WriteText(125, 314, cf.CodiceFiscale, bold: true);
                WriteText(268, 314, cf.Cognome, bold: true);
                WriteText(441, 314, cf.Nome, bold: true);
                WriteText(127, 352, cf.Sesso, bold: true, align: PdfTextAlign.Center);
                // Each birth-date part is passed with test set to whether a birth date exists,
                // because the date is nullable.
                WriteText(152, 352, $"{cf.DataNascita:dd}", test: cf.DataNascita.HasValue, align: PdfTextAlign.Center);
                WriteText(174, 352, $"{cf.DataNascita:MM}", test: cf.DataNascita.HasValue, align: PdfTextAlign.Center);
                WriteText(203, 352, $"{cf.DataNascita:yyyy}", test: cf.DataNascita.HasValue, align: PdfTextAlign.Center);
                WriteText(233, 352, cf.ComuneNascita, bold: true);
                WriteText(372, 352, cf.ProvinciaNascita, bold: true, align: PdfTextAlign.Center);

                // SOGGETTO
                WriteText(125, 460, cf.CodiceFiscaleRappresentante, bold: true);

                // FIRMA
                WriteText(133, 570, $"{mod.DataCertificazione:dd}", bold: true, align: PdfTextAlign.Center);
                WriteText(156, 570, $"{mod.DataCertificazione:MM}", bold: true, align: PdfTextAlign.Center);
                WriteText(183, 570, $"{mod.DataCertificazione:yyyy}", bold: true, align: PdfTextAlign.Center);
                WriteText(376, 570, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", bold: true, align: PdfTextAlign.Center);
                
                // The signature is centred on x = 375, next to the signer's name centred at 376. A
                // 250-pixel-wide image therefore starts at 375 - 125 = 250.
                if (aggiungiFirmaDigitale && firmaDigitale != null)
                {
                    AddImage("firma", firmaDigitale, 375 - firmaDigitale.Width / 2, 575);
                }

                #region LAVORO AUTONOMO

                // The main self-employment page is skipped only when the RM amount is non-zero and
                // both the ordinary other sums and the gross amount are zero. Example: RM 50, NSR
                // 0, gross 0 adds no page here and only the RM page below. With all three zero, a
                // page full of 0.00 values is still added.
                if ((cf.AltreSommeNSRRM == 0 && cf.AltreSommeNSR == 0)
                    || cf.AltreSommeNSR != 0 || cf.AmmontareLordoCorrisposto != 0)
                {
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125, 39, cf.CodiceFiscale, bold: true);
                    // The same "01" is written on every self-employment page this class produces,
                    // including the extra RM page.
                    WriteChar(542, 39, "01", 14.5, 0, bold: true);

                    // tipo reddito
                    WriteText(130, 110, cf.Causale, align: PdfTextAlign.Center, bold: true);

                    // anno
                    WriteText(177, 145, $"{cf.AnnoRiferimento}", align: PdfTextAlign.Center, test: cf.AnnoRiferimento.GetValueOrDefault() != 0);

                    // anticipazione
                    WriteText(225, 145, "x", test: cf.Anticipazione, align: PdfTextAlign.Center);

                    // Amounts are right-aligned at their column edge (x 260, 405 or 555) and
                    // truncated, not rounded, to two decimals.
                    WriteText(405, 145, TruncAndFormat(cf.AmmontareLordoCorrisposto), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 145, TruncAndFormat(cf.SommeNSRRegimeConvenzionale), align: PdfTextAlign.Right, bold: true);

                    // The code of the ordinary other sums is passed with test set to whether that
                    // amount is non-zero. The amount itself is always written on the next line,
                    // even when it is 0.00.
                    WriteText(134, 180, text: $"{cf.AltreSommeNSRCodice}", align: PdfTextAlign.Center, test: cf.AltreSommeNSR != 0);
                    WriteText(260, 180, TruncAndFormat(cf.AltreSommeNSR), align: PdfTextAlign.Right, bold: true);
                    WriteText(405, 180, TruncAndFormat(cf.Imponibile), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 180, TruncAndFormat(cf.RitenuteAcconto), align: PdfTextAlign.Right, bold: true);

                    WriteText(260, 217, TruncAndFormat(cf.RitenuteImposta), align: PdfTextAlign.Right, bold: true);
                    WriteText(405, 217, TruncAndFormat(cf.RitenuteSospese), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 217, TruncAndFormat(cf.AddRegAcconto), align: PdfTextAlign.Right, bold: true);

                    WriteText(260, 254, TruncAndFormat(cf.AddRegImposta), align: PdfTextAlign.Right, bold: true);
                    WriteText(405, 254, TruncAndFormat(cf.AddRegSospesa), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 254, TruncAndFormat(cf.AddComAcconto), align: PdfTextAlign.Right, bold: true);

                    WriteText(260, 289, TruncAndFormat(cf.AddComImposta), align: PdfTextAlign.Right, bold: true);
                    WriteText(405, 289, TruncAndFormat(cf.AddComSospesa), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 289, TruncAndFormat(cf.ImponibileAnniPrecedenti), align: PdfTextAlign.Right, bold: true);

                    WriteText(260, 325, TruncAndFormat(cf.RitenuteAnniPrecedenti), align: PdfTextAlign.Right, bold: true);
                    WriteText(405, 325, TruncAndFormat(cf.SpeseRimborsate), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 325, TruncAndFormat(cf.RitenuteRimborsate), align: PdfTextAlign.Right, bold: true);

                    WriteText(260, 360, TruncAndFormat(cf.SommeRestituiteAlNettoDellaRitenutaSubita), align: PdfTextAlign.Right, bold: true);
                }
                // Whenever the RM amount is non-zero, this method adds a separate self-employment
                // page, even if the page above was added. That page repeats the header fields and
                // fills only the shared code and amount row with the RM values.
                if (cf.AltreSommeNSRRM != 0)
                {
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125, 39, cf.CodiceFiscale, bold: true);
                    WriteChar(542, 39, "01", 14.5, 0, bold: true);

                    // tipo reddito
                    WriteText(130, 110, cf.Causale, align: PdfTextAlign.Center, bold: true);

                    // anno
                    WriteText(177, 145, $"{cf.AnnoRiferimento}", align: PdfTextAlign.Center, test: cf.AnnoRiferimento.GetValueOrDefault() != 0);

                    // anticipazione
                    WriteText(225, 145, "x", test: cf.Anticipazione, align: PdfTextAlign.Center);

                    // Same row and columns as the ordinary code and amount on the main page, so
                    // the RM values need a page of their own here.
                    WriteText(134, 180, text: $"{cf.AltreSommeNSRCodiceRM}", align: PdfTextAlign.Center, test: cf.AltreSommeNSRRM != 0);
                    WriteText(260, 180, TruncAndFormat(cf.AltreSommeNSRRM), align: PdfTextAlign.Right, bold: true);
                }

                #endregion
            }


            // Save writes the whole document, made of the cover page plus every certification's
            // pages, to TempFileName, and that path is returned.
            Save();
            return TempFileName;
        }

        /// <summary>
        /// Builds one PDF per certification that has a supplier id and returns supplier id to file
        /// path. The optional log receives one indented step per certification.
        /// stampapersonalizzata picks half-size signature scaling instead of the fixed 250 by 70
        /// size.
        /// </summary>
        public Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool aggiungiFirmaDigitale, IProgressReporter log = null, bool stampapersonalizzata = false)
        {
            // The signature lookup below matches the one in GeneraPdf, but it never prompts the
            // user.
            var mod = modello.LoadFromXml<TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2023.CU_2023>();

            var pdfCU = new Dictionary<Guid, string>();

            Image firmaDigitale = null;
            if (aggiungiFirmaDigitale)
            {
                var amministratore = modello.Session.Query<Amministratore>()
                        .Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale
                                                    && a.Studio.Id == modello.Condominio.Studio.Id)
                        .FirstOrDefault();

                if (stampapersonalizzata)
                {
                    if (amministratore != null && amministratore.FirmaDigitale != null)
                        firmaDigitale = ImageUtils.ScaleImage(amministratore.FirmaDigitale, amministratore.FirmaDigitaleLarghezza / 2, amministratore.FirmaDigialeAltezza / 2);
                }
                else
                {
                    if (amministratore != null && amministratore.FirmaDigitale != null)
                        firmaDigitale = ImageUtils.ScaleImage(amministratore.FirmaDigitale, 250, 70);
                }
            }

            // Certifications with an empty supplier id get no PDF here. Ordering by surname and
            // then name sets the order of generation and of the log steps.
            var certificazioni = mod.Certificazioni
                .Where(x => x.IdFornitore != Guid.Empty)
                .OrderBy(x => x.Cognome)
                .ThenBy(x => x.Nome);

            foreach (var cf in certificazioni)
            {
                // Each Step is followed by Indent, and the matching Outdent is reached before
                // Save, so the log stays balanced as long as nothing throws in between.
                if (log != null)
                {
                    log.Step("generazione certificazione {0}...", cf.Denominazione);
                    log.Indent();
                }

                // A new document is created for each supplier, so no cover page is added and each
                // file holds one certification. The y coordinates differ slightly from GeneraPdf's
                // certification page, for example 90 instead of 87 for the year.
                CreateDocument();
                AddBackgroundImage(CERTIFICAZIONE);
                WriteText(492, 90, $"{mod.AnnoRiferimento}", align: PdfTextAlign.Center, bold: true);

                // SOSTITUTO
                WriteText(125, 175, mod.Sostituto.CodiceFiscale, bold: true);
                WriteText(268, 175, mod.Sostituto.Denominazione, bold: true);
                WriteText(125, 210, mod.Sostituto.Comune, bold: true);
                WriteText(326, 210, mod.Sostituto.Provincia, align: PdfTextAlign.Center, bold: true);
                WriteText(365, 210, mod.Sostituto.Cap, align: PdfTextAlign.Center, bold: true);
                WriteText(397, 210, mod.Sostituto.Indirizzo, bold: true);
                WriteText(125, 245, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", test: !String.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268, 245, mod.Sostituto.Email, bold: true);
                WriteText(489, 245, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), bold: true, align: PdfTextAlign.Center);

                // PERCIPIENTE
                WriteText(125, 318, cf.CodiceFiscale, bold: true);
                WriteText(268, 318, cf.Cognome, bold: true);
                WriteText(441, 318, cf.Nome, bold: true);
                WriteText(127, 353, cf.Sesso, bold: true, align: PdfTextAlign.Center);
                WriteText(152, 353, $"{cf.DataNascita:dd}", test: cf.DataNascita.HasValue, align: PdfTextAlign.Center);
                WriteText(174, 353, $"{cf.DataNascita:MM}", test: cf.DataNascita.HasValue, align: PdfTextAlign.Center);
                WriteText(203, 353, $"{cf.DataNascita:yyyy}", test: cf.DataNascita.HasValue, align: PdfTextAlign.Center);
                WriteText(233, 353, cf.ComuneNascita, bold: true);
                WriteText(372, 353, cf.ProvinciaNascita, bold: true, align: PdfTextAlign.Center);

                // SOGGETTO
                WriteText(125, 460, cf.CodiceFiscaleRappresentante, bold: true);

                // FIRMA
                WriteText(133, 570, $"{mod.DataCertificazione:dd}", bold: true, align: PdfTextAlign.Center);
                WriteText(156, 570, $"{mod.DataCertificazione:MM}", bold: true, align: PdfTextAlign.Center);
                WriteText(183, 570, $"{mod.DataCertificazione:yyyy}", bold: true, align: PdfTextAlign.Center);
                WriteText(376, 570, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", bold: true, align: PdfTextAlign.Center);
                if (aggiungiFirmaDigitale && firmaDigitale != null)
                {
                    AddImage("firma", firmaDigitale, 375 - firmaDigitale.Width / 2, 575);
                }

                #region LAVORO AUTONOMO

                //se Ci sono valori in Altre Somme NSR Codice Data Dato fiscale mette i valori se non ci sono mette quelli di RM

                bool inseritoATDatoFiscale = false;
                // The two flags record whether the main self-employment page was added and whether
                // its shared code/amount row was already used. The RM branch below reads both
                // flags.
                bool aggiuntaPaginaLavoroAutonomo = false;
                if ((cf.AltreSommeNSRRM == 0 && cf.AltreSommeNSR == 0)
                    || cf.AltreSommeNSR != 0 || cf.AmmontareLordoCorrisposto != 0)
                {
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125, 39, cf.CodiceFiscale, bold: true);
                    WriteChar(542, 39, "01", 14.5, 0, bold: true);

                    // tipo reddito
                    WriteText(130, 110, cf.Causale, align: PdfTextAlign.Center, bold: true);

                    // anno
                    WriteText(177, 145, $"{cf.AnnoRiferimento}", align: PdfTextAlign.Center, test: cf.AnnoRiferimento.GetValueOrDefault() != 0);

                    // anticipazione
                    WriteText(225, 145, "x", test: cf.Anticipazione, align: PdfTextAlign.Center);

                    WriteText(405, 145, TruncAndFormat(cf.AmmontareLordoCorrisposto), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 145, TruncAndFormat(cf.SommeNSRRegimeConvenzionale), align: PdfTextAlign.Right, bold: true);

                    // Set before any amount row is written, so the flag means only that the page
                    // exists, whatever codes it holds.
                    aggiuntaPaginaLavoroAutonomo = true;

                    // Unlike GeneraPdf, the ordinary code and amount are written only when the
                    // code is non-zero. A zero code leaves the shared row free for the RM values.
                    if (cf.AltreSommeNSRCodice != 0)
                    {
                        WriteTextDatiFiscali(cf.AltreSommeNSRCodice, FieldNameDatiFiscali.Codice);
                        WriteTextDatiFiscali(cf.AltreSommeNSR, FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta);

                        inseritoATDatoFiscale = true;
                    }

                    // The rows from here down are the same cells and values as in GeneraPdf's main
                    // self-employment page.
                    WriteText(405, 180, TruncAndFormat(cf.Imponibile), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 180, TruncAndFormat(cf.RitenuteAcconto), align: PdfTextAlign.Right, bold: true);
                    

                    WriteText(260, 217, TruncAndFormat(cf.RitenuteImposta), align: PdfTextAlign.Right, bold: true);
                    WriteText(405, 217, TruncAndFormat(cf.RitenuteSospese), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 217, TruncAndFormat(cf.AddRegAcconto), align: PdfTextAlign.Right, bold: true);

                    WriteText(260, 254, TruncAndFormat(cf.AddRegImposta), align: PdfTextAlign.Right, bold: true);
                    WriteText(405, 254, TruncAndFormat(cf.AddRegSospesa), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 254, TruncAndFormat(cf.AddComAcconto), align: PdfTextAlign.Right, bold: true);

                    WriteText(260, 289, TruncAndFormat(cf.AddComImposta), align: PdfTextAlign.Right, bold: true);
                    WriteText(405, 289, TruncAndFormat(cf.AddComSospesa), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 289, TruncAndFormat(cf.ImponibileAnniPrecedenti), align: PdfTextAlign.Right, bold: true);

                    WriteText(260, 325, TruncAndFormat(cf.RitenuteAnniPrecedenti), align: PdfTextAlign.Right, bold: true);
                    WriteText(405, 325, TruncAndFormat(cf.SpeseRimborsate), align: PdfTextAlign.Right, bold: true);
                    WriteText(555, 325, TruncAndFormat(cf.RitenuteRimborsate), align: PdfTextAlign.Right, bold: true);

                    WriteText(260, 360, TruncAndFormat(cf.SommeRestituiteAlNettoDellaRitenutaSubita), align: PdfTextAlign.Right, bold: true);
                }

                // When a self-employment page was added and the ordinary code did not fill its
                // shared row, the RM code and amount go into that row. Otherwise a non-zero RM
                // amount gets an extra self-employment page of its own.
                if (cf.AltreSommeNSRCodiceRM != 0 && !inseritoATDatoFiscale && aggiuntaPaginaLavoroAutonomo)
                {
                    // Example: ordinary code 0, RM code 5 and a main page added. Here 5 and the
                    // truncated RM amount are written on the main page, and no extra page is
                    // created.
                    WriteTextDatiFiscali(cf.AltreSommeNSRCodiceRM, FieldNameDatiFiscali.Codice);
                    WriteTextDatiFiscali(cf.AltreSommeNSRRM, FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta);
                }
                else if (cf.AltreSommeNSRRM != 0)
                {
                    // This page is reached when the main page was skipped, when the ordinary code
                    // already used the shared row, or when the RM code is zero but the RM amount
                    // is not.
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125, 39, cf.CodiceFiscale, bold: true);
                    WriteChar(542, 39, "01", 14.5, 0, bold: true);

                    // tipo reddito
                    WriteText(130, 110, cf.Causale, align: PdfTextAlign.Center, bold: true);

                    // anno
                    WriteText(177, 145, $"{cf.AnnoRiferimento}", align: PdfTextAlign.Center, test: cf.AnnoRiferimento.GetValueOrDefault() != 0);

                    // anticipazione
                    WriteText(225, 145, "x", test: cf.Anticipazione, align: PdfTextAlign.Center);

                    WriteTextDatiFiscali(cf.AltreSommeNSRCodiceRM, FieldNameDatiFiscali.Codice);
                    WriteTextDatiFiscali(cf.AltreSommeNSRRM, FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta);
                }

                #endregion

                if (log != null)
                    log.Outdent();

                // Save writes this supplier's document before its path is recorded.
                Save();

                // Dictionary.Add throws if two certifications share the same supplier id. After
                // the path is recorded, TempFileName is cleared before the next certification's
                // document.
                pdfCU.Add(cf.IdFornitore, TempFileName);
                TempFileName = string.Empty;
            }

            return pdfCU;
        }

        /// <summary>
        /// Writes one cell of the shared code/amount row at y = 180. The code cell is centred at x
        /// 134 and uses the decimal's default text, so 5m prints as "5". The amount cell is
        /// right-aligned at x 260 through TruncAndFormat. test is always true, and an enum value
        /// with no case writes nothing.
        /// </summary>
        private void WriteTextDatiFiscali(decimal content, FieldNameDatiFiscali fieldName)
        {
            switch (fieldName)
            {
                case FieldNameDatiFiscali.Codice:
                    WriteText(134, 180, text: $"{content}", align: PdfTextAlign.Center, test: true);
                    break;
                case FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta:
                    WriteText(260, 180, TruncAndFormat(content), align: PdfTextAlign.Right, test: true);
                    break;
            }
        }

        #endregion
    }

}
