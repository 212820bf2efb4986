/*
 * Renders a Modello770_2017 as a PDF by writing values at fixed page coordinates over background
 * images: a cover, a front page, one ST page for every twelve ST rows, then one SX page. GeneraPdf
 * drives the whole sequence through the inherited drawing calls, and their order matters.
 * CreateDocument comes first. On each page, AddPage and AddBackgroundImage come before that page's
 * WriteText and WriteChar calls. Save comes last, and its output is reported through TempFileName.
 * Every monetary amount goes through TruncAndFormat, which cuts values to two decimals instead of
 * rounding them.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2017;
using System;
using System.Linq;
using System.IO;
using TormeRa.Core;
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770
{
    public class M770Pdf2017 : BasePDFGenerator, IM770PdfWriter
    {

        /// <summary>
        /// Ends with a backslash, so the image properties below can append a file name directly,
        /// giving the backgrounds directory followed by 770\2017\COPERTINA.PNG and so on.
        /// </summary>
        private string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"770\2017\");

        private string COPERTINA { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "COPERTINA"); } }
        private string FRONTESPIZIO { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "FRONTESPIZIO"); } }
        private string QUADRO_ST { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_ST"); } }
        private string QUADRO_SX { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_SX"); } }

        /// <summary>
        /// Always false for this writer; the number of decimals is fixed by numberFormat and
        /// decimalDigits below.
        /// </summary>
        public bool AskForDecimali() { return false; }
        /// <summary>
        /// Must agree with decimalDigits. The pattern always prints exactly two decimals, so
        /// changing only one of the two would pad or hide digits.
        /// </summary>
        private string numberFormat = "{0:0.00}";

        private int decimalDigits = 2;

        /// <summary>
        /// Truncates, not rounds, to decimalDigits places. Example: 12.349 becomes 1234.9, then
        /// 1234, then 12.34, printed as "12.34" (or "12,34" depending on culture).
        /// </summary>
        string TruncAndFormat(decimal value)
        {
            // Math.Pow works in double; 10^2 gives 100.0, which converts exactly to the decimal
            // 100.
            decimal num = (decimal)Math.Pow(10, decimalDigits);
            // Math.Truncate cuts toward zero, so -12.349 becomes -12.34. A value near decimal's
            // limit can overflow when multiplied by 100.
            decimal truncated = Math.Truncate(value * num);
            truncated = truncated / num;
            // string.Format uses the current culture, so the decimal separator follows the
            // thread's culture.
            return string.Format(numberFormat, truncated);
           
        }

        public string GeneraPdf(Modello770Base modBase)
        {
            // A model of any other type yields null and creates no document.
            if (!(modBase is Modello770_2017))
            {
                return null;
            }

            Modello770_2017 mod = modBase as Modello770_2017;

            // The document must exist before any page call. No AddPage precedes the cover
            // background, so the cover goes on the page the document starts with.
            CreateDocument();
            // Foglio 1
            AddBackgroundImage(COPERTINA);

            AddPage();
            AddBackgroundImage(FRONTESPIZIO);

            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            WriteText(185, 75, "1", true);
            WriteText(300, 75, "X", mod.DichiarazioneCorrettiva);
            WriteText(430, 75, "X", mod.DichiarazioneIntegrativa);
            WriteText(118, 112, mod.Condominio.Denominazione, true);
            WriteText(355, 185, mod.Condominio.CodiceAttivita, true);
            WriteText(118, 185, mod.Condominio.CodiceFiscale, true);
            WriteText(140, 265, mod.Condominio.Stato, true);
            WriteText(190, 265, mod.Condominio.NaturaGiuridica, true);
            WriteText(250, 265, mod.Condominio.Situazione, true);
            WriteText(118, 305, mod.Amministratore.CodiceFiscale, true);
            WriteText(305, 305, mod.Amministratore.CodiceCarica, true);

            // Each date is split into day, month and year at separate x positions. All three pass
            // HasValue as their flag, so a null date is handled consistently across its three
            // boxes.
            WriteText(350, 305, string.Format("{0:dd}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(380, 305, string.Format("{0:MM}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(410, 305, string.Format("{0:yyyy}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);

            WriteText(465, 305, string.Format("{0:dd}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(495, 305, string.Format("{0:MM}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(525, 305, string.Format("{0:yyyy}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);

            WriteText(118, 340, mod.Amministratore.Cognome, true);
            WriteText(355, 340, mod.Amministratore.Nome, true);
            // The ToUpper comparison accepts either case. A null or any other value marks neither
            // box.
            WriteText(517, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "M");
            WriteText(550, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "F");
            WriteText(118, 378, string.Format("{0:dd}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(150, 378, string.Format("{0:MM}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(175, 378, string.Format("{0:yyyy}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(222, 378, mod.Amministratore.ComuneNascita, true);
            WriteText(517, 378, mod.Amministratore.ProvinciaNascita, true);

            WriteChar(406, 448, mod.Amministratore.CodiceFiscaleEnte, 14.5f, 0, true);
            // The ST box is marked whenever rows exist, which is the same condition under which
            // the loop below adds ST pages.
            WriteText(465, 473, "X", mod.RigheST.Count > 0);
            WriteText(518, 473, "X", mod.ProspettoSX.Compilato);
            // The mark is written only when the declaration is partial; nothing is written
            // otherwise.
            if (mod.DichiarazioneParziale)
            {
                WriteText(205, 498, "X", true);
            }
            WriteText(550, 514, "X", mod.InvioAvvisoTelematicoIntermediario);
            WriteText(220, 685, mod.CodiceFiscaleIntermediario, true);
            WriteText(505, 685, mod.NumeroIscrizioneAlboCaf, true);
            WriteText(547, 713, mod.InvioImpegno, true);
            WriteText(547, 735, "X", mod.RicezioneAvvisoTelematico);
            WriteText(180, 760, string.Format("{0:dd}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(202, 760, string.Format("{0:MM}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(225, 760, string.Format("{0:yyyy}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(370, 760, mod.InvioFirmaIntermediario, true);
            WriteText(235, 785, mod.VistoCodiceFiscaleResponsabileCaf, true);
            WriteText(440, 785, mod.VistoCodiceFiscaleCaf, true);
            WriteText(115, 820, mod.VistoCodiceFiscaleProfessionista, true);

            int headerOffset = 0;
            int sxheaderOffset = 0;
            // Rows are sorted by year, then month. OrderBy is stable, so rows with the same year
            // and month keep their original order.
            var righeList = mod.RigheST.OrderBy(x => x.Anno).ThenBy(x => x.Mese).ToList();
            for (int i = 1; i <= righeList.Count; i++)
            {
                var riga = righeList[i - 1];

                // True for rows 1, 13, 25 and so on, so each ST page holds twelve rows and both
                // offsets restart at the top of the page.
                if (i % 12 == 1)
                {
                    AddPage();
                    AddBackgroundImage(QUADRO_ST);
                    WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
                    // The page number is i / 12 + 1: row 1 gives 1, row 13 gives 2, row 25 gives
                    // 3.
                    WriteChar(475, 125, Reverse(string.Format("{0}", i / 12 + 1)), -15, 0, true);
                    headerOffset = 0;
                    sxheaderOffset = 0;
                }
                // Each row spans two lines: amounts at y 197 plus headerOffset, and interest, tax
                // code and payment date at y 232 plus sxheaderOffset.
                WriteText(135, 197 + headerOffset, string.Format("{0}", riga.Mese), true);
                WriteText(160, 197 + headerOffset, string.Format("{0}", riga.Anno), true);
                WriteText(285, 197 + headerOffset, TruncAndFormat(riga.RitenuteOperate), PdfTextAlign.Right, true);
                WriteText(370, 197 + headerOffset, TruncAndFormat(riga.CreditiScomputo), PdfTextAlign.Right, true);
                WriteText(457, 197 + headerOffset, TruncAndFormat(riga.ImportoVersato), PdfTextAlign.Right, true);
                WriteText(190, 232 + sxheaderOffset, TruncAndFormat(riga.Interessi), PdfTextAlign.Right, true);
                WriteText(215, 232 + sxheaderOffset, "X", riga.Ravvedimento);
                WriteText(240, 232 + sxheaderOffset, riga.Note, true);
                WriteText(370, 232 + sxheaderOffset, riga.CodiceTributo, PdfTextAlign.Right, true);
                WriteText(385, 232 + sxheaderOffset, string.Format("{0:dd}", riga.DataVersamento), riga.DataVersamento.HasValue);
                WriteText(408, 232 + sxheaderOffset, string.Format("{0:MM}", riga.DataVersamento), riga.DataVersamento.HasValue);
                WriteText(430, 232 + sxheaderOffset, string.Format("{0:yyyy}", riga.DataVersamento), riga.DataVersamento.HasValue);

                // The first row on a page advances the offsets by 60 and 50, and later rows
                // advance by 48. So row k (k ≥ 2) sits at 197 + 60 + 48·(k − 2); row 12 lands at
                // 737 and 762.
                if (i % 12 == 1)
                {
                    headerOffset = headerOffset + 60;
                    sxheaderOffset = sxheaderOffset + 50;
                }
                else
                {
                    headerOffset = headerOffset + 48;
                    sxheaderOffset = sxheaderOffset + 48;
                }
            }

            // Aggiungo Sx

            AddPage();
            // The SX page is always added, even with no ST rows and whether or not
            // ProspettoSX.Compilato is set.
            AddBackgroundImage(QUADRO_SX);

            WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
            // The page number is the fixed string "   1", padded to four characters, because only
            // one SX page is produced.
            WriteChar(477, 125, Reverse("   1"), -14, 0, true);
            WriteText(290, 185, TruncAndFormat(mod.ProspettoSX.SX1_1), PdfTextAlign.Right, true);
            WriteText(370, 185, TruncAndFormat(mod.ProspettoSX.SX1_2), PdfTextAlign.Right, true);
            WriteText(450, 185, TruncAndFormat(mod.ProspettoSX.SX1_3), PdfTextAlign.Right, true);

            WriteText(235, 290, TruncAndFormat(mod.ProspettoSX.SX4_2), PdfTextAlign.Right, true);
            WriteText(300, 290, TruncAndFormat(mod.ProspettoSX.SX4_3), PdfTextAlign.Right, true);
            WriteText(365, 290, TruncAndFormat(mod.ProspettoSX.SX4_4), PdfTextAlign.Right, true);
            WriteText(495, 290, TruncAndFormat(mod.ProspettoSX.SX4_6), PdfTextAlign.Right, true);
            WriteText(560, 290, TruncAndFormat(mod.ProspettoSX.SX4_7), PdfTextAlign.Right, true);

            WriteText(560, 330, TruncAndFormat(mod.ProspettoSX.SX33_Credito), PdfTextAlign.Right, true);

            // Save must follow all drawing, since the returned TempFileName is where the saved
            // file is expected.
            Save();
            return TempFileName;

        }
    }
}
