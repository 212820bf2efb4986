/*
 * Renders a Modello770_2019 declaration as a PDF by painting form background images and writing
 * field values at fixed page coordinates, then returns the path of the saved temporary file.
 * GeneraPdf does all the work in a fixed order: cover, two front pages, one QUADRO_ST page per
 * twelve ST rows, then one QUADRO_SX page. The image-path properties feed AddBackgroundImage, and
 * TruncAndFormat turns every amount into a two-decimal string before it is written. The order of
 * CreateDocument, AddPage, AddBackgroundImage and the write calls decides which page each value
 * appears on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BitMiracle.Docotic.Pdf;

using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2019;

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770
{
    public class M770Pdf2019 : BasePDFGenerator, IM770PdfWriter
    {

        #region Public properties

        /// <summary>
        /// Folder of this year's background PNGs. The trailing backslash lets each property below
        /// append a bare file name, so COPERTINA yields the folder path followed by COPERTINA.PNG.
        /// </summary>
        private string BASE_IMAGE_FOLDER = System.IO.Path.Combine(PdfTools.DirectorySfondi, @"770\2019\");
        private string COPERTINA
        {
            get { return $"{BASE_IMAGE_FOLDER}{"COPERTINA"}.PNG"; }
        }

        private string FRONTESPIZIO_1
        {
            get { return $"{BASE_IMAGE_FOLDER}{"FRONTESPIZIO_1"}.PNG"; }
        }

        private string FRONTESPIZIO_2
        {
            get { return $"{BASE_IMAGE_FOLDER}{"FRONTESPIZIO_2"}.PNG"; }
        }

        private string QUADRO_ST
        {
            get { return $"{BASE_IMAGE_FOLDER}{"QUADRO_ST"}.PNG"; }
        }

        private string QUADRO_SX
        {
            get { return $"{BASE_IMAGE_FOLDER}{"QUADRO_SX"}.PNG"; }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Returns a constant false; nothing in the model affects the answer.
        /// </summary>
        public bool AskForDecimali()
        {
            return false;
        }

        /// <summary>
        /// numberFormat and decimalDigits must agree: decimalDigits sets the truncation scale in
        /// TruncAndFormat, and the format pads to the same two places.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;

        /// <summary>
        /// Cuts the value to two decimals without rounding: it scales by 10^2 = 100, truncates
        /// toward zero and scales back. For example, 12.349 becomes 1234.9, then 1234, then 12.34,
        /// giving "12.34". For -1.239 the result is "-1.23". string.Format uses no provider, so the
        /// current culture picks the decimal separator.
        /// </summary>
        private string TruncAndFormat(decimal value)
        {
            decimal op = (decimal)Math.Pow(10, decimalDigits);
            decimal truncatedRounded = Math.Truncate(value * op);
            truncatedRounded /= op;

            return string.Format(numberFormat, truncatedRounded);
        }

        /// <summary>
        /// Returns null when the model is not a Modello770_2019; otherwise it returns TempFileName
        /// after Save. Condominio, Amministratore, RigheST and ProspettoSX are dereferenced without
        /// checks, so each must be non-null.
        /// </summary>
        public string GeneraPdf(Modello770Base modBase)
        {
            if (!(modBase is Model.AgenziaEntrate.M770.A2019.Modello770_2019))
                return null;

            Modello770_2019 mod = (Modello770_2019)modBase;
            CreateDocument();

            // The cover background is set before the first AddPage, so it belongs to the page
            // CreateDocument starts with.
            AddBackgroundImage(COPERTINA);
            AddPage();

            // FRONTESPIZIO 1
            AddBackgroundImage(FRONTESPIZIO_1);
            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            WriteText(155, 75, "X", mod.DichiarazioneCorrettiva);
            WriteText(220, 75, "X", mod.DichiarazioneIntegrativa);
            // The protocol number is passed with the OR of the corrective and integrative flags
            // marked just above.
            WriteText(350, 75, mod.ProtocolloDichiarazioneGestSep, mod.DichiarazioneIntegrativa || mod.DichiarazioneCorrettiva);

            WriteText(118, 112, mod.Condominio.Denominazione, true);
            WriteText(355, 185, mod.Condominio.CodiceAttivita, true);
            WriteText(118, 185, mod.Condominio.CodiceFiscale, true);
            WriteText(140, 265, mod.Condominio.Stato, true);
            WriteText(190, 265, mod.Condominio.NaturaGiuridica, true);
            WriteText(250, 265, mod.Condominio.Situazione, true);

            WriteText(118, 305, mod.Amministratore.CodiceFiscale, true);
            WriteText(305, 305, mod.Amministratore.CodiceCarica, true);
            // Each optional date is split into day, month and year cells. If the nullable date has
            // no value, the interpolation yields an empty string and HasValue is false.
            WriteText(350, 305, $"{mod.Amministratore.DataAperturaFallimento:dd}", mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(380, 305, $"{mod.Amministratore.DataAperturaFallimento:MM}", mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(410, 305, $"{mod.Amministratore.DataAperturaFallimento:yyyy}", mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(465, 305, $"{mod.Amministratore.DataCarica:dd}", mod.Amministratore.DataCarica.HasValue);
            WriteText(495, 305, $"{mod.Amministratore.DataCarica:MM}", mod.Amministratore.DataCarica.HasValue);
            WriteText(525, 305, $"{mod.Amministratore.DataCarica:yyyy}", mod.Amministratore.DataCarica.HasValue);

            WriteText(118, 340, mod.Amministratore.Cognome, true);
            WriteText(355, 340, mod.Amministratore.Nome, true);
            // Sesso is null-checked and compared case-insensitively through ToUpper. "m" or "M"
            // marks the first box, "f" or "F" the second, and any other value marks neither.
            WriteText(517, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "M");
            WriteText(550, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.ToUpper() == "F");
            WriteText(118, 378, $"{mod.Amministratore.DataNascita:dd}", mod.Amministratore.DataNascita.HasValue);
            WriteText(150, 378, $"{mod.Amministratore.DataNascita:MM}", mod.Amministratore.DataNascita.HasValue);
            WriteText(175, 378, $"{mod.Amministratore.DataNascita:yyyy}", mod.Amministratore.DataNascita.HasValue);
            WriteText(222, 378, mod.Amministratore.ComuneNascita, true);
            WriteText(517, 378, mod.Amministratore.ProvinciaNascita, true);

            // Written one character at a time with a 14.5 step, presumably to fit the separate
            // boxes of that field.
            WriteChar(406, 448, mod.Amministratore.CodiceFiscaleEnte, 14.5, 0, true);

            // Both quadro boxes are driven by the data itself: any ST row, or the Compilato flag
            // on ProspettoSX.
            WriteText(439, 485, "X", mod.RigheST.Count > 0);
            WriteText(492, 485, "X", mod.ProspettoSX.Compilato);

            // A partial declaration writes "2", the other subject's tax code and a second mark.
            // Otherwise it writes "1". The mark at 173,508 is written in both cases.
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

            AddPage();

            // FRONTESPIZIO 2
            AddBackgroundImage(FRONTESPIZIO_2);

            // offsetSopra shifts the field layout up by 610. For example, 685 becomes 75, 735
            // becomes 125 and 820 becomes 210.
            int offsetSopra = -610;
            int offsetSotto = 0;
            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            WriteText(400, 685 + offsetSopra, mod.CodiceFiscaleIntermediario, true);
            WriteText(505, 685 + offsetSopra, mod.NumeroIscrizioneAlboCaf, true);
            WriteText(547, 713 + offsetSopra, mod.InvioImpegno, true);
            WriteText(547, 735 + offsetSopra, "X", mod.RicezioneAvvisoTelematico);
            WriteText(180, 760 + offsetSopra, $"{mod.DataImpegno:dd}", mod.DataImpegno.HasValue);
            WriteText(202, 760 + offsetSopra, $"{mod.DataImpegno:MM}", mod.DataImpegno.HasValue);
            WriteText(225, 760 + offsetSopra, $"{mod.DataImpegno:yyyy}", mod.DataImpegno.HasValue);
            WriteText(370, 760 + offsetSopra, mod.InvioFirmaIntermediario, true);
            WriteText(235, 785 + offsetSopra, mod.VistoCodiceFiscaleResponsabileCaf, true);
            WriteText(440, 785 + offsetSopra, mod.VistoCodiceFiscaleCaf, true);
            WriteText(115, 820 + offsetSopra, mod.VistoCodiceFiscaleProfessionista, true);

            offsetSopra = 0;
            offsetSotto = 0;

            // PAGINE E QUADRI ST
            List<Modello770_2019_RighaST> sortedSTRecs = mod.RigheST.OrderBy(x => x.Anno).ThenBy(x => x.Mese).ToList();
            // i is 1-based, so i % 12 == 1 marks the first row of each page of twelve: 1, 13, 25
            // and so on.
            for (int i = 1; i <= sortedSTRecs.Count; i++)
            {
                Modello770_2019_RighaST r = sortedSTRecs[i - 1];

                // A new QUADRO_ST page is started and both offsets are reset, so the first row on
                // every page starts at the top of the form.
                if (i % 12 == 1)
                {
                    AddPage();
                    AddBackgroundImage(QUADRO_ST);

                    WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
                    // i / 12 + 1 gives the page number. At i = 1 it is 1, at i = 13 it is 2, and
                    // at i = 25 it is 3. The result goes through Reverse and is written with a
                    // negative step.
                    WriteChar(475, 125, Reverse($"{(i / 12 + 1)}"), -15, 0, true);

                    offsetSopra = 0;
                    offsetSotto = 0;
                }

                // Each row uses two lines: the upper one at 197 + offsetSopra and the lower one at
                // 232 + offsetSotto.
                WriteText(135, 197 + offsetSopra, $"{r.Mese}", true);
                WriteText(160, 197 + offsetSopra, $"{r.Anno}", true);
                WriteText(285, 197 + offsetSopra, TruncAndFormat(r.RitenuteOperate), PdfTextAlign.Right, true);
                WriteText(370, 197 + offsetSopra, TruncAndFormat(r.CreditiScomputo), PdfTextAlign.Right, true);
                WriteText(457, 197 + offsetSopra, TruncAndFormat(r.ImportoVersato), PdfTextAlign.Right, true);

                WriteText(190, 232 + offsetSotto, TruncAndFormat(r.Interessi), PdfTextAlign.Right, true);
                WriteText(215, 232 + offsetSotto, "X", r.Ravvedimento);
                WriteText(240, 232 + offsetSotto, r.Note, true);
                WriteText(370, 232 + offsetSotto, r.CodiceTributo, PdfTextAlign.Right, true);
                WriteText(385, 232 + offsetSotto, $"{r.DataVersamento:dd}", r.DataVersamento.HasValue);
                WriteText(408, 232 + offsetSotto, $"{r.DataVersamento:MM}", r.DataVersamento.HasValue);
                WriteText(430, 232 + offsetSotto, $"{r.DataVersamento:yyyy}", r.DataVersamento.HasValue);

                // The first row on a page advances by 60 and 50; later rows advance by 48. So row
                // 2 sits at 257 and 282, and row 3 at 305 and 330.
                if (i % 12 == 1)
                {
                    offsetSopra += 60;
                    offsetSotto += 50;
                }
                else
                {
                    offsetSopra += 48;
                    offsetSotto += 48;
                }
            }

            // The SX page is added even when ProspettoSX.Compilato is false; in that case the
            // amounts are still formatted and written.
            AddPage();
            AddBackgroundImage(QUADRO_SX);

            WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
            // The page number is fixed because this quadro always takes exactly one page.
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

            // Save must run before the return so that TempFileName refers to the finished file.
            Save();

            return this.TempFileName;
        }
        #endregion

    }
}
