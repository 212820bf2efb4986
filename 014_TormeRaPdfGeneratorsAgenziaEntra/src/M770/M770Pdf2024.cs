#region

using System;
using System.IO;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2024;
using DevExpress.Xpo;

#endregion

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770;

public class M770Pdf2024 : BasePDFGenerator, IM770PdfWriter
{
    #region Manage variables

    #region Manage images

    /// <summary>
    ///     Directory dove risiedono le immagini utilizzate nella creazione dell'oggetto PDF
    /// </summary>
    private readonly string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"770\2024\");

    /// <summary>
    ///     Percorso immagine Copertina
    /// </summary>
    private string COPERTINA => $"{BASE_IMAGE_FOLDER}{"COPERTINA"}.PNG";

    /// <summary>
    ///     Percorso immagine Pagina 1 - Frontespizio
    /// </summary>
    private string FRONTESPIZIO_1 => $"{BASE_IMAGE_FOLDER}{"FRONTESPIZIO_1"}.PNG";

    /// <summary>
    ///     Percorso immagine Pagina 2 - Frontespizio
    /// </summary>
    private string FRONTESPIZIO_2 => $"{BASE_IMAGE_FOLDER}{"FRONTESPIZIO_2"}.PNG";

    /// <summary>
    ///     Percorso immagine Pagina 1..n - Quadro ST
    /// </summary>
    private string QUADRO_ST => $"{BASE_IMAGE_FOLDER}{"QUADRO_ST"}.PNG";

    /// <summary>
    ///     Percorso immagine Pagina 1..n - Quadro SX
    /// </summary>
    private string QUADRO_SX => $"{BASE_IMAGE_FOLDER}{"QUADRO_SX_[NUMBER]"}.PNG";

    #endregion

    /// <summary>
    ///     Formato di scrittura dei numeri, due decimali e virgola come separatore decimale.
    /// </summary>
    private readonly string numberFormat = "{0:0.00}";

    /// <summary>
    ///     Numero di decimali previsti nel documento PDF.
    /// </summary>
    private readonly int decimalDigits = 2;

    #endregion

    /// <summary>
    ///     Indica se il generatore necessita di chiedere all'utente se utilizzare o meno i decimali nella compilazione.
    /// </summary>
    /// <returns>Restituisce 'false' se il generatore NON necessita.</returns>
    public bool AskForDecimali()
    {
        // Il nuovo tracciato NON utilizza decimali nella creazione del PDF (dalla versione 9.1 di TormeRa)
        return false;
    }

