/*
 * Fills the 2024 Certificazione Unica page images with data read from a CertificazioneUnica's XML
 * and saves the result as a PDF, using the base generator's page, image and text calls. GeneraPdf
 * builds one document: a front page, then, for each certification sorted by surname and name, a
 * certificate page followed by up to two self-employment pages. GeneraPdfFornitori builds one
 * document per certification that has a supplier id, leaves out the front page, and returns the
 * file paths keyed by that id. Both methods share the TempFileName member and the current
 * document, so pages are added only between CreateDocument and Save. All amounts are written
 * through TruncAndFormat.
 */
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    public class CUPdf2024 : BasePDFGenerator, ICUPdfWriter
    {
        /// <summary>
        /// Folder of the page background images. The trailing backslash matters because the
        /// properties below join folder and file name with string.Format, not Path.Combine, so the
        /// result looks like "...CU\2024\01.PNG".
        /// </summary>
        private string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, "CU\\2024\\");
        /// <summary>
        /// These three properties build their path on every read. They give the front page, the
        /// certificate page and the self-employment page backgrounds.
        /// </summary>
        private string FRONTESPIZIO { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "01"); } }
        private string CERTIFICAZIONE { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "02"); } }
        private string LAVORO_AUTONOMO { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "03"); } }

        /// <summary>
        /// The format and the digit count must agree. With decimalDigits at 3 and this format left
        /// as it is, the value truncated to three places would then be rounded to two when printed.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;
        /// <summary>
        /// Cuts the value to decimalDigits places toward zero, with no rounding, and then formats
        /// it in the current culture. For example, 12.349 becomes 1234.9, which is truncated to
        /// 1234 and divided back to 12.34. For -1.239 the same steps give -1.23.
        /// </summary>
        private string TruncAndFormat(decimal value)
        {
            decimal factor = (decimal)Math.Pow(10, this.decimalDigits);
            decimal truncated = Math.Truncate(value * factor);
            truncated /= factor;
            return string.Format(this.numberFormat, truncated);
        }

        /// <summary>
        /// Builds the whole CU (front page plus every certification) into one PDF and returns its
        /// path. When aggiungiFirmaDigitale is true, the user is asked a question before any page
        /// is drawn.
        /// </summary>
        public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale)
        {
            // An existing TempFileName is kept and used as the output path. A new temporary .pdf
            // name is created only when it is blank.
            if (string.IsNullOrWhiteSpace(TempFileName))
            {
                TempFileName = FileUtils.GetTempFile(".pdf");
            }

            CU_2024 mod = modello.LoadFromXml<CU_2024>();

            Image firmaDigitale = null;

            if (aggiungiFirmaDigitale)
            {
                // Looks for the administrator with the signer's tax code in the same studio as the
                // condominium. FirstOrDefault may return null, and the checks below handle that by
                // leaving firmaDigitale null, so no signature is drawn.
                Amministratore amm = modello.Session.Query<Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale &&
                    a.Studio.Id == modello.Condominio.Studio.Id)
                                                                            .FirstOrDefault();
                // Answering yes halves the stored signature size, so 500x140 becomes 250x70.
                // Answering no scales the signature to a fixed 250x70.
                if (Msg.Confirm("Vuoi ridimensionare la firma perchè risulta troppo grande?"))
                {
                    if (amm != null && amm.FirmaDigitale != null)
                    {
                        firmaDigitale = ImageUtils.ScaleImage(amm.FirmaDigitale, amm.FirmaDigitaleLarghezza / 2, amm.FirmaDigialeAltezza / 2);
                    }
                }
                else
                {
                    if (amm != null && amm.FirmaDigitale != null)
                    {
                        firmaDigitale = ImageUtils.ScaleImage(amm.FirmaDigitale, 250, 70);
                    }
                }
            }

            // The document has to exist before the first background is added. That background goes
            // on the front page, with no AddPage call.
            CreateDocument();

            AddBackgroundImage(FRONTESPIZIO);

            //frontespizio.tipoInvio.
            WriteChar(332f, 123f, mod.Sostituto.CodiceFiscale, 14.5D);

            // The "X" is passed with the Annullamento flag, and the next line with the
            // Sostituzione flag. Each mark goes in its own box.
            WriteText(181f, 157f, "X", PdfTextAlign.Center, mod.Annullamento);
            WriteText(361f, 157f, "X", PdfTextAlign.Center, mod.Sostituzione);

            //frontespizio.aziende.sostituto.
            WriteText(117f, 195f, mod.Sostituto.CodiceFiscale);
            WriteText(117f, 230f, mod.Sostituto.Denominazione);
            // The phone prefix from TipoTelefono is joined to the number. The flag passed with it
            // is true only when Telefono is not blank.
            WriteText(117f, 268f, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
            WriteText(247f, 268f, mod.Sostituto.Email);

            //frontespizio.aziende.firmatario.
            WriteText(117f, 303f, mod.Firmatario.CodiceFiscale);
            WriteText(335f, 303f, mod.Firmatario.CodiceCarica);
            WriteChar(405f, 303f, mod.Firmatario.CodiceFiscaleSocieta, 14.5D);
            WriteText(54f, 337f, mod.Firmatario.CasiParticolari ? "X" : "");

            WriteText(117f, 337f, mod.Firmatario.Cognome);
            WriteText(354f, 337f, mod.Firmatario.Nome);
            // The number of certifications is printed on the front page. This is the full count,
            // including any that GeneraPdfFornitori would skip.
            WriteText(155f, 373f, $"{mod.Certificazioni.Count}", PdfTextAlign.Center);
            WriteText(370f, 373f, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}");

            //frontespizio.aziende.intermediario.
            WriteText(218f, 409f, $"{mod.PresentazioneTelematica.CodiceFiscaleIntermediario}");
            WriteText(549f, 434f, $"{mod.PresentazioneTelematica.Impegno}", PdfTextAlign.Center);
            // The commitment date is split into separate day, month and year boxes.
            WriteText(174f, 460f, $"{mod.PresentazioneTelematica.DataImpegno:dd}");
            WriteText(197f, 460f, $"{mod.PresentazioneTelematica.DataImpegno:MM}");
            WriteText(218f, 460f, $"{mod.PresentazioneTelematica.DataImpegno:yyyy}");            
            WriteText(371f, 458f, $"{mod.PresentazioneTelematica.FirmaIntermediario}");

            // Each certification starts a new page after the front page. The surname-then-name
            // order sets the order of pages in the file.
            foreach (CU_2024_Certificazione cf in mod.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                AddPage();
                AddBackgroundImage(CERTIFICAZIONE);

                //certificazione.intestazione.
                WriteText(492f, 87f, $"{mod.AnnoRiferimento}", PdfTextAlign.Center);

                //certificazione.datiSostituto.
                WriteText(125f, 170f, $"{mod.Sostituto.CodiceFiscale}");
                WriteText(268f, 170f, $"{mod.Sostituto.Denominazione}");
                WriteText(125f, 206f, $"{mod.Sostituto.Comune}");
                WriteText(326f, 206f, $"{mod.Sostituto.Provincia}", PdfTextAlign.Center);
                WriteText(365f, 206f, $"{mod.Sostituto.Cap}", PdfTextAlign.Center);
                WriteText(397f, 206f, $"{mod.Sostituto.Indirizzo}");
                WriteText(125f, 245f, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268f, 245f, $"{mod.Sostituto.Email}");
                // Dots are removed from the activity code before it is printed, so "68.32.00"
                // becomes "683200".
                WriteText(489f, 245f, $"{mod.Sostituto.CodiceAttivita.SafeReplace(".", "")}", PdfTextAlign.Center);

                //certificazione.datiAnagraficiCortificato.
                WriteText(125f, 314f, $"{cf.CodiceFiscale}");
                WriteText(268f, 314f, $"{cf.Cognome}");
                WriteText(441f, 314f, $"{cf.Nome}");
                WriteText(127f, 352f, $"{cf.Sesso}", PdfTextAlign.Center);
                // Each birth-date part is passed with DataNascita.HasValue, so a missing date
                // gives false for all three boxes.
                WriteText(152f, 352f, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                WriteText(174f, 352f, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                WriteText(203f, 352f, $"{cf.DataNascita:yyyy}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                WriteText(233f, 352f, $"{cf.ComuneNascita}");
                WriteText(372f, 352f, $"{cf.ProvinciaNascita}", PdfTextAlign.Center);

                //certificazione.datiAnagraficaRappresentante.
                WriteText(125f, 460f, $"{cf.CodiceFiscaleRappresentante}");

                //certificazione
                WriteText(133f, 570f, $"{mod.DataCertificazione:dd}", PdfTextAlign.Center);
                WriteText(156f, 570f, $"{mod.DataCertificazione:MM}", PdfTextAlign.Center);
                WriteText(183f, 570f, $"{mod.DataCertificazione:yyyy}", PdfTextAlign.Center);
                WriteText(376f, 570f, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", PdfTextAlign.Center);
                // The signature is placed so its centre is at x 375, under the signer's name,
                // which is centred at 376. An image 250 wide therefore starts at x 250.
                if (aggiungiFirmaDigitale && firmaDigitale != null)
                {
                    AddImage("firma", firmaDigitale, 375 - (firmaDigitale.Width / 2), 575);
                }

                // && binds before ||, so the page is skipped only when the RM amount is nonzero
                // and both the NSR amount and the gross amount are zero. For example, with RM=100,
                // NSR=0 and Lordo=0, no page is added here and only the RM page below is drawn.
                // With all three at zero, this page is still drawn, full of zero amounts.
                if (cf.AltreSommeNSRRM == 0 && cf.AltreSommeNSR == 0 || cf.AltreSommeNSR != 0 || cf.AmmontareLordoCorrisposto != 0)
                {
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125f, 39f, $"{cf.CodiceFiscale}");
                    // The same literal "01" is written at the same spot on every self-employment
                    // page, in both methods.
                    WriteChar(542f, 39f, "01", 14.5D);
                    WriteText(130f, 110, $"{cf.Causale}", PdfTextAlign.Center);
                    // The year is passed with a flag that is true only when AnnoRiferimento has a
                    // value other than 0. A null or 0 year gives false.
                    WriteText(177f, 145f, $"{cf.AnnoRiferimento}", PdfTextAlign.Center, cf.AnnoRiferimento.GetValueOrDefault(0) != 0);
                    WriteText(225f, 145f, "x", PdfTextAlign.Center, cf.Anticipazione);

                    WriteText(405f, 145f, TruncAndFormat(cf.AmmontareLordoCorrisposto), PdfTextAlign.Right);
                    WriteText(555f, 145f, TruncAndFormat(cf.SommeNSRRegimeConvenzionale), PdfTextAlign.Right);
                    // The code is passed with the AltreSommeNSR != 0 flag. The amount on the next
                    // line is written regardless, so it shows 0.00 when the amount is zero.
                    WriteText(134f, 180f, $"{cf.AltreSommeNSRCodice}", PdfTextAlign.Center, cf.AltreSommeNSR != 0);
                    WriteText(260f, 180f, TruncAndFormat(cf.AltreSommeNSR), PdfTextAlign.Right);
                    WriteText(405f, 180f, TruncAndFormat(cf.Imponibile), PdfTextAlign.Right);
                    WriteText(555f, 180f, TruncAndFormat(cf.RitenuteAcconto), PdfTextAlign.Right);
                    WriteText(260f, 217f, TruncAndFormat(cf.RitenuteImposta), PdfTextAlign.Right);
                    WriteText(405f, 217f, TruncAndFormat(cf.RitenuteSospese), PdfTextAlign.Right);
                    WriteText(555f, 217f, TruncAndFormat(cf.AddRegAcconto), PdfTextAlign.Right);
                    WriteText(260f, 254f, TruncAndFormat(cf.AddRegImposta), PdfTextAlign.Right);
                    WriteText(405f, 254f, TruncAndFormat(cf.AddRegSospesa), PdfTextAlign.Right);
                    WriteText(555f, 254f, TruncAndFormat(cf.AddComAcconto), PdfTextAlign.Right);
                    WriteText(260f, 289f, TruncAndFormat(cf.AddComImposta), PdfTextAlign.Right);
                    WriteText(405f, 289f, TruncAndFormat(cf.AddComSospesa), PdfTextAlign.Right);
                    WriteText(555f, 289f, TruncAndFormat(cf.ImponibileAnniPrecedenti), PdfTextAlign.Right);
                    WriteText(260f, 325f, TruncAndFormat(cf.RitenuteAnniPrecedenti), PdfTextAlign.Right);
                    WriteText(405f, 325f, TruncAndFormat(cf.SpeseRimborsate), PdfTextAlign.Right);
                    WriteText(555f, 325f, TruncAndFormat(cf.RitenuteRimborsate), PdfTextAlign.Right);
                    WriteText(260f, 360f, TruncAndFormat(cf.SommeRestituiteAlNettoDellaRitenutaSubita), PdfTextAlign.Right);
                }

                // In this method, a nonzero RM amount always gets its own self-employment page,
                // even when the previous page's code and amount slots are empty. The page repeats
                // the header fields and fills only the same code and amount slots at y 180.
                if (cf.AltreSommeNSRRM != 0)
                {
                    AddPage();
                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125f, 39f, $"{cf.CodiceFiscale}");
                    WriteChar(542f, 39f, "01", 14.5D);
                    WriteText(130f, 110, $"{cf.Causale}", PdfTextAlign.Center);
                    WriteText(177f, 145f, $"{cf.AnnoRiferimento}", PdfTextAlign.Center, cf.AnnoRiferimento.GetValueOrDefault(0) != 0);
                    WriteText(225f, 145f, "x", PdfTextAlign.Center, cf.Anticipazione);

                    WriteText(134f, 180f, $"{cf.AltreSommeNSRCodiceRM}", PdfTextAlign.Center, cf.AltreSommeNSRRM != 0);
                    WriteText(260f, 180f, TruncAndFormat(cf.AltreSommeNSRRM), PdfTextAlign.Right);
                }
            }
            // Save comes after the last certification, so every page ends up in the single file
            // returned through TempFileName.
            Save();
            return TempFileName;
        }

        /// <summary>
        /// Makes one PDF per certification that has a supplier id and returns a map from
        /// IdFornitore to that PDF's path. stampapersonalizzata takes the place of the yes/no
        /// question in GeneraPdf for choosing the signature size. log, when given, gets one step
        /// per certification.
        /// </summary>
        public Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool aggiungiFirmaDigitale, IProgressReporter log = null,bool stampapersonalizzata=false)
        {
            CU_2024 mod = modello.LoadFromXml<CU_2024>();

            Dictionary<Guid, string> pdffornitori = new Dictionary<Guid, string>();

            Image firmaDigitale = null;

            if (aggiungiFirmaDigitale)
            {
                // The same administrator lookup as in GeneraPdf. A null result or a missing
                // signature leaves firmaDigitale null.
                Amministratore amm = modello.Session.Query<Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale &&
                                                                            a.Studio.Id == modello.Condominio.Studio.Id)
                                                                            .FirstOrDefault();
                if (stampapersonalizzata)
                {
                    if (amm != null && amm.FirmaDigitale != null)
                    {
                        firmaDigitale = ImageUtils.ScaleImage(amm.FirmaDigitale, amm.FirmaDigitaleLarghezza / 2, amm.FirmaDigialeAltezza / 2);
                    }
                }
                else
                {
                    if (amm != null && amm.FirmaDigitale != null)
                    {
                        firmaDigitale = ImageUtils.ScaleImage(amm.FirmaDigitale, 250, 70);
                    }
                }
            }
            // Certifications with an empty Guid get no file and no entry in the map. The rest are
            // processed in surname-then-name order.
            foreach (CU_2024_Certificazione cf in mod.Certificazioni.Where(x => x.IdFornitore != Guid.Empty)
                                           .OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {

                if (log != null)
                {
                    // Step and Indent are matched by the Outdent near the end of the loop body.
                    log.Step("generazione certificazione {0}...", cf.Denominazione);
                    log.Indent();
                }
                // A new document is started for each certification. No front page is added, so the
                // certificate background goes on the first page without AddPage.
                CreateDocument();

              
                AddBackgroundImage(CERTIFICAZIONE);

                //certificazione.intestazione.
                WriteText(492f, 90f, $"{mod.AnnoRiferimento}", PdfTextAlign.Center);

                //certificazione.datiSostituto.
                WriteText(125f, 175f, $"{mod.Sostituto.CodiceFiscale}");
                WriteText(268f, 175f, $"{mod.Sostituto.Denominazione}");
                WriteText(125f, 210f, $"{mod.Sostituto.Comune}");
                WriteText(326f, 210f, $"{mod.Sostituto.Provincia}", PdfTextAlign.Center);
                WriteText(365f, 210f, $"{mod.Sostituto.Cap}", PdfTextAlign.Center);
                WriteText(397f, 210f, $"{mod.Sostituto.Indirizzo}");
                WriteText(125f, 245f, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268f, 245f, $"{mod.Sostituto.Email}");
                WriteText(489f, 245f, $"{mod.Sostituto.CodiceAttivita.SafeReplace(".", "")}", PdfTextAlign.Center);

                //certificazione.datiAnagraficiCortificato.
                WriteText(125f, 318f, $"{cf.CodiceFiscale}");
                WriteText(268f, 318f, $"{cf.Cognome}");
                WriteText(441f, 318f, $"{cf.Nome}");
                WriteText(127f, 353f, $"{cf.Sesso}", PdfTextAlign.Center);
                WriteText(152f, 353f, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                WriteText(174f, 353f, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                WriteText(203f, 353f, $"{cf.DataNascita:yyyy}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                WriteText(233f, 353f, $"{cf.ComuneNascita}");
                WriteText(372f, 353f, $"{cf.ProvinciaNascita}", PdfTextAlign.Center);

                //certificazione.datiAnagraficaRappresentante.
                WriteText(125f, 460f, $"{cf.CodiceFiscaleRappresentante}");

                //certificazione
                WriteText(133f, 570f, $"{mod.DataCertificazione:dd}", PdfTextAlign.Center);
                WriteText(156f, 570f, $"{mod.DataCertificazione:MM}", PdfTextAlign.Center);
                WriteText(183f, 570f, $"{mod.DataCertificazione:yyyy}", PdfTextAlign.Center);
                WriteText(376f, 570f, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", PdfTextAlign.Center);
                // The signature is centred on x 375 here as well. One scaled image is reused for
                // every supplier file.
                if (aggiungiFirmaDigitale && firmaDigitale != null)
                {
                    AddImage("firma", firmaDigitale, 375 - (firmaDigitale.Width / 2), 575);
                }

                // importirimpostiva records that the code and amount slots at y 180 are already
                // filled. paginaautonomo records that a self-employment page is the current page.
                // The RM block below reads both.
                bool importirimpostiva = false;
                bool paginaautonomo = false;
                // Same test as in GeneraPdf. For example, with Lordo=1000, Codice=0, CodiceRM=5
                // and RM=300, the page opens with empty slots and the RM pair is written onto it.
                // With Lordo=0, NSR=0 and RM=300, no page opens, and RM gets a page of its own.
                if (cf.AltreSommeNSRRM == 0 && cf.AltreSommeNSR == 0 || cf.AltreSommeNSR != 0 || cf.AmmontareLordoCorrisposto != 0)
                {
                    AddPage();
                    paginaautonomo = true;
                    AddBackgroundImage(LAVORO_AUTONOMO);

                    WriteText(125f, 39f, $"{cf.CodiceFiscale}");
                    WriteChar(542f, 39f, "01", 14.5D);
                    WriteText(130f, 110, $"{cf.Causale}", PdfTextAlign.Center);
                    WriteText(177f, 145f, $"{cf.AnnoRiferimento}", PdfTextAlign.Center, cf.AnnoRiferimento.GetValueOrDefault(0) != 0);
                    WriteText(225f, 145f, "x", PdfTextAlign.Center, cf.Anticipazione);

                    WriteText(405f, 145f, TruncAndFormat(cf.AmmontareLordoCorrisposto), PdfTextAlign.Right);
                    WriteText(555f, 145f, TruncAndFormat(cf.SommeNSRRegimeConvenzionale), PdfTextAlign.Right);


                    // Unlike GeneraPdf, which uses the NSR amount, this tests the NSR code. When
                    // the code is zero, both slots stay blank, so the RM pair can use them.
                    if (cf.AltreSommeNSRCodice != 0 )
                    {
                        WriteTextDatiFiscali(cf.AltreSommeNSRCodice, FieldNameDatiFiscali.Codice);
                        WriteTextDatiFiscali(cf.AltreSommeNSR, FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta);
                        importirimpostiva = true;
                    }
                    // From here on, the amounts are written at the same positions as in GeneraPdf.
                    WriteText(405f, 180f, TruncAndFormat(cf.Imponibile), PdfTextAlign.Right);
                    WriteText(555f, 180f, TruncAndFormat(cf.RitenuteAcconto), PdfTextAlign.Right);
                    WriteText(260f, 217f, TruncAndFormat(cf.RitenuteImposta), PdfTextAlign.Right);
                    WriteText(405f, 217f, TruncAndFormat(cf.RitenuteSospese), PdfTextAlign.Right);
                    WriteText(555f, 217f, TruncAndFormat(cf.AddRegAcconto), PdfTextAlign.Right);
                    WriteText(260f, 254f, TruncAndFormat(cf.AddRegImposta), PdfTextAlign.Right);
                    WriteText(405f, 254f, TruncAndFormat(cf.AddRegSospesa), PdfTextAlign.Right);
                    WriteText(555f, 254f, TruncAndFormat(cf.AddComAcconto), PdfTextAlign.Right);
                    WriteText(260f, 289f, TruncAndFormat(cf.AddComImposta), PdfTextAlign.Right);
                    WriteText(405f, 289f, TruncAndFormat(cf.AddComSospesa), PdfTextAlign.Right);
                    WriteText(555f, 289f, TruncAndFormat(cf.ImponibileAnniPrecedenti), PdfTextAlign.Right);
                    WriteText(260f, 325f, TruncAndFormat(cf.RitenuteAnniPrecedenti), PdfTextAlign.Right);
                    WriteText(405f, 325f, TruncAndFormat(cf.SpeseRimborsate), PdfTextAlign.Right);
                    WriteText(555f, 325f, TruncAndFormat(cf.RitenuteRimborsate), PdfTextAlign.Right);
                    WriteText(260f, 360f, TruncAndFormat(cf.SommeRestituiteAlNettoDellaRitenutaSubita), PdfTextAlign.Right);

                }
                // The RM code and amount go into the same code and amount slots on the page that
                // is open right now, but only when a self-employment page is open and those slots
                // were left empty because AltreSommeNSRCodice was zero.
                if (cf.AltreSommeNSRCodiceRM != 0 && !importirimpostiva && paginaautonomo)
                {
                    WriteTextDatiFiscali(cf.AltreSommeNSRCodiceRM, FieldNameDatiFiscali.Codice);
                    WriteTextDatiFiscali(cf.AltreSommeNSRRM, FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta);
                }
                else
                {
                    // This branch is reached when the RM code is zero, the slots are already
                    // taken by the NSR code, or no self-employment page is open. The RM amount
                    // then gets its own page, and only if it is nonzero.
                    if (cf.AltreSommeNSRRM != 0)
                    {
                        AddPage();
                        AddBackgroundImage(LAVORO_AUTONOMO);

                        WriteText(125f, 39f, $"{cf.CodiceFiscale}");
                        WriteChar(542f, 39f, "01", 14.5D);
                        WriteText(130f, 110, $"{cf.Causale}", PdfTextAlign.Center);
                        WriteText(177f, 145f, $"{cf.AnnoRiferimento}", PdfTextAlign.Center, cf.AnnoRiferimento.GetValueOrDefault(0) != 0);
                        WriteText(225f, 145f, "x", PdfTextAlign.Center, cf.Anticipazione);
                        // These two calls print the RM pair in the same slots that
                        // WriteTextDatiFiscali uses everywhere else.
                        WriteTextDatiFiscali(cf.AltreSommeNSRCodiceRM, FieldNameDatiFiscali.Codice);
                        WriteTextDatiFiscali(cf.AltreSommeNSRRM, FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta);
                    }
                }
                if (log != null)
                {
                    log.Outdent();
                }
                Save();
                // Dictionary.Add throws when two certifications share an IdFornitore. The stored
                // path is the value TempFileName held when Save ran.
                pdffornitori.Add(cf.IdFornitore, TempFileName);
                // TempFileName is cleared only after the path has been added to the map, so each
                // entry keeps its own file name.
                TempFileName = string.Empty;
               
            }
            return pdffornitori;
        }
        /// <summary>
        /// Picks one of the two fixed slots on the self-employment page that the NSR and RM pairs
        /// both use.
        /// </summary>
        private enum FieldNameDatiFiscali
        {
            Codice,
            AltreSommeNonSoggetteARitenuta
        }
        /// <summary>
        /// Writes to the same positions that GeneraPdf writes directly: the code is centred at
        /// 134,180, and the amount is truncated and right-aligned at 260,180. The code is printed
        /// with the decimal's default text, so 5 shows as "5" but 5.0m shows as "5.0".
        /// </summary>
        private void WriteTextDatiFiscali(decimal content, FieldNameDatiFiscali fieldName)
        {

            switch (fieldName)
            {
                case FieldNameDatiFiscali.Codice:
                    WriteText(134f, 180f, $"{content}", PdfTextAlign.Center);
                    break;
                case FieldNameDatiFiscali.AltreSommeNonSoggetteARitenuta:
                    WriteText(260f, 180f, TruncAndFormat(content), PdfTextAlign.Right);
                    break;
              

            }
        }
    }


}
