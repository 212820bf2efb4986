/*
 * Renders a Modello770_2015 as a multi-page PDF by drawing values at fixed positions over PNG
 * backgrounds, and maps a tax year to the generator class for it. GeneraPdf creates the document
 * and then adds pages in a fixed order: cover, frontispiece, declaration, one percipient page per
 * supplier, two summary percipient pages, one ST page per group of twelve ST rows, and the SX
 * page. Each page is opened with AddPage before its background is drawn, so later writes land on
 * it. Amounts go through TruncAndFormat, and the file is saved before its temporary name is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using TormeRa.Common.Utils;
using TormeRa.Model;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2015;

using BitMiracle.Docotic.Pdf;

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770
{
    /// <summary>
    /// Generator for the 2015 layout; all page images live in BASE_IMAGE_FOLDER, and all amounts
    /// share the two-decimal truncation below.
    /// </summary>
    public class M770Pdf2015 : BasePDFGenerator, IM770PdfWriter
    {
        #region private properties
        /// <summary>
        /// Each path is rebuilt on every read from BASE_IMAGE_FOLDER plus the name and a .PNG
        /// extension; the folder's trailing separator keeps the name inside it.
        /// </summary>
        string COPERTINA { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "COPERTINA"); } }
        string FRONTESPIZIO { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "FRONTESPIZIO"); } }
        string DICHIARAZIONE { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "DICHIARAZIONE"); } }
        string PERCIPIENTE_01 { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "PERCIPIENTE_01"); } }
        string PERCIPIENTE_02 { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "PERCIPIENTE_02"); } }
        string PERCIPIENTE_03 { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "PERCIPIENTE_03"); } }
        string QUADRO_ST { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_ST"); } }
        string QUADRO_SX { get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_SX"); } }
        #endregion

        /// <summary>
        /// Always false for this layout, whose decimals are fixed by decimalDigits.
        /// </summary>
        public bool AskForDecimali() { return false; }
        private string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"770\2015\");
        /// <summary>
        /// numberFormat and decimalDigits must agree: TruncAndFormat cuts to decimalDigits places,
        /// and this pattern prints exactly two.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;

        #region private methods
        /// <summary>
        /// Truncates toward zero rather than rounding. With decimalDigits 2, 12.349 becomes 1234.9,
        /// then 1234, then 12.34, printed with the current culture's decimal separator, and -1.239
        /// becomes -1.23. Zero prints as 0.00. A value large enough that multiplying by 100 exceeds
        /// the decimal range throws OverflowException.
        /// </summary>
        private string TruncAndFormat(decimal value)
        {
            decimal _10tothepowerofdecimaldigits = (decimal)Math.Pow(10, decimalDigits);
            decimal rounded = Math.Truncate(value * _10tothepowerofdecimaldigits);
            rounded = rounded / _10tothepowerofdecimaldigits;
            return string.Format(numberFormat, rounded);
        }
        #endregion
        public string GeneraPdf(Modello770Base modBase)
        {
            // A null model or any other Modello770Base subtype returns null before any document is
            // created.
            if (!(modBase is Modello770_2015))
                return null;

            Modello770_2015 mod = modBase as Modello770_2015;

            CreateDocument();

            #region page 1

            // Copertina

            AddBackgroundImage(COPERTINA);
            // The cover takes the page in use after CreateDocument; this AddPage moves the
            // frontispiece and the fields below onto the next page.
            AddPage();

            // Frontespizio
            AddBackgroundImage(FRONTESPIZIO);

            // Sezione 1 (Dati fiscali)
            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            // The last WriteText argument is the field's flag: plain text fields pass true, while
            // check marks pass a model boolean, here DichiarazioneCorrettiva and
            // DichiarazioneIntegrativa.
            WriteText(200, 75, "X", mod.DichiarazioneCorrettiva);
            WriteText(320, 75, "X", mod.DichiarazioneIntegrativa);

            // Sezione 2 (Informazioni generali)
            WriteText(120, 115, mod.Condominio.Denominazione, true);
            WriteText(120, 150, mod.Condominio.CodiceFiscale, true);
            WriteText(355, 150, mod.Condominio.CodiceAttivita, true);

            // Month and year of the registered office are flagged only when both are present, so a
            // half-filled date is left out. The place and address fields are always passed with
            // true, and the block's second line sits 35 lower, at 400.
            bool compilaSede = mod.Condominio.SedeLegale.Anno.HasValue && mod.Condominio.SedeLegale.Mese.HasValue;
            WriteText(117, 365, string.Format("{0}", mod.Condominio.SedeLegale.Mese), compilaSede);
            WriteText(138, 365, string.Format("{0}", mod.Condominio.SedeLegale.Anno), compilaSede);
            WriteText(180, 365, mod.Condominio.SedeLegale.Comune, true);
            WriteText(480, 365, mod.Condominio.SedeLegale.Provincia, true);
            WriteText(520, 365, mod.Condominio.SedeLegale.CodiceComune, true);
            WriteText(180, (365 + 35), mod.Condominio.SedeLegale.Indirizzo, true);
            WriteText(510, (365 + 35), mod.Condominio.SedeLegale.Cap, true);

            // The fiscal domicile repeats the same layout 70 below the registered office, at 435
            // and 473, with its own both-or-neither date rule.
            bool compilaDom = mod.Condominio.DomicilioFiscale.Anno.HasValue && mod.Condominio.DomicilioFiscale.Mese.HasValue;
            WriteText(117, (365 + 70), string.Format("{0}", mod.Condominio.DomicilioFiscale.Mese), compilaDom);
            WriteText(138, (365 + 70), string.Format("{0}", mod.Condominio.DomicilioFiscale.Anno), compilaDom);
            WriteText(180, (365 + 70), mod.Condominio.DomicilioFiscale.Comune, true);
            WriteText(480, (365 + 70), mod.Condominio.DomicilioFiscale.Provincia, true);
            WriteText(520, (365 + 70), mod.Condominio.DomicilioFiscale.CodiceComune, true);
            WriteText(180, (365 + 108), mod.Condominio.DomicilioFiscale.Indirizzo, true);
            WriteText(510, (365 + 108), mod.Condominio.DomicilioFiscale.Cap, true);

            WriteText(180, 508, mod.Condominio.Stato, true);
            WriteText(255, 508, mod.Condominio.NaturaGiuridica, true);
            WriteText(320, 508, mod.Condominio.Situazione, true);
            #endregion

            #region page 2
            AddPage();

            // Dichiarazione
            AddBackgroundImage(DICHIARAZIONE);

            // Sezione 3 (Amministratore/Rappresentante)
            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            WriteText(115, 90, mod.Amministratore.CodiceFiscale, true);
            WriteText(305, 90, mod.Amministratore.CodiceCarica, true);
            // Each nullable date is split into day, month and year cells; when the date is null,
            // the formatted text is empty and the flag is false.
            WriteText(350, 90, string.Format("{0:dd}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(380, 90, string.Format("{0:MM}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(410, 90, string.Format("{0:yyyy}", mod.Amministratore.DataAperturaFallimento), mod.Amministratore.DataAperturaFallimento.HasValue);
            WriteText(465, 90, string.Format("{0:dd}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(495, 90, string.Format("{0:MM}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(525, 90, string.Format("{0:yyyy}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
            WriteText(115, 125, mod.Amministratore.Cognome, true);
            WriteText(355, 125, mod.Amministratore.Nome, true);
            // Sex is matched case-insensitively; null or any value other than M or F leaves both
            // boxes unmarked.
            WriteText(517, 125, "X", mod.Amministratore.Sesso != null && (mod.Amministratore.Sesso.ToUpper() == "M"));
            WriteText(550, 125, "X", mod.Amministratore.Sesso != null && (mod.Amministratore.Sesso.ToUpper() == "F"));
            WriteText(120, 160, string.Format("{0:dd}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(150, 160, string.Format("{0:MM}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(175, 160, string.Format("{0:yyyy}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
            WriteText(222, 160, mod.Amministratore.ComuneNascita, true);
            WriteText(517, 160, mod.Amministratore.ProvinciaNascita, true);
            // The entity fiscal code goes through WriteChar rather than WriteText, like the other
            // fiscal codes drawn one character at a time.
            WriteChar(406, 230, mod.Amministratore.CodiceFiscaleEnte, 14.5, 0, true);

            // Prospetti e intermediario
            if (mod.TipoDichiarazione == TipoDichiarazione770.COMPLETA)
            {
                // Se ordinaria
                WriteText(265, 280, string.Format("{0}", mod.NumeroFornitori), true);

                // The ST mark depends on whether any ST row exists, while SS and SX use their
                // Compilato flags; the else branch writes the same three marks on another row.
                WriteText(330, 280, "X", mod.ProspettoSS.Compilato);
                WriteText(370, 280, "X", mod.RigheST.Count>0);
                WriteText(455, 280, "X", mod.ProspettoSX.Compilato);
            }
            else
            {
                // Altrimenti integrativa
                WriteText(150, 437, string.Format("{0}", mod.NumeroFornitori), true);

                WriteText(315, 437, "X", mod.ProspettoSS.Compilato);
                WriteText(358, 437, "X", mod.RigheST.Count > 0);
                WriteText(443, 437, "X", mod.ProspettoSX.Compilato);
                // Only declarations whose type is not COMPLETA print CodiceFiscaleAltroSoggetto.
                WriteText(370, 460, mod.CodiceFiscaleAltroSoggetto, true);
            }
            // Marked only when no SS, ST or SX data is present, whichever declaration type
            // applies.
            WriteText(58, 353, "X", !mod.ProspettoSS.Compilato && mod.RigheST.Count==0 && !mod.ProspettoSX.Compilato);
            WriteText(550, 487, "X", mod.InvioAvvisoTelematicoIntermediario);
            WriteText(220, 690, mod.CodiceFiscaleIntermediario, true);
            WriteText(510, 690, mod.NumeroIscrizioneAlboCaf, true);
            // InvioImpegno is printed as its own text, while the next line prints an X driven by
            // RicezioneAvvisoTelematico.
            WriteText(545, 715, mod.InvioImpegno, true);
            WriteText(545, 737, "X", mod.RicezioneAvvisoTelematico);
            WriteText(180, 760, string.Format("{0:dd}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(202, 760, string.Format("{0:MM}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(225, 760, string.Format("{0:yyyy}", mod.DataImpegno), mod.DataImpegno.HasValue);
            WriteText(370, 760, mod.InvioFirmaIntermediario, true);

            // Firma
            WriteText(235, 785, mod.VistoCodiceFiscaleResponsabileCaf, true);
            WriteText(440, 785, mod.VistoCodiceFiscaleCaf, true);
            WriteText(115, 820, mod.VistoCodiceFiscaleProfessionista, true);
            #endregion

            #region pagine successive

            // SEZIONI SUCCESSIVE
            int indexPercipienti = 1;
            // Suppliers are printed in surname-then-name order, one page each; the stable sort
            // keeps list order for equal names, and an empty list adds no supplier pages.
            foreach (Modello770_2015_Fornitore fornitore in mod.Fornitori.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                AddPage();
                AddBackgroundImage(PERCIPIENTE_01);
                // indexPercipienti starts at 1 and grows after each page, so each page shows the
                // supplier's position in the sorted order.
                WriteChar(292, 125, Reverse(string.Format("{0}", indexPercipienti)), -15, 0, true);
                // The condominium fiscal code is repeated on every supplier page.
                WriteChar(343, 125, mod.Condominio.CodiceFiscale, 14, 0, true);
                WriteText(125, 173, fornitore.CodiceFiscale, true);
                WriteText(263, 173, fornitore.Cognome, true);
                WriteText(442, 173, fornitore.Nome, true);
                WriteText(125, 208, fornitore.Sesso, true);
                WriteText(147, 208, string.Format("{0:dd}", fornitore.DataNascita), fornitore.DataNascita.HasValue);
                WriteText(167, 208, string.Format("{0:MM}", fornitore.DataNascita), fornitore.DataNascita.HasValue);
                WriteText(187, 208, string.Format("{0:yyyy}", fornitore.DataNascita), fornitore.DataNascita.HasValue);
                WriteText(235, 208, fornitore.ComuneNascita, true);
                WriteText(362, 208, fornitore.ProvinciaNascita, true);
                WriteText(125, 245, fornitore.Comune, true);
                WriteText(472, 245, fornitore.Provincia, true);
                WriteText(522, 245, fornitore.CodiceComune, true);
                WriteText(125, 375, fornitore.Causale, true);

                // A null or zero AnnoRiferimento leaves the year cell empty, because
                // GetValueOrDefault turns null into 0.
                WriteText(160, 412, string.Format("{0}", fornitore.AnnoRiferimento), fornitore.AnnoRiferimento.GetValueOrDefault() != 0);
                // Amounts are right-aligned at the given position and written even when zero, as
                // 0.00.
                WriteText(400, 412, TruncAndFormat(fornitore.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                WriteText(550, 412, TruncAndFormat(fornitore.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);
                WriteText(260, 447, TruncAndFormat(fornitore.AltreSommeNSR), PdfTextAlign.Right, true);
                WriteText(400, 447, TruncAndFormat(fornitore.Imponibile), PdfTextAlign.Right, true);
                WriteText(550, 447, TruncAndFormat(fornitore.RitenuteAcconto), PdfTextAlign.Right, true);
                // The code for AltreSommeNSR is centred and printed only when that amount is not
                // zero.
                WriteText(130, 447, string.Format("{0}", fornitore.AltreSommeNSRCodice), PdfTextAlign.Center, fornitore.AltreSommeNSR != 0);
                WriteText(260, 485, TruncAndFormat(fornitore.RitenuteImposta), PdfTextAlign.Right, true);
                WriteText(400, 485, TruncAndFormat(fornitore.RitenuteSospese), PdfTextAlign.Right, true);
                WriteText(550, 485, TruncAndFormat(fornitore.AddRegAcconto), PdfTextAlign.Right, true);
                WriteText(260, 520, TruncAndFormat(fornitore.AddRegImposta), PdfTextAlign.Right, true);
                WriteText(400, 520, TruncAndFormat(fornitore.AddRegSospese), PdfTextAlign.Right, true);
                WriteText(550, 520, TruncAndFormat(fornitore.AddComAcconto), PdfTextAlign.Right, true);
                WriteText(260, 556, TruncAndFormat(fornitore.AddComImposta), PdfTextAlign.Right, true);
                WriteText(400, 556, TruncAndFormat(fornitore.AddComSospese), PdfTextAlign.Right, true);
                WriteText(550, 556, TruncAndFormat(fornitore.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);
                WriteText(260, 592, TruncAndFormat(fornitore.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                WriteText(400, 592, TruncAndFormat(fornitore.ContrPrevErogante), PdfTextAlign.Right, true);
                WriteText(550, 592, TruncAndFormat(fornitore.ContrPrevPercipiente), PdfTextAlign.Right, true);

                WriteText(260, 628, TruncAndFormat(fornitore.SpeseRimborsate), PdfTextAlign.Right, true);
                WriteText(400, 628, TruncAndFormat(fornitore.RitenuteRimborsate), PdfTextAlign.Right, true);

                indexPercipienti++;
            }

            // Added exactly once whatever the supplier count; its number argument is the constant
            // " 1" rather than a counter.
            AddPage();
            AddBackgroundImage(PERCIPIENTE_02);
            WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
            WriteChar(475, 125, Reverse(" 1"), -15, 0, true);

            AddPage();
            // ProspettoSS totals are laid out three per row, in the column order Acconto, Imposta,
            // Sospese, across the Ritenute, AddReg and AddCom groups.
            AddBackgroundImage(PERCIPIENTE_03);
            WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
            WriteText(205, 90, TruncAndFormat(mod.ProspettoSS.RitenuteAcconto), PdfTextAlign.Right, true);
            WriteText(290, 90, TruncAndFormat(mod.ProspettoSS.RitenuteImposta), PdfTextAlign.Right, true);
            WriteText(375, 90, TruncAndFormat(mod.ProspettoSS.RitenuteSospese), PdfTextAlign.Right, true);
            WriteText(205, 125, TruncAndFormat(mod.ProspettoSS.AddRegAcconto), PdfTextAlign.Right, true);
            WriteText(290, 125, TruncAndFormat(mod.ProspettoSS.AddRegImposta), PdfTextAlign.Right, true);
            WriteText(375, 125, TruncAndFormat(mod.ProspettoSS.AddRegSospese), PdfTextAlign.Right, true);
            WriteText(205, 160, TruncAndFormat(mod.ProspettoSS.AddComAcconto), PdfTextAlign.Right, true);
            WriteText(290, 160, TruncAndFormat(mod.ProspettoSS.AddComImposta), PdfTextAlign.Right, true);
            WriteText(375, 160, TruncAndFormat(mod.ProspettoSS.AddComSospese), PdfTextAlign.Right, true);

            int deltaY = 0, deltaYstar = 0;
            // ST rows are sorted by Anno then Mese and printed twelve per page, each row on two
            // lines: amounts at 197 + deltaY and payment details at 232 + deltaYstar.
            var listaRighe = mod.RigheST.OrderBy(x => x.Anno).ThenBy(x => x.Mese).ToList();
            for (int i = 1; i <= listaRighe.Count; i++)
            {
                Modello770_2015_RighaST rigaST = listaRighe[i-1];
                // i is 1-based, so i % 12 == 1 holds for rows 1, 13, 25 and so on, which opens a
                // new page and resets both offsets.
                if (i % 12 == 1)
                {
                    //parte nuova pagina
                    AddPage();
                    AddBackgroundImage(QUADRO_ST);

                    WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
                    // The page number is i / 12 + 1 with integer division: row 1 gives 1, row 13
                    // gives 2, row 25 gives 3.
                    WriteChar(475, 125, Reverse(string.Format("{0}", ((i / 12) + 1))), -15, 0, true);
                    deltaY = 0;
                    deltaYstar = 0;
                }

                // Mese and Anno are written as they are, with no padding.
                WriteText(135, 197 + deltaY, string.Format("{0}", rigaST.Mese), true);
                WriteText(160, 197 + deltaY, string.Format("{0}", rigaST.Anno), true);
                WriteText(270, 197 + deltaY, TruncAndFormat(rigaST.RitenuteOperate), PdfTextAlign.Right, true);
                // The second amount column is always printed as 0.00 from a literal zero, not from
                // the row.
                WriteText(335, 197 + deltaY, TruncAndFormat(0), PdfTextAlign.Right, true);
                WriteText(410, 197 + deltaY, TruncAndFormat(rigaST.ImportiScomputo), PdfTextAlign.Right, true);
                WriteText(480, 197 + deltaY, TruncAndFormat(rigaST.VersamentiEccesso), PdfTextAlign.Right, true);
                WriteText(555, 197 + deltaY, TruncAndFormat(rigaST.CreditiScomputo), PdfTextAlign.Right, true);
                // The second line holds payment data; the Ravvedimento mark is drawn at 285,
                // between the Interessi amount and the Note.
                WriteText(190, 232 + deltaYstar, TruncAndFormat(rigaST.ImportoVersato), PdfTextAlign.Right, true);
                WriteText(270, 232 + deltaYstar, TruncAndFormat(rigaST.Interessi), PdfTextAlign.Right, true);
                WriteText(310, 232 + deltaYstar, rigaST.Note, true);
                WriteText(415, 232 + deltaYstar, rigaST.CodiceTributo, true);
                WriteText(460, 232 + deltaYstar, "X", rigaST.Tesoreria);
                WriteText(285, 232 + deltaYstar, "X", rigaST.Ravvedimento);
                WriteText(485, 232 + deltaYstar, string.Format("{0:dd}", rigaST.DataVersamento), rigaST.DataVersamento.HasValue);
                WriteText(510, 232 + deltaYstar, string.Format("{0:MM}", rigaST.DataVersamento), rigaST.DataVersamento.HasValue);
                WriteText(531, 232 + deltaYstar, string.Format("{0:yyyy}", rigaST.DataVersamento), rigaST.DataVersamento.HasValue);
                // The first row on a page advances further than the others: offsets go from 0 to
                // 60 and 50, then grow by 48 each, so row 2 sits at 257 and 282, and row 12 at 737
                // and 762.
                if (i % 12 == 1)
                {
                    deltaY += 60;
                    deltaYstar += 50;
                }
                else
                {
                    deltaY += 48;
                    deltaYstar += 48;
                }

            }
            // The SX page is always added after any ST pages, with a fixed "   1" number argument,
            // even when ProspettoSX is not filled.
            AddPage();
            AddBackgroundImage(QUADRO_SX);
            WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
            WriteChar(477, 125, Reverse("   1"), -14, 0, true);

            // SX values are right-aligned on three rows: SX1 fields 1 to 5, then SX4 and SX5
            // fields 2 to 7.
            WriteText(197, 185, TruncAndFormat(mod.ProspettoSX.SX1_1), PdfTextAlign.Right, true);
            WriteText(269, 185, TruncAndFormat(mod.ProspettoSX.SX1_2), PdfTextAlign.Right, true);
            WriteText(341, 185, TruncAndFormat(mod.ProspettoSX.SX1_3), PdfTextAlign.Right, true);
            WriteText(412, 185, TruncAndFormat(mod.ProspettoSX.SX1_4), PdfTextAlign.Right, true);
            WriteText(485, 185, TruncAndFormat(mod.ProspettoSX.SX1_5), PdfTextAlign.Right, true);

            WriteText(230, 245, TruncAndFormat(mod.ProspettoSX.SX4_2), PdfTextAlign.Right, true);
            WriteText(295, 245, TruncAndFormat(mod.ProspettoSX.SX4_3), PdfTextAlign.Right, true);
            WriteText(360, 245, TruncAndFormat(mod.ProspettoSX.SX4_4), PdfTextAlign.Right, true);
            WriteText(430, 245, TruncAndFormat(mod.ProspettoSX.SX4_5), PdfTextAlign.Right, true);
            WriteText(490, 245, TruncAndFormat(mod.ProspettoSX.SX4_6), PdfTextAlign.Right, true);
            WriteText(555, 245, TruncAndFormat(mod.ProspettoSX.SX4_7), PdfTextAlign.Right, true);

            WriteText(230, 270, TruncAndFormat(mod.ProspettoSX.SX5_2), PdfTextAlign.Right, true);
            WriteText(295, 270, TruncAndFormat(mod.ProspettoSX.SX5_3), PdfTextAlign.Right, true);
            WriteText(360, 270, TruncAndFormat(mod.ProspettoSX.SX5_4), PdfTextAlign.Right, true);
            WriteText(430, 270, TruncAndFormat(mod.ProspettoSX.SX5_5), PdfTextAlign.Right, true);
            WriteText(490, 270, TruncAndFormat(mod.ProspettoSX.SX5_6), PdfTextAlign.Right, true);
            WriteText(555, 270, TruncAndFormat(mod.ProspettoSX.SX5_7), PdfTextAlign.Right, true);

            // SX33_Credito is the only value placed lower on the page.
            WriteText(560, 640, TruncAndFormat(mod.ProspettoSX.SX33_Credito), PdfTextAlign.Right, true);

            #endregion

            // Save follows every write, and the method returns the base class's TempFileName.
            Save();
            return TempFileName;
        }
    }

    /// <summary>
    /// Each year from 2014 to 2024 maps to the generator named for the following year, so 2014 uses
    /// M770Pdf2015 and 2024 uses M770Pdf2025; any other year returns null.
    /// </summary>
    public static class M770PdfWriter
    {
        public static IM770PdfWriter GetGeneratorePdf(int anno)
        {
            switch (anno)
            {
                case 2014:
                    return new M770Pdf2015();
                case 2015:
                    return new M770Pdf2016();
                case 2016:
                    return new M770Pdf2017();
                case 2017:
                    return new M770Pdf2018();
                case 2018:
                    return new M770Pdf2019();
                case 2019:
                    return new M770Pdf2020();
                case 2020:
                    return new M770Pdf2021();
                case 2021:
                    return new M770Pdf2022();
                case 2022:
                    return new M770Pdf2023();
                case 2023:
                    return new M770Pdf2024();
                case 2024:
                    return new M770Pdf2025();
                default:
                    return null;
            }
        }
    }
}
