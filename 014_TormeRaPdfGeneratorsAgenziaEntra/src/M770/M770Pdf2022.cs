/*
 * Renders a 2022 Modello 770 declaration into a PDF by writing text over fixed background images
 * from the 2022 folder, then returns the name of the saved file. GeneraPdf runs in a fixed order.
 * It calls CreateDocument, then for each page after the cover AddPage followed by
 * AddBackgroundImage before any text is written, and finally Save before TempFileName is returned.
 * All placements are absolute coordinates that must match these images. Monetary values go through
 * TruncAndFormat, so they are cut rather than rounded to two decimals.
 */
using System;
using System.IO;
using TormeRa.Common;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2022;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770
{
    public class M770Pdf2022 : BasePDFGenerator, IM770PdfWriter
    {
        /// <summary>
        /// The trailing separator lets the image properties append file names by plain
        /// interpolation.
        /// </summary>
        private string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, "770\\2022\\");

        private string COPERTINA => $"{BASE_IMAGE_FOLDER}COPERTINA.PNG";
        private string FRONTESPIZIO_1 => $"{BASE_IMAGE_FOLDER}FRONTESPIZIO_1.PNG";
        private string FRONTESPIZIO_2 => $"{BASE_IMAGE_FOLDER}FRONTESPIZIO_2.PNG";
        private string QUADRO_ST => $"{BASE_IMAGE_FOLDER}QUADRO_ST.PNG";
        /// <summary>
        /// [NUMBER] is replaced with the SX page counter, so pages 1 and 2 load QUADRO_SX_1.PNG and
        /// QUADRO_SX_2.PNG.
        /// </summary>
        private string QUADRO_SX => $"{BASE_IMAGE_FOLDER}QUADRO_SX_[NUMBER].PNG";
        /// <summary>
        /// Keep these two fields consistent: the format shows two decimals and the truncation keeps
        /// decimalDigits of them.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;

        public bool AskForDecimali()
        {
            return false;
        }

        /// <summary>
        /// Truncates toward zero instead of rounding, with factor 10^2 = 100. For example, 7.999
        /// becomes 799.9, then 799, then 7.99, and -0.005 becomes -0.5, then 0, and prints as
        /// "0.00". The decimal separator follows the current culture.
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
            // A model of another type returns null at once, before any document is created.
            if (!(modBase is Modello770_2022)) return null;

            var mod = modBase as Modello770_2022;
            CreateDocument();

            #region COPERTINA
            // The cover sits on the page CreateDocument starts with, so no AddPage precedes it.
            AddBackgroundImage(COPERTINA);
            #endregion COPERTINA

            #region FRONTESPIZIO 1

            AddPage();
            AddBackgroundImage(FRONTESPIZIO_1);

            // The final argument of each WriteText is a flag. Always-present fields pass true, and
            // check marks or optional values pass the condition that decides them.
            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);

            WriteText(155, 75, "X", mod.DichiarazioneCorrettiva);
            WriteText(220, 75, "X", mod.DichiarazioneIntegrativa);
            // The protocol number is printed only for a corrective or a supplementary declaration.
            WriteText(350, 75, mod.ProtocolloDichiarazioneGestSep, mod.DichiarazioneIntegrativa || mod.DichiarazioneCorrettiva);

            WriteText(116, 112, mod.Condominio.Denominazione, true);

            WriteText(355, 185, mod.Condominio.CodiceAttivita, true);
            WriteText(118, 185, mod.Condominio.CodiceFiscale, true);

            // With no linked studio or no PEC address, the null-conditional chain gives null
            // instead of throwing.
            WriteText(117, 221, modBase?.CondominioModello?.Studio?.EmailComunicazioniPEC, PdfTextAlign.Left, true);

            WriteText(140, 265, mod.Condominio.Stato, true);
            WriteText(190, 265, mod.Condominio.NaturaGiuridica, true);
            WriteText(250, 265, mod.Condominio.Situazione, true);

            WriteText(118, 305, mod.Amministratore.CodiceFiscale, true);

            WriteText(305, 305, mod.Amministratore.CodiceCarica, true);

            // Dates fill three boxes through dd, MM and yyyy formats. A null date formats to an
            // empty string and its flag is false.
            WriteText(350, 305, string.Format("{0:dd}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento != null);
            WriteText(380, 305, string.Format("{0:MM}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento != null);
            WriteText(410, 305, string.Format("{0:yyyy}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento != null);

            WriteText(465, 305, string.Format("{0:dd}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica != null);
            WriteText(495, 305, string.Format("{0:MM}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica != null);
            WriteText(525, 305, string.Format("{0:yyyy}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica != null);


            WriteText(118, 340, mod.Amministratore.Cognome, true);
            WriteText(355, 340, mod.Amministratore.Nome, true);

            // ToUpper makes the sex comparison case-insensitive, and the null test comes first so
            // that ToUpper never runs on null.
            WriteText(517, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "M");
            WriteText(550, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "F");

            WriteText(118, 378, string.Format("{0:dd}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita != null);
            WriteText(150, 378, string.Format("{0:MM}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita != null);
            WriteText(175, 378, string.Format("{0:yyyy}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita != null);


            WriteText(222, 378, mod.Amministratore.ComuneNascita, true);
            WriteText(517, 378, mod.Amministratore.ProvinciaNascita, true);

            WriteChar(406, 448, mod.Amministratore.CodiceFiscaleEnte, 14.5, 0, true);

            // This mark depends on RigheST being non-empty, the same data that produces the ST
            // pages below.
            WriteText(439, 485, "X", mod.RigheST.Count > 0);
            WriteText(492, 485, "X", mod.ProspettoSX.Compilato);

            // A partial declaration writes "2" with the other subject's fiscal code and its mark,
            // and a full one writes "1". The mark at (173, 508) appears in both cases.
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

            // The offset maps form-style y values onto this page: 685 → 75, 710 → 100, 735 → 125,
            // 760 → 150, 785 → 175 and 820 → 210.
            var y = -610;
            var y2 = 0;

            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            WriteText(400, 685 + y, mod.CodiceFiscaleIntermediario, true);
            WriteText(505, 685 + y, mod.NumeroIscrizioneAlboCaf, true);
            WriteText(547, 710 + y, mod.InvioImpegno, true);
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


            // Sorting by year and then month, and materialising once, keeps the row order and the
            // per-page numbering stable for the indexed loop.
            var altreRighe = mod.RigheST.OrderBy(x => x.Anno).ThenBy(x => x.Mese).ToList();


            // With a 1-based i, i % 12 == 1 is true for rows 1, 13, 25 and so on, so each ST page
            // holds at most twelve rows.
            for (int i = 1; i <= altreRighe.Count; i++)
            {
                var riga = altreRighe[i - 1];

                if (i % 12 == 1)
                {
                    AddPage();
                    AddBackgroundImage(QUADRO_ST);
                    WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);

                    // The page number uses integer division: rows 1–12 give 1 and rows 13–24 give
                    // 2. It is reversed and written with a negative step from x 475.
                    WriteChar(475, 125, Reverse($"{i / 12 + 1}"), -15, 0, true);

                    // The offsets reset so that the first row of every page starts at 197 and 232.
                    y = 0;
                    y2 = 0;
                }

                // The first line carries month, year and four amounts, with interest right-aligned
                // at x 544.
                WriteText(135, 197 + y, $"{riga.Mese}", true);
                WriteText(160, 197 + y, $"{riga.Anno}", true);

                WriteText(285, 197 + y, TruncAndFormat(riga.RitenuteOperate), PdfTextAlign.Right, true);
                WriteText(370, 197 + y, TruncAndFormat(riga.CreditiScomputo), PdfTextAlign.Right, true);
                WriteText(457, 197 + y, TruncAndFormat(riga.ImportoVersato), PdfTextAlign.Right, true);
                WriteText(544, 197 + y, TruncAndFormat(riga.Interessi), PdfTextAlign.Right, true);

                // The second line carries the repentance mark, note, tax code and payment date,
                // placed from x 135.
                WriteText(135, 232 + y2, "X", riga.Ravvedimento);
                WriteText(160, 232 + y2, riga.Note, true);

                WriteText(290, 232 + y2, riga.CodiceTributo, PdfTextAlign.Right, true);
                WriteText(305, 232 + y2, string.Format("{0:dd}", riga.DataVersamento), riga.DataVersamento != null);
                WriteText(328, 232 + y2, string.Format("{0:MM}", riga.DataVersamento), riga.DataVersamento != null);
                WriteText(350, 232 + y2, string.Format("{0:yyyy}", riga.DataVersamento), riga.DataVersamento != null);

                // The gap after a page's first row is 60 on the first line and 50 on the second,
                // and later gaps are 48. So rows 1, 2 and 3 print at 197, 257 and 305 and at 232,
                // 282 and 330.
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

            // pagSX replaces the [NUMBER] placeholder when choosing each SX background.
            var pagSX = 1;

            AddPage();
            AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", pagSX.ToString()));
            WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);

            // The page number "1" is padded with leading spaces, reversed and written with a
            // negative step, like the ST page number.
            WriteChar(477, 125, Reverse($"   1"), -14, 0, true);

            WriteText(198, 185, TruncAndFormat(mod.ProspettoSX.SX1_1), PdfTextAlign.Right, true);
            WriteText(270, 185, TruncAndFormat(mod.ProspettoSX.SX1_2), PdfTextAlign.Right, true);
            WriteText(341, 185, TruncAndFormat(mod.ProspettoSX.SX1_3), PdfTextAlign.Right, true);
            // SX1_5 shares the 185 row with the other SX1 amounts and is right-aligned at x 554.
            WriteText(554, 185, TruncAndFormat(mod.ProspettoSX.SX1_5), PdfTextAlign.Right, true);

            // The SX4 amounts print at y 294 (317 - 23), each right-aligned at its column's x.
            WriteText(200, 317 - 23, TruncAndFormat(mod.ProspettoSX.SX4_1), PdfTextAlign.Right, true);
            WriteText(272, 317 - 23, TruncAndFormat(mod.ProspettoSX.SX4_2), PdfTextAlign.Right, true);
            WriteText(343, 317 - 23, TruncAndFormat(mod.ProspettoSX.SX4_3), PdfTextAlign.Right, true);
            WriteText(415, 317 - 23, TruncAndFormat(mod.ProspettoSX.SX4_4), PdfTextAlign.Right, true);
            WriteText(488, 317 - 23, TruncAndFormat(mod.ProspettoSX.SX4_5), PdfTextAlign.Right, true);
            WriteText(560, 317 - 23, TruncAndFormat(mod.ProspettoSX.SX4_6), PdfTextAlign.Right, true);

            // The credit prints at y 341 (366 - 25).
            WriteText(558, 366 - 25, TruncAndFormat(mod.ProspettoSX.SX33_Credito), PdfTextAlign.Right, true);

            // The second SX page receives its background image only.
            pagSX++;

            AddPage();
            AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", pagSX.ToString()));

            #endregion

            // Save writes the document before TempFileName is handed back as the result.
            Save();

            return TempFileName;
        }
    }
}