    #region Manage numbers
    /// <summary>
    ///     Restituisce il numero passato in formato {0:0.00}, con solo due decimali
    ///     e senza arrotondamenti verso l'alto se presenti decimali successivi
    ///     da eliminare.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private string TruncAndFormat(decimal value)
    {
        // Scale factor for two decimal digits: 10^2 = 100. Math.Pow works in double, but 100 is
        // exact, so the cast to decimal loses nothing.
        var pow = (decimal)Math.Pow(10, decimalDigits);
        // Truncate drops the extra digits toward zero instead of rounding them. Example: 12.349 *
        // 100 = 1234.9, truncated to 1234. A negative value such as -12.349 becomes -1234, not
        // -1235.
        var tVal = Math.Truncate(value * pow);
        // Scaling back gives 12.34. Dividing the decimal 1234 by 100 is exact, so the later
        // formatting has nothing left to round.
        tVal = tVal / pow;
        // "0.00" always prints two decimals and keeps zeros, so 5 prints as "5.00". The decimal
        // separator comes from the current culture.
        return string.Format(numberFormat, tVal);
    }
    #endregion
    /// <summary>
    ///     Crea file PDF partendo da dati del modello 770 procedendo con
    ///     il riempimento delle caselle.
    /// </summary>
    /// <returns></returns>
    public string GeneraPdf(Modello770Base modBase)
    {
        // Only the 2024 model is accepted. Any other Modello770Base, or null, returns null before
        // any document is created.
        if (modBase is not Modello770_2024 modello) return null;

        CreateDocument();

        // The cover image is set on the page that CreateDocument starts with, so no AddPage comes
        // before it.
        AddBackgroundImage(COPERTINA);

        AddPage();

        AddBackgroundImage(FRONTESPIZIO_1);

        // Scrittura Codice Fiscale del Condominio.
        WriteText(110, 42, modello.Condominio.CodiceFiscale, true);

        // Tipo dichiarazione
        WriteText(155, 75, "X", modello.DichiarazioneCorrettiva);
        WriteText(220, 75, "X", modello.DichiarazioneIntegrativa);
        // The protocol number is written only for corrective or supplementary returns. For an
        // ordinary return the box stays empty even if a value is set.
        WriteText(350, 75, modello.ProtocolloDichiarazioneGestSep,
            modello.DichiarazioneIntegrativa || modello.DichiarazioneCorrettiva);

        // Scrittura Denominazione del Condominio
        WriteText(116, 112, modello.Condominio.Denominazione, true);

        // Scrittura Codice Attività del condominio
        WriteText(355, 185, modello.Condominio.CodiceAttivita, true);

        // Scrittura Codice Fiscale del Condominio
        WriteText(118, 185, modello.Condominio.CodiceFiscale, true);

        // Indirizzo PEC di comunicazione
        WriteText(117, 221, modBase?.CondominioModello?.Studio?.EmailComunicazioniPEC, PdfTextAlign.Left, true);

        // Codice Stato
        WriteText(140, 265, modello.Condominio.Stato, true);

        // Codice Natura Giuridica
        WriteText(190, 265, modello.Condominio.NaturaGiuridica, true);

        // Situazione (vecchia colonna 765)
        WriteText(250, 265, modello.Condominio.Situazione, true);

        // Codice Fiscale Amministratore
        WriteText(118, 305, modello.Amministratore.CodiceFiscale, true);

        // Codice Carica Amministratore
        WriteText(305, 305, modello.Amministratore.CodiceCarica, true);

        // Data apertura fallimento Amministratore
        WriteText(350, 305, $"{modello.Amministratore.DataAperturaFallimento:dd}",
            modello.Amministratore.DataAperturaFallimento.HasValue);

        // The three parts of each date go into separate boxes. The HasValue guard keeps the boxes
        // empty when the date is missing.
        WriteText(380, 305, $"{modello.Amministratore.DataAperturaFallimento:MM}",
            modello.Amministratore.DataAperturaFallimento.HasValue);

        WriteText(410, 305, $"{modello.Amministratore.DataAperturaFallimento:yyyy}",
            modello.Amministratore.DataAperturaFallimento.HasValue);

        // Data carica Amministratore
        WriteText(465, 305, $"{modello.Amministratore.DataCarica:dd}", modello.Amministratore.DataCarica.HasValue);
        WriteText(495, 305, $"{modello.Amministratore.DataCarica:MM}", modello.Amministratore.DataCarica.HasValue);
        WriteText(525, 305, $"{modello.Amministratore.DataCarica:yyyy}", modello.Amministratore.DataCarica.HasValue);

        // Scrittura Cognome Amministratore
        WriteText(118, 340, modello.Amministratore.Cognome, true);

        // Scrittura Nome Amministratore
        WriteText(355, 340, modello.Amministratore.Nome, true);

        // Scrittura Sesso - Maschio
        WriteText(517, 343, "X",
            modello.Amministratore.Sesso != null && modello.Amministratore.Sesso.SafeUpper() == "M");

        // Scrittura Sesso - Femmina
        WriteText(550, 343, "X",
            modello.Amministratore.Sesso != null && modello.Amministratore.Sesso.SafeUpper() == "F");

        // Data nascita
        WriteText(118, 378, $"{modello.Amministratore.DataNascita:dd}",
            modello.Amministratore.DataNascita.HasValue);
        WriteText(150, 378, $"{modello.Amministratore.DataNascita:MM}",
            modello.Amministratore.DataNascita.HasValue);
        WriteText(175, 378, $"{modello.Amministratore.DataNascita:yyyy}",
            modello.Amministratore.DataNascita.HasValue);

        // Comune Nascita
        WriteText(222, 378, modello.Amministratore.ComuneNascita, true);

        // Provvincia nascita
        WriteText(517, 378, modello.Amministratore.ProvinciaNascita, true);

        // Codice Fiscale dell'ente
        WriteChar(406, 448, modello.Amministratore.CodiceFiscaleEnte, 14.5, 0, true);


        // Presenza Quadro ST
        WriteText(439, 485, "X", modello.RigheST.Count > 0);
        // Quadro SX is ticked from its Compilato flag. The SX page is still drawn further down
        // even when this flag is false.
        WriteText(492, 485, "X", modello.ProspettoSX.Compilato);

        // Dichiarazione parziale
        if (modello.DichiarazioneParziale)
        {
            // Code "2" plus the other party's tax code and its tick mark a partial return. Code
            // "1" below marks a complete one. Both branches tick the same box at (173, 508).
            WriteText(60, 510, "2", true);
            WriteText(173, 508, "X", true);
            WriteText(120, 545, modello.CodiceFiscaleAltroSoggetto, true);
            WriteText(351, 545, "X", true);
        }
        else if (modello.DichiarazioneParziale == false)
        {
            WriteText(60, 510, "1", true);
            WriteText(173, 508, "X", true);
        }

        // Invio avviso telematico
        WriteText(550, 588, "X", modello.InvioAvvisoTelematicoIntermediario);

        AddPage();

        AddBackgroundImage(FRONTESPIZIO_2);

        // dCount moves the intermediary block's form coordinates up by 610 so they fit on the
        // second front-page image. For example, 685 - 610 places the intermediary's tax code at y
        // = 75.
        int dCount = -610;
        int aCount = 0;
        WriteText(110, 42, modello.Condominio.CodiceFiscale, true);
        WriteText(400, 685 + dCount, modello.CodiceFiscaleIntermediario, true);
        WriteText(505, 685 + dCount, modello.NumeroIscrizioneAlboCaf, true);
        WriteText(547, 710 + dCount, modello.InvioImpegno, true);
        WriteText(547, 735 + dCount, "X", modello.RicezioneAvvisoTelematico);
        WriteText(180, 760 + dCount, $"{modello.DataImpegno:dd}", modello.DataImpegno.HasValue);
        WriteText(202, 760 + dCount, $"{modello.DataImpegno:MM}", modello.DataImpegno.HasValue);
        WriteText(225, 760 + dCount, $"{modello.DataImpegno:yyyy}", modello.DataImpegno.HasValue);
        WriteText(370, 760 + dCount, modello.InvioFirmaIntermediario, true);
        WriteText(235, 785 + dCount, modello.VistoCodiceFiscaleResponsabileCaf, true);

        WriteText(440, 785 + dCount, modello.VistoCodiceFiscaleCaf, true);

        WriteText(115, 820 + dCount, modello.VistoCodiceFiscaleProfessionista, true);

        // Both offsets are reset here before they become row offsets for the ST pages.
        dCount = 0;
        aCount = 0;

        // Rows are printed in chronological order, year first and then month, whatever order
        // RigheST holds them in.
        var reList = modello.RigheST.OrderBy(x => x.Anno)
                                    .ThenBy(x => x.Mese)
                                    .ToList();

        for (var t = 1; t <= reList.Count; t++)
        {
            var re = reList[t - 1];

            // Twelve rows fit on one ST page. t = 1, 13, 25, … start a new page and reset the row
            // offsets.
            if (t % 12 == 1)
            {
                AddPage();
                AddBackgroundImage(QUADRO_ST);

                WriteChar(260, 75, modello.Condominio.CodiceFiscale, 14, 0, true);

                // The page number is computed from t. t = 1 gives 1 and t = 13 gives 2. Its
                // characters are reversed and laid out right to left with a -15 step.
                WriteChar(475, 125, Reverse($"{t / 12 + 1}"), -15, 0, true);

                dCount = 0;
                aCount = 0;
            }

            WriteText(135, 197 + dCount, $"{re.Mese}", true);
            WriteText(160, 197 + dCount, $"{re.Anno}", true);
            // Amounts are aligned right, so the x value marks the right edge of each box.
            WriteText(285, 197 + dCount, TruncAndFormat(re.RitenuteOperate), PdfTextAlign.Right, true);
            WriteText(370, 197 + dCount, TruncAndFormat(re.CreditiScomputo), PdfTextAlign.Right, true);
            WriteText(457, 197 + dCount, TruncAndFormat(re.ImportoVersato), PdfTextAlign.Right, true);
            WriteText(544, 197 + dCount, TruncAndFormat(re.Interessi), PdfTextAlign.Right, true);
            WriteText(135, 232 + aCount, "X", re.Ravvedimento);
            WriteText(160, 232 + aCount, re.Note, true);
            WriteText(290, 232 + aCount, re.CodiceTributo, PdfTextAlign.Right, true);
            WriteText(305, 232 + aCount, $"{re.DataVersamento:dd}",
                re.DataVersamento.HasValue);
            WriteText(328, 232 + aCount, $"{re.DataVersamento:MM}",
                re.DataVersamento.HasValue);
            WriteText(350, 232 + aCount, $"{re.DataVersamento:yyyy}",
                re.DataVersamento.HasValue);

            // The row that starts a page moves the next row down by 60/50 points. The rows after
            // it move by 48, so the first row's boxes are spaced differently from the rest.
            if (t % 12 == 1)
            {
                dCount += 60;
                aCount += 50;
            }
            else
            {
                dCount += 48;
                aCount += 48;
            }
        }

        // Quadro SX always gets two pages, numbered by qSX into the image names QUADRO_SX_1 and
        // QUADRO_SX_2.
        var qSX = 1;

        AddPage();
        AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", qSX.ToString()));
        WriteChar(260, 75, modello.Condominio.CodiceFiscale, 14, 0, true);

        // The page number is fixed at "1". The spaces pad it to four characters, and after
        // reversal the digit lands in the right-most position.
        WriteChar(477, 125, Reverse("   1"), -14, 0, true);

        // Rigo SX1
        var datRif = 185;
        WriteText(198, datRif, TruncAndFormat(modello.ProspettoSX.SX1_1), PdfTextAlign.Right, true);
        WriteText(270, datRif, TruncAndFormat(modello.ProspettoSX.SX1_2), PdfTextAlign.Right, true);
        WriteText(341, datRif, TruncAndFormat(modello.ProspettoSX.SX1_3), PdfTextAlign.Right, true);

        // SX1 column 5 sits one sub-line lower in the 2024 layout, at y = 221. SX1 column 4 is not
        // written.
        datRif += 36;
        WriteText(270, datRif, TruncAndFormat(modello.ProspettoSX.SX1_5), PdfTextAlign.Right, true);

        // Righo SX4
        var mdDif = 24;
        // 317 + 24 = 341. This is the 2024 vertical position of the SX4 row.
        WriteText(200, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_1), PdfTextAlign.Right, true);
        WriteText(272, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_2), PdfTextAlign.Right, true);
        WriteText(343, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_3), PdfTextAlign.Right, true);
        WriteText(415, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_4), PdfTextAlign.Right, true);
        WriteText(488, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_5), PdfTextAlign.Right, true);
        WriteText(560, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_6), PdfTextAlign.Right, true);

        // Riga SX33
        var rD = 23;
        // 366 + 23 = 389. This is the 2024 position of the SX33 credit.
        WriteText(558, 366 + rD, TruncAndFormat(modello.ProspettoSX.SX33_Credito), PdfTextAlign.Right, true);

        qSX++;

        AddPage();
        // The second SX page carries only its background image; no data is written on it.
        AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", qSX.ToString()));

        // Save must come last. TempFileName is the path of the file it writes, and that path is
        // returned to the caller.
        Save();

        return TempFileName;
    }
}
