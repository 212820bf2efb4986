/*
 * Turns a 2018 CU model, parsed from its XML, into PDFs by drawing text over fixed PNG page
 * backgrounds at hard-coded coordinates. GeneraPdf builds a single document: a cover page, then
 * two pages for each certification, ordered by surname and then name. GeneraPdfFornitori builds
 * one two-page document for each certification that has a non-empty IdFornitore and returns the
 * paths keyed by that id. Both methods load the administrator's signature image once and reuse it
 * on every certification page. They depend on the inherited document state: CreateDocument starts
 * a document, AddPage opens a new page, and Save ends it, with TempFileName holding the path that
 * is returned.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2018;
using DevExpress.Xpo;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    /// <summary>
    /// Every draw call writes into the document opened by the last CreateDocument call. A second
    /// document must not be started before Save, or the pages drawn so far go to the wrong target.
    /// </summary>
    public class CUPdf2018 : BasePDFGenerator, ICUPdfWriter
    {
        /// <summary>
        /// Built on each access by plain string concatenation, so with BASE_FOLDER ending in
        /// "CU\2018\" the result is "...CU\2018\01.PNG".
        /// </summary>
        private string FRONTESPIZIO
        {
            get { return String.Format("{0}{1}.PNG", BASE_FOLDER, "01"); }
        }

        /// <summary>
        /// Same concatenation as FRONTESPIZIO, giving the "02.PNG" background used for the first
        /// page of each certification.
        /// </summary>
        private string CERTIFICAZIONE
        {
            get { return String.Format("{0}{1}.PNG", BASE_FOLDER, "02"); }
        }

        /// <summary>
        /// Background for the second page of each certification, drawn right after the page added
        /// for it.
        /// </summary>
        private string LAVORO_AUTONOMO
        {
            get { return String.Format("{0}{1}.PNG", BASE_FOLDER, "03"); }
        }

        /// <summary>
        /// The trailing backslash is required because the path properties use String.Format, not
        /// Path.Combine. Without it "01.PNG" would be glued to the folder name.
        /// </summary>
        private readonly string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"CU\2018\");

        /// <summary>
        /// Must stay consistent with decimalDigits: the format always prints two decimals, so
        /// changing only one of the two changes how values are padded or rounded.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        /// <summary>
        /// Used by TruncAndFormat as the power of ten: 2 gives a multiplier of 100.
        /// </summary>
        private int decimalDigits = 2;

        // truncate but don't *round*
        private string TruncAndFormat(decimal value)
        {
            // per troncare (e non arrotondire), moltiplica per 100, tronca (che arriva gia' a 2 decimali), poi dividi per 100 
            var power = (decimal)Math.Pow(10, decimalDigits);
            // Example: 12.349 * 100 = 1234.9, which truncates to 1234. Math.Truncate moves toward
            // zero, so -12.349 becomes -1234 and not -1235. Values within a factor of 100 of
            // decimal's limits overflow here and throw.
            var tmp = Math.Truncate(value * power);
            // Dividing back gives 12.34, which already has at most two decimals, so the formatting
            // below has nothing left to round.
            tmp /= power;
            // The format pads whole amounts, so 5 becomes "5.00". String.Format with no provider
            // uses the current culture's decimal separator.
            return String.Format(numberFormat, tmp);
        }

        #region ICUPdfWriter Members

        /// <summary>
        /// Writes the whole return into one PDF: a cover page, then a certification page and a
        /// second page per recipient. It returns TempFileName after Save.
        /// </summary>
        public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale)
        {
            #region carica modello e firma

            // A path already set by the caller is kept. Otherwise a new temporary ".pdf" path is
            // taken before any drawing starts.
            if (String.IsNullOrWhiteSpace(TempFileName))
            {
                TempFileName = FileUtils.GetTempFile(".pdf");
            }

            // Every value printed below comes from this parsed object and not from the model's own
            // properties. Only Session and Condominio are read from the model, for the signature
            // lookup.
            CU_2018 mod = CU_2018.LoadFromXml(modello.XmlData);

            System.Drawing.Image firmaDigitale = null;
            if (aggiungiFirmaDigitale)
            {
                // The signer is matched by fiscal code within the condominium's studio, and the
                // first match wins. If there is no match, or the match has no signature,
                // firmaDigitale stays null and no image is drawn even when one was requested.
                var a =
                    modello.Session.Query<Amministratore>().Where(
                        x => x.CodiceFiscale == mod.Firmatario.CodiceFiscale && x.Studio.Id == modello.Condominio.Studio.Id).
                        FirstOrDefault();

                if ((a != null) && (a.FirmaDigitale != null))
                {
                    // Scaled once here and reused on every certification page, rather than scaled
                    // for each page.
                    firmaDigitale = ImageUtils.ScaleImage(a.FirmaDigitale, 250, 70);
                }
            }

            #endregion

            // The cover page is drawn first, so it is the first page of the document.
            CreateDocument();
            AddBackgroundImage(FRONTESPIZIO);

            // WriteChar with 14.5d and 0 is used for every character-box field in this file. Keep
            // those values if another boxed field is added.
            WriteChar(332f, 123f, mod.Sostituto.CodiceFiscale, 14.5d, 0, true);

            // The trailing boolean gates the write, so the "X" appears only when the flag is true;
            // the same pattern holds throughout the file.
            WriteText(181f, 157f, "X", PdfTextAlign.Center, mod.Annullamento);
            WriteText(361f, 157f, "X", PdfTextAlign.Center, mod.Sostituzione);

            WriteText(117f, 195f, mod.Sostituto.CodiceFiscale, true);
            WriteText(117f, 230f, mod.Sostituto.Denominazione, true);

            // The short phone-type description is prefixed to the number. It is skipped when
            // Telefono is blank, so a lone prefix is never printed.
            WriteText(117f, 265f, string.Format("{0}{1}", mod.Sostituto.TipoTelefono.GetDescrizioneBreve(), mod.Sostituto.Telefono), !String.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
            WriteText(247f, 265f, mod.Sostituto.Email, true);


            WriteText(117f, 303f, mod.Firmatario.CodiceFiscale, true);
            WriteText(335f, 303f, mod.Firmatario.CodiceCarica, true);
            WriteChar(405f, 303f, mod.Firmatario.CodiceFiscaleSocieta, 14.5d, 0, true);

            WriteText(117f, 337f, mod.Firmatario.Cognome, true);
            WriteText(354f, 337f, mod.Firmatario.Nome, true);

            // Counts every certification in the model, including those without a supplier id that
            // GeneraPdfFornitori leaves out.
            WriteText(155f, 373f, string.Format("{0}", mod.Certificazioni.Count), PdfTextAlign.Center, true);
            WriteText(370f, 373f, string.Format("{0} {1}", mod.Firmatario.Cognome, mod.Firmatario.Nome), true);

            WriteText(218f, 409f, mod.PresentazioneTelematica.CodiceFiscaleIntermediario, true);

            WriteText(549f, 434f, string.Format("{0}", mod.PresentazioneTelematica.Impegno), PdfTextAlign.Center, true);
            // The same date is formatted three times so that day, month and year fill separate
            // boxes.
            WriteText(174f, 460f, string.Format("{0:dd}", mod.PresentazioneTelematica.DataImpegno), true);
            WriteText(197f, 460f, string.Format("{0:MM}", mod.PresentazioneTelematica.DataImpegno), true);
            WriteText(218f, 460f, string.Format("{0:yyyy}", mod.PresentazioneTelematica.DataImpegno), true);

            WriteText(371f, 458f, mod.PresentazioneTelematica.FirmaIntermediario, true);

            // Each pass adds exactly two pages, so for n certifications the document has 1 + 2n
            // pages.
            foreach (var m in mod.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {

                #region IntestazioneCondomino

                // AddPage must come before AddBackgroundImage so the background lands on the new
                // page and not on the previous one.
                AddPage();
                AddBackgroundImage(CERTIFICAZIONE);
                WriteText(492f, 87f, string.Format("{0}", mod.AnnoRiferimento), PdfTextAlign.Center, true);

                WriteText(125f, 160f, mod.Sostituto.CodiceFiscale, true);
                WriteText(268f, 160f, mod.Sostituto.Denominazione, true);

                WriteText(125f, 182f, mod.Sostituto.Comune, true);
                WriteText(326f, 182f, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
                WriteText(365f, 182f, mod.Sostituto.Cap, PdfTextAlign.Center, true);
                WriteText(397f, 182f, mod.Sostituto.Indirizzo, true);

                WriteText(125f, 207f, string.Format("{0}{1}", mod.Sostituto.TipoTelefono.GetDescrizioneBreve(), mod.Sostituto.Telefono), !String.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268f, 207f, mod.Sostituto.Email, true);
                // Dots are removed from the activity code, so "68.32.00" is printed as "683200".
                WriteText(489f, 207f, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);


                WriteText(125f, 232f, m.CodiceFiscale, true);
                WriteText(268f, 232f, m.Cognome, true);
                WriteText(441f, 232f, m.Nome, true);

                WriteText(127f, 265f, m.Sesso, PdfTextAlign.Center, true);
                // The three birth-date parts are written only when DataNascita has a value,
                // leaving the boxes empty otherwise.
                WriteText(152f, 265f, string.Format("{0:dd}", m.DataNascita), PdfTextAlign.Center, m.DataNascita.HasValue);
                WriteText(174f, 265f, string.Format("{0:MM}", m.DataNascita), PdfTextAlign.Center, m.DataNascita.HasValue);
                WriteText(203f, 265f, string.Format("{0:yyyy}", m.DataNascita), PdfTextAlign.Center, m.DataNascita.HasValue);
                WriteText(233f, 265f, m.ComuneNascita, true);
                WriteText(372f, 265f, m.ProvinciaNascita, PdfTextAlign.Center, true);

                WriteText(125f, 373f, m.CodiceFiscaleRappresentante, true);

                WriteText(133f, 484f, string.Format("{0:dd}", mod.DataCertificazione), PdfTextAlign.Center, true);
                WriteText(156f, 484f, string.Format("{0:MM}", mod.DataCertificazione), PdfTextAlign.Center, true);
                WriteText(183f, 484f, string.Format("{0:yyyy}", mod.DataCertificazione), PdfTextAlign.Center, true);
                WriteText(376f, 484f, string.Format("{0} {1}", mod.Firmatario.Cognome, mod.Firmatario.Nome), PdfTextAlign.Center, true);

                if (aggiungiFirmaDigitale)
                {
                    if (firmaDigitale != null)
                    {
                        // Centres the image on x = 375 using integer division. A 250-pixel-wide
                        // image starts at 375 - 125 = 250, just below the signer name drawn
                        // centred at 376.
                        AddImage("firma", firmaDigitale, 375 - firmaDigitale.Width / 2, 485);
                    }
                }


                #endregion

                AddPage();
                AddBackgroundImage(LAVORO_AUTONOMO);

                // c is the same object as m; both names are used for it below.
                var c = m;

                WriteText(125f, 39f, m.CodiceFiscale, true);
                // The literal "01" is drawn in character boxes at the top of the second page for
                // every certification.
                WriteChar(542f, 39f, "01", 14.5d, 0, true);

                WriteText(130f, 125f, m.Causale, PdfTextAlign.Center, true);
                // A null year becomes 0 through GetValueOrDefault, so both null and 0 leave the
                // box blank.
                WriteText(177f, 160f, string.Format("{0}", c.AnnoRiferimento), PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault() != 0);
                WriteText(225f, 160f, "x", PdfTextAlign.Center, c.Anticipazione);
                // Amounts are right-aligned, so x is the right edge of the box. All of them are
                // truncated, not rounded, through TruncAndFormat.
                WriteText(405f, 160f, TruncAndFormat(c.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                WriteText(555f, 160f, TruncAndFormat(c.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);

                // The code is printed only when the related amount is non-zero. The amount itself
                // is always printed, so a zero shows as "0.00".
                WriteText(134f, 195f, string.Format("{0}", c.AltreSommeNSRCodice), PdfTextAlign.Center, c.AltreSommeNSR != 0);

                WriteText(260f, 195f, TruncAndFormat(c.AltreSommeNSR), PdfTextAlign.Right, true);
                WriteText(405f, 195f, TruncAndFormat(c.Imponibile), PdfTextAlign.Right, true);
                WriteText(555f, 195f, TruncAndFormat(c.RitenuteAcconto), PdfTextAlign.Right, true);

                WriteText(260f, 232f, TruncAndFormat(c.RitenuteImposta), PdfTextAlign.Right, true);
                WriteText(405f, 232f, TruncAndFormat(c.RitenuteSospese), PdfTextAlign.Right, true);
                WriteText(555f, 232f, TruncAndFormat(c.AddRegAcconto), PdfTextAlign.Right, true);

                WriteText(260f, 269f, TruncAndFormat(c.AddRegImposta), PdfTextAlign.Right, true);
                WriteText(405f, 269f, TruncAndFormat(c.AddRegSospesa), PdfTextAlign.Right, true);
                WriteText(555f, 269f, TruncAndFormat(c.AddComAcconto), PdfTextAlign.Right, true);

                WriteText(260f, 304f, TruncAndFormat(c.AddComImposta), PdfTextAlign.Right, true);
                WriteText(405f, 304f, TruncAndFormat(c.AddComSospesa), PdfTextAlign.Right, true);
                WriteText(555f, 304f, TruncAndFormat(c.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);

                WriteText(260f, 340f, TruncAndFormat(c.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                WriteText(405f, 340f, TruncAndFormat(c.SpeseRimborsate), PdfTextAlign.Right, true);
                WriteText(555f, 340f, TruncAndFormat(c.RitenuteRimborsate), PdfTextAlign.Right, true);
            }

            // Save runs once, after the loop, so the cover page and all certification pages end up
            // in one file.
            Save();
            return TempFileName;
        }

        /// <summary>
        /// Builds one separate PDF per certification with a supplier id, without a cover page. It
        /// returns supplier id to file path, or an empty dictionary when no certification has an
        /// id.
        /// </summary>
        public System.Collections.Generic.Dictionary<Guid, string> GeneraPdfFornitori(TormeRa.Model.AgenziaEntrate.CU.CertificazioneUnica modello, bool aggiungiFirmaDigitale, IProgressReporter log = null, bool stampapersonalizzata = false)
        {
            // Parsed independently of GeneraPdf, so each method can be called on its own.
            CU_2018 mod = CU_2018.LoadFromXml(modello.XmlData);
            var retval = new System.Collections.Generic.Dictionary<Guid, string>();

            System.Drawing.Image firmaDigitale = null;
            // Same lookup and scaling as in GeneraPdf; a missing administrator or signature simply
            // leaves pages unsigned.
            if (aggiungiFirmaDigitale)
            {
                var a =
                    modello.Session.Query<Amministratore>().Where(
                        x => x.CodiceFiscale == mod.Firmatario.CodiceFiscale && x.Studio.Id == modello.Condominio.Studio.Id).
                        FirstOrDefault();

                if ((a != null) && (a.FirmaDigitale != null))
                {
                    firmaDigitale = ImageUtils.ScaleImage(a.FirmaDigitale, 250, 70);
                }
            }

            // Certifications with Guid.Empty as IdFornitore get no file and no entry in the
            // result.
            foreach (var m in mod.Certificazioni.Where(x => x.IdFornitore != Guid.Empty).OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                // Step and Indent are paired with the Outdent below; both calls are guarded, so a
                // null log skips reporting entirely.
                if (log != null)
                {
                    log.Step("generazione certificazione {0}...", m.Denominazione);
                    log.Indent();
                }

                // A fresh document is created on every iteration, so each supplier's pages stay in
                // their own file.
                CreateDocument();
                AddBackgroundImage(CERTIFICAZIONE);
                WriteText(492f, 87f, string.Format("{0}", mod.AnnoRiferimento), PdfTextAlign.Center, true);

                WriteText(125f, 160f, mod.Sostituto.CodiceFiscale, true);
                WriteText(268f, 160f, mod.Sostituto.Denominazione, true);

                WriteText(125f, 182f, mod.Sostituto.Comune, true);
                WriteText(326f, 182f, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
                WriteText(365f, 182f, mod.Sostituto.Cap, PdfTextAlign.Center, true);
                WriteText(397f, 182f, mod.Sostituto.Indirizzo, true);

                WriteText(125f, 207f, string.Format("{0}{1}", mod.Sostituto.TipoTelefono.GetDescrizioneBreve(), mod.Sostituto.Telefono), !String.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                WriteText(268f, 207f, mod.Sostituto.Email, true);
                WriteText(489f, 207f, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);


                WriteText(125f, 232f, m.CodiceFiscale, true);
                WriteText(268f, 232f, m.Cognome, true);
                WriteText(441f, 232f, m.Nome, true);

                WriteText(127f, 265f, m.Sesso, PdfTextAlign.Center, true);
                WriteText(152f, 265f, string.Format("{0:dd}", m.DataNascita), PdfTextAlign.Center, m.DataNascita.HasValue);
                WriteText(174f, 265f, string.Format("{0:MM}", m.DataNascita), PdfTextAlign.Center, m.DataNascita.HasValue);
                WriteText(203f, 265f, string.Format("{0:yyyy}", m.DataNascita), PdfTextAlign.Center, m.DataNascita.HasValue);
                WriteText(233f, 265f, m.ComuneNascita, true);
                WriteText(372f, 265f, m.ProvinciaNascita, PdfTextAlign.Center, true);

                WriteText(125f, 373f, m.CodiceFiscaleRappresentante, true);

                WriteText(133f, 484f, string.Format("{0:dd}", mod.DataCertificazione), PdfTextAlign.Center, true);
                WriteText(156f, 484f, string.Format("{0:MM}", mod.DataCertificazione), PdfTextAlign.Center, true);
                WriteText(183f, 484f, string.Format("{0:yyyy}", mod.DataCertificazione), PdfTextAlign.Center, true);
                WriteText(376f, 484f, string.Format("{0} {1}", mod.Firmatario.Cognome, mod.Firmatario.Nome), PdfTextAlign.Center, true);

                // Same centring as in GeneraPdf: the image's midpoint lands at x = 375.
                if (aggiungiFirmaDigitale)
                {
                    if (firmaDigitale != null)
                    {
                        AddImage("firma", firmaDigitale, 375 - firmaDigitale.Width / 2, 485);
                    }
                }

                // The second page is added before its background, as in GeneraPdf.
                AddPage();
                AddBackgroundImage(LAVORO_AUTONOMO);

                var c = m;

                WriteText(125f, 39f, m.CodiceFiscale, true);
                WriteChar(542f, 39f, "01", 14.5d, 0, true);

                WriteText(130f, 125f, m.Causale, PdfTextAlign.Center, true);
                // As in GeneraPdf, a null or zero year is not printed.
                WriteText(177f, 160f, string.Format("{0}", c.AnnoRiferimento), PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault() != 0);
                WriteText(225f, 160f, "x", PdfTextAlign.Center, c.Anticipazione);
                WriteText(405f, 160f, TruncAndFormat(c.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                WriteText(555f, 160f, TruncAndFormat(c.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);

                // The code is shown only for a non-zero amount; the amount box is always filled.
                WriteText(134f, 195f, string.Format("{0}", c.AltreSommeNSRCodice), PdfTextAlign.Center, c.AltreSommeNSR != 0);

                WriteText(260f, 195f, TruncAndFormat(c.AltreSommeNSR), PdfTextAlign.Right, true);
                WriteText(405f, 195f, TruncAndFormat(c.Imponibile), PdfTextAlign.Right, true);
                WriteText(555f, 195f, TruncAndFormat(c.RitenuteAcconto), PdfTextAlign.Right, true);

                WriteText(260f, 232f, TruncAndFormat(c.RitenuteImposta), PdfTextAlign.Right, true);
                WriteText(405f, 232f, TruncAndFormat(c.RitenuteSospese), PdfTextAlign.Right, true);
                WriteText(555f, 232f, TruncAndFormat(c.AddRegAcconto), PdfTextAlign.Right, true);

                WriteText(260f, 269f, TruncAndFormat(c.AddRegImposta), PdfTextAlign.Right, true);
                WriteText(405f, 269f, TruncAndFormat(c.AddRegSospesa), PdfTextAlign.Right, true);
                WriteText(555f, 269f, TruncAndFormat(c.AddComAcconto), PdfTextAlign.Right, true);

                WriteText(260f, 304f, TruncAndFormat(c.AddComImposta), PdfTextAlign.Right, true);
                WriteText(405f, 304f, TruncAndFormat(c.AddComSospesa), PdfTextAlign.Right, true);
                WriteText(555f, 304f, TruncAndFormat(c.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);

                WriteText(260f, 340f, TruncAndFormat(c.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                WriteText(405f, 340f, TruncAndFormat(c.SpeseRimborsate), PdfTextAlign.Right, true);
                WriteText(555f, 340f, TruncAndFormat(c.RitenuteRimborsate), PdfTextAlign.Right, true);

                // Closes the indentation opened for this certification before the file is saved.
                if (log != null)
                {
                    log.Outdent();
                }

                Save();
                // Dictionary.Add throws ArgumentException if two certifications share an
                // IdFornitore. That happens after the second file has already been saved.
                retval.Add(m.IdFornitore, TempFileName);
                // Cleared after the path is recorded, so the next iteration starts with an empty
                // TempFileName instead of the path just stored in retval.
                TempFileName = string.Empty;
            }

            return retval;
        }

        #endregion
    }
}
