/*
 * Turns a 2016 model 770 into a PDF by drawing its values at fixed coordinates over PNG page
 * backgrounds. GeneraPdf checks the model type, creates the document, then fills a cover, a
 * frontispiece, one ST page per twelve sorted rows and a final SX page, saves, and returns the
 * inherited TempFileName. All drawing goes through the inherited WriteText and WriteChar, and each
 * call passes a boolean: true for plain fields, a data test such as HasValue for dates and check
 * marks. Every amount goes through TruncAndFormat, which cuts to two decimals instead of rounding.
 */
using TormeRa.Model.AgenziaEntrate.M770;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770
{
    public class M770Pdf2016 : BasePDFGenerator, IM770PdfWriter
    {
        /// <summary>
        /// Built once per instance from PdfTools.DirectorySfondi; each page property below appends
        /// its own name and ".PNG", so a missing image under this 770\2016 folder affects only that
        /// page.
        /// </summary>
        private string BASE_IMAGE_FOLDER = System.IO.Path.Combine(PdfTools.DirectorySfondi, "770\\2016\\");

        #region fields
        /// <summary>
        /// Recomputed on every access, e.g. BASE_IMAGE_FOLDER followed by "COPERTINA.PNG".
        /// </summary>
        private string COPERTINA
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "COPERTINA");
            }
        }

        private string FRONTESPIZIO
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "FRONTESPIZIO");
            }
        }

        private string QUADRO_ST
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_ST");
            }
        }

        private string QUADRO_SX
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_SX");
            }
        }

        #endregion

        /// <summary>
        /// Always false: this generator never asks for a number of decimals, because formatting is
        /// fixed by numberFormat and decimalDigits.
        /// </summary>
        public bool AskForDecimali()
        {
            return false;
        }

        /// <summary>
        /// numberFormat and decimalDigits must agree; both assume two decimals, and changing only
        /// one would pad or drop digits.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;
        /// <summary>
        /// Truncates toward zero, then formats with the current culture: 12.349 becomes 1234.9,
        /// then 1234, then 12.34; -12.349 gives -12.34, never -12.35.
        /// </summary>
        private string TruncAndFormat(decimal value)
        {
            decimal factor = (decimal)Math.Pow(10.0, (double)decimalDigits);
            decimal truncated = Math.Truncate(value * factor) / factor;
            return string.Format(numberFormat, truncated);
        }

        public string GeneraPdf(Modello770Base modBase)
        {
            // Any other Modello770Base subtype, or null, returns null before any document is
            // created.
            Model.AgenziaEntrate.M770.A2016.Modello770_2016 mod = modBase as Model.AgenziaEntrate.M770.A2016.Modello770_2016;
            if (mod == null)
            {
                return null;
            }

            CreateDocument();

            // The cover is added straight after CreateDocument with no AddPage, while every later
            // section calls AddPage before its background.
            AddBackgroundImage(COPERTINA);

            AddPage();
            AddBackgroundImage(FRONTESPIZIO);
            WriteText(110f, 42f, mod.Condominio.CodiceFiscale, true);
            WriteText(200f, 75f, "X", mod.DichiarazioneCorrettiva);
            WriteText(320f, 75f, "X", mod.DichiarazioneIntegrativa);

            WriteText(118f, 112f, mod.Condominio.Denominazione, true);
            WriteText(355f, 185f, mod.Condominio.CodiceAttivita, true);
            WriteText(118f, 185f, mod.Condominio.CodiceFiscale, true);
            WriteText(180f, 255f, mod.Condominio.Stato, true);
            WriteText(255f, 255f, mod.Condominio.NaturaGiuridica, true);
            WriteText(320f, 255f, mod.Condominio.Situazione, true);

            WriteText(118f, 290f, mod.Amministratore.CodiceFiscale, true);
            WriteText(305f, 290f, mod.Amministratore.CodiceCarica, true);
            // Dates are split into day, month and year boxes; each part is written only when the
            // date HasValue.
            WriteText(350f, 290f, string.Format("{0:dd}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(380f, 290f, string.Format("{0:MM}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(410f, 290f, string.Format("{0:yyyy}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(465f, 290f, string.Format("{0:dd}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(495f, 290f, string.Format("{0:MM}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(525f, 290f, string.Format("{0:yyyy}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(118f, 326f, mod.Amministratore.Cognome, true);
            WriteText(355f, 326f, mod.Amministratore.Nome, true);
            // Sesso is upper-cased before comparing, so "m" also marks the M box; null or any
            // value other than M or F marks neither box.
            WriteText(517f, 328f, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "M");
            WriteText(550f, 328f, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "F");
            WriteText(118f, 362f, string.Format("{0:dd}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(150f, 362f, string.Format("{0:MM}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(175f, 362f, string.Format("{0:yyyy}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(222f, 362f, mod.Amministratore.ComuneNascita, true);
            WriteText(517f, 362f, mod.Amministratore.ProvinciaNascita, true);
            WriteChar(406f, 435f, mod.Amministratore.CodiceFiscaleEnte, 14.5, 0, true);

            // The ST box is marked as soon as there is at least one row, and the SX box from
            // ProspettoSX.Compilato.
            WriteText(410f, 471f, "X", mod.RigheST.Count > 0);
            WriteText(495f, 471f, "X", mod.ProspettoSX.Compilato);
            // Only LAVORO_AUTONOMO declarations get the second ST mark and the other subject's
            // fiscal code.
            if (mod.TipoDichiarazione == TipoDichiarazione770.LAVORO_AUTONOMO)
            {
                WriteText(170f, 498f, "X", mod.RigheST.Count > 0);
                WriteText(370f, 496f, mod.CodiceFiscaleAltroSoggetto, true);
            }
            WriteText(550f, 514f, "X", mod.InvioAvvisoTelematicoIntermediario);
            WriteText(220f, 700f, mod.CodiceFiscaleIntermediario, true);
            WriteText(510f, 700f, mod.NumeroIscrizioneAlboCaf, true);
            WriteText(547f, 715f, mod.InvioImpegno, true);
            WriteText(547f, 725f, "X", mod.RicezioneAvvisoTelematico);
            WriteText(180f, 748f, string.Format("{0:dd}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(202f, 748f, string.Format("{0:MM}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(225f, 748f, string.Format("{0:yyyy}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(370f, 745f, mod.InvioFirmaIntermediario, true);
            WriteText(235f, 773f, mod.VistoCodiceFiscaleResponsabileCaf, true);
            WriteText(440f, 773f, mod.VistoCodiceFiscaleCaf, true);
            WriteText(115f, 810f, mod.VistoCodiceFiscaleProfessionista, true);


            // y offsets the first line of each ST row and ajusty its second line; both restart at
            // 0 on every new ST page.
            int y = 0;
            int ajusty = 0;
            // Rows are sorted by year, then month, into a new list, so pages run in date order and
            // mod.RigheST keeps its order.
            List<Model.AgenziaEntrate.M770.A2016.Modello770_2016_RighaST> list
                = mod.RigheST
                .OrderBy(x => x.Anno)
                .ThenBy(x => x.Mese).ToList();

            // counter is 1-based, so counter % 12 == 1 on rows 1, 13, 25 and so on; 25 rows give
            // three pages, the last holding one row, and no rows give no ST page.
            for (int counter = 1; counter <= (list.Count); counter++)
            {
                var item = list[counter - 1];
                if (counter % 12 == 1)
                {
                    AddPage();
                    AddBackgroundImage(QUADRO_ST);
                    WriteChar(260f, 75f, mod.Condominio.CodiceFiscale, 14, 0, true);
                    // The page number is counter / 12 + 1: row 1 gives 1, row 13 gives 2, row 25
                    // gives 3.
                    WriteChar(475f, 125f, Reverse(string.Format("{0}", (counter / 12) + 1)), -15, 0, true);
                    y = 0;
                    ajusty = 0;
                }

                WriteText(135f, 197f + y, string.Format("{0}", item.Mese), true);
                WriteText(160f, 197f + y, string.Format("{0}", item.Anno), true);
                WriteText(270f, 197f + y, TruncAndFormat(item.RitenuteOperate), PdfTextAlign.Right, true);
                // This amount column is always printed as a zero amount, not read from the row.
                WriteText(335f, 197f + y, TruncAndFormat(0m), PdfTextAlign.Right, true);
                WriteText(410f, 197f + y, TruncAndFormat(item.ImportiScomputo), PdfTextAlign.Right, true);
                WriteText(480f, 197f + y, TruncAndFormat(item.VersamentiEccesso), PdfTextAlign.Right, true);
                WriteText(555f, 197f + y, TruncAndFormat(item.CreditiScomputo), PdfTextAlign.Right, true);
                WriteText(190f, 232f + ajusty, TruncAndFormat(item.ImportoVersato), PdfTextAlign.Right, true);
                WriteText(270f, 232f + ajusty, TruncAndFormat(item.Interessi), PdfTextAlign.Right, true);
                WriteText(310f, 232f + ajusty, item.Note, true);
                WriteText(415f, 232f + ajusty, item.CodiceTributo, true);
                WriteText(460f, 232f + ajusty, "X", item.Tesoreria); 
                WriteText(285f, 232f + ajusty, "X", item.Ravvedimento);
                WriteText(485f, 232f + ajusty, string.Format("{0:dd}", item.DataVersamento), item.DataVersamento.HasValue);
                WriteText(510f, 232f + ajusty, string.Format("{0:MM}", item.DataVersamento), item.DataVersamento.HasValue);
                WriteText(531f, 232f + ajusty, string.Format("{0:yyyy}", item.DataVersamento), item.DataVersamento.HasValue);

                // The first row on a page moves down 60 and 50, later rows 48 each: y runs 0, 60,
                // 108 and ajusty runs 0, 50, 98 for the first three rows.
                if (counter % 12 == 1)
                {
                    y = y + 60;
                    ajusty = ajusty + 50;
                }
                else
                {
                    y = y + 48;
                    ajusty = ajusty + 48;
                }
            }


            // The SX page is always added, even when ProspettoSX.Compilato is false, and its page
            // number is always "   1".
            AddPage();
            AddBackgroundImage(QUADRO_SX);
            WriteChar(260f, 75f, mod.Condominio.CodiceFiscale, 14, 0, true);
            WriteChar(477f, 125f, Reverse("   1"), -14, 0, true);

            WriteText(197f, 185f, TruncAndFormat(mod.ProspettoSX.SX1_1), PdfTextAlign.Right, true);
            WriteText(269f, 185f, TruncAndFormat(mod.ProspettoSX.SX1_2), PdfTextAlign.Right, true);
            WriteText(341f, 185f, TruncAndFormat(mod.ProspettoSX.SX1_3), PdfTextAlign.Right, true);

            WriteText(230f, 245f, TruncAndFormat(mod.ProspettoSX.SX4_2), PdfTextAlign.Right, true);
            WriteText(295f, 245f, TruncAndFormat(mod.ProspettoSX.SX4_3), PdfTextAlign.Right, true);
            WriteText(360f, 245f, TruncAndFormat(mod.ProspettoSX.SX4_4), PdfTextAlign.Right, true);
            WriteText(430f, 245f, TruncAndFormat(mod.ProspettoSX.SX4_5), PdfTextAlign.Right, true);
            WriteText(490f, 245f, TruncAndFormat(mod.ProspettoSX.SX4_6), PdfTextAlign.Right, true);
            WriteText(555f, 245f, TruncAndFormat(mod.ProspettoSX.SX4_7), PdfTextAlign.Right, true);

            WriteText(230f, 270f, TruncAndFormat(mod.ProspettoSX.SX5_2), PdfTextAlign.Right, true);
            WriteText(295f, 270f, TruncAndFormat(mod.ProspettoSX.SX5_3), PdfTextAlign.Right, true);
            WriteText(360f, 270f, TruncAndFormat(mod.ProspettoSX.SX5_4), PdfTextAlign.Right, true);
            WriteText(430f, 270f, TruncAndFormat(mod.ProspettoSX.SX5_5), PdfTextAlign.Right, true);
            WriteText(490f, 270f, TruncAndFormat(mod.ProspettoSX.SX5_6), PdfTextAlign.Right, true);
            WriteText(555f, 270f, TruncAndFormat(mod.ProspettoSX.SX5_7), PdfTextAlign.Right, true);

            // The SX33 credit is written alone, lower on the same SX page.
            WriteText(560f, 640f, TruncAndFormat(mod.ProspettoSX.SX33_Credito), PdfTextAlign.Right, true);

            // Save must come after all drawing; TempFileName is a member of the base class, and
            // GeneraPdf returns it as the result.
            Save();

            return TempFileName;
        }
    }
}
