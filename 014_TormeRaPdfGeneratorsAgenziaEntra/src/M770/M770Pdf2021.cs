/*
 * Renders a 2021 Modello 770 declaration into a PDF by writing text over fixed background images,
 * page by page, and returns the name of the saved file. GeneraPdf does everything in a fixed
 * order. It calls CreateDocument, then for each page after the cover AddPage followed by
 * AddBackgroundImage before any WriteText or WriteChar, and finally Save before TempFileName is
 * returned. Every position is an absolute coordinate tuned to the images in the 2021 folder, so a
 * change to an image's layout means retuning the numbers here. Amounts go through TruncAndFormat,
 * so they are cut rather than rounded to two decimals.
 */
using TormeRa.Common;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2021;
using DevExpress.Xpo;
using System;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770
{
    public class M770Pdf2021 : BasePDFGenerator, IM770PdfWriter
    {
        /// <summary>
        /// The trailing separator is needed because the image paths below are built by string
        /// interpolation, not Path.Combine; without it the folder and file names would run
        /// together.
        /// </summary>
        private string BASE_IMAGE_FOLDER = System.IO.Path.Combine(PdfTools.DirectorySfondi, "770\\2021\\");

        private string COPERTINA => $"{BASE_IMAGE_FOLDER}COPERTINA.PNG";
        private string FRONTESPIZIO_1 => $"{BASE_IMAGE_FOLDER}FRONTESPIZIO_1.PNG";
        private string FRONTESPIZIO_2 => $"{BASE_IMAGE_FOLDER}FRONTESPIZIO_2.PNG";
        private string QUADRO_ST => $"{BASE_IMAGE_FOLDER}QUADRO_ST.PNG";
        /// <summary>
        /// GeneraPdf replaces [NUMBER] with the page counter, giving QUADRO_SX_1.PNG and then
        /// QUADRO_SX_2.PNG.
        /// </summary>
        private string QUADRO_SX => $"{BASE_IMAGE_FOLDER}QUADRO_SX_[NUMBER].PNG";
        /// <summary>
        /// numberFormat and decimalDigits must agree: the format prints two decimals, and
        /// TruncAndFormat cuts at decimalDigits places.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;

        public bool AskForDecimali()
        {
            return false;
        }

        /// <summary>
        /// Cuts toward zero at decimalDigits places instead of rounding. For example, 12.349 times
        /// 100 is 1234.9, which truncates to 1234 and divides back to 12.34, printed as "12.34",
        /// while -3.457 gives -3.45. string.Format uses the current culture, so the decimal
        /// separator follows it.
        /// </summary>
        private string TruncAndFormat(decimal value)
        {
            var factor = (decimal)Math.Pow(10, decimalDigits);
            decimal t = Math.Truncate(value * factor);
            t = t / factor;
            return string.Format(numberFormat, t);
        }

        public string GeneraPdf(Modello770Base modBase)
        {
            // Any other model type returns null before CreateDocument, so no document is started
            // for it.
            if (!(modBase is Modello770_2021)) return null;

            var mod = modBase as Modello770_2021;
            CreateDocument();

            #region COPERTINA
            // The cover goes on the page that CreateDocument opens, so it has no AddPage of its
            // own.
            AddBackgroundImage(COPERTINA);
            #endregion COPERTINA

            #region FRONTESPIZIO 1

            AddPage();
            AddBackgroundImage(FRONTESPIZIO_1);

            // Each WriteText call ends with a flag. Fields that always print pass true, while
            // check marks and optional values pass the model boolean or null test that decides
            // them.
            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);

            WriteText(155, 75, "X", mod.DichiarazioneCorrettiva);
            WriteText(220, 75, "X", mod.DichiarazioneIntegrativa);
            // The protocol number goes with a corrective or a supplementary declaration only.
            WriteText(350, 75, mod.ProtocolloDichiarazioneGestSep, mod.DichiarazioneIntegrativa || mod.DichiarazioneCorrettiva);

            WriteText(118, 112, mod.Condominio.Denominazione, true);

            WriteText(355, 185, mod.Condominio.CodiceAttivita, true);
            WriteText(118, 185, mod.Condominio.CodiceFiscale, true);

            // The null-conditional chain yields null instead of throwing when the model has no
            // linked studio or PEC address.
            WriteText(117, 221, modBase?.CondominioModello?.Studio?.EmailComunicazioniPEC, PdfTextAlign.Left, true);

            WriteText(140, 265, mod.Condominio.Stato, true);
            WriteText(190, 265, mod.Condominio.NaturaGiuridica, true);
            WriteText(250, 265, mod.Condominio.Situazione, true);

            WriteText(118, 305, mod.Amministratore.CodiceFiscale, true);

            WriteText(305, 305, mod.Amministratore.CodiceCarica, true);

            // Each date is split into separate day, month and year boxes. For a null date,
            // string.Format gives an empty string and the flag is false.
            WriteText(350, 305, string.Format("{0:dd}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento != null);
            WriteText(380, 305, string.Format("{0:MM}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento != null);
            WriteText(410, 305, string.Format("{0:yyyy}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento != null);

            WriteText(465, 305, string.Format("{0:dd}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica != null);
            WriteText(495, 305, string.Format("{0:MM}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica != null);
            WriteText(525, 305, string.Format("{0:yyyy}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica != null);


            WriteText(118, 340, mod.Amministratore.Cognome, true);
            WriteText(355, 340, mod.Amministratore.Nome, true);

            // Sex is compared after ToUpper, so "m" and "f" also tick their boxes, and the null
            // test keeps ToUpper from throwing.
            WriteText(517, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "M");
            WriteText(550, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "F");

            WriteText(118, 378, string.Format("{0:dd}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita != null);
            WriteText(150, 378, string.Format("{0:MM}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita != null);
            WriteText(175, 378, string.Format("{0:yyyy}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita != null);


            WriteText(222, 378, mod.Amministratore.ComuneNascita, true);
            WriteText(517, 378, mod.Amministratore.ProvinciaNascita, true);

            WriteChar(406, 448, mod.Amministratore.CodiceFiscaleEnte, 14.5, 0, true);

            // The ST box is ticked only when there is at least one ST row, which matches the ST
            // pages generated further down. An empty list gives neither the mark nor any ST page.
            WriteText(439, 485, "X", mod.RigheST.Count > 0);
            WriteText(492, 485, "X", mod.ProspettoSX.Compilato);

            // A partial declaration prints "2", the other subject's fiscal code and its mark.
            // Otherwise "1" is printed. The mark at (173, 508) is written in both branches.
            if (mod.DichiarazioneParziale)
            {
                WriteText(60, 510, "2", true);
                WriteText(173, 508, "X", true);
                WriteText(120, 545, mod.CodiceFiscaleAltroSoggetto, true);
                WriteText(351, 545, "X", true);
            }
            else
            {
                WriteText(60, 510, "1", true);
                WriteText(173, 508, "X", true);
            }

            WriteText(550, 588, "X", mod.InvioAvvisoTelematicoIntermediario);

            #endregion

            #region FRONTESPIZIO 2
            AddPage();
            AddBackgroundImage(FRONTESPIZIO_2);

            // The offset moves form-style coordinates onto this page: 685 - 610 lands at 75, 760 -
            // 610 at 150 and 820 - 610 at 210.
            var y = -610;
            var y2 = 0;

            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            WriteText(400, 685 + y, mod.CodiceFiscaleIntermediario, true);
            WriteText(505, 685 + y, mod.NumeroIscrizioneAlboCaf, true);
            WriteText(547, 713 + y, mod.InvioImpegno, true);
            WriteText(547, 735 + y, "X", mod.RicezioneAvvisoTelematico);

            WriteText(180, 760 + y, string.Format("{0:dd}", mod.DataImpegno), mod.DataImpegno != null);
            WriteText(202, 760 + y, string.Format("{0:MM}", mod.DataImpegno), mod.DataImpegno != null);
            WriteText(225, 760 + y, string.Format("{0:yyyy}", mod.DataImpegno), mod.DataImpegno != null);

            WriteText(370, 760 + y, mod.InvioFirmaIntermediario, true);

            WriteText(235, 785 + y, mod.VistoCodiceFiscaleResponsabileCaf, true);
            WriteText(440, 785 + y, mod.VistoCodiceFiscaleCaf, true);
            WriteText(115, 820 + y, mod.VistoCodiceFiscaleProfessionista, true);
            #endregion

            #region PAGINE ST

            y = 0;
            y2 = 0;


            // Rows are sorted by year and then month and copied to a list once, so both the loop
            // index and the page numbering follow that order.
            var altreRighe = mod.RigheST.OrderBy(x => x.Anno).ThenBy(x => x.Mese).ToList();


            // i starts at 1 so that i % 12 == 1 marks the first row of each page of twelve, which
            // means rows 1, 13 and 25 each open a new page.
            for (int i = 1; i <= altreRighe.Count; i++)
            {
                var riga = altreRighe[i - 1];

                if (i % 12 == 1)
                {
                    AddPage();
                    AddBackgroundImage(QUADRO_ST);
                    WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);

                    // The page number is i / 12 + 1 with integer division, so i = 1 gives 1, i =
                    // 13 gives 2 and i = 25 gives 3. The string is reversed and written with a
                    // negative step.
                    WriteChar(475, 125, Reverse($"{i / 12 + 1}"), -15, 0, true);

                    y = 0;
                    y2 = 0;
                }

                // Each row takes two lines: month, year and the three amounts at 197 + y, then
                // interest, the repentance mark, note, tax code and payment date at 232 + y2.
                WriteText(135, 197 + y, $"{riga.Mese}", true);
                WriteText(160, 197 + y, $"{riga.Anno}", true);

                WriteText(285, 197 + y, TruncAndFormat(riga.RitenuteOperate), PdfTextAlign.Right, true);
                WriteText(370, 197 + y, TruncAndFormat(riga.CreditiScomputo), PdfTextAlign.Right, true);
                WriteText(457, 197 + y, TruncAndFormat(riga.ImportoVersato), PdfTextAlign.Right, true);

                WriteText(190, 232 + y2, TruncAndFormat(riga.Interessi), PdfTextAlign.Right, true);
                WriteText(215, 232 + y2, "X", riga.Ravvedimento);
                WriteText(240, 232 + y2, riga.Note, true);

                WriteText(370, 232 + y2, riga.CodiceTributo, PdfTextAlign.Right, true);
                WriteText(385, 232 + y2, string.Format("{0:dd}", riga.DataVersamento), riga.DataVersamento != null);
                WriteText(408, 232 + y2, string.Format("{0:MM}", riga.DataVersamento), riga.DataVersamento != null);
                WriteText(430, 232 + y2, string.Format("{0:yyyy}", riga.DataVersamento), riga.DataVersamento != null);

                // The first row on a page advances y by 60 and y2 by 50, and later rows advance
                // both by 48. So rows 1, 2 and 3 sit at 197, 257 and 305 on the first line and at
                // 232, 282 and 330 on the second.
                if (i % 12 == 1)
                {
                    y += 60;
                    y2 += 50;
                }
                else
                {
                    y += 48;
                    y2 += 48;
                }
            }

            #endregion

            #region PAGINA SX 1

            // pagSX fills the [NUMBER] placeholder of QUADRO_SX.
            var pagSX = 1;

            AddPage();
            AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", pagSX.ToString()));
            WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);

            WriteChar(477, 125, Reverse($"   1"), -14, 0, true);

            // SX amounts are right-aligned at each x, so every value ends at the same point in its
            // column.
            WriteText(198, 185, TruncAndFormat(mod.ProspettoSX.SX1_1), PdfTextAlign.Right, true);
            WriteText(270, 185, TruncAndFormat(mod.ProspettoSX.SX1_2), PdfTextAlign.Right, true);
            WriteText(341, 185, TruncAndFormat(mod.ProspettoSX.SX1_3), PdfTextAlign.Right, true);

            WriteText(199, 209, TruncAndFormat(mod.ProspettoSX.SX1_5), PdfTextAlign.Right, true);

            WriteText(200, 317, TruncAndFormat(mod.ProspettoSX.SX4_1), PdfTextAlign.Right, true);
            WriteText(272, 317, TruncAndFormat(mod.ProspettoSX.SX4_2), PdfTextAlign.Right, true);
            WriteText(343, 317, TruncAndFormat(mod.ProspettoSX.SX4_3), PdfTextAlign.Right, true);
            WriteText(415, 317, TruncAndFormat(mod.ProspettoSX.SX4_4), PdfTextAlign.Right, true);
            WriteText(488, 317, TruncAndFormat(mod.ProspettoSX.SX4_5), PdfTextAlign.Right, true);
            WriteText(560, 317, TruncAndFormat(mod.ProspettoSX.SX4_6), PdfTextAlign.Right, true);

            WriteText(558, 366, TruncAndFormat(mod.ProspettoSX.SX33_Credito), PdfTextAlign.Right, true);

            // The second SX page gets its background only, and no values are written on it.
            pagSX++;

            AddPage();
            AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", pagSX.ToString()));

            #endregion

            // Save has to run before TempFileName is returned to the caller as the result.
            Save();

            return TempFileName;
        }
    }
}
