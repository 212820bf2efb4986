/*
 * Renders a Modello770_2018 as a PDF by writing values at fixed coordinates over background
 * images. The output has a cover, a front page split over two sheets, one ST page for every twelve
 * ST rows, and a final SX page. GeneraPdf drives everything through the inherited drawing calls,
 * in a required order: CreateDocument first, AddPage and AddBackgroundImage before each page's
 * WriteText and WriteChar calls, and Save last. Monetary amounts go through TruncAndFormat, which
 * drops digits beyond two decimals rather than rounding. The method returns TempFileName after
 * saving, or null when given another model type.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.Common;
using TormeRa.Core;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2018;
using DevExpress.Xpo;
using System;
using System.IO;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770
{
    public class M770Pdf2018 : BasePDFGenerator, IM770PdfWriter
    {
        /// <summary>
        /// The trailing backslash lets the image properties below concatenate file names directly,
        /// producing the backgrounds directory followed by 770\2018\FRONTESPIZIO_1.PNG and so on.
        /// </summary>
        private string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"770\2018\");

        private string COPERTINA { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "COPERTINA"); } }
        private string FRONTESPIZIO_1 { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "FRONTESPIZIO_1"); } }
        private string FRONTESPIZIO_2 { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "FRONTESPIZIO_2"); } }
        private string QUADRO_ST { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_ST"); } }
        private string QUADRO_SX { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_SX"); } }


        /// <summary>
        /// Constant false; decimals are not configurable here, because numberFormat and
        /// decimalDigits fix them at two.
        /// </summary>
        public bool AskForDecimali()
        {
            return false;
        }


        /// <summary>
        /// These two fields must stay in step. The pattern always prints two decimals while
        /// decimalDigits controls truncation, so a mismatch would show zero padding or lose digits.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;

        /// <summary>
        /// Truncates toward zero at two decimals and formats the result. Example: 7.999 becomes
        /// 799.9, then 799, then 7.99, printed as "7.99"; -7.999 gives "-7.99". Output uses the
        /// current culture's decimal separator.
        /// </summary>
        private String TruncAndFormat(decimal value)
        {
            decimal num = (decimal)Math.Pow(10, decimalDigits);
            // Multiplying by 100 before Math.Truncate keeps the first two decimals. A value near
            // decimal's limit can overflow at this step.
            decimal truncated = Math.Truncate(value * num);
            truncated = truncated / num;
            return string.Format(numberFormat, truncated);
        }

        public string GeneraPdf(Modello770Base modBase)
        {
            // Any model that is not a Modello770_2018 returns null before a document is created.
            if (!(modBase is Modello770_2018))
            {
                return null;
            }

            Modello770_2018 mod = modBase as Modello770_2018;

            // The cover background is applied without a preceding AddPage, so it goes on the
            // document's starting page.
            CreateDocument();
            // Foglio 1
            AddBackgroundImage(COPERTINA);

            AddPage();
            AddBackgroundImage(FRONTESPIZIO_1);

            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            WriteText(155, 75, "X", mod.DichiarazioneCorrettiva);
            WriteText(220, 75, "X", mod.DichiarazioneIntegrativa);
            // The protocol value is passed with a flag that is true only for a corrective or
            // supplementary declaration.
            WriteText(350, 75, mod.ProtocolloDichiarazioneGestSep, mod.DichiarazioneIntegrativa || mod.DichiarazioneCorrettiva);
            WriteText(118, 112, mod.Condominio.Denominazione, true);
            WriteText(355, 185, mod.Condominio.CodiceAttivita, true);
            WriteText(118, 185, mod.Condominio.CodiceFiscale, true);
            WriteText(140, 265, mod.Condominio.Stato, true);
            WriteText(190, 265, mod.Condominio.NaturaGiuridica, true);
            WriteText(250, 265, mod.Condominio.Situazione, true);
            WriteText(118, 305, mod.Amministratore.CodiceFiscale, true);
            WriteText(305, 305, mod.Amministratore.CodiceCarica, true);

            // Each date is split into day, month and year boxes. Each box passes HasValue, so all
            // three parts of a null date share the same false flag.
            WriteText(350, 305, string.Format("{0:dd}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(380, 305, string.Format("{0:MM}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(410, 305, string.Format("{0:yyyy}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);

            WriteText(465, 305, string.Format("{0:dd}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(495, 305, string.Format("{0:MM}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(525, 305, string.Format("{0:yyyy}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);

            WriteText(118, 340, mod.Amministratore.Cognome, true);
            WriteText(355, 340, mod.Amministratore.Nome, true);
            // ToUpper makes the match case-insensitive. A null or unrecognised value sets neither
            // mark.
            WriteText(517, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "M");
            WriteText(550, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "F");
            WriteText(118, 378, string.Format("{0:dd}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(150, 378, string.Format("{0:MM}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(175, 378, string.Format("{0:yyyy}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(222, 378, mod.Amministratore.ComuneNascita, true);
            WriteText(517, 378, mod.Amministratore.ProvinciaNascita, true);

            WriteChar(406, 448, mod.Amministratore.CodiceFiscaleEnte, 14.5f, 0, true);
            // The ST box is marked exactly when rows exist, the same case in which the loop below
            // adds ST pages.
            WriteText(465, 485, "X", mod.RigheST.Count > 0);
            WriteText(518, 485, "X", mod.ProspettoSX.Compilato);
            // Both branches write the X at 173,508. A partial declaration writes "2", the other
            // party's tax code and an extra mark; otherwise only "1" is written.
            if (mod.DichiarazioneParziale)
            {
                WriteText(60, 510, "2", true);
                WriteText(173, 508, "X", true);
                WriteText(120, 545, mod.CodiceFiscaleAltroSoggetto, true);
                WriteText(325, 545, "X", true);
            }
            else
            {
                WriteText(60, 510, "1", true);
                WriteText(173, 508, "X", true);
            }
            WriteText(550, 588, "X", mod.InvioAvvisoTelematicoIntermediario);


            // Foglio 2
            AddPage();
            AddBackgroundImage(FRONTESPIZIO_2);

            // The second sheet reuses coordinates that are 610 units lower, so -610 shifts them
            // up. For example, 685 lands at 75, 760 at 150 and 820 at 210. sxheaderOffset is not
            // used before the loop resets it.
            int headerOffset = -610;
            int sxheaderOffset = 0;

            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            WriteText(400, 685 + headerOffset, mod.CodiceFiscaleIntermediario, true);
            WriteText(505, 685 + headerOffset, mod.NumeroIscrizioneAlboCaf, true);
            WriteText(547, 713 + headerOffset, mod.InvioImpegno, true);
            WriteText(547, 735 + headerOffset, "X", mod.RicezioneAvvisoTelematico);
            WriteText(180, 760 + headerOffset, string.Format("{0:dd}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(202, 760 + headerOffset, string.Format("{0:MM}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(225, 760 + headerOffset, string.Format("{0:yyyy}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(370, 760 + headerOffset, mod.InvioFirmaIntermediario, true);
            WriteText(235, 785 + headerOffset, mod.VistoCodiceFiscaleResponsabileCaf, true);
            WriteText(440, 785 + headerOffset, mod.VistoCodiceFiscaleCaf, true);
            WriteText(115, 820 + headerOffset, mod.VistoCodiceFiscaleProfessionista, true);

            // The same variables are reset here for the ST rows; without this reset, the first
            // page's rows would be drawn 610 units too high.
            headerOffset = 0;
            sxheaderOffset = 0;
            // Rows are ordered by year, then month. The stable sort keeps duplicates of the same
            // month in their input order.
            var righeList = mod.RigheST.OrderBy(x => x.Anno).ThenBy(x => x.Mese).ToList();
            for (int i = 1; i <= righeList.Count; i++)
            {
                var riga = righeList[i - 1];

                // Fires on rows 1, 13, 25 and so on, starting a new ST page with its header and
                // resetting both offsets to the top.
                if (i % 12 == 1)
                {
                    AddPage();
                    AddBackgroundImage(QUADRO_ST);
                    WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
                    // The page index is i / 12 + 1: 1 for row 1, 2 for row 13, 3 for row 25.
                    WriteChar(475, 125, Reverse(string.Format("{0}", i / 12 + 1)), -15, 0, true);
                    headerOffset = 0;
                    sxheaderOffset = 0;
                }
                // Each row uses two lines, amounts at y 197 and payment details at y 232, with the
                // offsets applied separately.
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

                // After a page's first row the offsets grow by 60 and 50; each later row adds 48.
                // The twelfth row therefore sits at 737 and 762.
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
            // The SX page is added unconditionally, even when there are no ST rows or
            // ProspettoSX.Compilato is false.
            AddBackgroundImage(QUADRO_SX);

            WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
            // The page number is always the padded string "   1", since only one SX page is
            // written.
            WriteChar(477, 125, Reverse("   1"), -14, 0, true);
            WriteText(205, 185, TruncAndFormat(mod.ProspettoSX.SX1_1), PdfTextAlign.Right, true);
            WriteText(285, 185, TruncAndFormat(mod.ProspettoSX.SX1_2), PdfTextAlign.Right, true);
            WriteText(365, 185, TruncAndFormat(mod.ProspettoSX.SX1_3), PdfTextAlign.Right, true);
            WriteText(525, 185, TruncAndFormat(mod.ProspettoSX.SX1_5), PdfTextAlign.Right, true);

            WriteText(205, 293, TruncAndFormat(mod.ProspettoSX.SX4_1), PdfTextAlign.Right, true);
            WriteText(270, 293, TruncAndFormat(mod.ProspettoSX.SX4_2), PdfTextAlign.Right, true);
            WriteText(330, 293, TruncAndFormat(mod.ProspettoSX.SX4_3), PdfTextAlign.Right, true);
            WriteText(400, 293, TruncAndFormat(mod.ProspettoSX.SX4_4), PdfTextAlign.Right, true);
            WriteText(465, 293, TruncAndFormat(mod.ProspettoSX.SX4_5), PdfTextAlign.Right, true);
            WriteText(530, 293, TruncAndFormat(mod.ProspettoSX.SX4_6), PdfTextAlign.Right, true);

            WriteText(560, 330, TruncAndFormat(mod.ProspettoSX.SX33_Credito), PdfTextAlign.Right, true);

            // Save must run after every drawing call, because the path returned next refers to the
            // saved file.
            Save();
            return TempFileName;
        }

    }
}
